using UnityEngine;

public class CreditsOff : MonoBehaviour {
    public GameObject credits;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Parameter is unused; it fits a UI event signature taking a string.
    /// </summary>
    public void HideCredits(string HideCredits) {
        credits.SetActive(false);
    }
}
