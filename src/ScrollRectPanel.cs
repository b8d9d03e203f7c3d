/*
 * Decides whether drags go to this scroll view or to the scroll views nested inside it. It toggles
 * raycastTarget on the viewport Image of each child ScrollRect, so disabled nested viewports stop
 * receiving pointer events. Start gathers the children, and each drag decides again from the
 * movement since OnBeginDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectPanel : MonoBehaviour, IDragHandler, IBeginDragHandler, IDropHandler, IEndDragHandler, IEventSystemHandler, IInitializePotentialDragHandler
{
    #region Unity Inspector variables
    
    [SerializeField]
    private Image m_PNLCover;
    
    #endregion
    
    #region Logic Variable
    
    private Vector2 dragPosition;
    
    private ScrollRect scrollRect;
    
    private ScrollRect[] scrollContainers;
    
    // Use this for initialization
    void Start()
    {
        Debug.Log("ScrollRectPanel Start");
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.enabled = true;
        // GetComponentsInChildren also returns this object's own ScrollRect, which
        // isContainerEnabled skips.
        scrollContainers = GetComponentsInChildren<ScrollRect>();
        m_PNLCover.gameObject.SetActive(false);
        isContainerEnabled(true);
    }

    #endregion
    
    #region EventSystem Class Methods
    
    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        Debug.Log("OnInitializePotentialDrag: " + eventData.ToString());
        isContainerEnabled(true);
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("OnPointerEnter: " + eventData.ToString());
    }
    
    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("OnDrop: " + eventData.ToString());
        // A drop disables the nested viewports until the next potential drag enables them again.
        isContainerEnabled(false);
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("OnBeginDrag: " + eventData.ToString());
        isContainerEnabled(true);
        dragPosition = eventData.position;
    }
    
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag: " + eventData.ToString());
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log(string.Format("OnDrag {0}, {1}", eventData.position.x - dragPosition.x, eventData.position.y - dragPosition.y));
        // Vertical movement is tested first: a drag of (15, 12) pixels enables the nested
        // viewports, while (15, 4) disables them; under 10 pixels on both axes changes nothing.
        if (Mathf.Abs(eventData.position.y - dragPosition.y) >= 10)
        {
            isContainerEnabled(true);
        }
        else if (Mathf.Abs(eventData.position.x - dragPosition.x) >= 10)
        {
            isContainerEnabled(false);
        }
        
    }

    #endregion
    
    private void isContainerEnabled(bool enabled)
    {
        for (int i = 0; i < scrollContainers.Length; i++)
        {
            if (scrollContainers[i] != scrollRect)
            {
                // Assumes each nested viewport carries an Image.
                scrollContainers[i].viewport.GetComponent<Image>().raycastTarget = enabled;
            }
        }
    }
}
