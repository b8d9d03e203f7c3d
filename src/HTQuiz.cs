// The question being played and the answer to it.
/// <summary>
/// One shared quiz object per match model, refilled by show_question and updated by
/// checked_answer, the cheat replies and the countdowns.
/// </summary>
public class HTQuiz {
    public string QuestionID;
    public string RoundID;
    public string Question;
    public int QuestionNum;
    public int SecondChance;
    public string TimeAllowed;
    public string TimeAllowedSecondChance;
    public string CategoryName;
    public string QuestionImageURL;
    public string[] Options;
    /// <summary>
    /// One slot per cheat sent; a slot may be null (SKIP during a second chance).
    /// </summary>
    public CheatElement[] CheatsAllow;
    public string Answer;
    public bool AnswerCorrect;
    /// <summary>
    /// "1" when a power shot is available, else "0".
    /// </summary>
    public string HasPowerShot;
    public bool RoundEnded;
    public string SecondChancePrice;
    public string[] CheatEliminate;
    public string CheatExtend;
    public string SelectedOption;
    public CheatCodeType CheatCode;

    public HTQuiz() {
    }

    /// <summary>
    /// The code the server uses for a cheat is the member name, e.g. SKIP gives "SKIP".
    /// </summary>
    public static string GetCheatCode(CheatCodeType _type) {
        return _type.ToString();
    }

    public enum CheatCodeType {
        SKIP,
        HALF,
        EXTEND,
        POWER
    }

    /// <summary>
    /// The "code" values of the countdown push, compared by name.
    /// </summary>
    public enum QuizCounting {
        QUESTION,
        SECONDCHANCE,
        RESPIN
    }
}
