// The result and ticker of one played match.
/// <summary>
/// Result of a match from the user's side, with its ticker rows as [time, text] pairs.
/// </summary>
public class HTGameRecord {
    public int UserScore;
    public int OpponentScore;
    public string Started;
    /// <summary>
    /// "date hh:mm[:ss]" once the match has ended, else null.
    /// </summary>
    public string Ended;
    public int Duration;
    /// <summary>
    /// One row per ticker entry: [i, 0] is the time ("mm:00"), [i, 1] the text. Null until set.
    /// </summary>
    public string[,] Tickers;
    public GameStatus Status;

    public HTGameRecord() {
    }

    public enum GameStatus {
        win,
        lose,
        draw
    }
}
