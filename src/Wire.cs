/*
 * Draws a straight line between its two Wire_End objects, moving both LineRenderer points every
 * frame so the line follows the ends as they move.
 */
using UnityEngine;

public class Wire : MonoBehaviour {

    public Wire_End end1;
    public Wire_End end2;
    LineRenderer lineRenderer;

    public CallDot myDot;


    void Start() {
        lineRenderer = GetComponent<LineRenderer>();
    }

    void Update() {
        lineRenderer.SetPosition(0, end1.transform.position);
        lineRenderer.SetPosition(1, end2.transform.position);
    }

    /// <summary>
    /// A dot that has already reached its end is left as it is.
    /// </summary>
    public void KillMyDot() {
        if (myDot != null && myDot.reachedEnd == false) {
            myDot.Die();
        }
    }

}
