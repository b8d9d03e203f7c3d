/*
 * Checks the plain rules beneath the game's screens: the time-string conversions, the socket
 * model's mapping of error codes, the model's JSON field readers and the landing screen's
 * team-name check. Each test calls the member directly, and a throwaway GameObject hosts any
 * member that lives on a component.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules that the countdowns, the socket's errors, the models' readers and the name check rest on.</summary>
public class RuleTests
{
	[Fact]
	public void TimeConversionsBehindTheCountdowns()
	{
		Assert.Equal(3725, "01:02:05".HoursToSeconds());
		Assert.Equal("01:02:05", 3725.SecondsToHours());
		// SecondsToMinutes folds the hours into the minutes, so 3725 seconds reads as 62 minutes
		// and 5 seconds.
		Assert.Equal("62:05", 3725.SecondsToMinutes());
		// A two-part string has no third field to read, so the conversion throws instead of taking
		// it as minutes and seconds.
		Assert.Throws<IndexOutOfRangeException>(() => "02:05".HoursToSeconds());
	}

	[Fact]
	public void ConnectionErrorCodesParseToTheirTypeAndUnknownOnesToNone()
	{
		var model = new HTSocketModel(new GameObject("socket").AddComponent<SocketIO.SocketIOComponent>());
		Assert.Equal(HTSocketModel.GameErrorType.NOT_ENOUGH_COIN, model.GetConnectionErrorType("NOT_ENOUGH_COIN"));
		Assert.Equal(HTSocketModel.GameErrorType.NONE, model.GetConnectionErrorType("NO_SUCH_CODE"));
	}

	/// <summary>
	/// Reader exists only to widen access to HTModel's protected field readers so the tests can
	/// call them.
	/// </summary>
	class Reader : HTModel
	{
		public string Str(JSONObject js, string field) { return getJsonObjectString(js, field); }
		public int Int(JSONObject js, string field) { return getJSONObjectInt(js, field); }
	}

	[Fact]
	public void FieldReadersTakeStringsAndNumbersAndMarkMissingFields()
	{
		var reader = new Reader();
		var js = new JSONObject("{\"name\":\"Rovers\",\"level\":5,\"coin\":\"120\",\"exp\":3.9}");
		Assert.Equal("Rovers", reader.Str(js, "name"));
		Assert.Equal("5", reader.Str(js, "level"));
		Assert.Null(reader.Str(js, "photo"));
		Assert.Equal(120, reader.Int(js, "coin"));
		// A fractional number loses its fraction, so 3.9 reads as 3. A missing field reads as -1
		// here, where the string reader gives null.
		Assert.Equal(3, reader.Int(js, "exp"));
		Assert.Equal(-1, reader.Int(js, "stamina"));
	}

	/// <summary>
	/// Each row pairs a name with the verdict the check must give. The rejected rows cover a
	/// two-letter name, a leading digit, a trailing or doubled underscore, a space, a dot and
	/// Team12345.
	/// </summary>
	[Theory]
	[InlineData("Rovers", true)]
	[InlineData("ab_cd", true)]
	[InlineData("ab", false)]
	[InlineData("1Rovers", false)]
	[InlineData("Rovers_", false)]
	[InlineData("Rov ers", false)]
	[InlineData("Team12345", false)]
	[InlineData("a.b_c", false)]
	[InlineData("ab__c", false)]
	public void TeamNameCheck(string name, bool valid)
	{
		var screen = new GameObject("landing").AddComponent<LandingScreen>();
		Assert.Equal(valid, screen.IsValidUsername(name));
	}
}
