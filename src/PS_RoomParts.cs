/*
 * Shows one piece of room furniture, chosen by part and type. setType loads the sprite keyed by
 * both values and assigns it to the SpriteRenderer if one exists, or else to the UI Image.
 * releaseSprite hands the sprite back to the addressables manager by its name. For Image parts,
 * init makes a per-instance material copy whose _Color follows matColor every frame, and OnDestroy
 * destroys that copy. open starts an appear animation from zero scale, and onEndOpenAnim restores
 * the saved scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_RoomParts : MonoBehaviour
{
  [SerializeField]
  private PS_RoomParts.E_PARTS parts;
  [SerializeField]
  private SpriteRenderer sr;
  [SerializeField]
  private Image img;
  [SerializeField]
  private Animator animator;
  public Color matColor;
  private Material material;
  private readonly int IS_SELECT = Animator.StringToHash("IsSelect");
  private readonly int OPEN = Animator.StringToHash("Open");
  /// <summary>
  /// The scale saved by open and put back by onEndOpenAnim.
  /// </summary>
  private Vector3 scalse;

  public PS_RoomParts.E_PARTS Parts => this.parts;

  public int Type { get; private set; }

  public bool IsDuringOpen { get; private set; }

  private void OnDestroy()
  {
    if (this.material == null)
      return;
    UnityEngine.Object.Destroy(this.material);
  }

  private void Update()
  {
    if (this.material == null)
      return;
    // Sent every frame, so a change to the public matColor shows on the next frame.
    this.material.SetVector("_Color", (Vector4) this.matColor);
  }

  public void releaseSprite()
  {
    // The release is keyed by the sprite's name, and the SpriteRenderer is checked first.
    if (this.sr != null && this.sr.sprite != null)
    {
      string name = this.sr.sprite.name;
      this.sr.sprite = null;
      SingletonMono<GS_AddressablesMng>.Instance.release(name);
    }
    else
    {
      if (this.img == null || this.img.sprite == null)
        return;
      string name = this.img.sprite.name;
      this.img.sprite = null;
      SingletonMono<GS_AddressablesMng>.Instance.release(name);
    }
  }

  public void init(bool isActive)
  {
    this.gameObject.SetActive(isActive);
    this.IsDuringOpen = false;
    // init always resets to type 1 and does not release an earlier sprite.
    this.setType(1, false);
    if (this.img == null)
      return;
    // Copying keeps colour changes from reaching other Images that share the original material.
    this.material = new Material(this.img.material);
    this.matColor = new Color(0.75f, 0.75f, 0.75f, 1f);
    this.img.material = this.material;
    this.img.material.SetVector("_Color", (Vector4) this.matColor);
    // Only DESK ends up with a white matColor, which Update applies on the next frame; other parts
    // stay at 0.75 grey.
    if (this.parts != PS_RoomParts.E_PARTS.DESK)
      return;
    this.matColor = new Color(1f, 1f, 1f, 1f);
  }

  public void setType(int type, bool isPreview = false)
  {
    // In preview the current sprite is released before the next one loads, so switching previews
    // does not keep old sprites loaded.
    if (isPreview)
      this.releaseSprite();
    this.Type = type;
    // For example, TABLE (2) with type 3 gives "Furniture_02_03".
    string sKey = $"Furniture_{(int)this.parts:00}_{this.Type:00}";
    SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(sKey);
    Sprite sprite = SingletonMono<GS_AddressablesMng>.Instance.getData(sKey) as Sprite;
    if (this.sr != null)
      this.sr.sprite = sprite;
    else if (this.img != null)
      this.img.sprite = sprite;
  }

  public void onSelect() => this.animator.SetBool(this.IS_SELECT, true);

  public void onDeselect() => this.animator.SetBool(this.IS_SELECT, false);

  public void open()
  {
    Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_ChangeChara");
    this.scalse = this.transform.localScale;
    this.transform.localScale = Vector3.zero;
    this.IsDuringOpen = true;
    this.animator.SetTrigger(this.OPEN);
  }

  public void playOpenSe() => Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeChara", startForce: true);

  public void onEndOpenAnim()
  {
    this.IsDuringOpen = false;
    this.transform.localScale = this.scalse;
  }

  public enum E_PARTS
  {
    NONE,
    DESK,
    TABLE,
    MUSIC,
    RACK,
    STOOL,
    PHOTO,
    WALL,
    WINDOW,
    CURTAIN,
    FLOOR,
    SOFA,
    POSTER_FRAME,
    CLOCK,
    BOOK_SHELF,
    TV,
    SHELF_R,
    RUG,
    FRONT_L,
    CALENDAR,
    FRONT_R,
    PLANT,
    CHAIR,
    PUPPET,
    MASCOT,
    MAX,
  }
}
