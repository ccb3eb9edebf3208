using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour {
    public Image blackSpr;
    public AudioSource aud;
   
    void Start()
    {
        // Starts clear then fades from opaque, so the first frame flashes black.
        blackSpr.color = Color.clear;
        FadeOutBlackScreen();
    }
   
    void Update()
    {
      
    }

    public void FadeMusicOut() {
        StartCoroutine(FadeMusicOut_Coroutine());

    }

    IEnumerator FadeMusicOut_Coroutine() {
        float startVolume = aud.volume;
        while (aud.volume > 0) {
            // Linear fade over about two seconds from the starting volume; the loop ends once
            // volume reaches zero.
            aud.volume -= startVolume * Time.deltaTime / 2f;
            yield return null;
        }
    }

    public void FadeInBlackScreen() {
        StartCoroutine(FadeImage(false));
    }

    public void FadeOutBlackScreen() {
        StartCoroutine(FadeImage(true));
    }

    IEnumerator FadeImage(bool fadeAway) {
        // fade from opaque to transparent
        if (fadeAway) {
            // loop over 1 second backwards
            for (float i = 1; i >= 0; i -= Time.deltaTime)
            {
                // set color with i as alpha
                blackSpr.color = new Color(0, 0, 0, i);
                yield return null;
            }
        } else {
            // fade from transparent to opaque
            // loop over 1 second
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                // clamp to max of 1
                if (i >= 0.98) {
                    i = 1;
                }
                // set color with i as alpha
                blackSpr.color = new Color(0, 0, 0, i);
                yield return null;
            }
        }
    }
}
