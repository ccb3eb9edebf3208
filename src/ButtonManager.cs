/*
 * Quits the application when Escape is pressed, and when NewGameBtn is called with a scene name it
 * starts a coroutine that waits two seconds before loading that scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void NewGameBtn(string newGameLevel)
    {
        Debug.Log("adsfasfasfd");
        StartCoroutine(WaitThenLoadScene(2.0f, newGameLevel));
    }

    IEnumerator WaitThenLoadScene(float time, string newGameLevel)
    {
        Debug.Log("corotu");
        // Suspends the coroutine for the given seconds of scaled game time before the load runs.
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(newGameLevel);
    }
}
