/*
 * A character-select button for the puzzle screen. Pressing it for a character other than the one
 * stored in CommonData plays a change sound and saves the new selection. It also shows this
 * button's check, raises onButtonDown with the character, and tints player one's light bar.
 * Pressing the already selected character only plays a check sound.
 */
using System;
using UnityEngine;

/// <summary> パズル：キャラ切り替えボタン </summary>
public class PS_BtnChangeChara : MonoBehaviour
{

    /// <summary>
    /// onButton calls Invoke without a null check, so a handler must be subscribed before a new
    /// character can be chosen.
    /// </summary>
    public event Action<GameDef.E_CHARA> onButtonDown;


    [SerializeField] private GameDef.E_CHARA   charaType;
    /// <summary> データ </summary>
    public GameDef.E_CHARA CharaType
    {
        get { return charaType; }
    }


    [SerializeField] private GameObject goCheckIconOn;
    [SerializeField] private GameObject goCheckIconOff;

    /// <summary> ボタンを押された時の処理 </summary>
    public void onButton()
    {

        // Compares against the stored selection, so pressing the same character twice only reaches
        // the else branch.
        if (CharaType != Singleton<GameData>.Instance.CommonData.getSelectCharacter())
        {

            Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeChara", GS_AudioMng.E_SE_PLAY_TYPE.DUCKING, true);

            Singleton<GameData>.Instance.CommonData.getSelectCharacter();
            Singleton<GameData>.Instance.CommonData.setSelectCharacter(charaType);

            // Only this button's icons change here. Other buttons are not touched by this method.
            setActiveCheck(true);

            onButtonDown.Invoke(charaType);
            GameInput.setLightBarColor(GS_Input.E_TYPE.NO1, charaType);
        }
        else
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
        }
    }

    /// <summary>
    /// チェックアイコンのアクティブ状態を切り替える
    /// </summary>
    /// <param name="isActive"> おん/おふ </param>
    public void setActiveCheck(bool isActive)
    {
        goCheckIconOn.SetActive(isActive);
        goCheckIconOff.SetActive(isActive);
    }
}
