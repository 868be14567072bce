/*
 * Shows a mask at the position set for one room part and grows it from a fixed start scale toward
 * that part's target scale. showMask picks the first maskData entry matching the part, places the
 * mask and resets its scale. update must then run each frame to ease the scale with SmoothDamp.
 * hiddenMask hides the mask and restores the start scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PS_MaskOpenFurniture : MonoBehaviour
{
  [SerializeField]
  private GameObject goMask;
  [SerializeField]
  private Transform maskTransform;
  [SerializeField]
  private PS_MaskOpenFurniture.MaskParam[] maskData;
  [SerializeField]
  private float speed;
  [SerializeField]
  private Vector3 startScale;
  private Vector3 velocity;
  private Vector3 endScale;

  /// <summary>
  /// speed is SmoothDamp's smooth time, so a larger value slows the growth; velocity carries the
  /// easing state from one frame to the next.
  /// </summary>
  public void update() => this.maskTransform.localScale = Vector3.SmoothDamp(this.maskTransform.localScale, this.endScale, ref this.velocity, this.speed);

  public void hiddenMask()
  {
    this.goMask.SetActive(false);
    this.maskTransform.localScale = this.startScale;
  }

  public void showMask(PS_RoomParts.E_PARTS targetParts)
  {
    this.goMask.SetActive(true);
    PS_MaskOpenFurniture.MaskParam maskParam = this.maskData.Where(x => x.targetParts == targetParts).FirstOrDefault();
    this.maskTransform.position = maskParam.maskPos;
    this.maskTransform.localScale = this.startScale;
    this.endScale = maskParam.maskScale;
  }

  [Serializable]
  public class MaskParam
  {
    public PS_RoomParts.E_PARTS targetParts;
    public Vector3 maskPos;
    public Vector3 maskScale;
  }
}
