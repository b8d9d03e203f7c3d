/*
 * Small static helpers: random enum picks, second counts formatted as clock text and parsed back,
 * a repeating timer coroutine, and a tab-joined debug log.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine;
using System.Text;

public static class GenericExtension
{
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Length
    /// minus one.
    /// </summary>
    public static T RandomEnumValue<T>()
    {
        var v = Enum.GetValues(typeof(T));
        return (T)v.GetValue(Random.Range(0, v.Length));
    }

    /// <summary>
    /// Same pick, but only from index fr upward in the declared value order.
    /// </summary>
    public static T RandomEnumValue<T>(int fr)
    {
        var v = Enum.GetValues(typeof(T));
        return (T)v.GetValue(Random.Range(fr, v.Length));
    }
    /// <summary>
    /// 秒數轉為分鐘
    /// </summary>
    public static string SecondsToMinutes(this int s)
    {
        // Minutes are not capped at 59: 3725 gives m = 62 and s = 5, so "62:05".
        int m = Mathf.FloorToInt(s / 60f);
        s -= (m * 60);
        return string.Format("{0:00}:{1:00}", m, s);
    }
    /// <summary>
    /// 秒數轉為時間
    /// </summary>
    public static string SecondsToHours(this int s)
    {
        // Integer division already floors: 3725 gives hour 1, min 2, sec 5, so "01:02:05".
        int hour = Mathf.FloorToInt(s / 60 / 60);
        int min = Mathf.FloorToInt((s - hour * 60 * 60) / 60);
        int sec = Mathf.FloorToInt(s - (hour * 60 * 60) - (min * 60));
        return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
    }
    /// <summary>
    /// 時間轉為秒數
    /// </summary>
    /// <param name="h"> 得到他的string，為 hour:minute:second 這三個格式</param>
    public static int HoursToSeconds(this string h)
    {
        // Expects exactly hour:minute:second, so "01:02:05" gives 3725; fewer than three parts
        // throws IndexOutOfRangeException, and non-numbers throw FormatException.
        var _amt = h.Split(':');
        int _sum = 0;
        _sum += int.Parse(_amt[0]) * 60 * 60;
        _sum += int.Parse(_amt[1]) * 60;
        _sum += int.Parse(_amt[2]);
        return _sum;
    }

    public static IEnumerator CountdownSecond(float wait, Action callback)
    {
        // Never ends on its own: callback runs every wait seconds until the coroutine is stopped.
        while (true)
        {
            yield return new WaitForSeconds(wait);
            callback();
        }
    }

    public static string Log(params object[] data)
    {
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            str.Append(data[i].ToString());
            str.Append("\t");
        }
        string result = str.ToString();
        Debug.Log(result);
        return result;
    }
}
