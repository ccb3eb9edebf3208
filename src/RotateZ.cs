using UnityEngine;

public class RotateZ : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 4 degrees clockwise per frame, so speed depends on frame rate: 240 degrees a
        // second at 60 fps.
        transform.Rotate(0, 0, -4);
    }
}
