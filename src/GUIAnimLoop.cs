/*
 * Replays the GUIAnim on the same GameObject forever: a coroutine waits until every enabled track
 * reports Done, flips the tracks' direction, plays the result and then starts itself again. Out
 * tracks that just ran are switched back to their in tracks. When yoyo is set, in tracks that just
 * ran are turned into out tracks that copy their ease and time and head back to their start
 * values. waitingTime delays only the move-in plays.
 */
using System.Collections;
using UnityEngine;

public class GUIAnimLoop : MonoBehaviour
{
    public bool yoyo = false;
    public float waitingTime = 0;
    /// <summary>
    /// Fetched once in Start; the coroutine needs a GUIAnim (or subclass such as GEAnim) on this
    /// object, otherwise it throws on first access.
    /// </summary>
    private GUIAnim guiAnim;

    private void Start()
    {
        guiAnim = GetComponent<GUIAnim>();
        // Start runs once, so exactly one loop chain is begun; later passes are started by the
        // coroutine itself.
        StartCoroutine(isPlaying());
    }

    private void OnDisable()
    {
    }

    IEnumerator isPlaying()
    {
        bool tracksComplete = false;
        // Polls once per frame; any track that is enabled but not Done keeps the loop waiting,
        // while disabled tracks are ignored.
        while (tracksComplete == false)
        {
            tracksComplete = true;
            if (guiAnim.m_MoveIn.Enable && !guiAnim.m_MoveIn.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_MoveOut.Enable && !guiAnim.m_MoveOut.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_ScaleIn.Enable && !guiAnim.m_ScaleIn.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_ScaleOut.Enable && !guiAnim.m_ScaleOut.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_RotationIn.Enable && !guiAnim.m_RotationIn.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_RotationOut.Enable && !guiAnim.m_RotationOut.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_FadeIn.Enable && !guiAnim.m_FadeIn.Done)
            {
                tracksComplete = false;
            }
            if (guiAnim.m_FadeOut.Enable && !guiAnim.m_FadeOut.Done)
            {
                tracksComplete = false;
            }
            yield return 0;
        }
        // Stays true unless some track is turned around by yoyo, which makes this pass play
        // MoveOut instead of MoveIn.
        bool moveIn = true;
        // An out track that just played is swapped back to its in track without changing moveIn,
        // so the next play is a move-in.
        if (guiAnim.m_MoveOut.Enable)
        {
            guiAnim.m_MoveIn.Enable = true;
            guiAnim.m_MoveOut.Enable = false;
        }
        else if (guiAnim.m_MoveIn.Enable && yoyo)
        {
            // Yoyo case, for example only MoveIn enabled: it becomes a MoveOut ending at MoveFrom
            // from BeginPos over the same Time, moveIn turns false, and the following pass swaps
            // it back.
            guiAnim.m_MoveIn.Enable = false;
            guiAnim.m_MoveOut.Enable = true;
            guiAnim.m_MoveOut.EaseType = guiAnim.m_MoveIn.EaseType;
            guiAnim.m_MoveOut.MoveTo = guiAnim.m_MoveIn.MoveFrom;
            guiAnim.m_MoveOut.Position = guiAnim.m_MoveIn.BeginPos;
            guiAnim.m_MoveOut.Time = guiAnim.m_MoveIn.Time;
            moveIn = false;
        }

        if (guiAnim.m_ScaleOut.Enable)
        {
            guiAnim.m_ScaleOut.Enable = false;
            guiAnim.m_ScaleIn.Enable = true;
            guiAnim.m_ScaleOut.EaseType = guiAnim.m_ScaleIn.EaseType;
        }
        else if (guiAnim.m_ScaleIn.Enable && yoyo)
        {
            guiAnim.m_ScaleIn.Enable = false;
            guiAnim.m_ScaleOut.Enable = true;
            guiAnim.m_ScaleOut.EaseType = guiAnim.m_ScaleIn.EaseType;
            guiAnim.m_ScaleOut.Time = guiAnim.m_ScaleIn.Time;
            guiAnim.m_ScaleOut.ScaleEnd = guiAnim.m_ScaleIn.ScaleBegin;
            moveIn = false;
        }

        if (guiAnim.m_FadeOut.Enable)
        {
            guiAnim.m_FadeIn.Enable = true;
            guiAnim.m_FadeOut.Enable = false;
        }
        else if (guiAnim.m_FadeIn.Enable && yoyo)
        {
            guiAnim.m_FadeIn.Enable = false;
            guiAnim.m_FadeOut.Enable = true;
            guiAnim.m_FadeOut.EaseType = guiAnim.m_FadeIn.EaseType;
            guiAnim.m_FadeOut.Time = guiAnim.m_FadeIn.Time;
            moveIn = false;
        }

        if (guiAnim.m_RotationOut.Enable)
        {
            guiAnim.m_RotationIn.Enable = true;
            guiAnim.m_RotationOut.Enable = false;
        }
        else if (guiAnim.m_RotationIn.Enable && yoyo)
        {
            guiAnim.m_RotationIn.Enable = false;
            guiAnim.m_RotationOut.Enable = true;
            guiAnim.m_RotationOut.EaseType = guiAnim.m_RotationIn.EaseType;
            guiAnim.m_RotationOut.Rotation = guiAnim.m_RotationIn.Rotation;
            guiAnim.m_RotationOut.Time = guiAnim.m_RotationIn.Time;
            moveIn = false;
        }

        // Starting a coroutine on an inactive GameObject is not allowed, so the chain ends here if
        // the object was deactivated meanwhile.
        if (gameObject.activeInHierarchy)
        {
            if (moveIn)
            {
                // The wait applies only before a move-in; a yoyo move-out starts at once.
                yield return new WaitForSeconds(waitingTime);
                guiAnim.MoveIn();
            }
            else
            {
                guiAnim.MoveOut();
            }
            guiAnim.ResetAllChildren();
            // Starts a fresh pass and lets this one finish, so the loop never stacks coroutines.
            StartCoroutine(isPlaying());
        }
    }
}
