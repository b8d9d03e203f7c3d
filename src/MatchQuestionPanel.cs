/*
 * Presents one quiz question with four answer buttons and four paid helpers (skip, fifty-fifty,
 * extra time, power shot), and reports the player's choices through events. ShowPanel stores the
 * quiz and user, activates the panel and calls GenerateQuestion. GenerateQuestion fills the texts,
 * re-enables the answer buttons, prices the helpers from the quiz's allowed cheats and wires fresh
 * answer listeners. Start wires the helper buttons; each one deducts its stored price from the
 * user's coins, locks all helpers and raises its event. An answer click raises OnOptionClick,
 * which also strips the answer listeners. The owner drives the countdown through UpdateTimer and
 * ExtendTime and hides options through RemoveAnswer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class MatchQuestionPanel : MonoBehaviour
{
	public const int QUESTION_TIMER = 10;

	private List<KeyValuePair<string, int>> m_QuizAnswers;

	public event System.Action<HTQuiz> OnPowerShotClick;
	public event System.Action<HTQuiz> OnExtraTimeClick;
	public event System.Action<HTQuiz> OnFiftyfiftyClick;
	public event System.Action<HTQuiz> OnSkipClick;
	public event System.Action<HTQuiz> OnOptionClick;

	private float startTime;
	private float currentTime;

	private Text m_Question_timer;
	private Text txtHolder;
	private Image imgHolder;

	[SerializeField] private GEAnim m_QuestionAnimation;
	[SerializeField] private Button m_BPowershot;
	[SerializeField] private Button m_ExtraTime;
	[SerializeField] private Button m_Fiftyfifty;
	[SerializeField] private Button m_Skip;

	[SerializeField] private Button m_BAnswer1;
	[SerializeField] private Button m_BAnswer2;
	[SerializeField] private Button m_BAnswer3;
	[SerializeField] private Button m_BAnswer4;

	[SerializeField] private Text m_OptionLabel1;
	[SerializeField] private Text m_OptionLabel2;
	[SerializeField] private Text m_OptionLabel3;
	[SerializeField] private Text m_OptionLabel4;
	[SerializeField] private Text m_TXT_Question;
	[SerializeField] private Image m_IMG_Content;
	[SerializeField] private Text m_TXT_Countdown;	
	[SerializeField] private Text m_QuestionCatagory;
	[SerializeField] private Text m_TXT_SkipAmount;
	[SerializeField] private Text m_TXT_FiftyfiftyAmount;
	[SerializeField] private Text m_TXT_ExtraTimeAmount;
	[SerializeField] private Text m_TXT_PowershotAmount;
	[SerializeField] private Text m_TXT_Question2;
	[SerializeField] private Image m_IMG_QuestionImage;

	private HTQuiz quiz;
	private HTUser user;

	/// <summary>
	/// Helper prices, parsed by CheatBtnChecker for each question and subtracted from user.Coin by
	/// the matching button handler.
	/// </summary>
	private int cheatPass;
	private int cheatHalf;
	private int cheatTime;
	private int cheatPS;

	/// <summary>
	/// Unity calls Start once, before the first frame after the panel is first activated, so the
	/// helper listeners are added a single time; they read whatever quiz and user fields are
	/// current when clicked.
	/// </summary>
	private void Start ()
	{
		if (quiz != null) {
			m_QuestionCatagory.text = "" + quiz.CategoryName;
		}

		m_BPowershot.onClick.AddListener(() => {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.USE_CHEAT, false);
			user.Coin -= cheatPS;
			// Locks all four helpers until the next GenerateQuestion calls activeCheat(true), so
			// one helper use shuts off the others for this question.
			activeCheat(false);
			OnPowerShotClick(quiz);
		});

		m_ExtraTime.onClick.AddListener (() => {
			// Extra time and skip also stop the countdown sound that UpdateTimer starts at 5.
			MediaManager.Instance.StopSoundFXChannel(MediaManager.SoundFXTypes.TIMER_COUNTDOWN);
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.USE_CHEAT, false);
			user.Coin -= cheatTime;
			activeCheat(false);
			OnExtraTimeClick(quiz);
		});

		m_Fiftyfifty.onClick.AddListener (() => {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.USE_CHEAT, false);
			user.Coin -= cheatHalf;
			activeCheat(false);
			OnFiftyfiftyClick(quiz);
		});

		m_Skip.onClick.AddListener (() => {
			MediaManager.Instance.StopSoundFXChannel(MediaManager.SoundFXTypes.TIMER_COUNTDOWN);
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.USE_CHEAT, false);
			user.Coin -= cheatPass;
			activeCheat(false);
			OnSkipClick(quiz);
		});

		// The panel subscribes to its own event so any answer stops the countdown sound and
		// removes every answer listener, leaving later taps without effect until GenerateQuestion
		// wires new ones.
		OnOptionClick += (obj) => {
			MediaManager.Instance.StopSoundFXChannel(MediaManager.SoundFXTypes.TIMER_COUNTDOWN);
			removeOptionListener();
		};
	}

	/// <summary>
	/// Leaves no answer button wired while the panel is inactive; GenerateQuestion adds the
	/// listeners again on the next ShowPanel.
	/// </summary>
	private void OnDisable ()
	{
		removeOptionListener();
	}

	private void removeOptionListener ()
	{
		m_BAnswer1.onClick.RemoveAllListeners();
		m_BAnswer2.onClick.RemoveAllListeners();
		m_BAnswer3.onClick.RemoveAllListeners();
		m_BAnswer4.onClick.RemoveAllListeners();
	}

	/// <summary>
	/// Only sets the four cost labels; CheatBtnChecker overwrites them with each question's prices
	/// for the helpers that question allows.
	/// </summary>
	public void InitPowerCost (string _skipCost, string _fiftyFiftyCost, string _timeCost, string _powershotCost) 
	{
		m_TXT_SkipAmount.text = _skipCost;
		m_TXT_FiftyfiftyAmount.text = _fiftyFiftyCost;
		m_TXT_ExtraTimeAmount.text = _timeCost;
		m_TXT_PowershotAmount.text = _powershotCost;
	}
		
	/// <summary>
	/// Needs quiz.Options to hold at least four entries. activeCheat(true) must come before
	/// CheatBtnChecker, which only shows helpers that are interactable at that moment. Old answer
	/// listeners are removed before new ones are added so one tap never raises OnOptionClick twice.
	/// </summary>
	private void GenerateQuestion ()
	{
		// Question & options
		showQuestion(quiz.Question, quiz.QuestionImageURL);
		m_QuestionCatagory.text = "" + quiz.CategoryName;
		m_OptionLabel1.text = quiz.Options[0];
		m_OptionLabel2.text = quiz.Options[1];
		m_OptionLabel3.text = quiz.Options[2];
		m_OptionLabel4.text = quiz.Options[3];

		// Reset Buttons
		m_BAnswer1.gameObject.SetActive(true);
		m_BAnswer2.gameObject.SetActive(true);
		m_BAnswer3.gameObject.SetActive(true);
		m_BAnswer4.gameObject.SetActive(true);
		
		// Buttons CallBack
		activeCheat(true);
		CheatBtnChecker();
		removeOptionListener();

		m_BAnswer1.onClick.AddListener(() => {
			quiz.SelectedOption = quiz.Options[0];
			OnOptionClick(quiz);
		});
		m_BAnswer2.onClick.AddListener(() => {
			quiz.SelectedOption = quiz.Options[1];
			OnOptionClick(quiz);
		});
		m_BAnswer3.onClick.AddListener(() => {
			quiz.SelectedOption = quiz.Options[2];
			OnOptionClick(quiz);
		});
		m_BAnswer4.onClick.AddListener(() => {
			quiz.SelectedOption = quiz.Options[3];
			OnOptionClick(quiz);
		});

		// When the quiz already carries its answer, the matching button gets its guide marker.
		if (quiz.Answer != null) {
			showAnswer();
		}
	}

	private void showAnswer ()
	{
		// FindIndex gives -1 when the answer matches no option, and then every guide image is
		// hidden. Inactive children are searched too, so a guide hidden for an earlier question
		// can be shown again.
		int answerIndex = System.Array.FindIndex(quiz.Options, option => option == quiz.Answer);
		GameObject[] Buttons = new GameObject[] {m_BAnswer1.gameObject, m_BAnswer2.gameObject, m_BAnswer3.gameObject, m_BAnswer4.gameObject};
		for (int i = 0; i < Buttons.Length; i++) {
			Image[] Guides = Buttons[i].GetComponentsInChildren<Image>(true);
			for (int j = 0; j < Guides.Length; j++) {
				if (Guides[j].tag == "Guide"){
					Guides[j].gameObject.SetActive(i == answerIndex);
				}
			}
		}
	}

	/// <summary>
	/// All three question views are hidden first so nothing from the previous question remains. A
	/// question without an image uses the plain text label; with an image URL the second label and
	/// the downloaded image are shown.
	/// </summary>
	private void showQuestion (string question, string imageURL)
	{
		m_TXT_Question.gameObject.SetActive(false);
		m_TXT_Question2.gameObject.SetActive(false);
		m_IMG_QuestionImage.gameObject.SetActive(false);
		if (string.IsNullOrEmpty(imageURL)) {
			m_TXT_Question.gameObject.SetActive(true);
			m_TXT_Question.text = question;
		} else {
			m_TXT_Question2.gameObject.SetActive(true);
			m_TXT_Question2.text = question;

			m_IMG_QuestionImage.gameObject.SetActive(true);
			m_IMG_QuestionImage.LoadImageFromURL(this, imageURL, -1, -1);
		}
	}

	private void activeCheat (bool active) 
	{
		m_Skip.interactable = active;
		m_Fiftyfifty.interactable = active;
		m_ExtraTime.interactable = active;
		m_BPowershot.interactable = active;
	}

	/// <summary>
	/// A helper is visible only when its code appears in CheatsAllow, and clickable only when the
	/// user has at least its price in coins and Allow is true. For example, price "20" with 15
	/// coins shows the button and its price, but disabled. Prices must parse as integers.
	/// </summary>
	private void CheatBtnChecker ()
	{
		int passIndex = System.Array.FindIndex(quiz.CheatsAllow, ca=> ca.Code == HTQuiz.GetCheatCode(HTQuiz.CheatCodeType.SKIP));
		int halfIndex = System.Array.FindIndex(quiz.CheatsAllow, ca=> ca.Code == HTQuiz.GetCheatCode(HTQuiz.CheatCodeType.HALF));
		int extendIndex = System.Array.FindIndex(quiz.CheatsAllow, ca=> ca.Code == HTQuiz.GetCheatCode(HTQuiz.CheatCodeType.EXTEND));
		int powerIndex = System.Array.FindIndex(quiz.CheatsAllow, ca=> ca.Code == HTQuiz.GetCheatCode(HTQuiz.CheatCodeType.POWER));

		if (passIndex != -1 && m_Skip.interactable) {
			cheatPass = int.Parse(quiz.CheatsAllow[passIndex].Price);
			m_Skip.gameObject.SetActive(true);
			m_Skip.gameObject.GetComponent<Button>().interactable = user.Coin >= int.Parse(quiz.CheatsAllow[passIndex].Price) && quiz.CheatsAllow[passIndex].Allow;
			m_TXT_SkipAmount.text = quiz.CheatsAllow[passIndex].Price;
		} else {
			m_Skip.gameObject.SetActive(false);
		}
		if (halfIndex != -1 && m_Fiftyfifty.interactable) {
			cheatHalf = int.Parse(quiz.CheatsAllow[halfIndex].Price);
			m_Fiftyfifty.gameObject.SetActive(true);
			m_Fiftyfifty.gameObject.GetComponent<Button>().interactable = user.Coin >= int.Parse(quiz.CheatsAllow[halfIndex].Price) && quiz.CheatsAllow[halfIndex].Allow;
			m_TXT_FiftyfiftyAmount.text = quiz.CheatsAllow[halfIndex].Price;
		} else {
			m_Fiftyfifty.gameObject.SetActive(false);
		}
		if (extendIndex != -1 && m_ExtraTime.interactable) {
			cheatTime = int.Parse(quiz.CheatsAllow[extendIndex].Price);
			m_ExtraTime.gameObject.SetActive(true);
			m_ExtraTime.gameObject.GetComponent<Button>().interactable = user.Coin >= int.Parse(quiz.CheatsAllow[extendIndex].Price) && quiz.CheatsAllow[extendIndex].Allow;
			m_TXT_ExtraTimeAmount.text = quiz.CheatsAllow[extendIndex].Price;
		} else {
			m_ExtraTime.gameObject.SetActive(false);
		}
		if (powerIndex != -1 && m_BPowershot.interactable) {
			cheatPS = int.Parse(quiz.CheatsAllow[powerIndex].Price);
			m_BPowershot.gameObject.SetActive(true);
			m_BPowershot.gameObject.GetComponent<Button>().interactable = user.Coin >= int.Parse(quiz.CheatsAllow[powerIndex].Price) && quiz.CheatsAllow[powerIndex].Allow;
			m_TXT_PowershotAmount.text = quiz.CheatsAllow[powerIndex].Price;
		} else {
			m_BPowershot.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// _time must be an integer string; exactly 5 starts the countdown sound, and 0 or less stops
	/// all sound effects.
	/// </summary>
	public void UpdateTimer (string _time)
	{
		m_TXT_Countdown.text = _time;
		if (int.Parse (_time) == 5) {
			MediaManager.Instance.PlaySoundFXChannel(MediaManager.SoundFXTypes.TIMER_COUNTDOWN, false);
		} else if (int.Parse (_time) <= 0) {
			MediaManager.Instance.StopAllSoundFX();
		}
	}

	public void ExtendTime (string _cheatExtend, string _timeAllowed)
	{
		// Shows the sum of the two values, so "5" and "10" display as 15.
		m_TXT_Countdown.text = "" + (int.Parse(_cheatExtend) + int.Parse(_timeAllowed));
	}

	/// <summary>
	/// Hides each answer button whose first child Text equals one of the given answers; the flags
	/// stop a button from being matched again once hidden. Answers that match no button are
	/// ignored.
	/// </summary>
	public void RemoveAnswer (string[] _answers)
	{
		bool bAnswer1 = true;
		bool bAnswer2 = true;
		bool bAnswer3 = true;
		bool bAnswer4 = true;

		foreach (var answer in _answers) {
			if (bAnswer1 && m_BAnswer1.GetComponentInChildren<Text>().text == answer) {
				m_BAnswer1.gameObject.SetActive(false);
				bAnswer1 = false;
			}
			if (bAnswer2 && m_BAnswer2.GetComponentInChildren<Text>().text == answer) {
				m_BAnswer2.gameObject.SetActive(false);
				bAnswer2 = false;
			}
			if (bAnswer3 && m_BAnswer3.GetComponentInChildren<Text>().text == answer) {
				m_BAnswer3.gameObject.SetActive(false);
				bAnswer3 = false;
			}
			if (bAnswer4 && m_BAnswer4.GetComponentInChildren<Text>().text == answer) {
				m_BAnswer4.gameObject.SetActive(false);
				bAnswer4 = false;
			}
		}
	}

	/// <summary>
	/// The quiz and user are stored before activation and GenerateQuestion, since both read them.
	/// </summary>
	public void ShowPanel (HTQuiz _quiz, HTUser _user)
	{
		quiz = _quiz;
		user = _user;
		gameObject.SetActive(true);
		GenerateQuestion();
		m_QuestionAnimation.MoveIn();
	}

	/// <summary>
	/// Once the slide-out finishes, the panel is deactivated and moved back to the animation's
	/// m_MoveOriginal position, ready for the next MoveIn.
	/// </summary>
	public void RemoveUI()
	{
		m_QuestionAnimation.MoveOut();
		StartCoroutine(m_QuestionAnimation.AnimationComplete(()=>{
			gameObject.SetActive(false);
			gameObject.transform.localPosition = m_QuestionAnimation.m_MoveOriginal;
		}));
	}

}
