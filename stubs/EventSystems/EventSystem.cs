// Stand-in for UnityEngine.EventSystems.EventSystem and BaseRaycaster (Unity UI package): keeps the current
// selection and tells the old and new selected objects (OnDeselect / OnSelect). No input module runs: the
// game reads its input and invokes buttons itself.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

		[SerializeField]
		private GameObject m_FirstSelected = null;

		private GameObject m_CurrentSelected;
		private bool m_SelectionGuard;

		protected EventSystem()
		{
		}

		public static EventSystem current
		{
			get
			{
				m_EventSystems.RemoveAll(es => es == null);
				return m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
			}
			set
			{
				int index = m_EventSystems.IndexOf(value);
				if (index >= 0)
				{
					m_EventSystems.RemoveAt(index);
					m_EventSystems.Insert(0, value);
				}
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		public bool alreadySelecting
		{
			get { return m_SelectionGuard; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			try
			{
				if (selected == m_CurrentSelected)
				{
					return;
				}
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			m_EventSystems.Add(this);
		}

		protected override void OnDisable()
		{
			m_EventSystems.Remove(this);
			base.OnDisable();
		}

		protected override void Start()
		{
			base.Start();
			// Here the first selected object is applied in Start. In Unity the input module
			// selects it when the module activates.
			if (m_FirstSelected != null && m_CurrentSelected == null)
			{
				SetSelectedGameObject(m_FirstSelected);
			}
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
