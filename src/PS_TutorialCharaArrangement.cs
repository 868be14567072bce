/*
 * Per-step character placement for the tutorial: a local position, a facing direction where isLeft
 * is true only for LEFT, and an optional animation applied only when IsPlayAnim is set.
 */
using System;
using UnityEngine;
[System.Serializable]
public class PS_TutorialCharaArrangement
{
  public enum E_DIR
  {
    RIGHT,
    LEFT,
  }
  [SerializeField]
  private PS_TutorialCharaArrangement.E_DIR dir = PS_TutorialCharaArrangement.E_DIR.RIGHT;
  public bool isLeft
  {
    get { return dir == PS_TutorialCharaArrangement.E_DIR.LEFT; }
  }
  [SerializeField]
  private bool isPlayAnim                                           = default;
  public bool IsPlayAnim
  {
    get { return isPlayAnim; }
  }
  [SerializeField]
  private PS_CharaAnim.E_CHARA_ANIM charaAnimType                   = default;
  public PS_CharaAnim.E_CHARA_ANIM CharaAnimType
  {
    get { return charaAnimType;}
  }
  public Vector3 pos                                                = default;
}
