/*
 * Keeps a set of mask images indexed by key action. init turns all of them and the object off.
 * maskKey turns on just the image for the given action and shows the object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>キーマスク</summary>
public class PS_KeyMask : MonoBehaviour {
    public void init()
    {
        // 初期化
        foreach (var mask in this.maskImages)
        {
            // Every image is turned off before the whole object is hidden, so the next show starts
            // with no mask left on.
            mask.enabled = false;
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>指定したキー以外のキーをマスクする</summary>
    /// <param name="key">マスクから除外するキー</param>
    public void maskKey(SettingSaveData.E_KEY_ACTION key)
    {
        // MAX is past the last image index, so it returns early and leaves the images and the
        // object as they were.
        if(key == SettingSaveData.E_KEY_ACTION.MAX)
        {
            return;
        }
        // 各キー毎に1度初期化してから必要なボタンのみをマスクする
        for(int i = 0; i < this.maskImages.Length; i++)
        {
            this.maskImages[i].enabled = false;
        }
        // The action's enum value is the array index; for example MARK enables maskImages[2].
        this.maskImages[(int)key].enabled = true;

        this.gameObject.SetActive(true);
    }

    /// <summary>キーマスク画像</summary>
    [EnumIndex(typeof(SettingSaveData.E_KEY_ACTION))]
    [SerializeField]
    private Image[] maskImages;
}
