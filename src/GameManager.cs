/*
 * Tracks the player's hit points and runs the game's ending sequences. Each TakeDamage costs one
 * HP and turns the minute hand. Reaching zero triggers Death, which sounds the air raid, fades the
 * music and the screen, then loads the Game Over scene. Victory is ignored once HP is gone;
 * otherwise it fades out and loads the Winner scene after three seconds. Start fades the black
 * screen away on entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public DotSpawner dotSpawner;
    public GameObject minuteHand;
    public Image blackScreenImg;

    private AudioSource aud;

    public AudioClip successClip;
    public AudioClip failClip;
    public AudioClip clockTick;

    private int curHP;
    public int maxHP = 3;

    private float minuteHandTurnAngle = 27.47f;

    public float spawnTime;

    public AudioSource musicPlayer;

    public AudioSource airRaidPlayer;

    public GameObject clockEffect;
    public GameObject clockEffectHand;

    // Start is called before the first frame update
    void Start() {
        curHP = maxHP;
        StartCoroutine(FadeImage(true));
        aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        
    }

    public void PlaySuccessSound() {
        aud.volume = 0.35f;
        aud.clip = successClip;
        aud.Play();
    }

    public void Victory() {
        if (curHP <= 0) {
            return;
        }
        StartCoroutine(FadeImage(false));
        StartCoroutine(OnVictory_Coroutine());
    }

    IEnumerator OnVictory_Coroutine() {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("Winner");
        yield return null;
    }

    /// <summary>
    /// Example with maxHP 3: the first two hits tick the hand after a one-second delay, and the
    /// third turns it at once and starts Death. Death starts only when the count lands exactly on
    /// zero.
    /// </summary>
    public void TakeDamage() {
        curHP -= 1;
        aud.volume = 0.2f;
        aud.clip = failClip;
        aud.Play();
        if (curHP == 0) {
            minuteHand.transform.Rotate(new Vector3(0, 0, -minuteHandTurnAngle));
            Death();
        }
        else {
            StartCoroutine(WaitThenTickClockDramatically());
        }
    }

    /// <summary>
    /// Waiting one second lets the tick follow the fail sound on the same AudioSource; both effects
    /// spawn at a fixed world position.
    /// </summary>
    IEnumerator WaitThenTickClockDramatically() {
        yield return new WaitForSeconds(1);

        aud.volume = 0.95f;
        aud.clip = clockTick;
        aud.Play();

        minuteHand.transform.Rotate(new Vector3(0, 0, -minuteHandTurnAngle));
        Instantiate(clockEffect, new Vector3(7.89f, -4.28f, 0), new Quaternion());
        Instantiate(clockEffectHand, new Vector3(7.89f, -4.28f, 0), new Quaternion());
    }

    private void Death() {
        Debug.Log("Nuclear armageddon!");
        StartCoroutine(FadeImage(false));
        StartCoroutine(OnDeath_Coroutine());
       
    }

    IEnumerator OnDeath_Coroutine() {
        airRaidPlayer.Play();

        float startVolume = musicPlayer.volume;
        // Lowers the volume by startVolume/2 per second, so it reaches zero in about two seconds;
        // the music then stops after one more second, and the scene changes five seconds later.
        while (musicPlayer.volume > 0) {
            musicPlayer.volume -= startVolume * Time.deltaTime / 2f;
            yield return null;
        }
        
        yield return new WaitForSeconds(1);
        musicPlayer.Stop();

        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("Game Over");
        yield return null;
    }

    IEnumerator FadeImage(bool fadeAway) {
        // fade from opaque to transparent
        if (fadeAway) {
            // loop over 1 second backwards
            for (float i = 1; i >= 0; i -= Time.deltaTime)
            {
                // set color with i as alpha
                blackScreenImg.color = new Color(0, 0, 0, i);
                yield return null;
            }
        } else {
            // fade from transparent to opaque
            // loop over 1 second
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                // clamp to max of 1
                if (i >= 0.98) {
                    // Snapping to 1 makes the last frame fully opaque; the next increment pushes i
                    // past 1 and ends the loop.
                    i = 1;
                }
                // set color with i as alpha
                blackScreenImg.color = new Color(0, 0, 0, i);
                yield return null;
            }
        }
    }
}
