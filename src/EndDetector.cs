using UnityEngine;

/// <summary>
/// Trigger that hands a dot its final DotDest to glide toward.
/// </summary>
public class EndDetector : MonoBehaviour {

	public DotDest dotDest;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
}
