// What a match and a tournament share in the game lists.
/// <summary>
/// Common part of a match and a tournament: the other side, the time left to act and the title
/// shown on a card.
/// </summary>
public class HTGameBase {
    public HTUser Opponent;
    /// <summary>
    /// Time left as "hh:mm:ss", as the server sends it in "action_due".
    /// </summary>
    public string ExpiredTime;
    public string Title;

    public HTGameBase() {
    }
}
