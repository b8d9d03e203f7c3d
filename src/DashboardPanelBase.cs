/*
 * Fills a vertical scroll view with one match panel per HTMatch, picking the tournament or
 * friendly template by match type. It keeps the bound panels so they can be destroyed on the next
 * refresh or when the object is disabled. A drag trigger, added to the scroll view once, shows the
 * scrollbar while dragging and hides it three seconds after release. On release it also asks for a
 * list refresh when the content is pulled far enough down, and reports whether the content is
 * scrolled past a threshold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PELLAVEL.Extension;

public class DashboardPanelBase : MonoBehaviour {
    [SerializeField] GEAnim m_Animation;
    [SerializeField] MatchPanel m_FriendlyMatchPanel;
    [SerializeField] MatchPanel m_TournamentPanel;
    [SerializeField] Button m_StartFriendlyMatch;
    [SerializeField] protected ScrollRect m_GameContainer;

    MatchPanel[] currentGamePanels;

    public MatchPanel[] CurrentGamePanels { get { return currentGamePanels; } }

    public Vector3 ContentPosition { get { return m_GameContainer.content.localPosition; } set { m_GameContainer.content.localPosition = value; } }

    /// <summary>
    /// Both events start with an empty handler, so they can be invoked with no subscriber.
    /// </summary>
    public event UnityEngine.Events.UnityAction OnRefreshListHandler = () => { };
    public event UnityEngine.Events.UnityAction<bool> OnContentDragHandler = (bool isUpdate) => { };

    public virtual void OnDisable() {
        removeContent();
    }

    public virtual void Awake() {
        // These two panels act only as templates and stay hidden; each bound item is activated in
        // the UpdateContent callback.
        m_FriendlyMatchPanel.gameObject.SetActive(false);
        m_TournamentPanel.gameObject.SetActive(false);
    }

    private void Start() {
        m_StartFriendlyMatch.onClick.AddListener(()=> {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            this.OnFriendlyMatchHandler();
        });

    }

    /// <summary>
    /// Settable from outside, but only this class can read it.
    /// </summary>
    public HTUser User { private get; set; }

    public void UpdateContent() {

    }

    /// <summary>
    /// A public field rather than an event, defaulting to a no-op.
    /// </summary>
    public System.Action MatchExpiredHandler = () => { };
    public event UnityEngine.Events.UnityAction OnFriendlyMatchHandler;

    public virtual void UpdateContent(List<HTMatch> _matches) {
        // Old panels are destroyed first so that currentGamePanels matches the length of the new
        // list.
        removeContent();
        currentGamePanels = new MatchPanel[_matches.Count];

        RectTransform[] _templates = new RectTransform[_matches.Count];
        for (int i = 0; i < _templates.Length; i++)
        {
            if (_matches[i].Type == HTMatch.MatchType.TOURNAMENT)
                _templates[i] = m_TournamentPanel.rectTransform();
            else
                _templates[i] = m_FriendlyMatchPanel.rectTransform();
        }

        this.m_GameContainer.UpdateScrollVecticalContent(_templates, _matches.Count, (RectTransform _rect, int i) => {            
            MatchPanel _panel = _rect.GetComponent<MatchPanel>();
            _panel.UpdatePlayer(_matches[i].Opponent);
            _panel.UpdateGame(_matches[i]);
            _panel.gameObject.SetActive(true);
            this.currentGamePanels[i] = _panel;
        } , 20);

        this.m_GameContainer.verticalScrollbar.gameObject.SetActive(false);

        Coroutine _scrollbarhide = null;

        EventTrigger trigger = m_GameContainer.GetComponent<EventTrigger>();
        // The trigger is built only when the scroll view has none, so repeated UpdateContent calls
        // do not stack listeners. The listeners keep the _scrollbarhide variable of the call that
        // created them.
        if(trigger == null) {
            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.BeginDrag;
            entry1.callback.AddListener((eventData)=> {
                this.m_GameContainer.verticalScrollbar.gameObject.SetActive(true);
                if(_scrollbarhide != null)
                    StopCoroutine(_scrollbarhide);
            });

            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.EndDrag;
            entry2.callback.AddListener((eventData)=> {
                _scrollbarhide = StartCoroutine(this.hideScrollbar(this.m_GameContainer.verticalScrollbar));
                // Releasing with content y below -300 fires a refresh and snaps back to the top.
                // The drag handler then gets true only when y exceeds 100, so right after a
                // refresh it gets false.
                if(this.m_GameContainer.content.localPosition.y < -300) {
                    OnRefreshListHandler();
                    this.m_GameContainer.content.localPosition = Vector3.zero;
                }
                OnContentDragHandler(this.m_GameContainer.content.localPosition.y > 100);
            });

            trigger = m_GameContainer.gameObject.AddComponent<EventTrigger>();
            trigger.triggers.Add(entry1);
            trigger.triggers.Add(entry2);
        }
    }

    public void ScrollToTop() {
        m_GameContainer.content.localPosition = Vector2.zero;
    }

    IEnumerator hideScrollbar(Scrollbar _scrollbar) {
        yield return new WaitForSeconds(3.0f);
        _scrollbar.gameObject.SetActive(false);
    }

    void removeContent() {
        if(currentGamePanels != null)
        {
            // Panels are removed through Destroy and then the array is dropped. Value-changed
            // listeners on the scroll view are cleared even when there were no panels.
            for (int i = 0; i < currentGamePanels.Length; i++)
            {
                Destroy(currentGamePanels[i].gameObject);
            }
            currentGamePanels = null;
        }
        this.m_GameContainer.onValueChanged.RemoveAllListeners();
    }
}
