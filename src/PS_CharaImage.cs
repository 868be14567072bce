/*
 * Shows the selected character in the UI. It renders the character with its own camera into a
 * RenderTexture that a RawImage displays. init must run first: it makes the texture and spawns the
 * character from the pool. setupChara then faces and poses it, and release undoes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_CharaImage : MonoBehaviour
{
    [SerializeField] private Transform charaPos;
    [SerializeField] private Camera renderTexCamera;
    [SerializeField] private RawImage renderTarget;
    private RenderTexture renderTex;

    private PS_PlayDataChara chara;

    private void _generateChara()
    {
        var charaType = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
        var key = GameDef.getCharaPrefabKey(charaType);
        var prehab = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as GameObject;
        var obj = SingletonMono<GS_ObjectPool>.Instance.getGameObject(prehab);

        // キャラに設定
        obj.transform.SetParent(charaPos, false);

        chara = obj.AddComponent<PS_PlayDataChara>();
        chara.init(charaType);
        // Layer 5 is Unity's built-in UI layer, and it is set on every child object.
        chara.transform.localScale = Vector3.one * 50;

        ExtensionMethods.SetLayerRecursively(chara.gameObject, 5);
    }

    public void releaseChara()
    {
        chara.release();

        // プレハブ開放
        var obj = chara.gameObject;
        // Only the component added in _generateChara is destroyed, so the pooled object goes back
        // without it. Destroy takes effect at the end of the frame.
        Destroy(chara);
        SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(obj);
    }

    public void init()
    {
        // RenderTarget生成
        var imgSize = renderTarget.GetComponent<RectTransform>().sizeDelta;
        // The texture matches the RawImage size in pixels and has a 24-bit depth buffer; for
        // example, a 512x512 image gives a 512x512 texture.
        renderTex = new RenderTexture((int)imgSize.x, (int)imgSize.y, 24);
        renderTexCamera.targetTexture = renderTex;
        renderTarget.texture = renderTex;
        _generateChara();
    }

    public void setupChara()
    {
        chara.changeDir(true);
        chara.setRandomPose();
    }

    public void update()
    {

    }

    public void release()
    {
        // The camera and the image drop the texture before it is released, so neither keeps
        // pointing at it.
        renderTexCamera.targetTexture = null;
        renderTarget.texture = null;
        renderTex.Release();
        renderTex = null;
        releaseChara();
    }
}
