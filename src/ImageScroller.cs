/*
 * Scrolls the RawImage texture by moving its uvRect origin every frame along direction at speed
 * per second. IsPause stops the movement and keeps the current offset.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class ImageScroller : MonoBehaviour
{
    [SerializeField]
    private Vector2 direction = Vector2.up;
    [SerializeField]
    private float speed = 0.1f;
    private RawImage image;

    public bool IsPause { get; set; }

    private void Awake()
    {
        IsPause = false;
        this.image = this.GetComponent<RawImage>();
    }

    private void Update()
    {
        if (this.IsPause)
        {
            return;
        }

        // Repeat keeps each coordinate between 0 and 1. For example, y at 0.98 moving up 0.05 in
        // one frame becomes 0.03.
        var x = Mathf.Repeat(this.image.uvRect.x + this.direction.x * this.speed * Time.deltaTime, 1);
        var y = Mathf.Repeat(this.image.uvRect.y + this.direction.y * this.speed * Time.deltaTime, 1);

        var pos = new Vector2(x, y);
        this.image.uvRect = new Rect(pos, this.image.uvRect.size);
    }
}
