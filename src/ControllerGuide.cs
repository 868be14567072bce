/*
 * Shows the prompt for one input action and keeps it current. _updateInputType picks the device
 * type, either from the live input or fixed by eMode. It then either swaps the attached
 * Image/SpriteRenderer to the matching sprite from a per-device atlas, or hides the sprite and
 * writes the button name into text. _updateInputPreset decides whether Key belongs to the active
 * preset, and that flag gates the press feedback in _updateAnimation. Update reruns the two
 * refreshes only when GameInput reports a device or preset change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerGuide : MonoBehaviour
{
	public enum E_MODE { ALL, ONLY_PAD, ONLY_KEYBOARD }
	[SerializeField]
	GS_Input.E_TYPE Type;
	[SerializeField]
	GS_Input.E_KEY Key;
	[SerializeField]
	Conf_Game.E_GAME_HIERARCHY Hierarchy;
	[SerializeField]
	string SpriteName;
	[EnumIndexAttribute(typeof(GS_Input.E_KEY_TYPE))]
	[SerializeField]
	bool[] IsSystemFont;
	[SerializeField]
	E_MODE eMode = E_MODE.ALL;

	[Header("Text")]
	[SerializeField]
	TextMeshProUGUI text;

	// アニメーション種類
	public enum E_ANIM { TRIGGER, PRESS, }
	[Header("Animatior")]
	[SerializeField]
	E_ANIM eAnim = E_ANIM.TRIGGER;
	[SerializeField]
	Animator anim;

	[Header("Frame")]
	[SerializeField]
	GameObject goFrame;

	[Header("Color")]
	[SerializeField]
	Color colorOnFrame;
	[SerializeField]
	Color colorOffFrame;

	/// <summary>
	/// True when Key is used by the active preset. It is set only by _updateInputPreset and read by
	/// _updateAnimation.
	/// </summary>
	bool bPreset = false;

	
	void Start()
	{
		_updateInputType();
		_updateInputPreset();
	}


	void Update()
	{
		if (GameInput.changeInputType())
		{
			_updateInputType();
		}
		if(GameInput.changeKeyPreset())
		{
			_updateInputPreset();
		}

		_updateAnimation();
	}

	void OnEnable()
	{
		_updateInputType();
	}

	void OnDisable()
	{

	}





	// 入力方法が変わったら
	void _updateInputType()
	{
		// ボタン名称
		string sButtonName = "";

		// PRESS guides drop Action_2 here, so a held look does not carry over into the refreshed
		// prompt.
		if (eAnim == E_ANIM.PRESS)
		{
			anim.SetBool("Action_2", false);
		}

		// スプライト切替
		string sPath;
		GS_Input.E_KEY_TYPE eKeyType = GameInput.KEY_TYPE;

		switch (eMode)
		{
			case E_MODE.ONLY_PAD: eKeyType = GameInput.PAD_TYPE; break;
			case E_MODE.ONLY_KEYBOARD: eKeyType = GS_Input.E_KEY_TYPE.Keyboard; break;
		}

		GS_Input.E_KEY eButton;
		// The sprite path is taken when IsSystemFont has no entry for this device type, when the
		// entry is false, or when there is no text component. Only otherwise is the name drawn as
		// text.
		if (IsSystemFont.Length <= (int)eKeyType || !IsSystemFont[(int)eKeyType] || !text)
		{
			eButton = GameInput.getButton(Type, Key);

			// コントローラー
			bool bFlag = false;
			// bFlag shows the frame and picks colorOnFrame; it stays false, giving colorOffFrame,
			// when goFrame is unset. ESC gets no frame, and neither do keyboard keys bound to
			// Escape, Enter or Tab, or pad buttons mapped to START or SELECT.
			if (goFrame)
			{
				if(eKeyType == GS_Input.E_KEY_TYPE.Keyboard)
				{
					UnityEngine.InputSystem.Key eKeycode = GameInput.getKeycode(GS_Input.E_TYPE.NO1, Key);
					bFlag = Key != GS_Input.E_KEY.ESC &&
					eKeycode != UnityEngine.InputSystem.Key.Escape &&
					eKeycode != UnityEngine.InputSystem.Key.Enter &&
					eKeycode != UnityEngine.InputSystem.Key.Tab;
				}
				else
				{
					bFlag = Key != GS_Input.E_KEY.ESC &&
					eButton != GS_Input.E_KEY.START &&
					eButton != GS_Input.E_KEY.SELECT;
				}

				goFrame.GetComponent<Image>().enabled = bFlag;
			}
			// 未設置なら設定
			if(string.IsNullOrEmpty(SpriteName))
			{
				if(GetComponent<Image>())
				{
					SpriteName = GetComponent<Image>().sprite.name;
				}
				if(GetComponent<SpriteRenderer>())
				{
					SpriteName = GetComponent<SpriteRenderer>().sprite.name;
				}
			}

			sPath = string.Format("Controller_{0}", eKeyType);

			sButtonName = SpriteName;


			// Generic button names collapse to "Btn_", and the bound key or button name is
			// appended below. Example: "Btn_A" with Key bound to Space becomes "Btn_Space". Any
			// other name is left as is, so it equals SpriteName and the sprite is not swapped.
			switch (SpriteName)
			{
				case "Btn_A":
				case "Btn_B":
				case "Btn_L1":
				case "Btn_L2":
				case "Btn_R1":
				case "Btn_R2":
				case "Btn_SELECT":
				case "Btn_START":
				case "Btn_X":
				case "Btn_Y":
					sButtonName = "Btn_";
					break;

				case "key_cursor_up":
				case "key_cursor_down":
				case "key_cursor_left":
				case "key_cursor_right":
					sButtonName = "Btn_";
					break;

				default: break;

			}

			if (SpriteName != sButtonName)
			{
				if (eKeyType == GS_Input.E_KEY_TYPE.Keyboard)
				{
					sButtonName += GameInput.getKeycode(GS_Input.E_TYPE.NO1, Key).ToString();
				}
				else
				{
					sButtonName += GameInput.getButton(Type, Key).ToString();
				}

				// Both renderer types get the same sprite and tint, so either or both may be
				// attached.
				if (GetComponent<SpriteRenderer>())
				{
					GetComponent<SpriteRenderer>().enabled = true;
					GetComponent<SpriteRenderer>().sprite = ((UnityEngine.U2D.SpriteAtlas)SingletonMono<GS_AddressablesMng>.Instance.getData(sPath)).GetSprite(sButtonName);
					GetComponent<SpriteRenderer>().color = bFlag ? colorOnFrame : colorOffFrame;
				}
				if (GetComponent<Image>())
				{
					GetComponent<Image>().enabled = true;
					GetComponent<Image>().sprite = ((UnityEngine.U2D.SpriteAtlas)SingletonMono<GS_AddressablesMng>.Instance.getData(sPath)).GetSprite(sButtonName);
					GetComponent<Image>().color = bFlag ? colorOnFrame : colorOffFrame;
				}
			}


			// テキストは非表示
			if (text)
			{
				text.gameObject.SetActive(false);
			}
		}
		// 内部フォント
		else
		{
			// 文字切替
			sButtonName = "";
			if (eKeyType == GS_Input.E_KEY_TYPE.Keyboard)
			{
				sButtonName = GameInput.getKeycode(GS_Input.E_TYPE.NO1, Key).ToString();
			}
			else
			{
				eButton = GameInput.getButton(Type, Key);
				// Pad labels come from BTN_NAME, indexed first by device type and then by the
				// bound button.
				sButtonName = SingletonMono<GS_Input>.Instance.BTN_NAME[(int)eKeyType][(int)eButton];
			}
			
			// スプライト無し
			if (GetComponent<SpriteRenderer>())
			{
				GetComponent<SpriteRenderer>().enabled = false;
			}
			if (GetComponent<Image>())
			{
				GetComponent<Image>().enabled = false;
			}

			// テキスト切替
			if (text)
			{
				text.text = sButtonName;
				text.gameObject.SetActive(true);
			}
		}
	}

	void _updateInputPreset()
	{
		// Starts true and is cleared by each failed check below; only a guide that passes all of
		// them animates.
		bPreset = true;

		int nPreset = (int)GameInput.getKeyPreset();
		if (eAnim == E_ANIM.PRESS)
		{
			anim.SetBool("Action_2", false);
		}
		// カスタムの場合はいかなる方法でもtrige
		if (nPreset == (int)Conf_Game.E_KEY_PRISET.ANY)
		{
			// The ANY preset turns press feedback off for every guide.
			bPreset = false;
			return;
		}

		// 所属する項目が違っていたら
		if(0 < (int)Config.game.KeyPreset[nPreset].Hierarchy &&
			Hierarchy != Config.game.KeyPreset[nPreset].Hierarchy)
		{
			// A preset Hierarchy of 0 or less applies to any guide; a positive one must match this
			// guide's Hierarchy.
			bPreset = false;
			return;
		}
		// 入力されたボタンが使われていないボタンならば
		if(Config.game.KeyPreset[nPreset].Key.Where(x => x == Key).ToArray().Length == 0)
		{
			bPreset = false;
			return;
		}
	}

	void _updateAnimation()
	{
		// trigger
		if(eAnim == E_ANIM.TRIGGER)
		{
			if(bPreset)
			{
				// Action_1 fires once per key-down and is skipped while a fade is running.
				if(anim && 
					GameInput.getKeyDown(Key, Type) && 
					!SingletonMono<GS_FadeMng>.Instance.isFade())
				{
					anim.SetTrigger("Action_1");
				}
			}
		}
		// press
		else if(eAnim == E_ANIM.PRESS)
		{
			// While the window filter is drawn, Action_2 keeps whatever value it had.
			if (!Singleton<GS_WindowMng>.Instance.IS_DRAW_FILTER &&
				bPreset)
			{
				if (anim)
				{
					bool bPress = GameInput.getKeyPress(Key, Type);
					// 同じだったら何もしない
					if(anim.GetBool("Action_2") != bPress)
					{
						anim.SetBool("Action_2", bPress);
					}
				}
			}
		}
	}

	/// <summary>
	/// A null or empty sSpriteName keeps the current SpriteName.
	/// </summary>
	public void setup (GS_Input.E_TYPE eType, GS_Input.E_KEY eKey, string sSpriteName)
	{
		Type = eType;
		Key = eKey;
		if (!string.IsNullOrEmpty(sSpriteName))
		{
			SpriteName = sSpriteName;
        }
		_updateInputType();
	}

	public void updateGuide()
	{
		_updateInputType();
	}
}
