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
    /// Returns the first panel that no order is using, or null if every panel is IN_USE_BY_ORDER.
    /// </summary>
    public OrderPanel FindOpenPanel()
    {
        for(int i = 0; i < panels.Length; i++)
        {
            if(panels[i].myState != OrderPanel.PanelState.IN_USE_BY_ORDER)
            {
                Debug.Log("found open panel: " + i);
                return panels[i];
            }
        }
        Debug.Log("Finedopenpanel returend null");
        return null;
    }
}
