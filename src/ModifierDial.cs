/*
 * Holds the dial modifier on all call dots while the dial is pressed. Pressing swaps to the down
 * sprite, plays a click at normal pitch and sets hasDialModifier on every object tagged CallDot.
 * Releasing reverses this at a lower pitch.
 */
using UnityEngine;

public class ModifierDial : MonoBehaviour {

    private AudioSource aud;

    private SpriteRenderer sprRend;
    public Sprite upSpr;
    public Sprite downSpr;

    // Start is called before the first frame update
    void Start() {
        aud = GetComponent<AudioSource>();
        sprRend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update() {
        
    }

    void OnMouseDown() {
        sprRend.sprite = downSpr;
        aud.pitch = 1.0f;
        aud.Play();
        ApplyModifierToDots();
    }

    void OnMouseUp() {
        sprRend.sprite = upSpr;
        aud.pitch = 0.82f;
        aud.Play();
        RemoveModifierFromDots();
    }

    private void ApplyModifierToDots() {
        // Only dots that exist at press time are changed; a dot spawned while the dial is held is
        // not touched until release.
        GameObject[] dots = GameObject.FindGameObjectsWithTag("CallDot");
        for (int i = 0; i < dots.Length; i++) {
            CallDot dotScript = dots[i].GetComponent<CallDot>();
            dotScript.hasDialModifier = true;
        }
    }

    private void RemoveModifierFromDots() {
        GameObject[] dots = GameObject.FindGameObjectsWithTag("CallDot");
        for (int i = 0; i < dots.Length; i++) {
            CallDot dotScript = dots[i].GetComponent<CallDot>();
            dotScript.hasDialModifier = false;
        }
    }
}
