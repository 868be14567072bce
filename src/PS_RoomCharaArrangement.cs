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
  /// Builds the character ids 1 through 6 and shuffles them by sorting on a fresh Guid per item, so
  /// the order differs on every call.
  /// </summary>
  private List<GameDef.E_CHARA> _generateCharaTypeList()
  {
    List<GameDef.E_CHARA> collection = new List<GameDef.E_CHARA>();
    for (int index = 1; index < 7; ++index)
      collection.Add((GameDef.E_CHARA) index);
    collection = ((IEnumerable<GameDef.E_CHARA>) collection).OrderBy<GameDef.E_CHARA, Guid>((Func<GameDef.E_CHARA, Guid>) (x => Guid.NewGuid())).ToList<GameDef.E_CHARA>();
    return collection;
  }

  private void _changeLayer(GameObject goChara, string layerName)
  {
    foreach (SpriteRenderer componentsInChild in goChara.GetComponentsInChildren<SpriteRenderer>(true))
      componentsInChild.sortingLayerName = layerName;
  }

  public void init()
  {
    this.charaList = new List<PS_WalkChara>();
    List<int> notConflictRandom = GS_Math.getNotConflictRandom(this.positions.Length);
    List<GameDef.E_CHARA> charaTypeList = this._generateCharaTypeList();
    GameDef.E_CHARA selectCharacter = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
    charaTypeList.Remove(selectCharacter);
    // Slot 0 always gets the selected character; later slots take the shuffled others in order,
    // so positions must hold no more than six.
    for (int index1 = 0; index1 < this.positions.Length; ++index1)
    {
      // Characters go to positions in the order given by getNotConflictRandom, so which transform
      // a character stands on is shuffled separately from its type.
      int index2 = notConflictRandom[index1];
      Transform position = this.positions[index2];
      GameDef.E_CHARA key2;
      if (index1 == 0)
        key2 = selectCharacter;
      else
        key2 = charaTypeList[index1 - 1];
      string charaPrefabKey = GameDef.getCharaPrefabKey(key2);
      GameObject dataT = SingletonMono<GS_AddressablesMng>.Instance.getData(charaPrefabKey) as GameObject;
      GameObject gameObject = SingletonMono<GS_ObjectPool>.Instance.getGameObject(dataT);
      gameObject.transform.SetParent(position, false);
      gameObject.transform.localPosition = Vector3.zero;
      gameObject.transform.localScale = Vector3.one * 0.4f;
      // Only the character placed on position 1 draws on the back sorting layer; all others draw
      // in front.
      if (index2 == 1)
        this._changeLayer(gameObject, "Back_Chara");
      else
        this._changeLayer(gameObject, "Front_Chara");
      // Passes 0.5 when the chosen position is the one at the loop index, otherwise 1.
      float num = (UnityEngine.Object) this.positions[index1] == (UnityEngine.Object) position ? 0.5f : 1f;
      PS_WalkChara component = gameObject.AddComponent<PS_WalkChara>();
      // Even loop indices start facing one way and odd ones the other.
      component.init(key2, index1 % 2 == 0, num, 0.3f);
      this.charaList.Add(component);
    }
    notConflictRandom.Clear();
    notConflictRandom = (List<int>) null;
    charaTypeList.Clear();
    charaTypeList = (List<GameDef.E_CHARA>) null;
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
    // Only the selected character plays the transition to the main menu.
    this.charaList[0].playChangeSceneAnim(Conf_Game.E_SCENE.MAIN_MENU);
  }

  public void setActiveCharacter(bool isActive)
  {
    // Hides characters by shifting every position 1000 units off on each axis instead of disabling
    // them; calls must alternate true and false, or the offsets add up.
    float num = isActive ? 1000f : -1000f;
    for (int index = 0; index < this.positions.Length; ++index)
      this.positions[index].position += Vector3.one * num;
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
      // The walk component is destroyed before its object goes back to the pool, so a reused
      // object never carries a stale PS_WalkChara; the component reference is still usable in the
      // same frame because Destroy is deferred.
      this.charaList[index].release();
      UnityEngine.Object.Destroy((UnityEngine.Object) this.charaList[index]);
      SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(this.charaList[index].gameObject);
    }
    this.charaList.Clear();
  }
}
