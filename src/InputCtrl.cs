/*
 * Builds one Input System action map in code and exposes its actions the way a generated Input
 * Actions wrapper would. The constructor creates the map and adds every action, some with a
 * binding and some without. Enable, Disable and Dispose on the wrapper act on that single map. The
 * Keyboard1 property hands out a small struct view whose properties and methods read the same map
 * and actions. Callers construct the wrapper, call Enable before reading input, and call Dispose
 * when finished.
 */
using System;
using UnityEngine.InputSystem;

/// <summary>
/// Input System のアクションのラッパー(Input Actions アセットから生成されるクラスと同じ形)
/// アクションマップ "Keyboard1"(数字がプレイヤー番号+1)にアクションを持つ。
/// 矢印・テンキーの Enter・Escape・マウスだけをここで割り当てる。それ以外のボタンはキーコンフィグの
/// キー(SW_Input が Keyboard.current から読む)と Steam Input が受け持つので割り当てなし。
/// </summary>
public class InputCtrl : IDisposable
{
	// Keyboard1
	private readonly InputActionMap m_Keyboard1;
	private readonly InputAction m_Keyboard1_UP;
	private readonly InputAction m_Keyboard1_DOWN;
	private readonly InputAction m_Keyboard1_LEFT;
	private readonly InputAction m_Keyboard1_RIGHT;
	private readonly InputAction m_Keyboard1_A;
	private readonly InputAction m_Keyboard1_ENTER;
	private readonly InputAction m_Keyboard1_B;
	private readonly InputAction m_Keyboard1_CANCEL;
	private readonly InputAction m_Keyboard1_X;
	private readonly InputAction m_Keyboard1_Y;
	private readonly InputAction m_Keyboard1_L1;
	private readonly InputAction m_Keyboard1_R1;
	private readonly InputAction m_Keyboard1_L2;
	private readonly InputAction m_Keyboard1_R2;
	private readonly InputAction m_Keyboard1_L3;
	private readonly InputAction m_Keyboard1_R3;
	private readonly InputAction m_Keyboard1_START;
	private readonly InputAction m_Keyboard1_SELECT;
	private readonly InputAction m_Keyboard1_MOUSE_LEFT;
	private readonly InputAction m_Keyboard1_MOUSE_RIGHT;
	private readonly InputAction m_Keyboard1_MOUSE_CENTER;
	private readonly InputAction m_Keyboard1_WHEEL;
	private readonly InputAction m_Keyboard1_ESC;

	public InputCtrl()
	{
		// Every action is added here, before anything can enable the map, because the Input System
		// does not allow adding actions to an enabled map.
		m_Keyboard1				= new InputActionMap("Keyboard1");

		// 方向(矢印キー)
		m_Keyboard1_UP			= m_Keyboard1.AddAction("UP", binding: "<Keyboard>/upArrow");
		m_Keyboard1_DOWN		= m_Keyboard1.AddAction("DOWN", binding: "<Keyboard>/downArrow");
		m_Keyboard1_LEFT		= m_Keyboard1.AddAction("LEFT", binding: "<Keyboard>/leftArrow");
		m_Keyboard1_RIGHT		= m_Keyboard1.AddAction("RIGHT", binding: "<Keyboard>/rightArrow");

		// 決定(テンキーの Enter。Enter キーはキーコンフィグの START)
		m_Keyboard1_A			= m_Keyboard1.AddAction("A");
		// A is added without a binding, so only ENTER reacts to the numpad key.
		m_Keyboard1_ENTER		= m_Keyboard1.AddAction("ENTER", binding: "<Keyboard>/numpadEnter");

		// キーコンフィグ側で受けるボタン(割り当てなし)
		m_Keyboard1_B			= m_Keyboard1.AddAction("B");
		// These unbound actions never trigger from this map, but their properties still return
		// real actions rather than null, so callers can read them without checks.
		m_Keyboard1_CANCEL		= m_Keyboard1.AddAction("CANCEL");
		m_Keyboard1_X			= m_Keyboard1.AddAction("X");
		m_Keyboard1_Y			= m_Keyboard1.AddAction("Y");
		m_Keyboard1_L1			= m_Keyboard1.AddAction("L1");
		m_Keyboard1_R1			= m_Keyboard1.AddAction("R1");
		m_Keyboard1_L2			= m_Keyboard1.AddAction("L2");
		m_Keyboard1_R2			= m_Keyboard1.AddAction("R2");
		m_Keyboard1_L3			= m_Keyboard1.AddAction("L3");
		m_Keyboard1_R3			= m_Keyboard1.AddAction("R3");
		m_Keyboard1_START		= m_Keyboard1.AddAction("START");
		m_Keyboard1_SELECT		= m_Keyboard1.AddAction("SELECT");

		// マウス
		m_Keyboard1_MOUSE_LEFT	= m_Keyboard1.AddAction("MOUSE_LEFT", binding: "<Mouse>/leftButton");
		m_Keyboard1_MOUSE_RIGHT	= m_Keyboard1.AddAction("MOUSE_RIGHT", binding: "<Mouse>/rightButton");
		m_Keyboard1_MOUSE_CENTER= m_Keyboard1.AddAction("MOUSE_CENTER", binding: "<Mouse>/middleButton");
		// WHEEL is the only Value action; every other action takes the default Button type. Its
		// value is the mouse scroll as a Vector2, so for example ReadValue<Vector2>().y gives the
		// vertical scroll.
		m_Keyboard1_WHEEL		= m_Keyboard1.AddAction("WHEEL", type: InputActionType.Value, binding: "<Mouse>/scroll");

		// Escape
		m_Keyboard1_ESC			= m_Keyboard1.AddAction("ESC", binding: "<Keyboard>/escape");
	}

	public void Dispose()
	{
		// After this call, the actions returned through Keyboard1 must not be used again.
		m_Keyboard1.Dispose();
	}

	public void Enable()
	{
		// Enables all actions of the map at once; until this runs, no action reports input.
		m_Keyboard1.Enable();
	}

	public void Disable()
	{
		m_Keyboard1.Disable();
	}

	public Keyboard1Actions Keyboard1
	{
		// Returns a fresh struct on each get. It holds only a reference to this wrapper, so every
		// copy reads the same actions and the same map.
		get { return new Keyboard1Actions(this); }
	}

	/// <summary>
	/// アクションマップ "Keyboard1" のアクション
	/// </summary>
	public struct Keyboard1Actions
	{
		/// <summary>
		/// This reference is null in a default(Keyboard1Actions), and then every property and
		/// method throws NullReferenceException.
		/// </summary>
		private InputCtrl m_Wrapper;

		public Keyboard1Actions(InputCtrl wrapper)
		{
			m_Wrapper = wrapper;
		}

		public InputAction UP { get { return m_Wrapper.m_Keyboard1_UP; } }
		public InputAction DOWN { get { return m_Wrapper.m_Keyboard1_DOWN; } }
		public InputAction LEFT { get { return m_Wrapper.m_Keyboard1_LEFT; } }
		public InputAction RIGHT { get { return m_Wrapper.m_Keyboard1_RIGHT; } }
		public InputAction A { get { return m_Wrapper.m_Keyboard1_A; } }
		public InputAction ENTER { get { return m_Wrapper.m_Keyboard1_ENTER; } }
		public InputAction B { get { return m_Wrapper.m_Keyboard1_B; } }
		public InputAction CANCEL { get { return m_Wrapper.m_Keyboard1_CANCEL; } }
		public InputAction X { get { return m_Wrapper.m_Keyboard1_X; } }
		public InputAction Y { get { return m_Wrapper.m_Keyboard1_Y; } }
		public InputAction L1 { get { return m_Wrapper.m_Keyboard1_L1; } }
		public InputAction R1 { get { return m_Wrapper.m_Keyboard1_R1; } }
		public InputAction L2 { get { return m_Wrapper.m_Keyboard1_L2; } }
		public InputAction R2 { get { return m_Wrapper.m_Keyboard1_R2; } }
		public InputAction L3 { get { return m_Wrapper.m_Keyboard1_L3; } }
		public InputAction R3 { get { return m_Wrapper.m_Keyboard1_R3; } }
		public InputAction START { get { return m_Wrapper.m_Keyboard1_START; } }
		public InputAction SELECT { get { return m_Wrapper.m_Keyboard1_SELECT; } }
		public InputAction MOUSE_LEFT { get { return m_Wrapper.m_Keyboard1_MOUSE_LEFT; } }
		public InputAction MOUSE_RIGHT { get { return m_Wrapper.m_Keyboard1_MOUSE_RIGHT; } }
		public InputAction MOUSE_CENTER { get { return m_Wrapper.m_Keyboard1_MOUSE_CENTER; } }
		public InputAction WHEEL { get { return m_Wrapper.m_Keyboard1_WHEEL; } }
		public InputAction ESC { get { return m_Wrapper.m_Keyboard1_ESC; } }

		public InputActionMap Get()
		{
			return m_Wrapper.m_Keyboard1;
		}

		public void Enable()
		{
			// Acts on the shared map, so it also enables the actions for every other holder of
			// this wrapper or its views.
			Get().Enable();
		}

		public void Disable()
		{
			Get().Disable();
		}
	}
}
