// Stand-in for UnityEngine.UI.Selectable (Unity UI package): interactable state, navigation and selection.
// Select() makes it EventSystem.current's selection; explicit navigation returns the neighbours the code
// set; automatic navigation moves to the next (Down/Right) or previous (Up/Left) active Selectable among the
// siblings. Pointer and selection handlers do nothing (no colour or animation transitions are played).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity, which picks the nearest Selectable in the move direction across the whole
	/// scene by on-screen position, automatic navigation here looks only at the parent's children
	/// in hierarchy order.
	/// </summary>
	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		/// <summary>
		/// Unity also has SpriteSwap and Animation transitions; this stub has only these two.
		/// </summary>
		public enum Transition
		{
			None = 0,
			ColorTint = 1
		}

		[SerializeField]
		private Navigation m_Navigation = Navigation.defaultNavigation;
		[SerializeField]
		private Transition m_Transition = Transition.ColorTint;
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private Graphic m_TargetGraphic;

		protected Selectable()
		{
		}

		public Navigation navigation
		{
			get { return m_Navigation; }
			set { m_Navigation = value; }
		}

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
				{
					return;
				}
				m_Interactable = value;
				if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
				{
					EventSystem.current.SetSelectedGameObject(null);
				}
			}
		}

		/// <summary>The Animator on this object (the one an Animation transition drives).</summary>
		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		protected override void Awake()
		{
			if (m_TargetGraphic == null)
			{
				TryGetComponent(out m_TargetGraphic);
			}
		}

		/// <summary>
		/// Unity also clears the selection and transition state here and drops the object from its
		/// list of all Selectables; this stub only calls the base.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
		}

		/// <summary>
		/// Unlike Unity, parent CanvasGroups with interactable turned off are not consulted, so the
		/// field alone decides.
		/// </summary>
		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting)
			{
				return;
			}
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual Selectable FindSelectableOnLeft()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
			{
				return m_Navigation.selectOnLeft;
			}
			if ((m_Navigation.mode & Navigation.Mode.Horizontal) != 0)
			{
				return FindSibling(-1);
			}
			return null;
		}

		public virtual Selectable FindSelectableOnRight()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
			{
				return m_Navigation.selectOnRight;
			}
			if ((m_Navigation.mode & Navigation.Mode.Horizontal) != 0)
			{
				return FindSibling(1);
			}
			return null;
		}

		public virtual Selectable FindSelectableOnUp()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
			{
				return m_Navigation.selectOnUp;
			}
			if ((m_Navigation.mode & Navigation.Mode.Vertical) != 0)
			{
				return FindSibling(-1);
			}
			return null;
		}

		public virtual Selectable FindSelectableOnDown()
		{
			if (m_Navigation.mode == Navigation.Mode.Explicit)
			{
				return m_Navigation.selectOnDown;
			}
			if ((m_Navigation.mode & Navigation.Mode.Vertical) != 0)
			{
				return FindSibling(1);
			}
			return null;
		}

		/// <summary>Automatic navigation: the nearest active, interactable, navigable Selectable among the
		/// siblings in the given direction of sibling order (wrapping when wrapAround is set).</summary>
		private Selectable FindSibling(int step)
		{
			Transform parent = transform.parent;
			if (parent == null)
			{
				return null;
			}
			List<Selectable> candidates = new List<Selectable>();
			int self = -1;
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child == transform)
				{
					self = candidates.Count;
					candidates.Add(this);
					continue;
				}
				foreach (Selectable s in child.GetComponents<Selectable>())
				{
					if (s.isActiveAndEnabled && s.IsInteractable() && s.navigation.mode != Navigation.Mode.None)
					{
						candidates.Add(s);
						break;
					}
				}
			}
			int next = self + step;
			if (m_Navigation.wrapAround && candidates.Count > 1)
			{
				next = (next + candidates.Count) % candidates.Count;
			}
			if (self < 0 || next < 0 || next >= candidates.Count || next == self)
			{
				return null;
			}
			return candidates[next];
		}

		public virtual void OnMove(AxisEventData eventData)
		{
			Selectable target = null;
			switch (eventData.moveDir)
			{
				case MoveDirection.Right:
					target = FindSelectableOnRight();
					break;
				case MoveDirection.Up:
					target = FindSelectableOnUp();
					break;
				case MoveDirection.Left:
					target = FindSelectableOnLeft();
					break;
				case MoveDirection.Down:
					target = FindSelectableOnDown();
					break;
			}
			if (target != null && target.IsActive())
			{
				eventData.selectedObject = target.gameObject;
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			}
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
		}
	}
}
