// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): the content's offset inside the viewport kept
// as the content RectTransform's position; normalizedPosition reads and moves it; a drag moves it by the
// pointer delta on the enabled axes. No inertia or elasticity is simulated.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		/// <summary>
		/// Unity's MovementType also has Clamped; only these two values exist in this stub.
		/// </summary>
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		private RectTransform m_Content;
		[SerializeField]
		private bool m_Horizontal = true;
		[SerializeField]
		private bool m_Vertical = true;
		[SerializeField]
		private MovementType m_MovementType = MovementType.Elastic;
		[SerializeField]
		private float m_ScrollSensitivity = 1.0f;
		[SerializeField]
		private RectTransform m_Viewport = null;
		[SerializeField]
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		private bool m_Dragging;

		protected ScrollRect()
		{
		}

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		public float scrollSensitivity
		{
			get { return m_ScrollSensitivity; }
			set { m_ScrollSensitivity = value; }
		}

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalizedPosition(0); }
			set { SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		// The content's and the view's lower edges and sizes along an axis, in the view's space (the content
		// is taken to sit directly under the view). Content smaller than the view counts as the view's size
		// around its pivot, as in Unity.
		private void GetBounds(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
		{
			Rect view = viewRect.rect;
			viewMin = axis == 0 ? view.xMin : view.yMin;
			viewSize = axis == 0 ? view.width : view.height;
			Rect rc = m_Content.rect;
			Vector3 pos = m_Content.localPosition;
			contentMin = axis == 0 ? pos.x + rc.xMin : pos.y + rc.yMin;
			contentSize = axis == 0 ? rc.width : rc.height;
			if (contentSize < viewSize)
			{
				float pivot = axis == 0 ? m_Content.pivot.x : m_Content.pivot.y;
				contentMin -= (viewSize - contentSize) * pivot;
				contentSize = viewSize;
			}
		}

		private float GetNormalizedPosition(int axis)
		{
			if (m_Content == null)
			{
				return 0f;
			}
			GetBounds(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize);
			float hidden = contentSize - viewSize;
			if (hidden <= 0f || Mathf.Approximately(hidden, 0f))
			{
				return viewMin > contentMin ? 1f : 0f;
			}
			return (viewMin - contentMin) / hidden;
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
			{
				return;
			}
			GetBounds(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize);
			float hidden = contentSize - viewSize;
			float newMin = viewMin - value * hidden;
			float offset = newMin - contentMin;
			if (Mathf.Abs(offset) <= 0.01f)
			{
				return;
			}
			Vector3 pos = m_Content.localPosition;
			if (axis == 0)
			{
				pos.x += offset;
			}
			else
			{
				pos.y += offset;
			}
			m_Content.localPosition = pos;
			// Fires onValueChanged at once, whereas Unity raises it from LateUpdate after it sees
			// that the position or bounds have changed.
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			// Only the button is checked here; Unity also zeroes the scroll velocity at this
			// point, and this stub keeps no velocity.
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
			{
				return;
			}
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
			{
				return;
			}
			// The screen-space pointer delta is added straight to the local position; Unity
			// converts the pointer position into the view's local space, so the two differ under a
			// scaled canvas.
			MoveContent(eventData.delta);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			m_Dragging = false;
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive())
			{
				return;
			}
			Vector2 delta = data.scrollDelta;
			delta.y *= -1;
			if (m_Vertical && !m_Horizontal && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			{
				delta.y = delta.x;
			}
			if (m_Horizontal && !m_Vertical && Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
			{
				delta.x = delta.y;
			}
			MoveContent(delta * m_ScrollSensitivity);
		}

		// Moves the content on the enabled axes; Clamped and Elastic keep it within the view.
		private void MoveContent(Vector2 delta)
		{
			if (m_Content == null)
			{
				return;
			}
			Vector3 pos = m_Content.localPosition;
			if (m_Horizontal)
			{
				pos.x += delta.x;
			}
			if (m_Vertical)
			{
				pos.y += delta.y;
			}
			m_Content.localPosition = pos;
			// Elastic is clamped at once here; Unity lets Elastic content pass the edge while
			// dragging and springs it back over later frames.
			if (m_MovementType != MovementType.Unrestricted)
			{
				Clamp(0);
				Clamp(1);
			}
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		private void Clamp(int axis)
		{
			GetBounds(axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize);
			float minOffset = viewMin - contentMin;
			float maxOffset = (viewMin + viewSize) - (contentMin + contentSize);
			float offset = 0f;
			if (minOffset < -0.001f)
			{
				offset = minOffset;
			}
			else if (maxOffset > 0.001f)
			{
				offset = maxOffset;
			}
			if (offset == 0f)
			{
				return;
			}
			Vector3 pos = m_Content.localPosition;
			if (axis == 0)
			{
				pos.x += offset;
			}
			else
			{
				pos.y += offset;
			}
			m_Content.localPosition = pos;
		}
	}
}
