// Stand-in for the Input System package's devices (InputDevice, Keyboard, Mouse): Keyboard.current and Mouse.current hold the key and button states the host sets; no gamepad is connected.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
	public class InputDevice : InputControl
	{
		protected readonly List<InputControl> m_Controls = new List<InputControl>();

		public InputDevice(string path) : base(path)
		{
		}

		protected T AddControl<T>(T control) where T : InputControl
		{
			m_Controls.Add(control);
			return control;
		}

		/// <summary>The control whose name (the path part after the device) is given, or null.</summary>
		public InputControl FindControl(string controlName)
		{
			foreach (InputControl control in m_Controls)
			{
				if (string.Equals(control.name, controlName, StringComparison.OrdinalIgnoreCase))
				{
					return control;
				}
			}
			return null;
		}

		/// <summary>Forgets this frame's press/release edges of every control.</summary>
		public void ClearFrameEdges()
		{
			foreach (InputControl control in m_Controls)
			{
				control.ClearFrameEdges();
			}
		}
	}

	public class Keyboard : InputDevice
	{
		private static Keyboard s_Current = new Keyboard();
		private readonly KeyControl[] m_Keys;

		public Keyboard() : base("/Keyboard")
		{
			Array values = Enum.GetValues(typeof(Key));
			List<KeyControl> keys = new List<KeyControl>();
			foreach (Key key in values)
			{
				if (key == Key.None)
				{
					continue;
				}
				keys.Add(AddControl(new KeyControl("/Keyboard/" + ControlName(key), key)));
			}
			m_Keys = keys.ToArray();
		}

		public static Keyboard current
		{
			get { return s_Current; }
			set { s_Current = value; }
		}

		/// <summary>Every key, in Key order (Key.Space first).</summary>
		public IReadOnlyList<KeyControl> allKeys
		{
			get { return m_Keys; }
		}

		public KeyControl this[Key key]
		{
			get
			{
				int index = (int)key - 1;
				if (index < 0 || index >= m_Keys.Length)
				{
					throw new ArgumentOutOfRangeException("key");
				}
				return m_Keys[index];
			}
		}

		/// <summary>The control name of a key in a binding path: "upArrow", "a", "1" for Digit1, "numpadEnter".</summary>
		public static string ControlName(Key key)
		{
			string text = key.ToString();
			if (text.StartsWith("Digit"))
			{
				return text.Substring(5);
			}
			if (text.StartsWith("OEM") || text == "IMESelected")
			{
				return text;
			}
			return char.ToLowerInvariant(text[0]) + text.Substring(1);
		}

		/// <summary>The key of a control name in a binding path ("upArrow", "1", "digit1"), or Key.None.</summary>
		public static Key KeyFromControlName(string controlName)
		{
			if (string.IsNullOrEmpty(controlName))
			{
				return Key.None;
			}
			foreach (Key key in Enum.GetValues(typeof(Key)))
			{
				if (key == Key.None)
				{
					continue;
				}
				if (string.Equals(ControlName(key), controlName, StringComparison.OrdinalIgnoreCase) || string.Equals(key.ToString(), controlName, StringComparison.OrdinalIgnoreCase))
				{
					return key;
				}
			}
			return Key.None;
		}
	}

	public class Pointer : InputDevice
	{
		public Pointer(string path) : base(path)
		{
			position = AddControl(new Vector2Control(path + "/position"));
			delta = AddControl(new Vector2Control(path + "/delta"));
		}

		public Vector2Control position { get; private set; }

		public Vector2Control delta { get; private set; }
	}

	public class Mouse : Pointer
	{
		private static Mouse s_Current = new Mouse();

		public Mouse() : base("/Mouse")
		{
			leftButton = AddControl(new ButtonControl("/Mouse/leftButton"));
			rightButton = AddControl(new ButtonControl("/Mouse/rightButton"));
			middleButton = AddControl(new ButtonControl("/Mouse/middleButton"));
			forwardButton = AddControl(new ButtonControl("/Mouse/forwardButton"));
			backButton = AddControl(new ButtonControl("/Mouse/backButton"));
			scroll = AddControl(new Vector2Control("/Mouse/scroll"));
		}

		public static Mouse current
		{
			get { return s_Current; }
			set { s_Current = value; }
		}

		public ButtonControl leftButton { get; private set; }
		public ButtonControl rightButton { get; private set; }
		public ButtonControl middleButton { get; private set; }
		public ButtonControl forwardButton { get; private set; }
		public ButtonControl backButton { get; private set; }
		public Vector2Control scroll { get; private set; }

		/// <summary>Button 0 left, 1 right, 2 middle, 3 forward, 4 back (as the legacy Input numbers them).</summary>
		public ButtonControl GetButtonControl(int button)
		{
			switch (button)
			{
			case 0: return leftButton;
			case 1: return rightButton;
			case 2: return middleButton;
			case 3: return forwardButton;
			case 4: return backButton;
			default: return null;
			}
		}
	}

	/// <summary>No gamepad is ever connected.</summary>
	public class Gamepad : InputDevice
	{
		public Gamepad() : base("/Gamepad")
		{
		}

		public static Gamepad current
		{
			get { return null; }
		}
	}
}
