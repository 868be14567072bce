/*
 * Shows the illustration panel for a selected SP stage. If the stage's illust key is marked as got
 * in save data, it loads the poster sprite through the addressables manager and shows the title,
 * writer and a stamp; otherwise it shows a placeholder sprite and "???". Each loaded key is kept
 * in illustKeyList so that releaseIllust can release them together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// クリアした際のイラスト表示処理
/// </summary>
public class PS_ClearIllustSp : MonoBehaviour
{
    [SerializeField]
    private PS_ClearStamp stamp;
    [SerializeField]
    private Image imgIllust;
    [SerializeField]
    private TextMeshProUGUI txtTitle;
    [SerializeField]
    private TextMeshProUGUI txtWritter;
    [SerializeField]
    private Sprite spEmptyIllust;

    private List<string> illustKeyList;

    /// <summary>
    /// クリアしていない
    /// </summary>
    private void _setNotClear()
    {
        imgIllust.sprite = spEmptyIllust;

        txtTitle.GetComponent<CP_LanguageText>().updateText("???");
        txtWritter.SetText("???");

        stamp.setActive(false);
    }


    /// <summary>
    /// クリアしている
    /// </summary>
    private void _setClearData(string stageId, string illustKey, int page)
    {
        // Each load is recorded, repeats included, so releaseIllust issues one release per load
        // request.
        string tmpKey = "Poster/" + illustKey;
        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(tmpKey);
        illustKeyList.Add(tmpKey);

        Sprite tmpSprite = SingletonMono<GS_AddressablesMng>.Instance.getData(tmpKey) as Sprite;
        imgIllust.sprite = tmpSprite;

        string tmpLabel = Singleton<GameData>.Instance.getLabel(stageId);
        txtTitle.GetComponent<CP_LanguageText>().updateText(tmpLabel);

        string tmpWritter = Singleton<GameData>.Instance.IllustTable.getWritter(illustKey);
        txtWritter.SetText(tmpWritter);

        GameDef.E_CHARA charaType = Singleton<GameData>.Instance.SpStageTable.checkCharaType(stageId);
        // The stamp slot is the character enum value plus the page number, e.g. enum value 2 on
        // page 3 gives index 5.
        int tmpIdx = (int)charaType + page;
        stamp.setActive(true);
        stamp.changeStampPattern(charaType);
        stamp.setPosAndRot(tmpIdx);
    }


    /// <summary>
    /// クリアしたイラストのチェックと設定
    /// </summary>
    public void checkClearIllust(string stageId, int page)
    {
        if (null == illustKeyList)
        {
            // Created on first use; releaseIllust handles the case where it is still null.
            illustKeyList = new List<string>(40);
        }

        string tmpIllustKey    = Singleton<GameData>.Instance.SpStageTable.getIllustKey(stageId);
        bool tmpIsClearIllsut = Singleton<GameData>.Instance.IllustSaveData.isGet(tmpIllustKey);

        if (tmpIsClearIllsut)
        {
            _setClearData(stageId, tmpIllustKey, page);
        }
        else
        {
            _setNotClear();
        }
    }


    /// <summary>
    /// イラストの解放
    /// </summary>
    public void releaseIllust()
    {
        // Cleared first so the Image no longer points at a sprite whose asset is about to be
        // released.
        imgIllust.sprite = null;

        if (null == illustKeyList)
        {
            return;
        }

        for (int i = 0; i < illustKeyList.Count; i++)
        {
            var tmpKey = illustKeyList[i];
            SingletonMono<GS_AddressablesMng>.Instance.release(tmpKey);
        }
        // Emptied so the next release does not release the same keys again.
        illustKeyList.Clear();
    }
}
