using UnityEngine;

public class Wire_End : Draggable
{
    public Connector_Hole curTouchingHole;
    public Connector_Hole curConnectedHole;
    public Wire_End otherEnd;
    public Wire myWire;

    public GameObject clickEffectPrefab;
    private AudioSource audSrc;
    // Start is called before the first frame update
    void Start()
    {
        audSrc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Wire GetMyWire()
    {
        return myWire;
    }

    /// <summary>
    /// Picking up an end frees its hole and drops the wire's dot even if the end is released back
    /// in the same hole.
    /// </summary>
    private void OnMouseDown()
    {
        if(curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }
        myWire.KillMyDot();
        
    }

    private void OnMouseUp()
    {
        if(curTouchingHole != null)
        {
            // A hole already holding another end is not taken; the end is then left where it was
            // dropped, unconnected.
            if(curTouchingHole.connectedWireEnd == null)
            {
                curConnectedHole = curTouchingHole;

                transform.position = curConnectedHole.transform.position;

                curConnectedHole.SetConnectedWireEnd(this);

                Instantiate(clickEffectPrefab, this.transform);

                audSrc.Play();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Connector_Hole")
        {
            //this causes a hole to get claimed by ANY wire end - if two wire ends
            //overlap the same hole it will get bad
            curTouchingHole = collision.gameObject.GetComponent<Connector_Hole>();
        }
    }

    /// <summary>
    /// Leaving any hole clears the touching hole, even when it was a different hole from the one
    /// recorded.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Connector_Hole")
        {
            curTouchingHole = null;
        }
    }

    public Wire_End GetOtherEnd()
    {
        return otherEnd;
    }
}
