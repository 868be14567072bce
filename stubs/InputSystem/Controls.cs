// Stand-in for the Input System package's controls (InputControl, InputControl<T>, AxisControl, ButtonControl, KeyControl, Vector2Control): each holds its state and this frame's press/release edges, set by the host.

namespace UnityEngine.InputSystem
{
	public class InputControl
	{
		private string m_Path;
		private string m_Name;

		public InputControl(string path)
		{
			m_Path = path ?? "";
			int slash = m_Path.LastIndexOf('/');
			m_Name = slash >= 0 ? m_Path.Substring(slash + 1) : m_Path;
		}

		/// <summary>Full path, e.g. "/Keyboard/upArrow".</summary>
		public string path
		{
			get { return m_Path; }
		}

		public string name
		{
			get { return m_Name; }
		}

		public virtual object ReadValueAsObject()
		{
			return null;
		}

		/// <summary>Forgets this frame's edges (called when a new frame starts).</summary>
		public virtual void ClearFrameEdges()
		{
		}

		public override string ToString()
		{
			return GetType().Name + ":" + m_Path;
		}
	}

	public abstract class InputControl<TValue> : InputControl where TValue : struct
	{
		protected InputControl(string path) : base(path)
		{
		}

		public abstract TValue ReadValue();

		public override object ReadValueAsObject()
		{
			return ReadValue();
		}
	}
}

namespace UnityEngine.InputSystem.Controls
{
	public class AxisControl : InputControl<float>
	{
		protected float m_Value;

		public AxisControl(string path) : base(path)
		{
		}

		public override float ReadValue()
		{
			return m_Value;
		}
	}

	public class ButtonControl : AxisControl
	{
		private bool m_Pressed;
		private bool m_PressedThisFrame;
		private bool m_ReleasedThisFrame;

		public ButtonControl(string path) : base(path)
		{
		}

		public bool isPressed
		{
			get { return m_Pressed; }
		}

		public bool wasPressedThisFrame
		{
			get { return m_PressedThisFrame; }
		}

		public bool wasReleasedThisFrame
		{
			get { return m_ReleasedThisFrame; }
		}

		/// <summary>Sets the button down or up; a change marks this frame's press or release edge.</summary>
		public void SetPressed(bool down)
		{
			if (down == m_Pressed)
			{
				return;
			}
			m_Pressed = down;
			m_Value = down ? 1f : 0f;
			if (down)
			{
				m_PressedThisFrame = true;
			}
			else
			{
				m_ReleasedThisFrame = true;
			}
		}

		public override void ClearFrameEdges()
		{
			m_PressedThisFrame = false;
			m_ReleasedThisFrame = false;
		}
	}

	public class KeyControl : ButtonControl
	{
		private readonly Key m_KeyCode;

		public KeyControl(string path, Key keyCode) : base(path)
		{
			m_KeyCode = keyCode;
		}

		public Key keyCode
		{
			get { return m_KeyCode; }
		}
	}

	public class Vector2Control : InputControl<Vector2>
	{
		private Vector2 m_Value;
		private bool m_ChangedThisFrame;

		public Vector2Control(string path) : base(path)
		{
		}

		public override Vector2 ReadValue()
		{
			return m_Value;
		}

		/// <summary>True when SetValue changed the value during this frame.</summary>
		public bool changedThisFrame
		{
			get { return m_ChangedThisFrame; }
		}

		public void SetValue(Vector2 value)
		{
			if (value.x == m_Value.x && value.y == m_Value.y)
			{
				return;
			}
			m_Value = value;
			m_ChangedThisFrame = true;
		}

		public override void ClearFrameEdges()
		{
			m_ChangedThisFrame = false;
		}
	}
}
