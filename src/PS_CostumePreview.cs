/*
 * Shows one character model in the costume screen by rendering it through a dedicated camera into
 * a RenderTexture that a RawImage displays. init must run first to create the texture.
 * changePreviewChara takes a character model from the object pool and attaches a PS_CostumeChara
 * to it. The animation and costume methods forward to that component. release detaches and frees
 * the texture and returns the model to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_CostumePreview : MonoBehaviour
{
	[SerializeField]
	private Transform previewCharaParent;

	[SerializeField]
	private Camera previewCamera;

	[SerializeField]
	private RawImage previewImage;

	private PS_CostumeChara previewChara;

	public RenderTexture RenderTex { get; private set; }

	/// <summary>
	/// The previous model goes back to the pool without its added PS_CostumeChara, so it can be
	/// reused bare. Each new model gets a fresh component.
	/// </summary>
	private void _generatePreviewChara(GameDef.E_CHARA selectChara)
	{
		if (previewChara != null)
		{
			previewChara.release();
			GameObject pooledObject = previewChara.gameObject;
			Object.Destroy(previewChara);
			SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(pooledObject);
		}
		// A character not listed here gets an empty key.
		string key = selectChara switch
		{
			GameDef.E_CHARA.MIKU => "Chara_Miku", 
			GameDef.E_CHARA.RIN => "Chara_Rin", 
			GameDef.E_CHARA.LEN => "Chara_Len", 
			GameDef.E_CHARA.LUKA => "Chara_Luka", 
			GameDef.E_CHARA.MEIKO => "Chara_Meiko", 
			GameDef.E_CHARA.KAITO => "Chara_Kaito", 
			_ => "", 
		};
		GameObject prefab = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as GameObject;
		GameObject charaObject = SingletonMono<GS_ObjectPool>.Instance.getGameObject(prefab);
		charaObject.transform.SetParent(previewCharaParent);
		previewChara = charaObject.AddComponent<PS_CostumeChara>();
		previewChara.transform.localPosition = Vector3.left * 1500f;
		previewChara.transform.localScale = Vector3.one * 30f;
		previewChara.init(selectChara);
		previewChara.changeAnim(PS_CharaAnim.E_CHARA_ANIM.PAGE);
	}

	public void init()
	{
		// Square 1024 texture with a 24-bit depth buffer; the camera renders into it and the image
		// shows it.
		RenderTex = new RenderTexture(1024, 1024, 24);
		previewCamera.targetTexture = RenderTex;
		previewImage.texture = RenderTex;
	}

	public void playStartSceneAnim()
	{
		previewChara.changeAnim(PS_CharaAnim.E_CHARA_ANIM.JOY);
	}

	public void playIdleAnim()
	{
		previewChara.changeAnim(PS_CharaAnim.E_CHARA_ANIM.IDLE_4);
	}

	public void playChangeCosAnim()
	{
		previewChara.playChangeCostumeAnim();
	}

	public void changeCostume()
	{
		previewChara.changeCostume();
	}

	public void changePreviewCostume(U_CHARA previewData)
	{
		previewChara.changePreviewCostume(previewData);
	}

	public void changePreviewChara(GameDef.E_CHARA chara)
	{
		_generatePreviewChara(chara);
	}

	/// <summary>
	/// Toggling the image also resets the model to the PAGE animation.
	/// </summary>
	public void setEnabledPreviewImage(bool isActive)
	{
		previewImage.enabled = isActive;
		previewChara.changeAnim(PS_CharaAnim.E_CHARA_ANIM.PAGE);
	}

	public void release()
	{
		// The camera and image let go of the texture before it is released, so neither keeps a
		// reference to freed memory.
		previewCamera.targetTexture = null;
		previewImage.texture = null;
		RenderTex.Release();
		RenderTex = null;
		releaseChara();
	}

	public void releaseChara()
	{
		// Safe to call when no model exists; it does nothing.
		if (previewChara != null && previewChara.gameObject != null)
		{
			previewChara.release();
			GameObject pooledObject = previewChara.gameObject;
			Object.Destroy(previewChara);
			SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(pooledObject);
		}
	}
}
