/*
 * Puts walking characters at a set of slot transforms. init shuffles both the slot order and the
 * character types, places the player's selected character first and the others after it, takes
 * each one from the object pool and attaches PS_WalkChara. The other methods pass per-frame
 * updates, scene animations, pause, restart and release on to that list, so init must run before
 * them. releaseChara returns the objects to the pool and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PS_RoomCharaArrangement : MonoBehaviour
{
  [SerializeField]
  private Transform[] positions;
  private List<PS_WalkChara> charaList;

  /// <summary>
  /// Builds E_CHARA values 1 to 6 and shuffles them by sorting on a fresh Guid per entry.
  /// </summary>
  private List<GameDef.E_CHARA> _generateCharaTypeList()
  {
    List<GameDef.E_CHARA> collection = new List<GameDef.E_CHARA>();
    for (int index = 1; index < 7; ++index)
      collection.Add((GameDef.E_CHARA) index);
    collection = collection.OrderBy<GameDef.E_CHARA, Guid>(x => Guid.NewGuid()).ToList<GameDef.E_CHARA>();
    return collection;
  }

  private void _changeLayer(GameObject goChara, string layerName)
  {
    foreach (SpriteRenderer sr in goChara.GetComponentsInChildren<SpriteRenderer>(true))
      sr.sortingLayerName = layerName;
  }

  public void init()
  {
    this.charaList = new List<PS_WalkChara>();
    // Each entry is read as a slot index for the loop step of the same number, which sets the
    // order in which slots are filled.
    List<int> notConflictRandom = GS_Math.getNotConflictRandom(this.positions.Length);
    List<GameDef.E_CHARA> charaTypeList = this._generateCharaTypeList();
    GameDef.E_CHARA selectCharacter = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
    charaTypeList.Remove(selectCharacter);
    // Slot 0 always gets the selected character; later slots take the shuffled others in order,
    // so positions must hold no more than six.
    for (int index1 = 0; index1 < this.positions.Length; ++index1)
    {
      int posIndex = notConflictRandom[index1];
      Transform position = this.positions[posIndex];
      GameDef.E_CHARA charaType;
      if (index1 == 0)
        charaType = selectCharacter;
      else
        charaType = charaTypeList[index1 - 1];
      string charaPrefabKey = GameDef.getCharaPrefabKey(charaType);
      GameObject goPrefab = SingletonMono<GS_AddressablesMng>.Instance.getData(charaPrefabKey) as GameObject;
      GameObject goChara = SingletonMono<GS_ObjectPool>.Instance.getGameObject(goPrefab);
      goChara.transform.SetParent(position, false);
      goChara.transform.localPosition = Vector3.zero;
      goChara.transform.localScale = Vector3.one * 0.4f;
      // Whichever character lands in slot 1 draws on the back sorting layer; every other slot uses
      // the front layer.
      if (posIndex == 1)
        this._changeLayer(goChara, "Back_Chara");
      else
        this._changeLayer(goChara, "Front_Chara");
      // The width is 0.5 when the shuffled slot is the loop's own slot, otherwise 1.
      float moveWidth = this.positions[index1] == position ? 0.5f : 1f;
      PS_WalkChara walkChara = goChara.AddComponent<PS_WalkChara>();
      // The flag alternates by fill order: the characters at steps 0, 2 and 4 get true.
      walkChara.init(charaType, index1 % 2 == 0, moveWidth, 0.3f);
      this.charaList.Add(walkChara);
    }
    notConflictRandom.Clear();
    notConflictRandom = null;
    charaTypeList.Clear();
    charaTypeList = null;
  }

  public void update()
  {
    if (this.charaList.Count == 0)
      return;
    for (int index = 0; index < this.charaList.Count; ++index)
      this.charaList[index].update();
  }

  public void startScene()
  {
    for (int index = 0; index < this.charaList.Count; ++index)
      this.charaList[index].playSceneStartAnim(startType: index == 0);
  }

  public void changeScene()
  {
    // Only the first entry, the selected character, plays the scene-change animation.
    this.charaList[0].playChangeSceneAnim(Conf_Game.E_SCENE.MAIN_MENU);
  }

  public void setActiveCharacter(bool isActive)
  {
    // Characters are shown and hidden by shifting every slot 1000 units along each axis, not by
    // deactivating them. Each call shifts again, so true and false calls must alternate to return
    // to the start.
    float offset = isActive ? 1000f : -1000f;
    for (int index = 0; index < this.positions.Length; ++index)
      this.positions[index].position += Vector3.one * offset;
    if (!isActive)
      return;
    this.startScene();
  }

  public void pauseChara()
  {
    for (int index = 0; index < this.charaList.Count; ++index)
      this.charaList[index].pauseAnim();
  }

  public void restartChara()
  {
    for (int index = 0; index < this.charaList.Count; ++index)
      this.charaList[index].restartAnim();
  }

  public void releaseChara()
  {
    for (int index = 0; index < this.charaList.Count; ++index)
    {
      this.charaList[index].release();
      // Only the added PS_WalkChara component is destroyed. Unity delays Destroy to the end of the
      // frame, so the reference still reaches its GameObject for the pool release.
      UnityEngine.Object.Destroy(this.charaList[index]);
      SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(this.charaList[index].gameObject);
    }
    this.charaList.Clear();
  }
}
