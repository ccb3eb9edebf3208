using UnityEngine;

public class SpeedDial : MonoBehaviour
{
    AudioSource aud;
    SpriteRenderer sprRend;

    public Sprite leftSpr, rightSpr;

    /// <summary>
    /// 1 while released and 5 while held down with the mouse.
    /// </summary>
    public float speedMult;
    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
        sprRend = GetComponent<SpriteRenderer>();
        speedMult = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        sprRend.sprite = rightSpr;
        aud.Play();
        speedMult = 5;
    }

    private void OnMouseUp()
    {
        sprRend.sprite = leftSpr;
        aud.Play();
        speedMult = 1;
    }
}
