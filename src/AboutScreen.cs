/*
 * Fills in the about screen's version text at Start and makes four text labels clickable, each
 * opening a fixed web page through Application.OpenURL.
 */
using UnityEngine.UI;
using UnityEngine;

public class AboutScreen : HTScreen
{
    [SerializeField] private Text m_TVersion;
    [SerializeField] private Text m_THT123Link;
    [SerializeField] private Text m_TCompassLink;
    [SerializeField] private Text m_TTermofService;
    [SerializeField] private Text m_TAskFootballLink;

    public override void Start()
    {
        m_TVersion.text = TrackedBundleVersion.Current.version;

        // The labels are plain Text with no click handling, so a Button is attached at runtime to
        // give each one a click target; the same local is reused for the next three labels.
        Button btn = m_THT123Link.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.football-quiz.example/quiz/");
        });

        btn = m_TCompassLink.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.game-studio.example/");
        });

        btn = m_TTermofService.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.football-quiz.example/quiz/index.php/terms-of-services/");
        });

        btn = m_TAskFootballLink.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Application.OpenURL("http://www.football-quiz.example/quiz/");
        });
    }
}
