using UnityEngine;

public class OrderRow : MonoBehaviour
{

    public OrderPanel[] panels;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns the first panel whose state is anything but UNPLACED, or null if all are UNPLACED.
    /// </summary>
    public OrderPanel FindOpenPanel()
    {
        for(int i = 0; i < panels.Length; i++)
        {
            if(panels[i].myState != OrderState.UNPLACED)
            {
                Debug.Log("found open panel: " + i);
                return panels[i];
            }
        }
        Debug.Log("Finedopenpanel returend null");
        return null;
    }
}
