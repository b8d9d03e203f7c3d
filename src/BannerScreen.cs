/*
 * Builds a horizontally paged banner carousel with one toggle per banner as a page indicator. It
 * keeps a comma-separated list of viewed banner IDs in PlayerPrefs so that Init can put unseen
 * banners first. Init tears down the previous pages, orders the banners, builds the pages through
 * the scroll-rect extension, clones a toggle per page and forwards each page's clicks to this
 * screen's events. Swiping raises the scroll component's update event, which ticks the matching
 * toggle and marks that banner viewed. Tapping a toggle scrolls to its page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using PELLAVEL.Extension;

public class BannerScreen : HTScreen
{
    private const string bannerPrefs = "banners";

    [SerializeField] private Button m_BClose;
    [SerializeField] private BannerDetails m_Banner;
    [SerializeField] private Toggle m_Toggle;
    [SerializeField] private GameObject m_TogglePanel;

    [SerializeField] private ScrollRect m_SRBanner;
    [SerializeField] private ScrollRect m_SRToggle;

    GameObject[] go_BannerContent;
    HTBanner[] banners;
    BannerDetails[] bannerContent;
    Toggle[] bannerToggle;

    private List<string> bannerIndexList;
    /// <summary>
    /// Viewed banner IDs, with the most recently viewed last. The list is read lazily from
    /// PlayerPrefs on first access by splitting on commas. The setter replaces the list, writes it
    /// back and flushes at once, so each assignment is a save.
    /// </summary>
    public List<string> BannerIndexList
    {
        get
        {
            if (bannerIndexList == null)
            {
                bannerIndexList = new List<string>();
                string list = PreviewLabs.PlayerPrefs.GetString(bannerPrefs);
                if (list != null)
                {
                    string[] str = list.Split(',');
                    for (int i = 0; i < str.Length; i++)
                    {
                        bannerIndexList.Add(str[i]);
                    }
                }
            }
            return bannerIndexList;
        }
        set
        {
            bannerIndexList = value;
            PreviewLabs.PlayerPrefs.SetString(bannerPrefs, string.Join(",", bannerIndexList.ToArray()));
            PreviewLabs.PlayerPrefs.Flush();
        }
    }

    public event System.Action OnCloseHandler;

    public event System.Action OnBannerDetailClick;

    public event System.Action<string> OnTournamentLinkClick;

    void Awake()
    {
        base.Awake();

        // m_Toggle is the template cloned once per banner in Init, so the original stays hidden;
        // m_Banner is the page handed to the scroll-content builder.
        m_Toggle.gameObject.SetActive(false);
        m_Banner.gameObject.SetActive(false);

        m_BClose.onClick.AddListener(() => { OnCloseHandler(); });
    }

    public void Init(HTBanner[] htb)
    {
        BannerDetails bcDetails;
        List<HTBanner> listBanner;
        listBanner = new List<HTBanner>();

        removeContent();

        for (int i = 0; i < htb.Length; i++)
        {
            listBanner.Add(htb[i]);
        }

        // Moves each previously viewed banner to the end, in saved order, so unseen banners stay
        // first and the most recently viewed comes last. Example: banners A,B,C with saved list
        // C,A become B,C,A.
        for (int i = 0; i < BannerIndexList.Count; i++)
        {
            int index = listBanner.FindIndex(banner => banner.BannerID == BannerIndexList[i]);
            if (index != -1)
            {
                HTBanner itemMoved = listBanner[index];
                listBanner.RemoveAt(index);
                listBanner.Insert(listBanner.Count, itemMoved);
            }
        }
        banners = listBanner.ToArray();
        // The first banner shown counts as viewed at once, so in that example the saved list
        // becomes C,A,B.
        if (banners.Length > 0)
            viewBanner(banners[0].BannerID);

        go_BannerContent = new GameObject[banners.Length];
        bannerToggle = new Toggle[banners.Length];
        bannerContent = new BannerDetails[banners.Length];

        m_SRBanner.UpdateScrollHorizontalContent(m_Banner.rectTransform(), banners.Length, (rt, i) =>
        {
            bcDetails = rt.GetComponent<BannerDetails>();
            bcDetails.UpdateBannerContent(banners[i].linkUrl, banners[i].visualUrl, banners[i].BannerCategory, banners[i].TournamentLink);
            bannerContent[i] = bcDetails;
        }, 0);

        // Relies on the builder callback above having filled every slot of bannerContent.
        for (int i = 0; i < bannerContent.Length; i++)
        {
            go_BannerContent[i] = bannerContent[i].gameObject;
            bannerToggle[i] = m_Toggle.transform.Duplicate(null, true).GetComponent<Toggle>();
            // Suffixing the index gives each clone a distinct name, which the click handler below
            // needs to find the tapped toggle.
            bannerToggle[i].name = bannerToggle[i].name + i;
            bannerToggle[i].isOn = false;

            bannerContent[i].OnBannerClick += delegate
            {
                OnBannerDetailClick();
            };
            bannerContent[i].OnTournamentLink += delegate (string tournamentLink)
            {
                OnTournamentLinkClick(tournamentLink);
            };
        }
        if (bannerToggle.Length > 0)
            bannerToggle[0].isOn = true;
        // The indicator row is shown only when there are two or more banners.
        m_TogglePanel.SetActive(bannerContent.Length > 1);

        ScrollRectComponent scrollView = new ScrollRectComponent(m_SRBanner, go_BannerContent);
        scrollView.HorizontalUpdateEvent += delegate (int index)
        {
            bannerToggle[index].isOn = true;
            viewBanner(banners[index].BannerID);
        };

        // One shared entry serves every toggle. It finds the tapped toggle by the selected
        // object's name and scrolls there with animation; an unmatched name gives -1, which
        // ShowBannerItem ignores.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((eventData) =>
        {
            int index = System.Array.FindIndex(bannerToggle, element => element.name == eventData.selectedObject.name);
            ShowBannerItem(index, true);
        });

        for (int i = 0; i < bannerContent.Length; i++)
        {
            bannerToggle[i].gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
        }
    }

    /// <summary>
    /// Moves id to the end of the viewed list, or appends it if it is new, then assigns the list
    /// back through the setter to save it. Reading BannerIndexList first loads the backing field
    /// that the append branch uses directly.
    /// </summary>
    void viewBanner(string id)
    {
        int index = BannerIndexList.IndexOf(id);
        if (index == -1)
        {
            bannerIndexList.Add(id);
        }
        else
        {
            string itemMoved = BannerIndexList[index];
            BannerIndexList.RemoveAt(index);
            BannerIndexList.Insert(BannerIndexList.Count, itemMoved);
        }
        BannerIndexList = bannerIndexList;
    }

    void ShowBannerItem(int _index, bool _animate = false)
    {
        m_TogglePanel.SetActive(true);
        if (_index != -1)
        {
            // Each page is one viewport wide, so page n sits at x = -width*n; with a width of 720,
            // page 2 is at -1440. The animated path tweens there over half a second, snapping to
            // whole units.
            float width = m_SRBanner.rectTransform().sizeDelta.x;
            if (_animate)
            {
                m_SRBanner.content.transform.DOLocalMove(new Vector3(-width * _index, 0, 0), 0.5f, true);
            }
            else
            {
                m_SRBanner.content.transform.localPosition = new Vector3(-width * _index, 0, 0);
            }

            bannerToggle[_index].isOn = true;
        }
    }

    /// <summary>
    /// Destroys the banner pages from the previous Init and the page toggles made for them.
    /// </summary>
    private void removeContent()
    {
        if (bannerContent != null)
        {
            for (int i = 0; i < bannerContent.Length; i++)
            {
                Destroy(bannerContent[i].gameObject);
                Destroy(bannerToggle[i].gameObject);
            }
        }
        bannerContent = null;
    }
}
