/*
 * Holds a switchboard socket's wire link and decides where a passing call dot goes next: either to
 * its paired hole or across the plugged wire.
 */
using UnityEngine;

public class Connector_Hole : MonoBehaviour {

	[SerializeField]
	public Wire_End connectedWireEnd;

    public Connector_Hole myPairedHole;

    void Start() {
        
    }

    void Update() {
        
    }

    public void SetConnectedWireEnd(Wire_End we) {
        connectedWireEnd = we;
    }

    /// <summary>
    /// Example: a dot reaching hole A (paired with B) from spawn goes to B. At B, having come from
    /// A, it follows B's wire to the hole at the other end, or gets null if B is unplugged or the
    /// wire leads back to A.
    /// </summary>
    public Connector_Hole GetNextHole(Connector_Hole dotsCurrentHole, Connector_Hole dotsOldHole) {
        if (myPairedHole == null || dotsCurrentHole == myPairedHole || dotsOldHole == myPairedHole) {
            if (connectedWireEnd == null) {
                return null;
            }
            else {
                if (dotsOldHole != connectedWireEnd.GetOtherEnd().curConnectedHole) {
                    return connectedWireEnd.GetOtherEnd().curConnectedHole;
                }
                else {
                    return null;
                }
            }
        }
        else {
            return myPairedHole;
        }
    }
}
