/*
 * Shows one banner page. It loads the banner image and, depending on the category, sets the page
 * button either to open the link in a browser or to raise an event that the owning screen handles.
 * The four-argument overload runs the three-argument path and then adds tournament banners, which
 * that path alone gives no click.
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class BannerDetails : MonoBehaviour {

    [SerializeField] private Image m_BannerImage;
    [SerializeField] private Button m_BannerButton;

    private string bannerUrl;
    private HTBanner.BannerCategories bannerCategory;

    public event System.Action OnBannerClick;
    public event System.Action<string> OnTournamentLink;

    public void UpdateBannerContent(string bannerUrl, string bannerImgUrl, HTBanner.BannerCategories bannerCategory)
    {
        this.bannerUrl = bannerUrl;
        this.bannerCategory = bannerCategory;

        // A null image URL skips loading and leaves whatever image the page already shows.
        if (bannerImgUrl != null)
        {
            m_BannerImage.LoadImage(this, bannerImgUrl);
        }

        if(bannerCategory == HTBanner.BannerCategories.EXTERNAL)
        {
            m_BannerButton.onClick.AddListener(() =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                Application.OpenURL(bannerUrl);
            });
        }
        else if(bannerCategory == HTBanner.BannerCategories.STORE)
        {
            m_BannerButton.onClick.AddListener(() =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                OnBannerClick();
            });
        }
    }

    public void UpdateBannerContent(string bannerUrl, string bannerImgUrl, HTBanner.BannerCategories bannerCategory, string tournamentLink)
    {
        UpdateBannerContent(bannerUrl, bannerImgUrl, bannerCategory);
        // The base call has already handled EXTERNAL and STORE, so this branch only adds the click
        // for TOURNAMENT, passing the captured link to subscribers.
        if (bannerCategory == HTBanner.BannerCategories.TOURNAMENT)
        {
            m_BannerButton.onClick.AddListener(() =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                OnTournamentLink(tournamentLink);
            });
        }
    }
}
