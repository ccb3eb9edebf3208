using UnityEngine;

public class MoveUpLeft : MonoBehaviour
{
    Vector3 vec;
    // Start is called before the first frame update
    void Start()
    {
        vec = new Vector3(-0.1f, 0.1f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = transform.position + vec;
    }
}
