using UnityEngine;

public class Draggable : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

	public virtual void OnMouseDrag() {
		Vector3 mousePosition = Input.mousePosition;
		Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePosition);

		// Fixed depth keeps dragged objects on one plane regardless of camera distance.
		objPosition.z = 0.25f;

		transform.position = objPosition;
	}
}
