/*
 * Each mouse click on the object flips a two-state toggle, rotates the object 60 degrees one way
 * or back, sets or clears hasSwitchModifier on the CallDot of every object tagged CallDot, and
 * plays the attached sound.
 */
using UnityEngine;

public class ModifierSwitch : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the first click rotates right and applies the modifier.
    /// </summary>
    bool flippedRight = false;

    private AudioSource aud;

	// Use this for initialization
	void Start ()
    {
        aud = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    void OnMouseDown()
    {
        flippedRight = !flippedRight;

        if(flippedRight)
        {
            transform.Rotate(new Vector3(0, 0, -60));
            ApplyModifierToDots();
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, 60));
            RemoveModifierFromDots();
        }

        aud.Play();
    }
    
    void ApplyModifierToDots()
    {
        // Only dots that exist at the moment of the click are updated; dots created later are not
        // touched.
        GameObject[] dotArray = GameObject.FindGameObjectsWithTag("CallDot");

        for (int i = 0; i < dotArray.Length; i++)
        {
            CallDot cd = dotArray[i].GetComponent<CallDot>();
            cd.hasSwitchModifier = true;
        }
    }
    
    void RemoveModifierFromDots()
    {
        GameObject[] dotArray = GameObject.FindGameObjectsWithTag("CallDot");

        for (int i = 0; i < dotArray.Length; i++)
        {
            CallDot cd = dotArray[i].GetComponent<CallDot>();
            cd.hasSwitchModifier = false;
        }
    }
}
