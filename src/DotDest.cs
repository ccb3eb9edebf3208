/*
 * Describes a destination: the recipient it serves and the modifiers a dot must carry.
 */
using UnityEngine;

public class DotDest : MonoBehaviour {

    public RecipientEnum recipientHere;
    public bool wantsDialMod;
    public bool wantsSwitchMod;

    void Start() {
        
    }

    void Update() {
        
    }
}
