/*
 * Drives the store screen's three views: a landing page, a horizontally paged container with one
 * page per category plus a row of tab toggles, and a thank-you page. Start wires the close,
 * category and continue buttons and the toggles; both category buttons and toggle selection go
 * through ShowStoreItem, which moves the container content to the chosen page. InitStoreListing
 * builds each category's vertical list by cloning a hidden template panel per HTStore. Each
 * clone's purchase click stores PurchaseItem and raises PlaystoreScreenEventHandler with a
 * PURCHASE event. Page indices, the stores array and m_StoreToggles share one order: stamina,
 * cash, coin, season.
 */
using PELLAVEL.Extension;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This Class help to create Store screen, Playstore thankyou screen.
/// This class initialize and renders Google store items in ScrollView.
/// 1. Stamina
/// 2. Cash
/// 3. Coin
/// 4. Season pass
/// </summary>
/// <seealso cref="HTScreen"/>
/// <seealso cref="IPlaystoreScreen"/>
[Serializable]
public class PlaystoreScreen : HTScreen, IPlaystoreScreen
{
    [SerializeField]
    private GameObject m_StoreLandingPanel;
    [SerializeField]
    private GameObject m_ThankyouPanel;    
    [SerializeField]
    private Button m_BStamina;
    [SerializeField]
    private Button m_BCash;
    [SerializeField]
    private Button m_BCoin;
    [SerializeField]
    private Button m_BSeasonPass;

    [SerializeField]
    private GameObject m_StoreContainer;
    [SerializeField]
    private GameObject m_StoreStaminaPanel;
    [SerializeField]
    private GameObject m_StoreCashPanel;
    [SerializeField]
    private GameObject m_StoreCoinPanel;
    [SerializeField]
    private GameObject m_StoreSeasonPanel;
    [SerializeField]
    private GameObject m_StoreTogglePanel;
    [SerializeField]
    private Toggle[] m_StoreToggles;

    [SerializeField]
    private Button m_BClose;
    [SerializeField]
    private Button m_BContinue;
    [SerializeField]
    private ScrollRect m_SRStoreContainer;
    [SerializeField]
    private ScrollRect m_SRStamina;
    [SerializeField]
    private ScrollRect m_SRCash;
    [SerializeField]
    private ScrollRect m_SRCoin;
    [SerializeField]
    private ScrollRect m_SRBundle;
    [SerializeField]
    private GameStorePanel m_StaminaPanel;
    [SerializeField]
    private GameStorePanel m_CashPanel;
    [SerializeField]
    private GameStorePanel m_CoinPanel;
    [SerializeField]
    private GameStoreBundlePanel m_BundlePanel;


    /// <summary>
    /// Filled in Start in the fixed order stamina, cash, coin, season. The same index picks a page
    /// here, a toggle in m_StoreToggles and the offset used in ShowStoreItem.
    /// </summary>
    private GameObject[] stores = null;


    private Coroutine containerScrollRoutine = null;

    public event EventHandler<PlaystoreScreenEventArgs> PlaystoreScreenEventHandler;

    private GATracker gaTracker = GATracker.Instance;

    public event Action OnCloseHandler;

    /// <summary>
    /// Set by a row's purchase click just before PlaystoreScreenEventHandler is raised, so handlers
    /// can read it as well as the event argument.
    /// </summary>
    public HTStore PurchaseItem { get; private set; }

   
    public override void Start()
    {
        base.Start();

        m_BClose.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                OnCloseHandler();
            }
            );

        //Setup Stores
        stores = new GameObject[] { m_StoreStaminaPanel, m_StoreCashPanel, m_StoreCoinPanel, m_StoreSeasonPanel };

        // Each category button turns on its toggle, jumps to its page without animation, and logs
        // a "touch" analytics event with value 0. The four handlers differ only in index and event
        // label.
        m_BStamina.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                m_StoreToggles[0].isOn = true;
                ShowStoreItem(0);
                gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Playstore, GATracker.EventLabel.Playstore_Stamina, "touch", 0);
            }
            );

        m_BCash.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                m_StoreToggles[1].isOn = true;
                ShowStoreItem(1);
                gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Playstore, GATracker.EventLabel.Playstore_Cash, "touch", 0);
            }
            );

        m_BCoin.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                m_StoreToggles[2].isOn = true;
                ShowStoreItem(2);
                gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Playstore, GATracker.EventLabel.Playstore_Coins, "touch", 0);
            }
            );

        m_BSeasonPass.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                m_StoreToggles[3].isOn = true;
                ShowStoreItem(3);
                gaTracker.TrackEvent(GATracker.GoogleAnalyticScreen.Playstore, GATracker.EventLabel.Playstore_Season_Pass, "touch", 0);
            }
            );

        //Setup Pages
        m_BContinue.onClick.AddListener(
            () =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                ShowLanding();
            }
            );

        // One Entry is shared by every toggle's new EventTrigger. On Select it finds the selected
        // object's index in m_StoreToggles by name and scrolls there with animation, so toggle
        // names must be unique.
        EventTrigger.Entry onselect = new EventTrigger.Entry();
        onselect.eventID = EventTriggerType.Select;
        onselect.callback.AddListener(
                (eventData) =>
                {
                    int v = Array.FindIndex(m_StoreToggles, element => element.name == eventData.selectedObject.name);
                    ShowStoreItem(v,true);
                }
            );

        for (int i = 0; i < m_StoreToggles.Length; i++)
        {
            m_StoreToggles[i].gameObject.AddComponent<EventTrigger>().triggers.Add(onselect);
            // Toggles start off; only a later page selection turns one on.
            m_StoreToggles[i].isOn = false;
        }


        //Setup Scroll
        m_SRStoreContainer.onValueChanged.AddListener(scrollContentUpdateHandler);
        // The index raised by HorizontalUpdateEvent turns on the toggle at that index, which keeps
        // the tabs in step with the page the container reports.
        var container = new ScrollRectComponent(m_SRStoreContainer, stores);
        container.HorizontalUpdateEvent += (_index)=> { m_StoreToggles[_index].isOn = true; };
        GameCanvas.sortingOrder = 5;
    }


    

    private void scrollContentUpdateHandler(Vector2 v2)
    {
    }


    /// <summary>
    /// Hides every view and clears all toggles. A later ShowLanding, ShowStoreItem or ShowThankyou
    /// then chooses what becomes visible.
    /// </summary>
    public void ShowPanel()
    {
        m_StoreLandingPanel.SetActive(false);
        m_StoreContainer.SetActive(false);
        m_StoreTogglePanel.SetActive(false);
        m_ThankyouPanel.SetActive(false);

        for (int i = 0; i < m_StoreToggles.Length; i++)
        {
            m_StoreToggles[i].isOn = false;
        }
    }

    public void ShowLanding()
    {
        // ShowStoreItem(-1) shows the landing page and hides the container, but it also turns the
        // toggle panel on. The toggle panel is therefore hidden after that call, not before.
        ShowStoreItem(-1);
        m_StoreLandingPanel.SetActive(true);
        m_StoreTogglePanel.SetActive(false);
        m_ThankyouPanel.SetActive(false);
    }


    /// <summary>
    /// Index -1 means the landing page, and any other value is a page index from 0 to 3. The toggle
    /// panel is always turned on here.
    /// </summary>
    public void ShowStoreItem(int _index , bool _animate = false)
    {
        m_StoreTogglePanel.SetActive(true);
        m_StoreContainer.SetActive(_index != -1);
        m_StoreLandingPanel.SetActive(_index == -1);


        if (_index != -1)
        {
            // Page i sits at x = -width * i. For a width of 1080, index 2 moves the content to x =
            // -2160.
            var width = m_SRStoreContainer.rectTransform().sizeDelta.x;
            if (_animate)
                m_SRStoreContainer.content.transform.DOLocalMove(new Vector3(-width * _index, 0, 0), 0.5f, true);
            else
                m_SRStoreContainer.content.transform.localPosition = new Vector3(-width * _index, 0, 0);

            m_StoreToggles[_index].isOn = true;
        }
    }

    /// <summary>
    /// Leaves the landing panel's state as it was and shows the thank-you panel over it.
    /// </summary>
    public void ShowThankyou()
    {
        m_ThankyouPanel.SetActive(true);
        m_StoreContainer.SetActive(false);
        m_StoreTogglePanel.SetActive(false);
    }


    /// <summary>
    /// Adds a ScrollRect to the parent and reparents the content under it. With masking on, it adds
    /// a near-transparent Image and a Mask, so the content is clipped to the parent's rectangle.
    /// </summary>
    ScrollRect createScrollView(GameObject _parent, RectTransform _content, bool _masking)
    {
        var scrollView = _parent.AddComponent<ScrollRect>();
        _content.SetParent(_parent.transform);
        scrollView.content = _content;

        if (_masking)
        {
            Image v = _parent.AddComponent<Image>();
            v.color = new Color(0, 0, 0, 0.01f);
            _parent.AddComponent<Mask>();
        }

        return scrollView;
    }
  
    #region Update simple store listing(X type).
    /// <summary>
    /// Only the categories present in the dictionary are rebuilt; others keep their current rows.
    /// The bundle template is hidden even when no BUNDLE entry exists.
    /// </summary>
    public void InitStoreListing(Dictionary<HTStore.StoreType, System.Collections.Generic.List<HTStore>> _dict)
    {
        List<HTStore> _storeList;
        if (_dict.TryGetValue(HTStore.StoreType.STAMINA, out _storeList))
        {

            // The template itself stays hidden so only its clones are shown; each clone is
            // activated by its SetItemDetails call.
            m_StaminaPanel.gameObject.SetActive(false);
            updateScrollContent(m_SRStamina, m_StaminaPanel.rectTransform(), _storeList);
        }

        if (_dict.TryGetValue(HTStore.StoreType.CASH, out _storeList))
        {
            m_CashPanel.gameObject.SetActive(false);
            updateScrollContent(m_SRCash, m_CashPanel.rectTransform(), _storeList);
        }

        if (_dict.TryGetValue(HTStore.StoreType.COIN, out _storeList))
        {
            m_CoinPanel.gameObject.SetActive(false);
            updateScrollContent(m_SRCoin, m_CoinPanel.rectTransform(), _storeList);
        }

        m_BundlePanel.gameObject.SetActive(false);
        if (_dict.TryGetValue(HTStore.StoreType.BUNDLE, out _storeList))
        {
            updateScrollContent(m_SRBundle, m_BundlePanel.rectTransform(), _storeList);
        }
    }

    void updateScrollContent(ScrollRect container, RectTransform item, List<HTStore> storeList)
    {
        // Rows from an earlier listing go first, so a second visit does not list every item twice.
        foreach (Transform row in item.parent)
            if (row.name == item.name + "(Clone)") Destroy(row.gameObject);
        // The extension receives the template, the row count and a callback given each row's rect
        // and index, plus 30. An empty list passes a count of 0.
        container.UpdateScrollVecticalContent
            (
            item,
            storeList.Count,
            (rect, index) =>
            {
                // Each row finds its panel through IStorePanel, so the bundle and single-item
                // templates are filled the same way from storeList at the row's index.
                var g = rect.GetComponent<IStorePanel>();
                g.SetItemDetails(storeList[index]);
                g.OnPurchaseClick += (HTStore ht) => { PurchaseItem = ht;  PlaystoreScreenEventHandler(this, new PlaystoreScreenEventArgs(PlaystoreScreenEventArgs.PlaystoreEventType.PURCHASE, ht)); };

            },
            30
            );
    }
    #endregion
}
