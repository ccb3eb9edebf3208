/*
 * Shows and hides the credits and instructions panels, each with its own flag; both flags start
 * false, so the first call to either toggle shows its panel.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
    public GameObject credits;
    public GameObject instructions;
    
    private bool creditsOn;
    private bool instructionsOn;
  
    void Start () {
  
    }
   
    void Update () {
  
    }

    public void ToggleCredits(string LoadCredits) {
        if (!creditsOn) {
            credits.SetActive(true);
            creditsOn = true;
        } else {
            credits.SetActive(false);
            creditsOn = false;
        }
    }

    public void ToggleInstructions() {
        if (!instructionsOn) {
            instructions.SetActive(true);
            instructionsOn = true;
        } else {
            instructions.SetActive(false);
            instructionsOn = false;
        }
    }
}
