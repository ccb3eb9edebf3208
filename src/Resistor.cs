/*
 * Tints the icon at start to match the distortion colour this resistor cures, showing BLACK as
 * white. The colour is set only once, so changing distCureType later does not recolour the icon.
 */
using UnityEngine;

public class Resistor : MonoBehaviour
{

    public DistortionEnum distCureType;
    public SpriteRenderer myIcon;

    // Start is called before the first frame update
    void Start()
    {
        switch (distCureType)
        {
            case DistortionEnum.RED:
                myIcon.color = Color.red;
                break;
            case DistortionEnum.GREEN:
                myIcon.color = Color.green;
                break;
            case DistortionEnum.BLUE:
                myIcon.color = Color.blue;
                break;
            case DistortionEnum.BLACK:
                myIcon.color = Color.white;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
