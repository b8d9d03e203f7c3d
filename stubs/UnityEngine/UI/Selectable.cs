// Stand-in for Unity's UnityEngine.UI.Selectable: interactable, animator, and selection on pointer down; no transitions are drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] private bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}

		// As in Unity, pressing an interactable selectable makes it the selected object.
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}

		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}
}
