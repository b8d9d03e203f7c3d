// One cheat of a question as the server offers it.
/// <summary>
/// A cheat offered with a question: its code (a HTQuiz.CheatCodeType name), its coin price as
/// text and whether it may be used now. Kept a class, so the skipped slots of
/// HTQuiz.CheatsAllow stay null.
/// </summary>
public class CheatElement {
    public string Code;
    public string Price;
    public bool Allow;

    public CheatElement(string code, string price, bool allow) {
        Code = code;
        Price = price;
        Allow = allow;
    }
}
