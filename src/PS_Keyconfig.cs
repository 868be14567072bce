/*
 * Drives one page of the key-configuration settings screen, rebinding either keyboard keys or
 * controller buttons for the basic or puzzle action set, as chosen by eType and eMenu. An owner
 * calls the public update each frame, which runs a small state machine. In SELECT the cursor moves
 * between rows, and a click on a key row enters EDIT. The first key or button pressed is then
 * swapped into the user bindings and pushed to GameInput. EDIT_END and then EDIT_CANCEL refresh
 * the on-screen guides and restore navigation and input presets before returning to SELECT. The
 * binding sets are read from GameData slot 0 in Awake and shared by every rebind and reset method,
 * while an optional page scroller switches pages whose first button and reset button are set up by
 * initView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Settings_Keyconfig;

public class PS_Keyconfig : MonoBehaviour
{
	/// <summary>
	/// True only while no row is being edited or cleaned up, that is while the state machine is
	/// waiting for cursor movement or a click.
	/// </summary>
	public bool IS_SELECT => eEditState == E_STATE.SELECT;

	/// <summary>
	/// E_KEYBOARD pages rebind keyboard keys; any other value makes rebinds and resets work on
	/// controller buttons instead.
	/// </summary>
	[SerializeField] private E_TYPE eType;
	/// <summary>
	/// Selects which action set the rebind and reset methods act on; E_OTHER matches no rebind
	/// case, so an edit there waits in EDIT until cancelled.
	/// </summary>
	[SerializeField] private E_MENU eMenu;
	[SerializeField] private Transform cursor;
	/// <summary>
	/// Button the cursor sits on; navigation, hover and page turns replace it, and update calls
	/// Select on it every frame so focus cannot drift.
	/// </summary>
	[SerializeField] private Button btnSelect;
	/// <summary>
	/// Current step of the edit state machine; onClick and decision compare it with 0, which is
	/// SELECT because SELECT is the first member of E_STATE.
	/// </summary>
	private E_STATE eEditState;
	/// <summary>
	/// Action chosen for rebinding by the last row click; set to NEUTRAL when the reset item is
	/// clicked, which stops EDIT_CANCEL from un-highlighting a row.
	/// </summary>
	private GS_Input.E_KEY eEditKey;
	/// <summary>
	/// Record of the last swap. After a controller rebind, eKeyBefor holds the action that lost the
	/// pressed button and eKeyAfter holds the button it received. After a keyboard rebind,
	/// eKeyBefor holds the displaced action.
	/// </summary>
	private GS_Input.E_KEY eKeyAfter, eKeyBefor;
	/// <summary>
	/// Keyboard counterpart of the swap record: eCodeBefor is the key handed to the displaced
	/// action and eCodeAfter is the key given to the edited action.
	/// </summary>
	private Key eCodeBefor, eCodeAfter;
	/// <summary>
	/// Keyboard bindings of user slot 0, stored as ints and cast to and from the Input System Key
	/// enum.
	/// </summary>
	private U_KEYCODE keycode;
	/// <summary>
	/// Controller bindings of user slot 0, each stored as the int value of the GS_Input.E_KEY
	/// button it maps to.
	/// </summary>
	private U_CONTROLLER controller;
	/// <summary>
	/// Row highlight objects indexed by the int value of GS_Input.E_KEY, so the array order must
	/// follow that enum; every element reached needs a PS_ConfigKeyUnit component.
	/// </summary>
	[SerializeField]
	[EnumIndex(typeof(GS_Input.E_KEY))]
	private GameObject[] goKeycode;
	/// <summary>
	/// Overlay shown during EDIT; it must have a child named Mask whose RectTransform is moved over
	/// the edited row.
	/// </summary>
	[SerializeField] private GameObject goMask;
	/// <summary>
	/// These two label objects are only relabelled in Awake, and only when eMenu is E_OTHER.
	/// </summary>
	[SerializeField] private GameObject goOther1;
	[SerializeField] private GameObject goOther2;

	//▼ 初期化用ボタン の情報
	[SerializeField] private PS_PageScroll page;	//ページ情報
	/// <summary>
	/// First button of each page, indexed by page number; initView selects the entry for the
	/// current page.
	/// </summary>
	[SerializeField] private GameObject[] goInitBtn;	//初期化用ボタン
	/// <summary>
	/// Indexed in step with goInitBtn, so this array needs at least as many entries, because
	/// initView loops over goInitBtn.Length.
	/// </summary>
	[SerializeField] private GameObject[] goInitResetBtn;	//初期化用ボタン( リセットボタン選択時 )
	  
	//▲ 初期化用ボタン 
	private int nPageNum;


	/// <summary>
	/// ControllerGuide components under this object, inactive ones included; they are redrawn after
	/// every successful rebind or reset so the displayed prompts match the new bindings.
	/// </summary>
	private ControllerGuide[]	guides;

	/// <summary>
	/// Edit cycle: SELECT goes to EDIT on a row click. EDIT goes to EDIT_END when a rebind
	/// succeeds, or to EDIT_CANCEL on cancel input. A confirmed reset jumps from SELECT straight to
	/// EDIT_END. EDIT_END goes to EDIT_CANCEL after the guide refresh, and EDIT_CANCEL returns to
	/// SELECT after cleanup.
	/// </summary>
	private enum E_STATE
	{
		SELECT,
		EDIT,
		EDIT_END,
		EDIT_CANCEL,
	}

	/// <summary>
	/// Settings scene fetched in Awake; update reads its play phase, and the edit cycle toggles
	/// whether it may go back to the main menu.
	/// </summary>
	private Settings scene;

	// Use this for initialization
	protected void Awake() {
		// Starts in SELECT with the mask hidden; the binding sets and the scene are fetched here
		// so they exist before any update or click arrives.
		eEditState = E_STATE.SELECT;

		// Only slot 0 is edited here, matching the player NO1 target of every GameInput call
		// below.
		keycode = Singleton<GameData>.Instance.userKeycode[0];
		controller = Singleton<GameData>.Instance.userController[0];

		scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();

		// Only the E_OTHER menu relabels its two rows, appending a numbering suffix to the
		// localized label; the suffix style depends on the language index.
		if (eMenu == E_MENU.E_OTHER) {
			string strName = Singleton<GameData>.Instance.getLabel("NAME_OTHER");
			if( GameMaster.LANGUAGE_IDX == 0 ) {
				goOther1.GetComponent<CP_LanguageText>().updateText(strName+"①");
				goOther2.GetComponent<CP_LanguageText>().updateText(strName+"②");
			} else {
				goOther1.GetComponent<CP_LanguageText>().updateText(strName+"1");
				goOther2.GetComponent<CP_LanguageText>().updateText(strName+"2");
			}
		}

		_setEditMode(null);

		// Passing true includes inactive children, so guides on hidden pages are refreshed too.
		guides	= transform.GetComponentsInChildren<ControllerGuide>( true );

		//▼ ページが設定されている
		if( page ) page.init();
		//▲ ページが設定されている
	}

	/// <summary>
	/// Start is empty; all setup happens in Awake.
	/// </summary>
	protected void Start() {
	}

	/// <summary>
	/// Unity's own per-frame hook does nothing; per-frame work lives in the public update method,
	/// which the owner must call.
	/// </summary>
	void Update() {
	}

	/// <summary>
	/// Rebinds the edited basic action to the pressed keyboard key by swapping. First the edited
	/// action's current key is read into codeOld. Then every basic action already bound to the
	/// pressed key is handed codeOld. Finally the edited action receives the pressed key. For
	/// example, if A holds Key.Z and Key.X is pressed while B holds Key.X, then B becomes Key.Z and
	/// A becomes Key.X, and both are pushed to GameInput. If no other action holds the key, eKeyOld
	/// stays NEUTRAL and only the edited action changes.
	/// </summary>
	private void _changeBasic_keyboard(Key key) {
		GS_Input.E_KEY eKeyOld = GS_Input.E_KEY.NEUTRAL;
		// Stays 0 (Key.None) when eEditKey is not one of the listed basic actions; any action
		// holding the pressed key is then set to Key.None.
		Key codeOld = 0;
		switch (eEditKey) {
			case GS_Input.E_KEY.A: codeOld = (Key)keycode.A; break;
			case GS_Input.E_KEY.B: codeOld = (Key)keycode.B; break;
			case GS_Input.E_KEY.X: codeOld = (Key)keycode.X; break;
			case GS_Input.E_KEY.Y: codeOld = (Key)keycode.Y; break;
			case GS_Input.E_KEY.RIGHT: codeOld = (Key)keycode.RIGHT; break;
			case GS_Input.E_KEY.UP: codeOld = (Key)keycode.UP; break;
			case GS_Input.E_KEY.LEFT: codeOld = (Key)keycode.LEFT; break;
			case GS_Input.E_KEY.DOWN: codeOld = (Key)keycode.DOWN; break;
			case GS_Input.E_KEY.L1: codeOld = (Key)keycode.L1; break;
			case GS_Input.E_KEY.R1: codeOld = (Key)keycode.R1; break;
			case GS_Input.E_KEY.L2: codeOld = (Key)keycode.L2; break;
			case GS_Input.E_KEY.R2: codeOld = (Key)keycode.R2; break;
			case GS_Input.E_KEY.START: codeOld = (Key)keycode.START; break;
		}

		// Each test runs on its own, so if several actions share the pressed key, all of them
		// receive codeOld and eKeyOld names the last one matched. Pressing the key the edited
		// action already holds matches that action here, and the switch below sets it back.
		if ((int)key == keycode.A) {
			eKeyOld = GS_Input.E_KEY.A;
			keycode.A = (int)codeOld;
		}
		if ((int)key == keycode.B) {
			eKeyOld = GS_Input.E_KEY.B;
			keycode.B = (int)codeOld;
		}
		if ((int)key == keycode.X) {
			eKeyOld = GS_Input.E_KEY.X;
			keycode.X = (int)codeOld;
		}
		if ((int)key == keycode.Y) {
			eKeyOld = GS_Input.E_KEY.Y;
			keycode.Y = (int)codeOld;
		}
		if ((int)key == keycode.RIGHT) {
			eKeyOld = GS_Input.E_KEY.RIGHT;
			keycode.RIGHT = (int)codeOld;
		}
		if ((int)key == keycode.UP) {
			eKeyOld = GS_Input.E_KEY.UP;
			keycode.UP = (int)codeOld;
		}
		if ((int)key == keycode.LEFT) {
			eKeyOld = GS_Input.E_KEY.LEFT;
			keycode.LEFT = (int)codeOld;
		}
		if ((int)key == keycode.DOWN) {
			eKeyOld = GS_Input.E_KEY.DOWN;
			keycode.DOWN = (int)codeOld;
		}
		if ((int)key == keycode.L1) {
			eKeyOld = GS_Input.E_KEY.L1;
			keycode.L1 = (int)codeOld;
		}
		if ((int)key == keycode.R1) {
			eKeyOld = GS_Input.E_KEY.R1;
			keycode.R1 = (int)codeOld;
		}
		if ((int)key == keycode.L2) {
			eKeyOld = GS_Input.E_KEY.L2;
			keycode.L2 = (int)codeOld;
		}
		if ((int)key == keycode.R2) {
			eKeyOld = GS_Input.E_KEY.R2;
			keycode.R2 = (int)codeOld;
		}
		if ((int)key == keycode.START) {
			eKeyOld = GS_Input.E_KEY.START;
			keycode.START = (int)codeOld;
		}

		//入れ替え
		switch (eEditKey) {
			// The edited action is assigned only after the checks above, so they still compared
			// against its previous key.
			case GS_Input.E_KEY.A: keycode.A = (int)key; break;
			case GS_Input.E_KEY.B: keycode.B = (int)key; break;
			case GS_Input.E_KEY.X: keycode.X = (int)key; break;
			case GS_Input.E_KEY.Y: keycode.Y = (int)key; break;
			case GS_Input.E_KEY.RIGHT: keycode.RIGHT = (int)key; break;
			case GS_Input.E_KEY.UP: keycode.UP = (int)key; break;
			case GS_Input.E_KEY.LEFT: keycode.LEFT = (int)key; break;
			case GS_Input.E_KEY.DOWN: keycode.DOWN = (int)key; break;
			case GS_Input.E_KEY.L1: keycode.L1 = (int)key; break;
			case GS_Input.E_KEY.R1: keycode.R1 = (int)key; break;
			case GS_Input.E_KEY.L2: keycode.L2 = (int)key; break;
			case GS_Input.E_KEY.R2: keycode.R2 = (int)key; break;
			case GS_Input.E_KEY.START: keycode.START = (int)key; break;
		}

		Debug.Log("_changeBasic_keyboard : " + eEditKey.ToString() + " → " + key.ToString() + " : " + eKeyOld.ToString() + " → " + codeOld.ToString());
		// GameInput keeps its own mapping, so each changed action is pushed to it; the displaced
		// action is pushed only when a swap happened.
		if (eKeyOld != GS_Input.E_KEY.NEUTRAL) GameInput.setKeycode(GS_Input.E_TYPE.NO1, eKeyOld, codeOld);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, eEditKey, key);
		eKeyBefor = eKeyOld;
		eCodeBefor = codeOld;
		eCodeAfter = key;

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		// EDIT_END makes the next update refresh the guides and then clean up through EDIT_CANCEL.
		eEditState = E_STATE.EDIT_END;
	}


	/// <summary>
	/// Performs the same swap as the basic keyboard rebind, limited to the nine puzzle actions:
	/// paint, check, mark, hint, pause and the four puzzle directions. If the edited key is outside
	/// that set, CodeOld stays Key.None, and any puzzle action holding the pressed key receives it.
	/// </summary>
	private void _changePazzle_keyboard(Key key) {
		GS_Input.E_KEY eKeyOld = GS_Input.E_KEY.NEUTRAL;
		Key CodeOld = 0;
		switch (eEditKey) {
			case GS_Input.E_KEY.PAINT: CodeOld = (Key)keycode.PAINT; break;
			case GS_Input.E_KEY.CHECK: CodeOld = (Key)keycode.CHECK; break;
			case GS_Input.E_KEY.MARK: CodeOld = (Key)keycode.MARK; break;
			case GS_Input.E_KEY.HINT: CodeOld = (Key)keycode.HINT; break;
			case GS_Input.E_KEY.PAUSE: CodeOld = (Key)keycode.PAUSE; break;
			case GS_Input.E_KEY.PUZZLE_RIGHT: CodeOld = (Key)keycode.PUZZLE_RIGHT; break;
			case GS_Input.E_KEY.PUZZLE_UP: CodeOld = (Key)keycode.PUZZLE_UP; break;
			case GS_Input.E_KEY.PUZZLE_LEFT: CodeOld = (Key)keycode.PUZZLE_LEFT; break;
			case GS_Input.E_KEY.PUZZLE_DOWN: CodeOld = (Key)keycode.PUZZLE_DOWN; break;
		}

		if ((int)key == keycode.PAINT) {
			eKeyOld = GS_Input.E_KEY.PAINT;
			keycode.PAINT = (int)CodeOld;
		}
		if ((int)key == keycode.CHECK) {
			eKeyOld = GS_Input.E_KEY.CHECK;
			keycode.CHECK = (int)CodeOld;
		}
		if ((int)key == keycode.MARK) {
			eKeyOld = GS_Input.E_KEY.MARK;
			keycode.MARK = (int)CodeOld;
		}
		if ((int)key == keycode.HINT) {
			eKeyOld = GS_Input.E_KEY.HINT;
			keycode.HINT = (int)CodeOld;
		}
		if ((int)key == keycode.PAUSE) {
			eKeyOld = GS_Input.E_KEY.PAUSE;
			keycode.PAUSE = (int)CodeOld;
		}
		if ((int)key == keycode.PUZZLE_RIGHT) {
			eKeyOld = GS_Input.E_KEY.PUZZLE_RIGHT;
			keycode.PUZZLE_RIGHT = (int)CodeOld;
		}
		if ((int)key == keycode.PUZZLE_UP) {
			eKeyOld = GS_Input.E_KEY.PUZZLE_UP;
			keycode.PUZZLE_UP = (int)CodeOld;
		}
		if ((int)key == keycode.PUZZLE_LEFT) {
			eKeyOld = GS_Input.E_KEY.PUZZLE_LEFT;
			keycode.PUZZLE_LEFT = (int)CodeOld;
		}
		if ((int)key == keycode.PUZZLE_DOWN) {
			eKeyOld = GS_Input.E_KEY.PUZZLE_DOWN;
			keycode.PUZZLE_DOWN = (int)CodeOld;
		}

		switch (eEditKey) {
			case GS_Input.E_KEY.PAINT: keycode.PAINT = (int)key; break;
			case GS_Input.E_KEY.CHECK: keycode.CHECK = (int)key; break;
			case GS_Input.E_KEY.MARK: keycode.MARK = (int)key; break;
			case GS_Input.E_KEY.HINT: keycode.HINT = (int)key; break;
			case GS_Input.E_KEY.PAUSE: keycode.PAUSE = (int)key; break;
			case GS_Input.E_KEY.PUZZLE_RIGHT: keycode.PUZZLE_RIGHT = (int)key; break;
			case GS_Input.E_KEY.PUZZLE_UP: keycode.PUZZLE_UP = (int)key; break;
			case GS_Input.E_KEY.PUZZLE_LEFT: keycode.PUZZLE_LEFT = (int)key; break;
			case GS_Input.E_KEY.PUZZLE_DOWN: keycode.PUZZLE_DOWN = (int)key; break;
		}
		Debug.Log("_changePazzle_keyboard : " + eEditKey.ToString() + " → " + key.ToString() + " : " + eKeyOld.ToString() + " → " + CodeOld.ToString());
		if (eKeyOld != GS_Input.E_KEY.NEUTRAL) GameInput.setKeycode(GS_Input.E_TYPE.NO1, eKeyOld, CodeOld);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, eEditKey, key);
		eKeyBefor = eKeyOld;
		eCodeBefor = CodeOld;
		eCodeAfter = key;

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		eEditState = E_STATE.EDIT_END;
	}

	/// <summary>
	/// Rebinds the edited basic action to the pressed controller button with the same swap as the
	/// keyboard version, over nine buttons without the directions. It differs in one rule: if the
	/// pressed button is bound to none of those nine actions, nothing changes and the method
	/// returns, leaving the state in EDIT so the next update keeps waiting. For example, if A holds
	/// button X and button Y is pressed while B holds it, then B gets button X and A gets button Y.
	/// </summary>
	private void _changeBasic_controller(GS_Input.E_KEY eKey) {
		GS_Input.E_KEY eKeyOld = GS_Input.E_KEY.NEUTRAL;
		GS_Input.E_KEY eKeyOld2 = GS_Input.E_KEY.NEUTRAL;
		switch (eEditKey) {
			case GS_Input.E_KEY.A: eKeyOld = (GS_Input.E_KEY)controller.A; break;
			case GS_Input.E_KEY.B: eKeyOld = (GS_Input.E_KEY)controller.B; break;
			case GS_Input.E_KEY.X: eKeyOld = (GS_Input.E_KEY)controller.X; break;
			case GS_Input.E_KEY.Y: eKeyOld = (GS_Input.E_KEY)controller.Y; break;
			case GS_Input.E_KEY.L1: eKeyOld = (GS_Input.E_KEY)controller.L1; break;
			case GS_Input.E_KEY.R1: eKeyOld = (GS_Input.E_KEY)controller.R1; break;
			case GS_Input.E_KEY.L2: eKeyOld = (GS_Input.E_KEY)controller.L2; break;
			case GS_Input.E_KEY.R2: eKeyOld = (GS_Input.E_KEY)controller.R2; break;
			case GS_Input.E_KEY.START: eKeyOld = (GS_Input.E_KEY)controller.START; break;
		}

		if ((int)eKey == controller.A) {
			eKeyOld2 = GS_Input.E_KEY.A;
			controller.A = (int)eKeyOld;
		}
		if ((int)eKey == controller.B) {
			eKeyOld2 = GS_Input.E_KEY.B;
			controller.B = (int)eKeyOld;
		}
		if ((int)eKey == controller.X) {
			eKeyOld2 = GS_Input.E_KEY.X;
			controller.X = (int)eKeyOld;
		}
		if ((int)eKey == controller.Y) {
			eKeyOld2 = GS_Input.E_KEY.Y;
			controller.Y = (int)eKeyOld;
		}
		if ((int)eKey == controller.L1) {
			eKeyOld2 = GS_Input.E_KEY.L1;
			controller.L1 = (int)eKeyOld;
		}
		if ((int)eKey == controller.R1) {
			eKeyOld2 = GS_Input.E_KEY.R1;
			controller.R1 = (int)eKeyOld;
		}
		if ((int)eKey == controller.L2) {
			eKeyOld2 = GS_Input.E_KEY.L2;
			controller.L2 = (int)eKeyOld;
		}
		if ((int)eKey == controller.R2) {
			eKeyOld2 = GS_Input.E_KEY.R2;
			controller.R2 = (int)eKeyOld;
		}
		if ((int)eKey == controller.START) {
			eKeyOld2 = GS_Input.E_KEY.START;
			controller.START = (int)eKeyOld;
		}

		// Reaching this return means none of the checks above matched, so no field was changed and
		// no sound or state change follows.
		if (eKeyOld2 == GS_Input.E_KEY.NEUTRAL) return;

		//	eKey  変更先
		//	eEditKey  選択してあったキー
		//	eKeyOld2  eKey がもともと設定されていたキー

		switch (eEditKey) {
			case GS_Input.E_KEY.A: controller.A = (int)eKey; break;
			case GS_Input.E_KEY.B: controller.B = (int)eKey; break;
			case GS_Input.E_KEY.X: controller.X = (int)eKey; break;
			case GS_Input.E_KEY.Y: controller.Y = (int)eKey; break;
			case GS_Input.E_KEY.L1: controller.L1 = (int)eKey; break;
			case GS_Input.E_KEY.R1: controller.R1 = (int)eKey; break;
			case GS_Input.E_KEY.L2: controller.L2 = (int)eKey; break;
			case GS_Input.E_KEY.R2: controller.R2 = (int)eKey; break;
			case GS_Input.E_KEY.START: controller.START = (int)eKey; break;
		}

		Debug.Log("_changeBasic_controller : " + eEditKey.ToString() + " → " + eKey.ToString() + " : " + eKeyOld2.ToString() + " → " + eKeyOld.ToString());
		// The guard always passes here because the NEUTRAL case already returned; both the
		// displaced and the edited action are pushed to GameInput's button map for player NO1.
		if (eKeyOld2 != GS_Input.E_KEY.NEUTRAL) GameInput.setButton(GS_Input.E_TYPE.NO1, eKeyOld2, eKeyOld);
		GameInput.setButton(GS_Input.E_TYPE.NO1, eEditKey, eKey);
		eKeyBefor = eKeyOld2;
		eKeyAfter = eKeyOld;

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		eEditState = E_STATE.EDIT_END;
	}

	/// <summary>
	/// Controller swap for the five puzzle actions only; the puzzle directions are not rebindable
	/// on a controller here. As in the basic controller version, a button bound to none of the five
	/// actions is ignored and the state stays EDIT.
	/// </summary>
	private void _changePazzle_controller(GS_Input.E_KEY eKey) {
		GS_Input.E_KEY eKeyOld = GS_Input.E_KEY.NEUTRAL;
		GS_Input.E_KEY eKeyOld2 = GS_Input.E_KEY.NEUTRAL;
		switch (eEditKey) {
			case GS_Input.E_KEY.PAINT: eKeyOld = (GS_Input.E_KEY)controller.PAINT; break;
			case GS_Input.E_KEY.CHECK: eKeyOld = (GS_Input.E_KEY)controller.CHECK; break;
			case GS_Input.E_KEY.MARK: eKeyOld = (GS_Input.E_KEY)controller.MARK; break;
			case GS_Input.E_KEY.HINT: eKeyOld = (GS_Input.E_KEY)controller.HINT; break;
			case GS_Input.E_KEY.PAUSE: eKeyOld = (GS_Input.E_KEY)controller.PAUSE; break;
		}

		if ((int)eKey == controller.PAINT) {
			eKeyOld2 = GS_Input.E_KEY.PAINT;
			controller.PAINT = (int)eKeyOld;
		}
		if ((int)eKey == controller.CHECK) {
			eKeyOld2 = GS_Input.E_KEY.CHECK;
			controller.CHECK = (int)eKeyOld;
		}
		if ((int)eKey == controller.MARK) {
			eKeyOld2 = GS_Input.E_KEY.MARK;
			controller.MARK = (int)eKeyOld;
		}
		if ((int)eKey == controller.HINT) {
			eKeyOld2 = GS_Input.E_KEY.HINT;
			controller.HINT = (int)eKeyOld;
		}
		if ((int)eKey == controller.PAUSE) {
			eKeyOld2 = GS_Input.E_KEY.PAUSE;
			controller.PAUSE = (int)eKeyOld;
		}

		if (eKeyOld2 == GS_Input.E_KEY.NEUTRAL) return;

		//	eKey  変更先
		//	eEditKey  選択してあったキー
		//	eKeyOld2  eKey がもともと設定されていたキー

		switch (eEditKey) {
			case GS_Input.E_KEY.PAINT: controller.PAINT = (int)eKey; break;
			case GS_Input.E_KEY.CHECK: controller.CHECK = (int)eKey; break;
			case GS_Input.E_KEY.MARK: controller.MARK = (int)eKey; break;
			case GS_Input.E_KEY.HINT: controller.HINT = (int)eKey; break;
			case GS_Input.E_KEY.PAUSE: controller.PAUSE = (int)eKey; break;
		}
		Debug.Log("_changePazzle_controller : " + eEditKey.ToString() + " → " + eKey.ToString() + " : " + eKeyOld2.ToString() + " → " + eKeyOld.ToString());
		if (eKeyOld2 != GS_Input.E_KEY.NEUTRAL) GameInput.setButton(GS_Input.E_TYPE.NO1, eKeyOld2, eKeyOld);
		GameInput.setButton(GS_Input.E_TYPE.NO1, eEditKey, eKey);
		eKeyBefor = eKeyOld2;
		eKeyAfter = eKeyOld;

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		eEditState = E_STATE.EDIT_END;
	}

	/// <summary>
	/// Shows the overlay over the given object, or hides it when go is null. The inner Mask is
	/// moved to the object's position and sized to its sizeDelta plus 20 by 10; for example, a 300
	/// by 40 row gives a 320 by 50 mask.
	/// </summary>
	private void _setEditMode(GameObject go) {
		RectTransform rMask = goMask.transform.Find("Mask").GetComponent<RectTransform>();
		goMask.SetActive(go == null ? false : true);
		if (go != null) {
			rMask.position = go.transform.position;
			rMask.sizeDelta = go.GetComponent<RectTransform>().sizeDelta + new Vector2(20, 10);
		}
	}

	//キーコンフィグの表示更新
	private void _updateKeycode()
	{
		// Redraws every collected guide so the on-screen prompts show the bindings after a change.
		foreach( var guide in guides )
		{
			guide.updateGuide();
		}
	}

	/// <summary>
	/// Restores default controller bindings for the current menu's action set only, then pushes
	/// every action, basic and puzzle alike, to GameInput so its map matches the whole controller
	/// set. With E_OTHER no set is reinitialized, but the current bindings are still pushed. Ending
	/// in EDIT_END lets the next update refresh the guides.
	/// </summary>
	private void _resetController() {
		switch (eMenu) {
			case E_MENU.E_BASIC: controller.initializeBasic(); break;
			case E_MENU.E_PUZZLE: controller.initializePazzle(); break;
		}
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.A, (GS_Input.E_KEY)controller.A);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.B, (GS_Input.E_KEY)controller.B);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.X, (GS_Input.E_KEY)controller.X);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.Y, (GS_Input.E_KEY)controller.Y);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.RIGHT, (GS_Input.E_KEY)controller.RIGHT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.UP, (GS_Input.E_KEY)controller.UP);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.LEFT, (GS_Input.E_KEY)controller.LEFT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.DOWN, (GS_Input.E_KEY)controller.DOWN);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.L1, (GS_Input.E_KEY)controller.L1);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.R1, (GS_Input.E_KEY)controller.R1);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.L2, (GS_Input.E_KEY)controller.L2);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.R2, (GS_Input.E_KEY)controller.R2);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.L3, (GS_Input.E_KEY)controller.L3);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.R3, (GS_Input.E_KEY)controller.R3);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.START, (GS_Input.E_KEY)controller.START);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.SELECT, (GS_Input.E_KEY)controller.SELECT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PAINT, (GS_Input.E_KEY)controller.PAINT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.CHECK, (GS_Input.E_KEY)controller.CHECK);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.MARK, (GS_Input.E_KEY)controller.MARK);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.HINT, (GS_Input.E_KEY)controller.HINT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PAUSE, (GS_Input.E_KEY)controller.PAUSE);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_RIGHT, (GS_Input.E_KEY)controller.PUZZLE_RIGHT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_UP, (GS_Input.E_KEY)controller.PUZZLE_UP);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_LEFT, (GS_Input.E_KEY)controller.PUZZLE_LEFT);
		GameInput.setButton(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_DOWN, (GS_Input.E_KEY)controller.PUZZLE_DOWN);

		eEditState = E_STATE.EDIT_END;
	}

	/// <summary>
	/// Keyboard counterpart of the controller reset: it reinitializes the basic or puzzle key set,
	/// pushes all actions to GameInput as Key values, and ends in EDIT_END.
	/// </summary>
	private void _resetKeyboard() {
		switch (eMenu) {
			case E_MENU.E_BASIC: keycode.initializeBasic(); break;
			case E_MENU.E_PUZZLE: keycode.initializePazzle(); break;
		}
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.A, (Key)keycode.A);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.B, (Key)keycode.B);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.X, (Key)keycode.X);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.Y, (Key)keycode.Y);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.RIGHT, (Key)keycode.RIGHT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.UP, (Key)keycode.UP);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.LEFT, (Key)keycode.LEFT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.DOWN, (Key)keycode.DOWN);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.L1, (Key)keycode.L1);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.R1, (Key)keycode.R1);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.L2, (Key)keycode.L2);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.R2, (Key)keycode.R2);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.L3, (Key)keycode.L3);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.R3, (Key)keycode.R3);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.START, (Key)keycode.START);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.SELECT, (Key)keycode.SELECT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PAINT, (Key)keycode.PAINT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.CHECK, (Key)keycode.CHECK);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.MARK, (Key)keycode.MARK);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.HINT, (Key)keycode.HINT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PAUSE, (Key)keycode.PAUSE);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_RIGHT, (Key)keycode.PUZZLE_RIGHT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_UP, (Key)keycode.PUZZLE_UP);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_LEFT, (Key)keycode.PUZZLE_LEFT);
		GameInput.setKeycode(GS_Input.E_TYPE.NO1, GS_Input.E_KEY.PUZZLE_DOWN, (Key)keycode.PUZZLE_DOWN);

		eEditState = E_STATE.EDIT_END;
	}

	/// <summary>
	/// Callback for the window opened by onClick; only a window named Win_Confirm acts. Its L
	/// button plays the enter sound and resets the bindings of this page's device type, while its R
	/// button only plays the cancel sound. closeWindow(0) runs in every case, whichever window or
	/// button triggered the callback.
	/// </summary>
	private void _onWindowClick(GameObject go, int eType) {
		if (go.name == "Win_Confirm") {
			if ((int)GS_WindowMng.E_BTN_TYPE.L == eType) {
				Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
				if (this.eType == E_TYPE.E_KEYBOARD) {
					_resetKeyboard();
				} else {
					_resetController();
				}
			} else if ((int)GS_WindowMng.E_BTN_TYPE.R == eType) {
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			}
		}
		Singleton<GS_WindowMng>.Instance.closeWindow(0);
	}

	//------------------
	// BUTTON ACTIONS
	//------------------

	public void update() {
		//ポーズ中は処理なし
		if (!scene.IsPlayPhase) return;
		//ウィンドウ描画中は処理なし
		if (Singleton<GS_WindowMng>.Instance.isDrawWindow()) return;

		//▼ ページが設定されている
		if( page != null ) page.update();
		//▲ ページが設定されている

		btnSelect.Select();

		// update does nothing while the scene is outside its play phase or a window is drawn, so
		// input cannot reach the rows behind the reset confirm window. The input type is resolved
		// once for player NO1 and reused for every query below.
		GS_Input.E_TYPE eInputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		switch (eEditState){
			case E_STATE.SELECT:
				// In SELECT the A action clicks the highlighted button, which routes through
				// onClick.
				if( GameInput.getKeyDown (GS_Input.E_KEY.A, eInputType) ) {
					btnSelect.onClick.Invoke();
				}

				//▼ ページが設定されている
				if( GameInput.getKeyDown( GS_Input.E_KEY.L1, eInputType ) ) {
					// A page turn needs a page scroller that is not mid-scroll; otherwise the
					// return skips the rest of SELECT handling this frame. After scrolling, the
					// page number is copied and initView moves the selection to that page's first
					// button.
					if( page == null || page.IsScrolling )	return;	//処理なし
					Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
					page.scrollLeftPage();
					this.nPageNum = page.CurrentPage;

					this.initView();
				}
				// Unlike the L1 branch, a successful right scroll returns, so directional
				// navigation below does not run this frame.
				if( GameInput.getKeyDown( GS_Input.E_KEY.R1, eInputType ) ) {
					if( page == null || page.IsScrolling )	return;	//処理なし
					Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
					page.scrollRightPage();
					this.nPageNum = page.CurrentPage;

					this.initView();

					return;
				}
				//▲ ページが設定されている

				Button btn;
				// A btn different from btnSelect counts as a move: it becomes the selection, plays
				// the cursor sound, and the cursor takes its size and is reparented before being
				// positioned.
				GameMaster.navigateButtonRepeat(eInputType, btnSelect, out btn);
				if (btn != btnSelect) {
					btnSelect = btn;
					Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
					cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
					//▼ タイトルが「キー設定初期化」のボタンだった場合。
					if(btnSelect.name == "ItemResetKeySetting")
					{
						cursor.SetParent(btnSelect.transform.parent.transform);
					}
					else
					{
						// Other buttons put the cursor under their grandparent and the reset item
						// puts it under its parent; the position is set after SetParent so the
						// cursor lands on the button in world space.
						cursor.SetParent(btnSelect.transform.parent.parent.transform);
					}
					//▲ タイトルが「キー設定初期化」のボタンだった場合。
					cursor.position = btnSelect.transform.position;
				}
				break;

			// During EDIT, cancel input from SELECT, ESC or a right mouse click takes priority
			// over any rebind in the same frame.
			case E_STATE.EDIT:
				if (GameInput.getKeyDown(GS_Input.E_KEY.SELECT, GS_Input.E_TYPE.NO1) || GameInput.getKeyDown(GS_Input.E_KEY.ESC, GS_Input.E_TYPE.NO1) || GameInput.getMouseDown(GS_Input.E_MOUSE.RIGHT, GS_Input.E_TYPE.NO1)) {
					eEditState = E_STATE.EDIT_CANCEL;
					Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
				} else if (this.eType == E_TYPE.E_KEYBOARD) {
					// Keyboard pages accept a key only while the active input type is the
					// keyboard, so a controller press cannot rebind a keyboard entry; a zero
					// result is ignored.
					Key preskey = GameInput.getFirstKeycode();
					if (GameInput.KEY_TYPE == GS_Input.E_KEY_TYPE.Keyboard && preskey != 0) {
						switch (eMenu) {
							case E_MENU.E_BASIC: _changeBasic_keyboard(preskey);break;
							case E_MENU.E_PUZZLE: _changePazzle_keyboard(preskey);break;
						}
					}
				} else {
					// Controller pages ignore input while the keyboard is the active type, and a
					// NEUTRAL result is ignored.
					GS_Input.E_KEY preskey = GameInput.getFirstButton(eInputType);
					if (GameInput.KEY_TYPE != GS_Input.E_KEY_TYPE.Keyboard && preskey != GS_Input.E_KEY.NEUTRAL) {
						switch (eMenu) {
							case E_MENU.E_BASIC: _changeBasic_controller(preskey);break;
							case E_MENU.E_PUZZLE: _changePazzle_controller(preskey);break;
						}
					}
				}
				break;

			case E_STATE.EDIT_END:
				// After a successful change the guides are refreshed, then the state moves to
				// EDIT_CANCEL so the shared cleanup runs on the next update.
				_updateKeycode();
				GameInput.forceChangeInput();
				eEditState = E_STATE.EDIT_CANCEL;
				break;

			case E_STATE.EDIT_CANCEL:
				// Cleanup shared by cancelled and finished edits. It restores the scene key preset
				// replaced when EDIT began and lets the scene return to the main menu again. It
				// un-highlights the edited row unless eEditKey is NEUTRAL, hides the mask, and
				// restores the explicit navigation that onClick switched off.
				GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.DEFAULT_SCENE );
				scene.CanBackToMainMenu = true;
				if (eEditKey != GS_Input.E_KEY.NEUTRAL) goKeycode[(int) eEditKey].GetComponent<PS_ConfigKeyUnit>().setSelect(false);
				_setEditMode(null);
				eEditState = E_STATE.SELECT;
				GameInput.forceResetInput();
				{
					Navigation nav = btnSelect.navigation;
					nav.mode = Navigation.Mode.Explicit;
					btnSelect.navigation = nav;
				}
				break;
		}
	}



	//▲ 設定項目切り替え時の処理
	public void initView(  )
	{
		// Selects the current page's first button and puts the cursor on it with the same size and
		// parent rule as navigation; nPageNum must be a valid index into both goInitBtn and
		// goInitResetBtn.
		btnSelect = goInitBtn[this.nPageNum].GetComponent<Button>();
		btnSelect.Select();
		cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
		//▼ タイトルが「キー設定初期化」のボタンだった場合。
		if(btnSelect.name == "ItemResetKeySetting")
		{
			cursor.SetParent(btnSelect.transform.parent.transform);
		}
		else
		{
			cursor.SetParent(btnSelect.transform.parent.parent.transform);
		}
		//▲ タイトルが「キー設定初期化」のボタンだった場合。
		cursor.position = btnSelect.transform.position;


		//「キー設定初期化」ボタンの表示/非表示
		for(int i = 0; i < goInitBtn.Length; i++)
		{
			// All reset buttons are hidden first, and then only the current page's one is shown.
			goInitResetBtn[i].SetActive(false);
		}
		goInitResetBtn[this.nPageNum].SetActive( true );
	}

	/// <summary>
	/// Click handler for the page's buttons, dispatching on the GameObject name: the reset item,
	/// the two page arrows, and key rows for everything else.
	/// </summary>
	public void onClick(GameObject go) {
		switch (go.name) {
			case "ItemResetKeySetting":
				Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
				// NEUTRAL keeps EDIT_CANCEL from touching any row highlight after a reset; the
				// scene is paused while the confirm window is open, and _onWindowClick receives
				// the answer.
				eEditKey = GS_Input.E_KEY.NEUTRAL;

				scene.pause();

				//	※引数追加事項用の変数
				Dictionary<string, string> dicPram = new Dictionary<string, string>();
				string strTitle = Singleton<GameData>.Instance.getLabel("SETTINGS_CONTROLLER_RESET");
				dicPram.Add(GS_WindowMng.KEY_TITLE, strTitle);

				Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Confirm", dicPram, _onWindowClick);
				break;

			//▼ ページが設定されている
			case "Arrow_L":
				// Clicked arrows repeat the L1 and R1 page turns, with the same guard against a
				// missing or scrolling page.
				if( page == null || page.IsScrolling )	return;	//処理なし
				Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
				page.scrollLeftPage();
				this.nPageNum = page.CurrentPage;

				this.initView();
				break;
			case "Arrow_R":
				if( page == null || page.IsScrolling )	return;	//処理なし
				Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
				page.scrollRightPage();
				this.nPageNum = page.CurrentPage;

				this.initView();
				break;
			//▲ ページが設定されている

			default:
				// Any other button counts as a key row and is handled only in SELECT; its
				// PS_ConfigKeyUnit gives the action to rebind.
				if (eEditState == 0) {
					Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
					eEditKey = go.GetComponent<PS_ConfigKeyUnit>().Key;
					eEditState = E_STATE.EDIT;
					scene.CanBackToMainMenu = false;
					// A window key preset is used while capturing and is swapped back in
					// EDIT_CANCEL; the row is highlighted through goKeycode, so every editable
					// action needs an entry there.
					GameInput.updateKeyPreset( Conf_Game.E_KEY_PRISET.DEFAULT_WINDOW );
					goKeycode[(int) eEditKey].GetComponent<PS_ConfigKeyUnit>().setSelect(true);
					// The mask is fitted to the clicked button's parent object, and navigation is
					// set to None so directional presses during capture do not move the selection.
					_setEditMode(go.transform.parent.gameObject);
					{
						Navigation nav = btnSelect.navigation;
						nav.mode = Navigation.Mode.None;
						btnSelect.navigation = nav;
					}
				}
				break;
		}
	}   

	/// <summary>
	/// Submits the highlighted button only in SELECT, so a submit during EDIT cannot start a second
	/// edit.
	/// </summary>
	public void decision() {
		if (eEditState == 0) btnSelect.onClick.Invoke();
	}

	/// <summary>
	/// Cancel only works during EDIT; the cleanup itself runs on the next update through
	/// EDIT_CANCEL.
	/// </summary>
	public void cancel() {
		if (eEditState == E_STATE.EDIT) {
			eEditState = E_STATE.EDIT_CANCEL;
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		}
	}

	/// <summary>
	/// Pointer hover makes the hovered button the selection and plays the cursor sound only when
	/// the selection changes. The cursor is placed with the same size and parent rules as keyboard
	/// navigation.
	/// </summary>
	public void onEnter(GameObject go, PointerEventData pointer) {
		if (btnSelect == go.GetComponent<Button>()) return;
		btnSelect = go.GetComponent<Button>();
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		cursor.GetComponent<RectTransform>().sizeDelta = btnSelect.GetComponent<RectTransform>().sizeDelta;
		//▼ タイトルが「キー設定初期化」のボタンだった場合。
		if(btnSelect.name == "ItemResetKeySetting")
		{
			cursor.SetParent(btnSelect.transform.parent.transform);
		}
		else
		{
			cursor.SetParent(btnSelect.transform.parent.parent.transform);
		}
		//▲ タイトルが「キー設定初期化」のボタンだった場合。
		cursor.position = btnSelect.transform.position;
	}
}
