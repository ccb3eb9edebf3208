/*
 * Grows a sprite and fades it out every frame, then destroys the object once it is fully
 * transparent.
 */
using UnityEngine;

public class ExpandEffect : MonoBehaviour
{

    public float maxScaleRatio = 2.0f;
    public float expandSpeed = 1.1f;
    private Vector3 maxScale;

    private SpriteRenderer sprRend;

    // Start is called before the first frame update
    void Start() {
        maxScale = new Vector3(this.transform.localScale.x * maxScaleRatio, this.transform.localScale.y * maxScaleRatio, this.transform.localScale.z);
        sprRend = this.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update() {
        // Per frame, not time-based: with expandSpeed 1.1 and alpha starting at 1, alpha drops
        // 0.22 each frame and the object is destroyed on the fifth frame.
        this.transform.localScale += new Vector3(expandSpeed, expandSpeed, 0.0f);
        sprRend.color = new Color(sprRend.color.r, sprRend.color.g, sprRend.color.b, sprRend.color.a - (expandSpeed/5));
        if (sprRend.color.a <= 0.0f) {
            Destroy(this.gameObject);
        }
    }
}
