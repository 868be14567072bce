/*
 * Sets a button's icon sprite from the face key that the player's settings assign to one puzzle
 * action. Start reads the key for eType from the saved settings and maps it to one of four
 * sprites. It then passes the same key to an optional PS_BtnPuzzleIcon. Because this runs in
 * Start, any change to the key settings shows up when the object is created.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_PuzzleBtnIcon : MonoBehaviour {
	public enum E_TYPE {
		PAINT,
		CHECK,
		MARK,
		HINT,
	}

	/// <summary>
	/// Selects which saved key setting this icon follows. For example, HINT reads KEY_HINT.
	/// </summary>
	[SerializeField] private E_TYPE eType = default;
	[SerializeField] private Image imgBtnIcon = default;
	[SerializeField] private Sprite spBtnA = null;
	[SerializeField] private Sprite spBtnB = null;
	[SerializeField] private Sprite spBtnX = null;
	[SerializeField] private Sprite spBtnY = null;

	/// <summary>
	/// Optional. When it is left empty, only the sprite is updated.
	/// </summary>
	[SerializeField] private PS_BtnPuzzleIcon btnIcon = null;

	// Start is called before the first frame update
	void Start() {
		// ボタン割り振り変更後反映
		_checkIcon();
	}

	private void _checkIcon() {
		/* ボタンアイコン確認 */
		GS_Input.E_KEY eKey = eType switch {
			E_TYPE.PAINT => Singleton<GameData>.Instance.SettingData.KEY_PAINT,
			E_TYPE.CHECK => Singleton<GameData>.Instance.SettingData.KEY_CHECK,
			E_TYPE.MARK => Singleton<GameData>.Instance.SettingData.KEY_MARK,
			E_TYPE.HINT => Singleton<GameData>.Instance.SettingData.KEY_HINT,
		};

		imgBtnIcon.sprite = _getBtnIcon( eKey );

		if( btnIcon == null ) { return; }
		btnIcon.init( eKey );
	}

	/// <summary>
	/// Only A, B, X and Y have sprites here. Any other key makes the switch expression throw at
	/// runtime.
	/// </summary>
	private Sprite _getBtnIcon(GS_Input.E_KEY key) {
		Sprite sprite = key switch {
			GS_Input.E_KEY.A => spBtnA,
			GS_Input.E_KEY.B => spBtnB,
			GS_Input.E_KEY.X => spBtnX,
			GS_Input.E_KEY.Y => spBtnY,
		};
		return sprite;
	}
}
