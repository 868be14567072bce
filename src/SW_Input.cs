/*
 * Gathers per-player input from Steam Input controllers, Input System keyboard and mouse
 * callbacks, and polled keyboard bindings into one table of virtual keys, and answers per-frame
 * queries about it. Each player slot holds Key_Info entries whose Press level persists, while the
 * Trigger and Cancel edges set when Press flips are cleared at the start of every Update. Update
 * polls Steam handles and maps digital actions to virtual keys through listController, then polls
 * the keyboard bindings in listKeyCode, while Input System events write the same entries through
 * their handlers. The component stays disabled until setup runs, and input-type and preset changes
 * are raised through flags that Update turns into one-cycle signals.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Steamworks;
using UnityEngine.InputSystem.Controls;

/// <summary>
/// Single instance through SingletonMono; player slots in listInput are indexed by casting
/// GS_Input.E_TYPE to int, so every query taking eType expects a value below Config.game.PlayerMax.
/// </summary>
public class SW_Input : SingletonMono<SW_Input> {
	/// <summary>
	/// Shown while the OS cursor is hidden and hidden while it is shown; forceCursorFilter can pin
	/// it on, and _setCursorMode skips it when unassigned.
	/// </summary>
	[SerializeField] private GameObject goCursorFilter;

	/// <summary>
	/// State of one player slot: eKeyType is the device last used, ePadType the last non-keyboard
	/// device, hInput the Steam handle seen last frame (zero when none), bActions this frame's
	/// Steam digital action states, vecWheel the last scroll reading.
	/// </summary>
	private class SwInput_Info {
		public bool IS_ENABLE { get; set; }
		public bool IS_LOST_CONTROLLER { get; set; }
		public bool AnyTrigger { get; set; }
		public bool AnyCancel { get; set; }
		public Vector2 vecAngleL;
		public Vector2 vecAngleR;
		public GS_Input.E_KEY_TYPE eKeyType;
		public GS_Input.E_KEY_TYPE ePadType;
		/// <summary>
		/// listKey and listController both hold 27 entries indexed by (int)E_KEY;
		/// listController[k], cast to int, names the digital action index that drives virtual key
		/// k.
		/// </summary>
		public List<Key_Info> listKey;
		public List<GS_Input.E_KEY> listController;
		public bool[]			bActions;
		/// <summary>
		/// Five entries indexed by (int)E_MOUSE; entries 3 and 4 are driven by scroll direction in
		/// _updateWheel rather than by buttons.
		/// </summary>
		public List<Key_Info> listMouse;
		public Vector2 vecWheel;
		public ulong hInput;
		public bool AnyMouseTrigger;
		public bool AnyMouseCancel;
		/// <summary>
		/// Remaining rumble seconds; positive while an _updateVib coroutine is counting down for
		/// this slot.
		/// </summary>
		public float fVibTimer;
	}

	/// <summary>
	/// Press is the held level; Trigger and Cancel are one-frame press and release edges.
	/// OriginalTrigger and OriginalPress follow the raw Steam action edge regardless of key type,
	/// for button capture, and the Repeat fields belong to getKeyRepeat.
	/// </summary>
	private class Key_Info {
		public GS_Input.E_KEY Key { get; set; }
		public bool Trigger { get; set; }
		public bool Cancel { get; set; }
		public bool Click { get; set; }
		public bool Press { get; set; }
		public bool OriginalTrigger { get; set; }
		public bool OriginalPress { get; set; }
		public bool RepeatPress { get; set; }
		public bool IS_Repeat { get; set; }
		public GS_Input.E_REPEAT RepeatMode { get; set; }
		public float RepeatTime { get; set; }
		public float RepeatDelay { get; set; }
		public int RepeatCount { get; set; } = 0;
	}

	public bool bEditorMode;
	public GS_Input.E_KEY_TYPE eEditorKeyType;
	/// <summary>
	/// Filled from Steam each Update; slot i is read as player i's controller, so PlayerMax must
	/// not exceed STEAM_INPUT_MAX_COUNT.
	/// </summary>
	private InputHandle_t[] hControllers;
	InputActionSetHandle_t hActionSet;
	/// <summary>
	/// Filled once by setup in Config.platform.DigitalAction order and read by the same index in
	/// Update, which is why Update must not run before setup outside editor mode.
	/// </summary>
	List<InputDigitalActionHandle_t> listDigitalAction;
	InputAnalogActionHandle_t hAnalogAction;
	private List<SwInput_Info> listInput;
	private InputCtrl input;
	private bool bApplicationFocus;
	private GS_Input.E_ENTER eEnterKey;
	private bool bVibEnable;
	/// <summary>
	/// bChangeInputFlag is armed by the setter below and promoted to bChangeInputUpdate at the end
	/// of Update; the start of the next Update clears it again.
	/// </summary>
	private bool bChangeInputUpdate;
	private bool bChangeInputFlag;
	/// <summary>
	/// Asymmetric: writing arms or disarms the pending flag, reading returns the promoted value.
	/// Example: writing true during a frame makes reads return true after the next Update finishes,
	/// until the Update after that begins.
	/// </summary>
	public bool IS_CHANGEINPUT	{
		get { return this.bChangeInputUpdate; }
		set { bChangeInputFlag = value; }
	}
	/// <summary>
	/// Reports player 0 only; PAD_TYPE likewise keeps player 0's last pad type even while the
	/// keyboard is in use.
	/// </summary>
	public GS_Input.E_KEY_TYPE KEY_TYPE {
		get { return this.listInput[0].eKeyType; }
	}
	public GS_Input.E_KEY_TYPE PAD_TYPE {
		get { return this.listInput[0].ePadType; }
	}

	public bool IS_CURSOR_MODE { get; set; }

	/// <summary>
	/// While true, _setCursorMode ignores every call, freezing cursor visibility and the filter
	/// object.
	/// </summary>
	private bool IS_FORCE_FILTER { get; set; }

	// Key config
	private Vector3 vecCursorPos;
	/// <summary>
	/// Keyboard bindings per player, 27 per player indexed by (int)E_KEY; a Key value of 0
	/// (Key.None) means unbound and is skipped by _updateKeyboard.
	/// </summary>
	private List<List<Key>> listKeyCode;
	/// <summary>
	/// Same two-stage latch as the input-change flags: bPresetFlag is armed by PRESET_MODE and
	/// promoted to bPresetUpdate for one Update cycle.
	/// </summary>
	private bool bPresetUpdate;
	private bool bPresetFlag;
	private Conf_Game.E_KEY_PRISET eKeyPriset;
	/// <summary>
	/// Setting arms bPresetFlag even when the value is unchanged, so changeKeyPreset reports true
	/// after the next Update.
	/// </summary>
	public Conf_Game.E_KEY_PRISET PRESET_MODE {
		get { return this.eKeyPriset; }
		set {
			this.eKeyPriset = value;
			this.bPresetFlag	= true;
		}
	}

	/// <summary>
	/// Builds PlayerMax slots and binding tables, then subscribes each Input System action's
	/// performed and canceled events to one handler, which tells press from release by
	/// context.phase.
	/// </summary>
	void Awake () {
		input = new InputCtrl ();
		listInput = new List<SwInput_Info> ();
		for (int i = 0; i < Config.game.PlayerMax; i++) {
			listInput.Add (new SwInput_Info ());
			listInput [i].listKey = new List<Key_Info> ();
			listInput [i].listController = new List<GS_Input.E_KEY> ();
			listInput[i].eKeyType		= GS_Input.E_KEY_TYPE.Keyboard;
			listInput[i].ePadType		= GS_Input.E_KEY_TYPE.Steam;
			// Each Key_Info is tagged with its own E_KEY, and every controller mapping starts at
			// NEUTRAL, so no Steam action drives a key until setButton assigns one.
			for (int j = 0; j < 27; j++) {
				listInput [i].listKey.Add (new Key_Info(){ Key = (GS_Input.E_KEY)j });
				listInput [i].listController.Add (GS_Input.E_KEY.NEUTRAL);
			}
			listInput [i].listMouse = new List<Key_Info> ();
			for (int j = 0; j < 5; j++) {
				listInput[i].listMouse.Add (new Key_Info ());
			}
			// One flag per configured digital action, refreshed from Steam each Update.
			listInput[i].bActions	= new bool[Config.platform.DigitalAction.Length];
		}
		listKeyCode = new List<List<Key>> ();
		for (int i = 0; i < Config.game.PlayerMax; i++) {
			listKeyCode.Add (new List<Key>());
			for (int j = 0; j < 27; j++) {
				listKeyCode[i].Add (new Key());
			}
		}
		hControllers	= new InputHandle_t[ Constants.STEAM_INPUT_MAX_COUNT ];
		listDigitalAction	= new List<InputDigitalActionHandle_t>();
		bApplicationFocus	= true;
		// Disabling inside Awake stops both Update and OnEnable, so the Input System actions stay
		// disabled and no callbacks arrive until setup sets enabled back to true.
		enabled 			= false;
		eEnterKey			= GS_Input.E_ENTER.A;
		bVibEnable			= true;
		bChangeInputUpdate	= false;

		IS_CURSOR_MODE = false;

		// コールバックの設定
		input.Keyboard1.UP.performed += _onFireUP;
		input.Keyboard1.UP.canceled += _onFireUP;
		input.Keyboard1.DOWN.performed += _onFireDOWN;
		input.Keyboard1.DOWN.canceled += _onFireDOWN;
		input.Keyboard1.LEFT.performed += _onFireLEFT;
		input.Keyboard1.LEFT.canceled += _onFireLEFT;
		input.Keyboard1.RIGHT.performed += _onFireRIGHT;
		input.Keyboard1.RIGHT.canceled += _onFireRIGHT;
		input.Keyboard1.A.performed += _onFireA;
		input.Keyboard1.A.canceled += _onFireA;
		input.Keyboard1.ENTER.performed += _onFireEnter;
		input.Keyboard1.ENTER.canceled += _onFireEnter;
		input.Keyboard1.B.performed += _onFireB;
		input.Keyboard1.B.canceled += _onFireB;
		input.Keyboard1.CANCEL.performed += _onFireCancel;
		input.Keyboard1.CANCEL.canceled += _onFireCancel;
		input.Keyboard1.X.performed += _onFireX;
		input.Keyboard1.X.canceled += _onFireX;
		input.Keyboard1.Y.performed += _onFireY;
		input.Keyboard1.Y.canceled += _onFireY;
		input.Keyboard1.L1.performed += _onFireL1;
		input.Keyboard1.L1.canceled += _onFireL1;
		input.Keyboard1.R1.performed += _onFireR1;
		input.Keyboard1.R1.canceled += _onFireR1;
		input.Keyboard1.L2.performed += _onFireL2;
		input.Keyboard1.L2.canceled += _onFireL2;
		input.Keyboard1.R2.performed += _onFireR2;
		input.Keyboard1.R2.canceled += _onFireR2;
		input.Keyboard1.L3.performed += _onFireL3;
		input.Keyboard1.L3.canceled += _onFireL3;
		input.Keyboard1.R3.performed += _onFireR3;
		input.Keyboard1.R3.canceled += _onFireR3;
		input.Keyboard1.MOUSE_LEFT.performed += _onFireMouseL;
		input.Keyboard1.MOUSE_LEFT.canceled += _onFireMouseL;
		input.Keyboard1.START.performed += _onFireSTART;
		input.Keyboard1.START.canceled += _onFireSTART;
		input.Keyboard1.SELECT.performed += _onFireSELECT;
		input.Keyboard1.SELECT.canceled += _onFireSELECT;
		input.Keyboard1.MOUSE_RIGHT.performed += _onFireMouseR;
		input.Keyboard1.MOUSE_RIGHT.canceled += _onFireMouseR;
		input.Keyboard1.MOUSE_CENTER.performed += _onFireMouseC;
		input.Keyboard1.MOUSE_CENTER.canceled += _onFireMouseC;
		input.Keyboard1.WHEEL.performed += _onFireWheel;
		input.Keyboard1.WHEEL.canceled += _onFireWheel;
		input.Keyboard1.ESC.performed += _onFireEsc;
		input.Keyboard1.ESC.canceled += _onFireEsc;
		// Seeding the last mouse position keeps the first Update from treating the initial
		// position as movement.
		vecCursorPos = Input.mousePosition;
		// Starts with the cursor hidden and the filter object active.
		_setCursorMode(false);
	}

	void Update () {
		// キーコンの更新フラグを初期化
		bPresetUpdate	= false;

		// 入力切替の更新フラグを初期化
		bChangeInputUpdate		= false;

		// Outside editor mode handles are re-read every frame; a controller that disappeared shows
		// up below as a zero handle in its slot.
		if (!bEditorMode)
			// コントローラー情報を更新
			SteamInput.GetConnectedControllers (hControllers);
		else 
		{
			// DEBUG ボタンで切り替える
			if (Input.GetKeyDown(KeyCode.Backspace))
			{
				// Backspace cycles the type with a wrap at 9. Example: value 8 becomes 9 % 9 = 0,
				// and 0 is then replaced by Keyboard.
				eEditorKeyType			= (GS_Input.E_KEY_TYPE)(((int)eEditorKeyType+1) % 9);
				if ((int)eEditorKeyType == 0)
					eEditorKeyType	= GS_Input.E_KEY_TYPE.Keyboard;
			}
			// Written directly because _setType does nothing in editor mode; a change still raises
			// IS_CHANGEINPUT.
			if (listInput[0].eKeyType != eEditorKeyType)
			{
				listInput[0].eKeyType	= eEditorKeyType;
				this.IS_CHANGEINPUT = true;
			}
		}

		// Only while hidden: mouse movement since last frame or a left or right press reveals the
		// cursor and makes player 0 a keyboard user; a key or pad press hides it again through
		// _setCursorMode(false).
		if (!IS_CURSOR_MODE)
		{
			// 前フレームから移動or左右クリックされていた場合、カーソルを表示
			if (vecCursorPos != Input.mousePosition || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
			{
				_setCursorMode(true);
				_setType(0, GS_Input.E_KEY_TYPE.Keyboard);
			}
		}
		vecCursorPos	= Input.mousePosition;

		// Edges from the previous frame are dropped first, so Trigger and Cancel set later in this
		// Update stay readable until the next Update clears them.
		for (int nControllerIdx = 0; nControllerIdx < listInput.Count; nControllerIdx++) {
			// キーの値をクリアする
			for (int i = 0; i < listInput [nControllerIdx].listKey.Count; i++) {
				listInput [nControllerIdx].listKey [i].Trigger = false;
				listInput [nControllerIdx].listKey [i].Cancel = false;
				listInput [nControllerIdx].listKey [i].OriginalTrigger = false;
			}
			// Cleared each frame so a lost controller is signalled for one frame only.
			listInput [nControllerIdx].IS_LOST_CONTROLLER = false;
			listInput [nControllerIdx].AnyTrigger = false;
			listInput [nControllerIdx].AnyCancel = false;
			for (int i = 0; i < listInput[nControllerIdx].listMouse.Count; i++)
			{
				listInput[nControllerIdx].listMouse[i].Trigger    = false;
				listInput[nControllerIdx].listMouse[i].Cancel     = false;
				// Mouse edges and repeat are cleared but mouse Press is kept, so a held button or
				// wheel direction persists.
				listInput[nControllerIdx].listMouse[i].IS_Repeat  = false;
			}
			listInput[nControllerIdx].AnyMouseTrigger = false;
			listInput[nControllerIdx].AnyMouseCancel  = false;
			// Editor Mode以外
			if (!bEditorMode)
			{
				// コントローラーがない場合
				if (hControllers [nControllerIdx].m_InputHandle == 0)
				{
					// 前フレームでコントローラーがあったか判定
					if (listInput[nControllerIdx].hInput != 0)
						listInput [nControllerIdx].IS_LOST_CONTROLLER	= true;
					listInput [nControllerIdx].hInput = 0;
				}
				// コントローラーがあったら移動等の情報を記録
				else 
				{
					listInput [nControllerIdx].hInput = hControllers [nControllerIdx].m_InputHandle;
					InputAnalogActionData_t myAnalogAction;
					// The analog action is stored as the left stick, which the direction cases
					// below also read.
					myAnalogAction = SteamInput.GetAnalogActionData(hControllers[nControllerIdx], hAnalogAction);
					_updateMove (nControllerIdx, myAnalogAction.x, myAnalogAction.y);
					{
						InputDigitalActionData_t	kAction;
						bool		bFlag;

						for (int action = 0; action < Config.platform.DigitalAction.Length; action++)
						{
							kAction = SteamInput.GetDigitalActionData(hControllers[nControllerIdx], listDigitalAction[action]);

							switch(action)
							{
							// Actions 4 to 7 also count as held when the left stick passes the
							// deadzone: 4 for positive x, 5 positive y, 6 negative x, 7 negative
							// y. Example: with a deadzone of 0.2, a stick x of -0.5 holds action 6
							// with no button down.
							case 4:		bFlag = 1 == kAction.bState || Config.game.AnalogDeadzone < listInput[nControllerIdx].vecAngleL.x;	break;
							case 5:		bFlag = 1 == kAction.bState || Config.game.AnalogDeadzone < listInput[nControllerIdx].vecAngleL.y;	break;
							case 6:		bFlag = 1 == kAction.bState || listInput[nControllerIdx].vecAngleL.x < - Config.game.AnalogDeadzone;break;
							case 7:		bFlag = 1 == kAction.bState || listInput[nControllerIdx].vecAngleL.y < - Config.game.AnalogDeadzone;break;
							default:	bFlag = 1 == kAction.bState;	break;
							}

							listInput[nControllerIdx].bActions[action]	= bFlag;

							// OriginalTrigger was cleared earlier this Update, so the empty branch
							// only blocks actions already held last frame; an off-to-on change
							// sets the capture edge.
							if (listInput[nControllerIdx].listKey[action].OriginalTrigger == true || listInput[nControllerIdx].listKey[action].OriginalPress == true)
							{
							}
							else if (bFlag)
							{
								listInput[nControllerIdx].listKey[action].OriginalTrigger	= true;
							}

							// Kept for next frame's comparison.
							listInput[nControllerIdx].listKey[action].OriginalPress	= bFlag;
						}
					}
					// Every key whose mapping is not ESC or NEUTRAL takes its level from bActions
					// at the mapped index, so mapped values must be below DigitalAction.Length.
					for (int j = 0; j < listInput [nControllerIdx].listKey.Count; j++)
					{
						if (GS_Input.E_KEY.ESC == listInput[nControllerIdx].listController[j] || GS_Input.E_KEY.NEUTRAL == listInput[nControllerIdx].listController[j])	continue;
						_updateKey (nControllerIdx, j);
					}
				}
			}
		}

		// Keyboard bindings are polled after the Steam pass; only key indices 0 to 25 are polled
		// here.
		for (int nControllerIdx = 0; nControllerIdx < Config.game.PlayerMax; nControllerIdx++)
		{
			for (int nKeyIdx = 0; nKeyIdx < 26; nKeyIdx++)
			{
				_updateKeyboard(nControllerIdx, (GS_Input.E_KEY)nKeyIdx);
			}
		}

		// キーコンの更新フラグを立てる
		if (bPresetFlag)
		{
			// Promoted at the end of Update so changeKeyPreset is true for readers after this
			// Update until the next one starts.
			bPresetFlag		= false;
			bPresetUpdate	= true;
		}

		if (bChangeInputFlag)
		{
			// Same promotion for the input-type change signal.
			bChangeInputFlag		= false;
			bChangeInputUpdate		= true;
		}
	}

	/// <summary>
	/// Shuts Steam Input down, detaches every handler added in Awake and disposes the generated
	/// action wrapper.
	/// </summary>
	void OnDestroy()
	{
		// ステアムの入力終了
		SteamInput.Shutdown();

		// コールバックの削除
		input.Keyboard1.UP.performed -= _onFireUP;
		input.Keyboard1.UP.canceled -= _onFireUP;
		input.Keyboard1.DOWN.performed -= _onFireDOWN;
		input.Keyboard1.DOWN.canceled -= _onFireDOWN;
		input.Keyboard1.LEFT.performed -= _onFireLEFT;
		input.Keyboard1.LEFT.canceled -= _onFireLEFT;
		input.Keyboard1.RIGHT.performed -= _onFireRIGHT;
		input.Keyboard1.RIGHT.canceled -= _onFireRIGHT;
		input.Keyboard1.A.performed -= _onFireA;
		input.Keyboard1.A.canceled -= _onFireA;
		input.Keyboard1.ENTER.performed -= _onFireEnter;
		input.Keyboard1.ENTER.canceled -= _onFireEnter;
		input.Keyboard1.B.performed -= _onFireB;
		input.Keyboard1.B.canceled -= _onFireB;
		input.Keyboard1.CANCEL.performed -= _onFireCancel;
		input.Keyboard1.CANCEL.canceled -= _onFireCancel;
		input.Keyboard1.X.performed -= _onFireX;
		input.Keyboard1.X.canceled -= _onFireX;
		input.Keyboard1.Y.performed -= _onFireY;
		input.Keyboard1.Y.canceled -= _onFireY;
		input.Keyboard1.L1.performed -= _onFireL1;
		input.Keyboard1.L1.canceled -= _onFireL1;
		input.Keyboard1.R1.performed -= _onFireR1;
		input.Keyboard1.R1.canceled -= _onFireR1;
		input.Keyboard1.L2.performed -= _onFireL2;
		input.Keyboard1.L2.canceled -= _onFireL2;
		input.Keyboard1.R2.performed -= _onFireR2;
		input.Keyboard1.R2.canceled -= _onFireR2;
		input.Keyboard1.L3.performed -= _onFireL3;
		input.Keyboard1.L3.canceled -= _onFireL3;
		input.Keyboard1.R3.performed -= _onFireR3;
		input.Keyboard1.R3.canceled -= _onFireR3;
		input.Keyboard1.START.performed -= _onFireSTART;
		input.Keyboard1.START.canceled -= _onFireSTART;
		input.Keyboard1.SELECT.performed -= _onFireSELECT;
		input.Keyboard1.SELECT.canceled -= _onFireSELECT;
		input.Keyboard1.MOUSE_LEFT.performed -= _onFireMouseL;
		input.Keyboard1.MOUSE_LEFT.canceled -= _onFireMouseL;
		input.Keyboard1.MOUSE_RIGHT.performed -= _onFireMouseR;
		input.Keyboard1.MOUSE_RIGHT.canceled -= _onFireMouseR;
		input.Keyboard1.MOUSE_CENTER.canceled -= _onFireMouseC;
		input.Keyboard1.MOUSE_CENTER.performed -= _onFireMouseC;
		input.Keyboard1.WHEEL.performed -= _onFireWheel;
		input.Keyboard1.WHEEL.canceled -= _onFireWheel;
		input.Keyboard1.ESC.performed -= _onFireEsc;
		input.Keyboard1.ESC.canceled -= _onFireEsc;
		input.Dispose();
	}
		
	/// <summary>
	/// Tying Enable and Disable to the component means actions only deliver callbacks while it is
	/// enabled.
	/// </summary>
	void OnEnable() { input.Enable (); }
	void OnDisable() { input.Disable (); }

	/// <summary>
	/// On regaining focus, edges and repeat state are dropped so nothing pressed while away fires,
	/// and a pending change signal is cancelled; Press is kept. The focus flag also gates the
	/// callbacks and keyboard polling.
	/// </summary>
	void OnApplicationFocus(bool bFocus){
		if (bFocus)
		{
			// 入ってきたらトリガー情報をクリア
			for (int i = 0; i < listInput.Count; i++)
			{
				for (int j = 0; j < listInput [i].listKey.Count; j++)
				{
					listInput [i].listKey [j].Trigger	= false;
					listInput [i].listKey [j].Cancel	= false;
					listInput [i].listKey [j].IS_Repeat	= false;
					listInput [i].AnyTrigger			= false;
					listInput [i].AnyCancel				= false;
				}
				listInput[i].AnyMouseTrigger = false;
				listInput[i].AnyMouseCancel  = false;
			}
			// 入力切替の更新中断
			bChangeInputUpdate	= false;
		}
		bApplicationFocus	= bFocus;
	}

	/// <summary>
	/// Stores a keyboard axis value as the left stick x of the player named by the action map and
	/// marks that player as a keyboard user.
	/// </summary>
	void _onFireMoveX(InputAction.CallbackContext context)
	{
		if (!bApplicationFocus)	return;

		int nControllerIdx	= 0;

		// Non-digits are stripped from the action map name and one is subtracted, so a map named
		// Keyboard1 gives slot 0; a name without digits makes int.Parse throw.
		nControllerIdx	= int.Parse(Regex.Replace(context.action.actionMap.name, "[^0-9]", ""))-1;

		if (!bEditorMode)
		{
			// Same rule as _setType: only player 0 raises IS_CHANGEINPUT.
			if (nControllerIdx == 0 && listInput[nControllerIdx].eKeyType != GS_Input.E_KEY_TYPE.Keyboard)
				IS_CHANGEINPUT			= true;
			listInput[nControllerIdx].eKeyType	= GS_Input.E_KEY_TYPE.Keyboard;
		}

		listInput[nControllerIdx].vecAngleL.x = context.ReadValue<float>();
	}

	void _onFireMoveY(InputAction.CallbackContext context)
	{
		if (!bApplicationFocus)	return;

		int nControllerIdx	= 0;

		nControllerIdx	= int.Parse(Regex.Replace(context.action.actionMap.name, "[^0-9]", ""))-1;

		if (!bEditorMode)
		{
			if (nControllerIdx == 0 && listInput[nControllerIdx].eKeyType != GS_Input.E_KEY_TYPE.Keyboard)
				IS_CHANGEINPUT			= true;
			listInput[nControllerIdx].eKeyType	= GS_Input.E_KEY_TYPE.Keyboard;
		}

		listInput[nControllerIdx].vecAngleL.y = context.ReadValue<float>();
	}

	/// <summary>
	/// Direction actions feed both the plain and the PUZZLE_ virtual key, so both read the same
	/// key.
	/// </summary>
	void _onFireUP(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.UP); _updateKey(context, GS_Input.E_KEY.PUZZLE_UP); }
	void _onFireDOWN(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.DOWN); _updateKey(context, GS_Input.E_KEY.PUZZLE_DOWN); }
	void _onFireLEFT(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.LEFT); _updateKey(context, GS_Input.E_KEY.PUZZLE_LEFT); }
	void _onFireRIGHT(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.RIGHT); _updateKey(context, GS_Input.E_KEY.PUZZLE_RIGHT); }
	/// <summary>
	/// With eEnterKey A, the A and ENTER actions drive E_KEY.A and the B action drives E_KEY.B;
	/// otherwise the two are swapped. CANCEL always drives E_KEY.B.
	/// </summary>
	void _onFireA(InputAction.CallbackContext context) { _updateKey(context, eEnterKey == GS_Input.E_ENTER.A ? GS_Input.E_KEY.A: GS_Input.E_KEY.B); }
	void _onFireEnter(InputAction.CallbackContext context) { _updateKey(context, eEnterKey == GS_Input.E_ENTER.A ? GS_Input.E_KEY.A: GS_Input.E_KEY.B); }
	void _onFireB(InputAction.CallbackContext context) { _updateKey(context, eEnterKey == GS_Input.E_ENTER.A ? GS_Input.E_KEY.B: GS_Input.E_KEY.A); }
	void _onFireCancel(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.B); }
	void _onFireX(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.X); }
	void _onFireY(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.Y); }
	void _onFireL1(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.L1); }
	void _onFireR1(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.R1); }
	void _onFireL2(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.L2); }
	void _onFireR2(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.R2); }
	void _onFireL3(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.L3); }
	void _onFireR3(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.R3); }
	void _onFireSTART(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.START); }
	void _onFireSELECT(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.SELECT); }
	/// <summary>
	/// Mouse buttons go to listMouse, not listKey.
	/// </summary>
	void _onFireMouseL(InputAction.CallbackContext context) { _updateMouse(context, GS_Input.E_MOUSE.LEFT); }
	void _onFireMouseR(InputAction.CallbackContext context) { _updateMouse(context, GS_Input.E_MOUSE.RIGHT); }
	void _onFireMouseC(InputAction.CallbackContext context) { _updateMouse(context, GS_Input.E_MOUSE.CENTER); }
	void _onFireWheel(InputAction.CallbackContext context) { _updateWheel(context); }
	void _onFireEsc(InputAction.CallbackContext context) { _updateKey(context, GS_Input.E_KEY.ESC); }

	/// <summary>
	/// Polls one bound key through Keyboard.current edges. Release is checked first, so if both
	/// happen in one frame only the release is handled; whichever player's bindings nIdx selects,
	/// the edge is written to player 0's entry.
	/// </summary>
	void _updateKeyboard(int nIdx, GS_Input.E_KEY eKey)
	{
		// Skipped when unfocused or when the binding is Key 0.
		if (false == bApplicationFocus || listKeyCode[nIdx][(int)eKey] == (Key)0)	return;

		int nControllerIdx	= 0;
		var kKey = listInput[nControllerIdx].listKey [(int)eKey];

		if(((ButtonControl)Keyboard.current[listKeyCode[nIdx][(int)eKey]]).wasReleasedThisFrame)
		{
			if (kKey != null && kKey.Press)
			{
				kKey.Cancel = true;
				kKey.Press = false;
				listInput [nControllerIdx].AnyCancel = true;
				return;
			}
		}
		else
		if(((ButtonControl)Keyboard.current[listKeyCode[nIdx][(int)eKey]]).wasPressedThisFrame)
		{
			if (kKey != null && kKey.Press == false)
			{
				kKey.Trigger = true;
				kKey.Press = true;
				listInput [nControllerIdx].AnyTrigger = true;
				// A key press hides the cursor and marks player 0 as a keyboard user.
				_setCursorMode(false);
				_setType(nControllerIdx, GS_Input.E_KEY_TYPE.Keyboard);
			}
		}
	}

	/// <summary>
	/// Handles keyboard action callbacks: any phase other than Performed is a release, which clears
	/// Press and raises Cancel; Performed sets Press and Trigger. Edges need a real change of
	/// Press, so repeated performed events while held add no extra Trigger.
	/// </summary>
	void _updateKey(InputAction.CallbackContext context, GS_Input.E_KEY eKey)
	{
		// Controls whose path lacks Keyboard are ignored, so other devices bound to the same
		// action do not touch the key table here.
		if (false == bApplicationFocus || false == context.control.path.Contains("Keyboard"))	return;

		int	nControllerIdx	= 0;

		nControllerIdx	= int.Parse(Regex.Replace(context.action.actionMap.name, "[^0-9]", ""))-1;

		var kKey = listInput[nControllerIdx].listKey [(int)eKey];

		// Set before the phase check, so even a release marks the player as a keyboard user.
		_setType(nControllerIdx, GS_Input.E_KEY_TYPE.Keyboard);

		if (context.phase != InputActionPhase.Performed)
		{
			if (kKey != null && kKey.Press)
			{
				kKey.Cancel = true;
				kKey.Press = false;
				listInput [nControllerIdx].AnyCancel = true;
				return;
			}
		}
		else
		{
			if (kKey != null && kKey.Press == false)
			{
				kKey.Trigger = true;
				kKey.Press = true;
				listInput [nControllerIdx].AnyTrigger = true;
				_setCursorMode(false);
			}
		}
	}
	/// <summary>
	/// Applies one Steam-mapped key: the level comes from bActions at the mapped action index, and
	/// edges are raised only when it differs from Press.
	/// </summary>
	void _updateKey(int nControllerIdx, int nActionIdx)
	{
		bool				bFlag;
		Key_Info			kKey;

		bFlag	= listInput[nControllerIdx].bActions[(int)listInput [nControllerIdx].listController [nActionIdx]];
		kKey	= listInput [nControllerIdx].listKey [nActionIdx];

		// Any held mapped action re-detects the device, which can switch the player from Keyboard
		// to a pad type before the check below.
		if (bFlag)
			_updateKeyType(nControllerIdx);

		// Because a held action has already switched the type, this return skips releases seen
		// while the player is a keyboard user and presses from devices _updateKeyType maps to
		// Keyboard.
		if (listInput [nControllerIdx].eKeyType == GS_Input.E_KEY_TYPE.Keyboard)	return;

		if (!bFlag && kKey.Press)
		{
			kKey.Cancel = true;
			kKey.Press = false;
			listInput [nControllerIdx].AnyCancel = true;
			return;
		}
		else if (bFlag)
		{
			if (kKey.Press == false)
			{
				kKey.Trigger = true;
				kKey.Press = true;
				listInput [nControllerIdx].AnyTrigger = true;

				_setCursorMode(false);
			}
		}
	}

	/// <summary>
	/// Mouse counterpart of the keyboard handler; its edges raise the player's AnyTrigger and
	/// AnyCancel, the same flags keys use.
	/// </summary>
	void _updateMouse(InputAction.CallbackContext context, GS_Input.E_MOUSE eKey)
	{
		int	nControllerIdx	= 0;
		Key_Info kKey;

		nControllerIdx	= int.Parse(Regex.Replace(context.action.actionMap.name, "[^0-9]", ""))-1;

		// A map numbered 0 yields -1 and is ignored; a name with no digits still throws in
		// int.Parse.
		if (nControllerIdx < 0)			return;

		kKey = listInput[nControllerIdx].listMouse [(int)eKey];

		_setType(nControllerIdx, GS_Input.E_KEY_TYPE.Keyboard);

		if (context.phase != InputActionPhase.Performed)
		{
			if (kKey != null && kKey.Press)
			{
				kKey.Cancel = true;
				kKey.Press = false;
				listInput[nControllerIdx].AnyCancel = true;
				return;
			}
		}
		else
		{
			if (kKey != null && kKey.Press == false)
			{
				kKey.Trigger = true;
				kKey.Press = true;
				listInput[nControllerIdx].AnyTrigger = true;
			}
		}
	}

	void _updateWheel(InputAction.CallbackContext context)
	{
		int					nControllerIdx;

		nControllerIdx	= 0;

		nControllerIdx	= int.Parse(Regex.Replace(context.action.actionMap.name, "[^0-9]", ""))-1;

		if (!bEditorMode)
		{
			if (nControllerIdx == 0 && listInput[nControllerIdx].eKeyType != GS_Input.E_KEY_TYPE.Keyboard)
				IS_CHANGEINPUT	= true;

			listInput [nControllerIdx].eKeyType		= GS_Input.E_KEY_TYPE.Keyboard;
		}

		// On canceled, ReadValue returns a zero vector, which clears both wheel entries below.
		listInput [nControllerIdx].vecWheel		= context.ReadValue<Vector2>();

		// ループさせるため一方しか受け付けない
		if (0 < listInput[nControllerIdx].vecWheel.y)
		{
			// A positive reading sets entry 3 without clearing entry 4; only a zero reading clears
			// both.
			listInput[nControllerIdx].listMouse [3].Press		= true;
		}
		else if (listInput[nControllerIdx].vecWheel.y < 0)
		{
			listInput [nControllerIdx].listMouse [4].Press = true;
		}
		else{
			listInput[nControllerIdx].listMouse[3].Press		= false;
			listInput[nControllerIdx].listMouse[4].Press		= false;
		}
	}

	/// <summary>
	/// Overwrites the left stick each frame for players with a connected controller, replacing any
	/// keyboard axis value written by callbacks.
	/// </summary>
	void _updateMove(int nControllerIdx, float fX, float fY) {
		listInput [nControllerIdx].vecAngleL.x = fX;
		listInput [nControllerIdx].vecAngleL.y = fY;
	}

	/// <summary>
	/// Maps the Steam device type of this player's handle to a key type and applies it through
	/// _setType.
	/// </summary>
	void _updateKeyType(int nControllerIdx)
	{
		ESteamInputType				eDevice;
		GS_Input.E_KEY_TYPE			eKeyType;

		eDevice = SteamInput.GetInputTypeForHandle (hControllers[nControllerIdx]);

		switch(eDevice)
		{
		case ESteamInputType.k_ESteamInputType_GenericGamepad:		eKeyType	= GS_Input.E_KEY_TYPE.Generic;	break;
		case ESteamInputType.k_ESteamInputType_XBox360Controller:
		case ESteamInputType.k_ESteamInputType_XBoxOneController:	eKeyType	= GS_Input.E_KEY_TYPE.Xbox;		break;
		case ESteamInputType.k_ESteamInputType_SwitchJoyConPair:
		case ESteamInputType.k_ESteamInputType_SwitchJoyConSingle:
		case ESteamInputType.k_ESteamInputType_SwitchProController:eKeyType	= GS_Input.E_KEY_TYPE.Switch;	break;
		case ESteamInputType.k_ESteamInputType_PS4Controller:
		// PS3 shares the PS4 type.
		case ESteamInputType.k_ESteamInputType_PS3Controller:		eKeyType	= GS_Input.E_KEY_TYPE.PS4;		break;
		case ESteamInputType.k_ESteamInputType_PS5Controller:		eKeyType	= GS_Input.E_KEY_TYPE.PS5;		break;
		case ESteamInputType.k_ESteamInputType_SteamController:	eKeyType	= GS_Input.E_KEY_TYPE.Steam;	break;
		// The Steam Deck is reported as Xbox; unknown devices fall back to Keyboard, which makes
		// _updateKey drop their input.
		case ESteamInputType.k_ESteamInputType_SteamDeckController:eKeyType	= GS_Input.E_KEY_TYPE.Xbox;		break;
		default:													eKeyType	= GS_Input.E_KEY_TYPE.Keyboard;	break;
		}

		_setType(nControllerIdx, eKeyType);
	}

	/// <summary>
	/// Does nothing in editor mode. Only player 0 raises IS_CHANGEINPUT, and ePadType keeps the
	/// last pad type so PAD_TYPE still has a value while the keyboard is used.
	/// </summary>
	void _setType(int nIdx, GS_Input.E_KEY_TYPE eKeyType)
	{
		if (!bEditorMode)
		{
			if (nIdx == 0 && listInput[nIdx].eKeyType != eKeyType)
				IS_CHANGEINPUT	= true;

			listInput [nIdx].eKeyType = eKeyType;

			if (eKeyType != GS_Input.E_KEY_TYPE.Keyboard)
				listInput[nIdx].ePadType	= eKeyType;
		}
	}

	/** カーソル非表示かどうかを設定する　 */
	private void _setCursorMode(bool bEnable) {
		// While forced, calls are ignored; otherwise the OS cursor and the filter object are kept
		// opposite, a visible cursor meaning an inactive filter.
		if (IS_FORCE_FILTER) return;

		IS_CURSOR_MODE = bEnable;
		Cursor.visible = bEnable;
		goCursorFilter?.SetActive(!bEnable);
	}

	/// <summary>
	/// Counts fVibTimer down by frame time, then stops both motors. sendVib can raise fVibTimer
	/// during the countdown to extend the rumble instead of starting another coroutine.
	/// </summary>
	IEnumerator _updateVib (GS_Input.E_TYPE eType, float fTimer)
	{
		listInput[(int)eType].fVibTimer = fTimer;
		while (0 < listInput[(int)eType].fVibTimer)
		{
			listInput[(int)eType].fVibTimer -= Time.deltaTime;
			yield return null;
		}
		// With fTimer 0 or less the loop never yields, so this stop is sent at once inside
		// StartCoroutine.
		SteamInput.TriggerVibration (hControllers [(int)eType], 0, 0);
	}

	/// <summary>
	/// ステアム入力システムを初期化し、入力制御を有効化する
	/// 入力状態を継続的に監視できるように、Updateを有効化する
	/// </summary>
	public void setup()
	{
		// In editor mode Steam is not initialized and the handles stay empty; Update's Steam
		// branch is skipped in editor mode, so they are never read.
		if (!bEditorMode)
		{
			// ステアム入力システムの初期化
			SteamInput.Init (true);

			// 接続されているコントローラーのハンドルを取得
			SteamInput.GetConnectedControllers (hControllers);

			// アクションセットのハンドルを取得
			hActionSet = SteamInput.GetActionSetHandle(Config.platform.InputActionSet);
			// デジタルアクションのハンドルを取得
			for (int action = 0; action < Config.platform.DigitalAction.Length; action++)
			{
				// This order fixes the action index shared by bActions, listKey and the values
				// stored through setButton.
				listDigitalAction.Add(SteamInput.GetDigitalActionHandle(Config.platform.DigitalAction[action]));
			}

			// アナログアクションのハンドルを取得
			hAnalogAction = SteamInput.GetAnalogActionHandle(Config.platform.AnalogAction);

		}

		// ここから、Updateイベントの実行が開始される
		enabled = true;
	}

	/// <summary>
	/// 全入力でキーが押されたかどうか
	/// </summary>
	/// <returns><c>true</c>, 入力が押されたら, <c>false</c> 操作がないか
	/// 押されていない.</returns>
	/// <param name="eKey">キー列挙型</param>
	public bool getKeyDown(GS_Input.E_KEY eKey)
	{
		// True when any player's key was triggered this frame.
		for(int i = 0 ; i < listInput.Count ; i++)
		{
			if(listInput[i].listKey[(int)eKey].Trigger)	return true;
		}
		return false;
	}

	/// <summary>
	/// 指定入力でキーが押されたかどうか
	/// </summary>
	/// <returns><c>true</c>, キーが押された, <c>false</c> 押されていない.</returns>
	/// <param name="eKey">キー列挙型</param>
	/// <param name="eType">デバイス種類</param>
	public bool getKeyDown(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType)
	{
		return listInput [(int)eType].listKey [(int)eKey].Trigger;
	}

	/// <summary>
	/// 指定入力で何かキーが押されたかどうか
	/// </summary>
	/// <returns><c>true</c>, キーが押された, <c>false</c> 押されていない.</returns>
	/// <param name="eType">デバイス種類</param>
	public bool getAnyKeyDown(GS_Input.E_TYPE eType)
	{
		return listInput [(int)eType].AnyTrigger;
	}

	/// <summary>
	/// 全入力でキーが離されたかどうか
	/// </summary>
	/// <returns><c>true</c>, 入力が離された, <c>false</c> 操作がないか
	/// 離されていない.</returns>
	/// <param name="eKey">キー列挙型</param>
	public bool getKeyUp(GS_Input.E_KEY eKey)
	{
		// True when any player released the key this frame.
		for (int i = 0; i < listInput.Count; i++)
		{
			if (listInput[i].listKey[(int)eKey].Cancel == true)	return true;
		}
		return false;
	}
	/// <summary>
	/// 指定入力でキーが離されたかどうか
	/// </summary>
	/// <returns><c>true</c>, キーが離された, <c>false</c> 離されていない.</returns>
	/// <param name="eKey">キー列挙型</param>
	/// <param name="eType">デバイス種類</param>
	public bool getKeyUp(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType)
	{
		return listInput[(int)eType].listKey[(int)eKey].Cancel;
	}

	/// <summary>
	/// 全入力でキーを押してるかどうか
	/// </summary>
	/// <returns><c>true</c>, 押している, <c>false</c> それ以外.</returns>
	/// <param name="eKey">キー列挙型</param>
	public bool getKeyPress(GS_Input.E_KEY eKey)
	{
		// True while any player holds the key.
		for (int i = 0; i < listInput.Count; i++)
		{
			if (listInput [i].listKey [(int)eKey].Press == true)	return true;
		}
		return false;
	}
	/// <summary>
	/// 指定入力でキーを押してるかどうか
	/// </summary>
	/// <returns><c>true</c>, 押している, <c>false</c> それ以外.</returns>
	/// <param name="eKey">キー列挙型</param>
	/// <param name="eType">デバイス種類</param>
	public bool getKeyPress(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType)
	{
		return listInput[(int)eType].listKey[(int)eKey].Press;
	}

	/// <summary>
	/// マウス入力でキーが押されたかどうか
	/// </summary>
	/// <returns><c>true</c>, キーが押された, <c>false</c> 押されていない.</returns>
	/// <param name="eKey">キー列挙型</param>
	/// <param name="eType">デバイス種類</param>
	public bool getMouseDown(GS_Input.E_MOUSE eKey, GS_Input.E_TYPE eType)
	{
		return listInput[(int)eType].listMouse[(int)eKey].Trigger;
	}

	/// <summary>
	/// マウス入力でキーが離されたかどうか
	/// </summary>
	/// <returns><c>true</c>, キーが離された, <c>false</c> 離されていない.</returns>
	/// <param name="eKey">キー列挙型</param>
	/// <param name="eType">デバイス種類</param>
	public bool getMouseUp(GS_Input.E_MOUSE eKey, GS_Input.E_TYPE eType)
	{
		return listInput[(int)eType].listMouse[(int)eKey].Cancel;
	}

	/// <summary>
	/// マウス入力でキーを押してるかどうか
	/// </summary>
	/// <returns><c>true</c>, 押している, <c>false</c> それ以外.</returns>
	/// <param name="eKey">キー列挙型</param>
	/// <param name="eType">デバイス種類</param>
	public bool getMousePress(GS_Input.E_MOUSE eKey, GS_Input.E_TYPE eType)
	{
		return listInput[(int)eType].listMouse[(int)eKey].Press;
	}

	/// <summary>
	/// 次回フレームで入力の種類を再判定する
	/// </summary>
	public void updateInputType()
	{
		this.IS_CHANGEINPUT	= true;
	}
	/// <summary>
	/// 入力の種類の更新中かどうか
	/// </summary>
	/// <returns><c>true</c>, 更新中, <c>false</c> それ以外.</returns>
	public bool changeInputType()
	{
		return this.IS_CHANGEINPUT;
	}

	/// <summary>
	/// プリセット設定を変更されたかどうか
	/// </summary>
	/// <returns><c>true</c>, 変更されたフレーム, <c>false</c> それ以外.</returns>
	public bool changeKeyPreset()
	{
		return bPresetUpdate;
	}

	/// <summary>
	/// 接続されていたコントローラーが外されたかどうか
	/// </summary>
	public bool isLostController(GS_Input.E_TYPE eType)
	{
		return listInput[(int)eType].IS_LOST_CONTROLLER;
	}

	/// <summary>
	/// Fires on the press frame, then at InputRepeatRate intervals of the current stage, stepping
	/// up a stage whenever InputRepeatDelay of that stage has passed, until eRepeatMax. Call it
	/// once per key per frame, since it updates the key's timers; with positive rates a second call
	/// in the same frame returns false.
	/// </summary>
	public bool getKeyRepeat(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType, GS_Input.E_REPEAT eRepeatInit, GS_Input.E_REPEAT eRepeatMax)
	{
		// 拡張リピート判定
		// フォーカスが外れている間はリピートさせない
		if (!bApplicationFocus)
		{
			// Unfocused, the key's held and repeat state is wiped so no repeat resumes when focus
			// returns.
			listInput [(int)eType].listKey [(int)eKey].Press			= false;
			listInput [(int)eType].listKey [(int)eKey].IS_Repeat		= false;
			listInput [(int)eType].listKey [(int)eKey].RepeatPress		= false;
			listInput [(int)eType].listKey [(int)eKey].RepeatCount		= 0;
			return false;
		}

		bool		bFlag	= false;
		bool		bNext	= listInput [(int)eType].listKey [(int)eKey].Press;
		// A change of Press restarts the stage and both timers from now and fires only on the
		// press side.
		if (listInput [(int)eType].listKey [(int)eKey].RepeatPress != (bNext))
		{
			listInput [(int)eType].listKey [(int)eKey].RepeatPress	= (bNext);
			listInput [(int)eType].listKey [(int)eKey].IS_Repeat	= (bNext);
			listInput [(int)eType].listKey [(int)eKey].RepeatMode	= eRepeatInit;
			listInput [(int)eType].listKey [(int)eKey].RepeatTime	= Time.time;
			listInput [(int)eType].listKey [(int)eKey].RepeatDelay	= Time.time;
			listInput [(int)eType].listKey [(int)eKey].RepeatCount	= 0;
			bFlag	= bNext;
		}

		if (listInput [(int)eType].listKey [(int)eKey].IS_Repeat == true)
		{
			// Example with delay[init] 1.0, rate[init] 0.5 and rate[init+1] 0.1 seconds: a press
			// at 0 fires at 0 and 0.5; at 1.0 the stage advances and fires, then 1.1, 1.2 and so
			// on.
			if (listInput[(int)eType].listKey[(int)eKey].RepeatMode < eRepeatMax
				&& listInput [(int)eType].listKey [(int)eKey].RepeatDelay + Config.game.InputRepeatDelay[(int)listInput [(int)eType].listKey [(int)eKey].RepeatMode] <= Time.time)
			{
				listInput [(int)eType].listKey [(int)eKey].RepeatMode++;
				listInput [(int)eType].listKey [(int)eKey].RepeatTime	= Time.time;
				listInput [(int)eType].listKey [(int)eKey].RepeatDelay	= Time.time;
				listInput [(int)eType].listKey [(int)eKey].RepeatCount++;
				bFlag	= true;
			}
			// Uses the stage possibly just advanced above; since RepeatTime was reset at the same
			// time, that case does not fire twice.
			if (listInput [(int)eType].listKey [(int)eKey].RepeatTime + Config.game.InputRepeatRate[(int)listInput [(int)eType].listKey [(int)eKey].RepeatMode] <= Time.time)
			{
				listInput [(int)eType].listKey [(int)eKey].RepeatTime	= Time.time;
				listInput [(int)eType].listKey [(int)eKey].RepeatCount++;
				bFlag	= true;
			}
		}

		return bFlag;
	}
	public bool getKeyRepeat(GS_Input.E_KEY eKey, GS_Input.E_TYPE eType, GS_Input.E_REPEAT eRepeatInit, GS_Input.E_REPEAT eRepeatMax, out int nCount)
	{
		bool		bResult;

		bResult = getKeyRepeat(eKey, eType, eRepeatInit, eRepeatMax);
		// RepeatCount counts repeats since the press, so it is 0 on the press frame and grows by
		// one per firing after.
		nCount	= listInput [(int)eType].listKey [(int)eKey].RepeatCount;

		return bResult;
	}

	/// <summary>
	/// 十字キー入力の実施
	/// </summary>
	/// <param name="eType">デバイス種類</param>
	/// <param name="act">当該ボタン入力時実行パブリックメソッド</param>
	public void clossButton(GS_Input.E_TYPE eType, Action<GS_Input.E_KEY> act)
	{
		// Calls act for each direction triggered this frame, in the order up, down, left, right; a
		// null act only skips the calls.
		if (getKeyDown(GS_Input.E_KEY.UP, eType))		if (act != null)		act(GS_Input.E_KEY.UP);
		if (getKeyDown(GS_Input.E_KEY.DOWN, eType))		if (act != null)		act(GS_Input.E_KEY.DOWN);
		if (getKeyDown(GS_Input.E_KEY.LEFT, eType))		if (act != null)		act(GS_Input.E_KEY.LEFT);
		if (getKeyDown(GS_Input.E_KEY.RIGHT, eType))	if (act != null)		act(GS_Input.E_KEY.RIGHT);
	}

	/// <summary>
	/// 十字キーリピート入力の実施
	/// </summary>
	/// <param name="eType">デバイス種類</param>
	/// <param name="eRepeatInit"> リピートの初期値（何秒でリピートするか）</param>
	/// <param name="eRepeatMax"> リピートの高速上限値（これ以上のリピートはしない）</param>
	/// <param name="act">当該ボタン入力時実行パブリックメソッド</param>
	public void clossButtonRepeat(GS_Input.E_TYPE eType, GS_Input.E_REPEAT eRepeatInit, GS_Input.E_REPEAT eRepeatMax, Action<GS_Input.E_KEY> act)
	{
		// Shares getKeyRepeat's per-key timers, so calling this in a frame consumes the repeat
		// state for these four keys.
		if (getKeyRepeat(GS_Input.E_KEY.UP, eType, eRepeatInit, eRepeatMax))		if (act != null)		act(GS_Input.E_KEY.UP);
		if (getKeyRepeat(GS_Input.E_KEY.DOWN, eType, eRepeatInit, eRepeatMax))		if (act != null)		act(GS_Input.E_KEY.DOWN);
		if (getKeyRepeat(GS_Input.E_KEY.LEFT, eType, eRepeatInit, eRepeatMax))		if (act != null)		act(GS_Input.E_KEY.LEFT);
		if (getKeyRepeat(GS_Input.E_KEY.RIGHT, eType, eRepeatInit, eRepeatMax))		if (act != null)		act(GS_Input.E_KEY.RIGHT);
	}

	/// <summary>
	/// 左アナログスティックの入力状態を取得し、もし操作がないなら十字キーを標準値に入れて取得
	/// </summary>
	/// <returns>スティックの入力状態(-1.0~1.0)</returns>
	/// <param name="eType">デバイス種類</param>
	public Vector2 getAnalogL(GS_Input.E_TYPE eType)
	{
		Vector2	vecAngle	= Vector2.zero;

		vecAngle = listInput[(int)eType].vecAngleL;

		// A zero stick falls back to the held direction keys. Example: UP and RIGHT give (1, 1),
		// normalized to about (0.707, 0.707); UP with DOWN gives y = 1, as UP is checked later.
		if (vecAngle == Vector2.zero)
		{
			if (getKeyPress(GS_Input.E_KEY.DOWN, eType))		vecAngle.y = -1f;
			if (getKeyPress(GS_Input.E_KEY.UP, eType))			vecAngle.y = 1f;
			if (getKeyPress(GS_Input.E_KEY.LEFT, eType))		vecAngle.x = -1f;
			if (getKeyPress(GS_Input.E_KEY.RIGHT, eType))		vecAngle.x = 1f;
			vecAngle.Normalize();
		}

		return vecAngle;
	}
	/// <summary>
	/// 右アナログスティックの入力状態を取得し、もし操作がないなら十字キーを標準値に入れて取得
	/// </summary>
	/// <returns>スティックの入力状態(-1.0~1.0)</returns>
	/// <param name="eType">デバイス種類</param>
	public Vector2 getAnalogR(GS_Input.E_TYPE eType)
	{
		Vector2	vecAngle	= Vector2.zero;

		vecAngle = listInput[(int)eType].vecAngleR;

		// Same direction-key fallback as getAnalogL, applied to the right stick value.
		if (vecAngle == Vector2.zero)
		{
			if (getKeyPress(GS_Input.E_KEY.DOWN, eType))		vecAngle.y = -1f;
			if (getKeyPress(GS_Input.E_KEY.UP, eType))			vecAngle.y = 1f;
			if (getKeyPress(GS_Input.E_KEY.LEFT, eType))		vecAngle.x = -1f;
			if (getKeyPress(GS_Input.E_KEY.RIGHT, eType))		vecAngle.x = 1f;
			vecAngle.Normalize();
		}

		return vecAngle;
	}

	/// <summary>
	/// 振動
	/// </summary>
	/// <param name="eType">デバイス種類</param>
	/// <param name="usLeftSpeed">左振動スピード</param>
	/// <param name="usRightSpeed">右振動スピード</param>
	/// <param name="fTimer">振動を停止する秒数</param>
	public void sendVib(GS_Input.E_TYPE eType, ushort usLeftSpeed, ushort usRightSpeed, float fTimer)
	{
		// With vibration disabled or fTimer not positive no motor speed is sent, but a countdown
		// still runs and ends with a stop.
		if (bVibEnable && 0 < fTimer)
			SteamInput.TriggerVibration (hControllers [(int)eType], usLeftSpeed, usRightSpeed);
		// A running countdown is extended to fTimer rather than starting a second coroutine.
		if (0 < listInput[(int)eType].fVibTimer)
		{
			listInput[(int)eType].fVibTimer = fTimer;
			return;
		}
		StartCoroutine (_updateVib (eType, fTimer));
	}

	/// <summary>
	/// バイブ使用可能状態の設定
	/// </summary>
	/// <param name="bEnable">使用可能にするかどうか</param>
	public void setVibration(bool bEnable)
	{
		// 振動を使えるかをONOFF
		bVibEnable = bEnable;
	}

	/// <summary>
	/// ○×入力のボタンチェンジ
	/// 初期値は〇=Aボタン ×=Bボタン
	/// もし任天堂みたく〇=Bボタン ×=Aボタンにしたい場合は以下の戻り値を使用する
	/// </summary>
	/// <param name="eEnter">Enter key. 0: A; 1: B </param>
	public void setEnterKey(int eEnter)
	{
		// The integer is cast straight to GS_Input.E_ENTER; only the A value keeps confirm on
		// E_KEY.A.
		eEnterKey	= (GS_Input.E_ENTER)eEnter;
	}

	/// <summary>
	/// 仮想ボタンを、コントローラーボタンに当てはめる
	/// ため実１行程で終わる
	/// </summary>
	/// <param name="eType">デバイス種類</param>
	/// <param name="eKey">仮想ボタン</param>
	/// <param name="eButton">割り当てるコントローラーボタン</param>
	public void setButton(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey, GS_Input.E_KEY eButton)
	{
		// eButton cast to int indexes bActions in Update, so it must be a digital action index
		// such as getFirstButton returns; NEUTRAL or ESC turns the Steam mapping off for that key.
		listInput[(int)eType].listController[(int)eKey]	= eButton;
	}

	/// <summary>
	/// 仮想ボタンを、コントローラーボタンに当てはめたものを取得する
	/// </summary>
	/// <returns>コントローラー用ボタンのInt値</returns>
	/// <param name="eType">デバイス種類</param>
	/// <param name="eKey">仮想ボタン</param>
	public GS_Input.E_KEY getButton(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey)
	{
		return listInput [(int)eType].listController [(int)eKey];
	}

	/// <summary>
	/// 仮想ボタンを、キーボードボタンに当てはめる
	/// </summary>
	/// <param name="eType">デバイス種類</param>
	/// <param name="eKey">仮想ボタン</param>
	/// <param name="eKeycode">キーボードのE_KEYCODE番号</param>
	public void setKeycode(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey, Key eKeycode)
	{
		// Storing Key 0 unbinds the key from keyboard polling.
		listKeyCode[(int)eType][(int)eKey]	= (Key)eKeycode;
	}

	/// <summary>
	/// 仮想ボタンを、キーボードボタンに当てはめたものを取得する
	/// </summary>
	/// <returns>キーボードのE_KEYCODE番号</returns>
	/// <param name="eType">デバイス種類</param>
	/// <param name="eKey">仮想ボタン</param>
	public Key getKeycode(GS_Input.E_TYPE eType, GS_Input.E_KEY eKey)
	{
		return listKeyCode[(int)eType][(int)eKey];
	}

	/// <summary>
	/// ボタンマッピングで現在最初に押されているボタンを検索する
	/// </summary>
	/// <returns>E_KEY Down情報が入っているもの。1つも押されていない場合は
	/// NEUTRALを返す</returns>
	/// <param name="eType">デバイス種類</param>
	public GS_Input.E_KEY getFirstButton(GS_Input.E_TYPE eType)
	{
		// コントローラーによって、それぞれどのボタンに当てはめるかのキーコンフィグ
		var filterResult	= listInput[(int)eType].listKey.Where (x => x.OriginalTrigger).ToArray();
		// The lowest-indexed key with a Steam edge this frame wins; because OriginalTrigger is set
		// on listKey[action], the result is the E_KEY whose value equals that action index, ready
		// for setButton.
		if (filterResult.Length > 0)
		{
			return filterResult [0].Key;
		}
		return GS_Input.E_KEY.NEUTRAL;
	}

	/// <summary>
	/// キーコンフィグで現在最初に押されているキーを検索する
	/// </summary>
	/// <returns>Key情報が入っているもの。1つも押されていない場合は
	/// unknownを返す</returns>
	public Key getFirstKeycode()
	{
		// The first key pressed this frame in allKeys order is used; it is returned only if
		// GS_Input.KEY_CODE contains it.
		Key[] _key = Keyboard.current.allKeys
			.Where(x => x.wasPressedThisFrame)
			.Select(x => x.keyCode)
			.ToArray();
		Key[] filterResult = null;
		if (_key.Length > 0)
		{
			filterResult = SingletonMono<GS_Input>.Instance.KEY_CODE
				.Where(x => x == _key[0])
				.ToArray();

			// Any keyboard press marks player 0 as a keyboard user, even when the key is not
			// accepted.
			_setType(0, GS_Input.E_KEY_TYPE.Keyboard);
		}
        if (filterResult == null || filterResult.Length == 0)
		{
            // 0 is Key.None, also returned when no key was pressed.
            return 0;
		}
        else
        {
            return filterResult[0];
        }
    }

	public string getButtonName(GS_Input.E_TYPE eType, GS_Input.E_KEY eCode)
	{
		// Names are chosen by the player's current eKeyType, so they change when the player
		// switches between keyboard and pad.
		return SingletonMono<GS_Input>.Instance.BTN_NAME[(int)listInput[(int)eType].eKeyType][(int)eCode];
	}

	/// <summary>
	/// Clears edges, repeat state and Press of keys and mouse buttons for every player.
	/// </summary>
	public void forceResetInput()
	{
		// キーの値をクリアする
		for (int i = 0; i < listInput.Count; i++)
		{
			// Unlike Update's clear, this also drops Press: a held Steam action triggers again on
			// the next Update, while keyboard keys need a new press.
			listInput[i].AnyTrigger = false;
			listInput[i].AnyCancel  = false;
			for (int j = 0; j < listInput[i].listKey.Count; j++)
			{
				listInput[i].listKey[j].Trigger = false;
				listInput[i].listKey[j].Cancel  = false;
				listInput[i].listKey[j].OriginalTrigger = false;
				listInput[i].listKey[j].Press           = false;
				listInput[i].listKey[j].IS_Repeat       = false;
				listInput[i].listKey[j].RepeatPress     = false;
				listInput[i].listKey[j].RepeatCount     = 0;
			}
			for (int j = 0; j < listInput[i].listMouse.Count; j++)
			{
				listInput[i].listMouse[j].Trigger   = false;
				listInput[i].listMouse[j].Cancel    = false;
				listInput[i].listMouse[j].IS_Repeat = false;
				listInput[i].listMouse[j].Press     = false;
			}
		}
	}

	public void forceCursorFilter(bool bFilter)
	{
		IS_FORCE_FILTER = bFilter;
		// Sets the filter object directly, then reapplies the current cursor mode; while forced
		// that call returns at once, and on release it restores the filter to the opposite of
		// cursor visibility.
		goCursorFilter.SetActive(bFilter);
		_setCursorMode(IS_CURSOR_MODE);
	}
}
