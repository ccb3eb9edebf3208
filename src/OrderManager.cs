/*
 * Releases eight fixed orders one at a time and places them on free panels. Update moves the head
 * of the queue into waitingOrders on a timer, and each frame it tries to place one waiting order.
 * Placing needs a free caller, a free recipient and an open panel; it then marks the caller and
 * recipient as occupied, binds the order to the panel, spawns a call dot and sets destination
 * flags. Victory comes once both lists are empty and no object tagged CallDot remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : MonoBehaviour
{
    public List<Order> orders;
    /// <summary>
    /// Holds released but unplaced orders. New ones are inserted at index 0 and placement scans
    /// from index 0, so the newest released order gets the first try.
    /// </summary>
    public List<Order> waitingOrders;
    public DotSpawner dotSpawner;
    /// <summary>
    /// PlaceOrder reads this by recipient: index 0 for STALIN through 4 for GORBACHEV, so it needs
    /// at least five entries.
    /// </summary>
    public List<DotDest> dests;
    /// <summary>
    /// InitOccupiedDicts gives this a key for every caller, as it gives recipsOccupied one for
    /// every recipient; a true entry blocks placing any other order with that key.
    /// </summary>
    public Dictionary<CallerEnum, bool> callersOccupied;
    public Dictionary<RecipientEnum, bool> recipsOccupied;
    public OrderRow orderRow;
    public float orderInterval = 5f;
    private float timeTracker = 0;
    public bool haveLost = false;

    private GameManager gameMan;

    private AudioSource aud;

   
    void Start()
    {
        orders = new List<Order>();
        waitingOrders = new List<Order>();
        CreateHardcodedOrders();
        InitOccupiedDicts();
        // The first release comes about 5 seconds in, whatever the interval. With orderInterval 8,
        // the tracker starts at 3 and passes 8 after 5 seconds, and later releases follow every 8
        // seconds.
        timeTracker = orderInterval - 5;

        gameMan = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();

        aud = GetComponent<AudioSource>();
    }
    
    void Update()
    {
        timeTracker += Time.deltaTime;
        if(timeTracker > orderInterval)
        {
            timeTracker = 0;
            AddWaitingOrder();
        }
        // This runs every frame with no panel, so at most one waiting order is placed per frame,
        // on whatever panel FindOpenPanel offers.
        PlaceNextWaitingOrder(null);

        //check if game should end
        if(waitingOrders.Count == 0 && orders.Count == 0 && GameObject.FindGameObjectsWithTag("CallDot").Length == 0)
        {
            //victory
            gameMan.Victory();
        }
    }

    public void PrintOccupiedStatus()
    {
        Debug.Log("JFK: " + callersOccupied[CallerEnum.JFK]);
        Debug.Log("Nixon: " + callersOccupied[CallerEnum.NIXON]);
        Debug.Log("reagan: " + callersOccupied[CallerEnum.REAGAN]);
        Debug.Log("lincoln: " + callersOccupied[CallerEnum.LINCOLN]);
        Debug.Log("roosevelt: " + callersOccupied[CallerEnum.ROOSEVELT]);

        Debug.Log("putin: " + recipsOccupied[RecipientEnum.PUTIN]);
        Debug.Log("rasputin: " + recipsOccupied[RecipientEnum.RASPUTIN]);
        Debug.Log("gorb: " + recipsOccupied[RecipientEnum.GORBACHEV]);
        Debug.Log("lenin: " + recipsOccupied[RecipientEnum.LENIN]);
        Debug.Log("stalin: " + recipsOccupied[RecipientEnum.STALIN]);
    }

    /// <summary>
    /// Moves the head of the queue to the front of waitingOrders, or only logs once the queue is
    /// empty. After two releases, the ROOSEVELT order sits ahead of the LINCOLN one.
    /// </summary>
    private void AddWaitingOrder()
    {
        if(orders.Count == 0)
        {
            Debug.Log("order list empty, not adding any more waiting orders");
            return;
        }
        waitingOrders.Insert(0, orders[0]);
        orders.RemoveAt(0);
    }

    private void InitOccupiedDicts()
    {
        callersOccupied = new Dictionary<CallerEnum, bool>();
        recipsOccupied = new Dictionary<RecipientEnum, bool>();

        callersOccupied.Add(CallerEnum.JFK, false);
        callersOccupied.Add(CallerEnum.LINCOLN, false);
        callersOccupied.Add(CallerEnum.NIXON, false);
        callersOccupied.Add(CallerEnum.REAGAN, false);
        callersOccupied.Add(CallerEnum.ROOSEVELT, false);

        recipsOccupied.Add(RecipientEnum.GORBACHEV, false);
        recipsOccupied.Add(RecipientEnum.LENIN, false);
        recipsOccupied.Add(RecipientEnum.PUTIN, false);
        recipsOccupied.Add(RecipientEnum.RASPUTIN, false);
        recipsOccupied.Add(RecipientEnum.STALIN, false);
    }

    /// <summary>
    /// Callers and recipients recur, such as RASPUTIN in the first and fourth orders, so a later
    /// order waits while an earlier one holds that flag.
    /// </summary>
    private void CreateHardcodedOrders()
    {
        orders.Add(new Order(CallerEnum.LINCOLN, RecipientEnum.RASPUTIN, false, false, false, false, false, false));
        orders.Add(new Order(CallerEnum.ROOSEVELT, RecipientEnum.STALIN, false, true, false, false, false, false));
        orders.Add(new Order(CallerEnum.JFK, RecipientEnum.LENIN, false, false, false, false, false, true));
        orders.Add(new Order(CallerEnum.NIXON, RecipientEnum.RASPUTIN, false, false, true, false, true, false));
        orders.Add(new Order(CallerEnum.REAGAN, RecipientEnum.GORBACHEV, false, true, false, true, false, false));
        orders.Add(new Order(CallerEnum.ROOSEVELT, RecipientEnum.PUTIN, false, false, false, true, false, false));
        orders.Add(new Order(CallerEnum.NIXON, RecipientEnum.GORBACHEV, true, true, true, false, false, false));
        orders.Add(new Order(CallerEnum.REAGAN, RecipientEnum.STALIN, false, false, true, false, false, true));
    }

    /// <summary>
    /// With a panel given, the first waiting order that PlaceOrder accepts is put on it; a refused
    /// order stays waiting.
    /// </summary>
    public void PlaceNextWaitingOrder(OrderPanel pToUse)
    {
        if (waitingOrders.Count == 0)
        {
            return;
        }

        // Removing at i and returning at once keeps the loop from skipping the element that shifts
        // into slot i.
        for(int i = 0; i < waitingOrders.Count; i++)
        {
            //This is a really gross way to have PlaceNextWaitingOrder handle both options of 
            //the panel itself calling the next order, OR the manager calling the next order
            if(pToUse != null)
            {
                if (PlaceOrder(waitingOrders[i], pToUse))
                {
                    waitingOrders.RemoveAt(i);
                    return;
                }
            }
            else if (PlaceOrder(waitingOrders[i], null))
            {
                waitingOrders.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Reports whether any waiting order has both its caller and its recipient free. Panels are not
    /// checked, so placement can still fail when this returns true.
    /// </summary>
    public bool WaitingOrderAvailable()
    {
        for (int i = 0; i < waitingOrders.Count; i++)
        {
            if (!callersOccupied[waitingOrders[i].caller])
            {
                if (!recipsOccupied[waitingOrders[i].recipient])
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Every refusal returns before any state changes, so a false result leaves the order, the
    /// flags and the panels as they were.
    /// </summary>
    private bool PlaceOrder(Order ord, OrderPanel pToUse)
    {
        if (callersOccupied[ord.caller])
        {
            return false;
        }
        if (recipsOccupied[ord.recipient])
        {
            return false;
        }

        Debug.Log("recip not ocupied");

        OrderPanel p;
        if (pToUse == null)
        {
            p = orderRow.FindOpenPanel();

            if (p == null)
            {
                //there is no open panel
                return false;
            }
        }
        else
        {
            p = pToUse;
        }

        Debug.Log("found open panel");
        //we have available stuff!

        callersOccupied[ord.caller] = true;
        // From here the order is committed: both flags stay true until something sets them false,
        // which blocks other orders that share this caller or recipient.
        recipsOccupied[ord.recipient] = true;

        ord.myPanel = p;
        p.SetOrder(ord);
        ord.curState = OrderState.PLACED;

        GameObject newDot = dotSpawner.SpawnDot(ord.caller);
        CallDot newCD = newDot.GetComponent<CallDot>();
        newCD.correctRecipient = ord.recipient;
        newCD.myCaller = ord.caller;
        newCD.myOrder = ord;
        newCD.SetSpriteFromMyOrder();

        newCD.distortionStatus = ord.distortions;

        DotDest destToMod = dests[0];
        switch (ord.recipient)
        {
            case RecipientEnum.STALIN:
                destToMod = dests[0];
                break;
            case RecipientEnum.LENIN:
                destToMod = dests[1];
                break;
            case RecipientEnum.PUTIN:
                destToMod = dests[2];
                break;
            case RecipientEnum.RASPUTIN:
                destToMod = dests[3];
                break;
            case RecipientEnum.GORBACHEV:
                destToMod = dests[4];
                break;
            default:
                break;
        }
        
        destToMod.wantsDialMod = ord.wantsDialMod;
        destToMod.wantsSwitchMod = ord.wantsSwitchMod;

        aud.Play();
        return true;
    }
}
