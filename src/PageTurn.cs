/*
 * Turns a page on click. It plays this object's sound, activates the next page object if one is
 * assigned, and deactivates this object one second later, so the sound keeps playing for that
 * second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PageTurn : MonoBehaviour {

    AudioSource aud;
    public GameObject next;

	// Use this for initialization
	void Start () {
        aud = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void MyMouseDown(int i) {
        Debug.Log("down");
        aud.Play();
        if (next != null) {
            next.SetActive(true);
        }
        // A second click within the second starts another timer; both timers deactivate the same
        // object.
        StartCoroutine(WaitThenDie());

    }
    IEnumerator WaitThenDie() {
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
    }
}
