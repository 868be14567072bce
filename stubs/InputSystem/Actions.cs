// Stand-in for the Input System package's actions (InputAction, InputActionMap, InputBinding, CallbackContext, phases and types): actions keep their bindings, and performed/canceled are raised for them by InputSystem.RaiseActionEvents or RaisePerformed/RaiseCanceled.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
	/// <summary>
	/// Unity's enum also has Disabled, Waiting and Started (0 to 2); only the two phases this stub
	/// raises are named.
	/// </summary>
	public enum InputActionPhase
	{
		Performed = 3,
		Canceled = 4,
	}

	/// <summary>
	/// Unity also has Button and PassThrough; constructors here ignore the type anyway.
	/// </summary>
	public enum InputActionType
	{
		Value = 0,
	}

	public struct InputBinding
	{
		public string path { get; set; }

		/// <summary>
		/// Only path is kept; Unity's binding also stores the action, groups, processors,
		/// interactions and name passed here.
		/// </summary>
		public InputBinding(string path, string action = null, string groups = null, string processors = null, string interactions = null, string name = null)
		{
			this.path = path;
		}

		public override string ToString()
		{
			return path ?? "";
		}
	}

	public sealed class InputAction : IDisposable
	{
		private readonly string m_Name;
		private readonly List<InputBinding> m_Bindings = new List<InputBinding>();
		private bool m_Enabled;

		public struct CallbackContext
		{
			private readonly InputAction m_Action;
			private readonly InputControl m_Control;
			private readonly InputActionPhase m_Phase;
			private readonly object m_Value;

			internal CallbackContext(InputAction action, InputControl control, InputActionPhase phase, object value, double time)
			{
				m_Action = action;
				m_Control = control;
				m_Phase = phase;
				m_Value = value;
			}

			public InputAction action
			{
				get { return m_Action; }
			}

			public InputControl control
			{
				get { return m_Control; }
			}

			public InputActionPhase phase
			{
				get { return m_Phase; }
			}

			public TValue ReadValue<TValue>() where TValue : struct
			{
				return InputAction.ConvertValue<TValue>(m_Value);
			}

			public override string ToString()
			{
				return "{ action=" + (m_Action != null ? m_Action.name : "") + " phase=" + m_Phase + " control=" + (m_Control != null ? m_Control.path : "") + " }";
			}
		}

		/// <summary>
		/// Unity's action also raises started; this stub has no such event.
		/// </summary>
		public event Action<CallbackContext> performed;
		public event Action<CallbackContext> canceled;

		public InputAction(string name = null, InputActionType type = default(InputActionType), string binding = null, string interactions = null, string processors = null, string expectedControlType = null)
		{
			m_Name = name ?? "";
			if (!string.IsNullOrEmpty(binding))
			{
				AddBindingPath(binding, interactions, processors, null);
			}
		}

		public string name
		{
			get { return m_Name; }
		}

		public InputActionMap actionMap { get; internal set; }

		public IReadOnlyList<InputBinding> bindings
		{
			get { return m_Bindings; }
		}

		/// <summary>Adds a binding path such as "&lt;Keyboard&gt;/upArrow".</summary>
		public void AddBindingPath(string path, string interactions = null, string processors = null, string groups = null)
		{
			m_Bindings.Add(new InputBinding(path, m_Name, groups, processors, interactions));
		}

		public void Enable()
		{
			if (m_Enabled)
			{
				return;
			}
			m_Enabled = true;
			InputSystem.RegisterEnabled(this);
		}

		public void Disable()
		{
			if (!m_Enabled)
			{
				return;
			}
			m_Enabled = false;
			InputSystem.UnregisterEnabled(this);
		}

		public void Dispose()
		{
			Disable();
		}

		/// <summary>Raises performed with this control and value (the action's phase becomes Performed). Ignored while disabled.</summary>
		public void RaisePerformed(InputControl control, object value)
		{
			if (!m_Enabled)
			{
				return;
			}
			CallbackContext context = new CallbackContext(this, control, InputActionPhase.Performed, value, Time.realtimeSinceStartup);
			if (performed != null)
			{
				performed(context);
			}
			if (actionMap != null)
			{
				actionMap.OnActionTriggered(context);
			}
		}

		/// <summary>Raises canceled with this control and value (the action goes back to Waiting). Ignored while disabled.</summary>
		public void RaiseCanceled(InputControl control, object value)
		{
			if (!m_Enabled)
			{
				return;
			}
			CallbackContext context = new CallbackContext(this, control, InputActionPhase.Canceled, value, Time.realtimeSinceStartup);
			if (canceled != null)
			{
				canceled(context);
			}
			if (actionMap != null)
			{
				actionMap.OnActionTriggered(context);
			}
		}

		/// <summary>
		/// Unity's ReadValue throws when TValue doesn't match the control's value type. Here a
		/// mismatch is converted or yields default: a bool gives 1f or 0f, a float of 0.5 or more
		/// gives true, and other IConvertible values go through Convert.
		/// </summary>
		internal static TValue ConvertValue<TValue>(object value) where TValue : struct
		{
			if (value is TValue)
			{
				return (TValue)value;
			}
			if (value == null)
			{
				return default(TValue);
			}
			if (typeof(TValue) == typeof(float) && value is bool)
			{
				return (TValue)(object)((bool)value ? 1f : 0f);
			}
			if (typeof(TValue) == typeof(bool) && value is float)
			{
				return (TValue)(object)((float)value >= 0.5f);
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(TValue)))
			{
				try
				{
					return (TValue)Convert.ChangeType(value, typeof(TValue));
				}
				catch (InvalidCastException)
				{
					return default(TValue);
				}
			}
			return default(TValue);
		}

		public override string ToString()
		{
			return (actionMap != null ? actionMap.name + "/" : "") + m_Name;
		}
	}

	public sealed class InputActionMap : IEnumerable<InputAction>, IDisposable
	{
		private readonly string m_Name;
		private readonly List<InputAction> m_Actions = new List<InputAction>();

		public event Action<InputAction.CallbackContext> actionTriggered;

		public InputActionMap(string name = null)
		{
			m_Name = name ?? "";
		}

		public string name
		{
			get { return m_Name; }
		}

		/// <summary>Adds an action with one optional binding (e.g. binding: "&lt;Keyboard&gt;/upArrow").</summary>
		public InputAction AddAction(string name, InputActionType type = default(InputActionType), string binding = null, string interactions = null, string processors = null, string groups = null, string expectedControlLayout = null)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Action must have name", "name");
			}
			if (FindAction(name) != null)
			{
				throw new InvalidOperationException("Cannot add action with duplicate name '" + name + "' to set '" + m_Name + "'");
			}
			InputAction action = new InputAction(name, type, null, interactions, processors, expectedControlLayout);
			if (!string.IsNullOrEmpty(binding))
			{
				action.AddBindingPath(binding, interactions, processors, groups);
			}
			action.actionMap = this;
			m_Actions.Add(action);
			return action;
		}

		/// <summary>
		/// Unity also matches "map/action" names and action ids; this stub matches only the action
		/// name, ignoring case.
		/// </summary>
		public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
		{
			foreach (InputAction action in m_Actions)
			{
				if (string.Equals(action.name, actionNameOrId, StringComparison.OrdinalIgnoreCase))
				{
					return action;
				}
			}
			if (throwIfNotFound)
			{
				throw new ArgumentException("No action '" + actionNameOrId + "' in '" + m_Name + "'");
			}
			return null;
		}

		public void Enable()
		{
			foreach (InputAction action in m_Actions)
			{
				action.Enable();
			}
		}

		public void Disable()
		{
			foreach (InputAction action in m_Actions)
			{
				action.Disable();
			}
		}

		public void Dispose()
		{
			Disable();
		}

		internal void OnActionTriggered(InputAction.CallbackContext context)
		{
			if (actionTriggered != null)
			{
				actionTriggered(context);
			}
		}

		public IEnumerator<InputAction> GetEnumerator()
		{
			return m_Actions.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			return m_Name;
		}
	}
}
