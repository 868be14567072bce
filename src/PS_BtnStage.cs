/*
 * A stage button that shows one of three looks: suspended, cleared or not cleared. init names the
 * object after the stage, parents it and reads save data through _checkState. Only a cleared stage
 * loads its illustration sprite from the named atlas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;


public class PS_BtnStage : MonoBehaviour
{


	public enum E_STATE
	{
		NONE,
		SUSPEND,
		CLEAR,
	}


	public E_STATE State { get; private set; }

	public string StageId { get; private set; }

	[SerializeField]
	private GameObject goClear;

	[SerializeField]
	private GameObject goNotClear;

	[SerializeField]
	private GameObject goSuspend;

	[SerializeField]
	private Image imgClear;

	[SerializeField]
	private Image imgMissionFrame;


	/// <summary>
	/// Suspend data takes priority over the clear flag, so a suspended stage is shown as suspended
	/// even if it was cleared before. Each branch hides the other two groups and leaves its own
	/// group as the prefab set it.
	/// </summary>
	private void _checkState()
	{
		this.State = E_STATE.NONE;
		U_SUSPEND suspendData = Singleton<GameData>.Instance.SuspendData.getSuspendData(this.StageId);
		U_STAGE stageData = Singleton<GameData>.Instance.StageData.getStageData(this.StageId);
		if(null != suspendData)
		{
			this.State = E_STATE.SUSPEND;
			this.goClear.SetActive(false);
			this.goNotClear.SetActive(false);
			this.imgMissionFrame.enabled = false;
			return;
		}

		if(1 == stageData.IS_CLEAR)
		{
			this.State = E_STATE.CLEAR;
			this.goNotClear.SetActive(false);
			this.goSuspend.SetActive(false);
			// The mission frame lights only when NO_HINT and MISSION_MISS are both 1.
			var isJust = 1 == stageData.NO_HINT && 1 == stageData.MISSION_MISS;
			this.imgMissionFrame.enabled = isJust;
			return;
		}

		this.State = E_STATE.NONE;
		this.goClear.SetActive(false);
		this.goSuspend.SetActive(false);
		this.imgMissionFrame.enabled = false;
	}


	public void init(string atlasName, string stageId, Transform parent)
	{
		this.StageId = stageId;
		this.name = this.StageId;
		// Passing false keeps the button's local position, rotation and scale rather than its
		// world values.
		this.transform.SetParent(parent, false);

		this._checkState();

		if(E_STATE.CLEAR == this.State)
		{
			var atlas = SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as SpriteAtlas;
			// For example, stage id "A1" gives the sprite key "I_A1".
			var key = string.Format("I_{0}", stageId);
			this.imgClear.sprite = GX_Sprite.getSprite(atlas, key);
		}
	}
}
