/*
 * Turns a ScrollRect into a horizontal pager where each page is as wide as the ScrollRect's own
 * rect. The constructor adds an EventTrigger to the ScrollRect's object. Beginning a drag records
 * the content position and stops any running page animation. Ending a drag starts a coroutine on
 * the ScrollRect that picks the previous, next or same page from the drag distance, raises
 * HorizontalUpdateEvent with that index, and eases the content to the page. currentIndex carries
 * over from one drag to the next.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectComponent {
	public bool SnapHorizontal;
	public bool SnapVertical;

	private ScrollRect container;
	private GameObject[] contents;
	private Coroutine containerScrollRoutine;
	/// <summary>
	/// Content anchoredPosition when the last drag began; gotoHorizontalIndex measures the drag
	/// distance against it.
	/// </summary>
	private Vector2 containerPosition;
	/// <summary>
	/// Index of the page shown now, starting at 0 and kept within 0..total-1 by
	/// gotoHorizontalIndex.
	/// </summary>
	private int currentIndex;

	public delegate void HorizontalUpdate(int _index);
	public event HorizontalUpdate HorizontalUpdateEvent;

	public ScrollRectComponent (ScrollRect _container, GameObject[] _contents) {
		container = _container;
		contents = _contents;

		EventTrigger.Entry beginDrag = new EventTrigger.Entry ();
		beginDrag.eventID = EventTriggerType.BeginDrag;
		beginDrag.callback.AddListener ((eventData) => {
			containerPosition = container.content.anchoredPosition;
			if (containerScrollRoutine != null) {
				container.StopCoroutine (containerScrollRoutine);
			}
		});

		EventTrigger.Entry endDrag = new EventTrigger.Entry ();
		endDrag.eventID = EventTriggerType.EndDrag;
		endDrag.callback.AddListener ((eventData) => {
			// The coroutine runs on the ScrollRect's MonoBehaviour, and its handle is stored so
			// the next BeginDrag can stop it before a new drag moves the content.
			containerScrollRoutine = container.StartCoroutine (gotoHorizontalIndex (container, contents, 0));
		});

		EventTrigger trigger = container.gameObject.AddComponent<EventTrigger> ();
		trigger.triggers.Add (beginDrag);
		trigger.triggers.Add (endDrag);
	}

	IEnumerator snapHorizontalContent (ScrollRect _container, GameObject[] _contents) {
		_container.StopMovement ();
		int _minIndex = 0;
		Vector2 _size = ((RectTransform) _container.transform).sizeDelta;

		float _lerpX;
		do {
			float _minDistance = _size.x;

			for (int i=0; i < _contents.Length; i ++) {
				float _distance = -(i * _size.x) - _container.content.anchoredPosition.x;
				if (Mathf.Abs (_distance) < _minDistance) {
					_minDistance = _distance;
					_minIndex = i;
				}
			}

			_lerpX = Mathf.Lerp (_minDistance, 0, Time.deltaTime * 5);
			_container.content.anchoredPosition = new Vector2 (_container.content.anchoredPosition.x + _lerpX, _container.content.anchoredPosition.y);

			yield return 0;
		} while (_lerpX < -0.1f || _lerpX > 0.1f);
		_container.content.anchoredPosition = new Vector2(-_minIndex * _size.x, _container.content.anchoredPosition.y);

		HorizontalUpdateEvent (_minIndex);
	}

    IEnumerator gotoHorizontalIndex(ScrollRect container, GameObject[] contents, int index)
    {
        container.StopMovement();
        RectTransform containerRect = (RectTransform)container.transform;

        // Page count is the content width over the viewport width, rounded: a 1500-wide content in
        // a 500-wide viewport gives 3 pages, indices 0 to 2.
        int total = Mathf.RoundToInt(container.content.sizeDelta.x / containerRect.sizeDelta.x);
        float change = container.content.anchoredPosition.x - containerPosition.x;
        // The threshold is a quarter of the viewport: at width 500, dragging the content right by
        // more than 125 goes back a page, dragging left by more than 125 goes forward, and
        // anything shorter stays on the same page.
        float diff = containerRect.sizeDelta.x / 4;
        if (change > diff)
        {
            currentIndex = Mathf.Max(0, currentIndex - 1);
        }
        else if (change < -diff)
        {
            currentIndex = Mathf.Min(total - 1, currentIndex + 1);
        }

        HorizontalUpdateEvent(currentIndex);

        float t = 0;
        while (true)
        {
            t += Time.deltaTime;
            // Each frame lerps from the current position toward -currentIndex * width with a
            // growing t, so the motion eases out; Lerp clamps t at 1, so the frame where t passes
            // 1 lands exactly on the page before the loop ends.
            container.content.anchoredPosition = new Vector2(Mathf.Lerp(container.content.anchoredPosition.x, currentIndex * -containerRect.sizeDelta.x, t), container.content.anchoredPosition.y);
            if(t > 1) {
                break;
            }
            yield return null;
        }
    }
}
