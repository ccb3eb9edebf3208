/*
 * Moves one call dot along the switchboard from hole to hole and decides whether its call
 * succeeds. Each frame Update steps the dot toward destHole. On arrival it asks that hole for the
 * next one through GetNextHole and records which wire, if any, it now rides. Trigger contacts
 * drive the rest: resistors clear distortions, an end detector sends the dot to a destination, and
 * a destination either completes or fails the order. Both endings free the caller and recipient in
 * OrderManager, update the order panel and destroy the dot.
 */
using System.Collections.Generic;
using UnityEngine;

public class CallDot : MonoBehaviour {
	
	[SerializeField]
	public CallerEnum myCaller;

	[SerializeField]
	public RecipientEnum correctRecipient;

	[SerializeField]
	public Connector_Hole destHole;

	[SerializeField]
	public Connector_Hole fromHole;

	private AudioSource aud;

	[SerializeField]
	public AudioClip popAud;

	[SerializeField]
	public AudioClip cureAud;

	public Wire curWire;

	/// <summary>
	/// Movement is per frame, not per second: each step is speed / SPEED_SCALAR world units, so
	/// speed 5 moves 0.01 units every frame.
	/// </summary>
	public float speed;
	/// <summary>
	/// Used instead of speed only until the dot first reaches a hole, which is the leg from its
	/// spawn point to its initial hole.
	/// </summary>
	public float leftLoadingSpeed;

	private static float SPEED_SCALAR = 500f;

	[SerializeField]
	public Dictionary<DistortionEnum, bool> distortionStatus;
	public bool hasDialModifier;
	public bool hasSwitchModifier;

	public bool reachedEnd = false;

	/// <summary>
	/// Destination position taken from the EndDetector; it is only used once reachedEnd is true.
	/// </summary>
	private Vector2 finalMoveTowards;

	private bool onLeftLoad = true;

	public OrderManager orderMan;
	public Order myOrder;

    public SpriteRenderer redIndicatorRenderer;
    public SpriteRenderer greenIndicatorRenderer;
    public SpriteRenderer blueIndicatorRenderer;
    public SpriteRenderer blackIndicatorRenderer;

    public SpriteRenderer cyanIndicatorRenderer;
    public SpriteRenderer magentaIndicatorRenderer;

    public Sprite[] dotSprites;
    private SpriteRenderer mySpriteRenderer;

    public GameObject appearEffectPrefab;

    public GameObject cyanIndicator;
    public GameObject magentaIndicator;

    private GameManager gameMan;
    private SpeedDial speedDial;

    // Start is called before the first frame update
    void Start() {
		// The managers are found by tag, so objects tagged OrderManager, GameController and
		// SpeedDial must exist when the dot starts.
		orderMan = GameObject.FindGameObjectWithTag("OrderManager").GetComponent<OrderManager>();
        gameMan = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        speedDial = GameObject.FindGameObjectWithTag("SpeedDial").GetComponent<SpeedDial>();

        aud = GetComponent<AudioSource>();
        aud.Play();

        // The cyan and magenta renderers show what the order asks for and are fixed here, while
        // the cyanIndicator and magentaIndicator objects toggled in Update show what the dot
        // currently carries.
        if (myOrder.wantsSwitchMod) {
            cyanIndicatorRenderer.color = Color.cyan;
        } else {
            cyanIndicatorRenderer.color = Color.clear;
        }
        if (myOrder.wantsDialMod) {
            magentaIndicatorRenderer.color = Color.magenta;
        } else {
            magentaIndicatorRenderer.color = Color.clear;
        }

        Instantiate(appearEffectPrefab, this.transform);
	}

    /// <summary>
    /// Runs when the dot is instantiated, before Start, so SetSpriteFromMyOrder can be called right
    /// after the dot is created.
    /// </summary>
    void Awake() {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update() {
        if (distortionStatus[DistortionEnum.RED]) {
            redIndicatorRenderer.color = Color.red;
        } else {
            redIndicatorRenderer.color = Color.clear;
        }
        if (distortionStatus[DistortionEnum.GREEN]) {
            greenIndicatorRenderer.color = Color.green;
        } else {
            greenIndicatorRenderer.color = Color.clear;
        }
        if (distortionStatus[DistortionEnum.BLUE]) {
            blueIndicatorRenderer.color = Color.blue;
        } else {
            blueIndicatorRenderer.color = Color.clear;
        }
        if (distortionStatus[DistortionEnum.BLACK]) {
            // Black distortion is drawn in white.
            blackIndicatorRenderer.color = Color.white;
        } else {
            blackIndicatorRenderer.color = Color.clear;
        }

        if (hasDialModifier) {
            magentaIndicator.SetActive(true);
        } else {
            magentaIndicator.SetActive(false);
        }

        if (hasSwitchModifier) {
            cyanIndicator.SetActive(true);
        } else {
            cyanIndicator.SetActive(false);
        }

        // Once an end detector has been hit, the dot ignores holes and the speed dial and heads
        // straight for the destination at base speed.
        if (reachedEnd) {
            transform.position = Vector2.MoveTowards(transform.position, finalMoveTowards, speed / SPEED_SCALAR);
        } else {
            float curSpeed;
            if (onLeftLoad) {
                curSpeed = leftLoadingSpeed;
            } else {
                curSpeed = speed;
            }
            // Example: leftLoadingSpeed 4 with speedMult 2.5 gives 10, a step of 0.02 units this
            // frame.
            curSpeed *= speedDial.speedMult;
            transform.position = Vector2.MoveTowards(transform.position, destHole.transform.position, curSpeed / SPEED_SCALAR);
            float dist = Vector2.Distance(transform.position, destHole.transform.position);
            // On arrival the hole pair is shifted before the wire lookup, so GetCurrentWire sees
            // the new segment from the reached hole to the next one.
            if (dist < 0.01f) {
                onLeftLoad = false;
                Connector_Hole nextHole = destHole.GetNextHole(destHole, fromHole);
                fromHole = destHole;
                destHole = nextHole;

                // While the dot rides a wire, the wire is told which dot is on it; leaving the
                // wire clears that link so the wire no longer points at this dot.
                if (GetCurrentWire() != null) {
                    curWire = GetCurrentWire();
                    GetCurrentWire().myDot = this;
                }
                else {
                    if (curWire != null) {
                        curWire.myDot = null;
                    }
                    curWire = null;
                }

                // A null next hole means there is nowhere to go (no wire, or the wire leads back),
                // and the call fails.
                if (destHole == null) {
                    Die();
                }
            }
        }
	}

    /// <summary>
    /// Maps the order's recipient to dotSprites indices 0 to 4, so the array needs at least five
    /// entries; any other value leaves the sprite unchanged.
    /// </summary>
    public void SetSpriteFromMyOrder() {
        switch(myOrder.recipient) {
            case (RecipientEnum.STALIN):
                mySpriteRenderer.sprite = dotSprites[0];
                break;
            case (RecipientEnum.LENIN):
                mySpriteRenderer.sprite = dotSprites[1];
                break;
            case (RecipientEnum.PUTIN):
                mySpriteRenderer.sprite = dotSprites[2];
                break;
            case (RecipientEnum.RASPUTIN):
                mySpriteRenderer.sprite = dotSprites[3];
                break;
            case (RecipientEnum.GORBACHEV):
                mySpriteRenderer.sprite = dotSprites[4];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns a wire only when the hole just left and the hole ahead both hold ends of that same
    /// wire, meaning the dot is travelling along it. Returns null between paired holes and after
    /// the end detector.
    /// </summary>
    private Wire GetCurrentWire() {
        if (reachedEnd) {
            return null;
        }

        if (fromHole != null && destHole != null) {
            if (fromHole.connectedWireEnd != null && destHole.connectedWireEnd != null) {
                Wire w1 = fromHole.connectedWireEnd.myWire;
                Wire w2 = destHole.connectedWireEnd.myWire;
                if (w1 == w2) {
                    return w1;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A resistor clears its distortion, and plays the cure sound only if that distortion was still
    /// set. A destination succeeds only if the recipient matches, no distortion remains and both
    /// modifier flags equal its wishes; anything else fails. An end detector hands movement to the
    /// end branch of Update.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Resistor") {
            Resistor res = collision.gameObject.GetComponent<Resistor>();
            if (distortionStatus[res.distCureType]) {
                aud.clip = cureAud;
                aud.Play();
            }
            distortionStatus[res.distCureType] = false;
        } else if (collision.gameObject.tag == "DotDest") {
            DotDest dotDest = collision.gameObject.GetComponent<DotDest>();
            if (correctRecipient == dotDest.recipientHere && DistortionIsGone() &&
                hasDialModifier == dotDest.wantsDialMod && hasSwitchModifier == dotDest.wantsSwitchMod) {
                SuccessDestroy();
            } else {
                Die();
            }
        } else if (collision.gameObject.tag == "EndDetector") {
            EndDetector endDetect = collision.gameObject.GetComponent<EndDetector>();
            reachedEnd = true;
            finalMoveTowards = endDetect.dotDest.transform.position;
        }
    }

    private void EndOrder() {

    }

    /// <summary>
    /// Failure path: frees the talkers, marks the dot's order FAILED, leaves a small red burst,
    /// reuses or clears the panel, costs the player one HP and removes the dot.
    /// </summary>
    public void Die() {
        Debug.Log("dot died!");
        Debug.Log("dot details: " + correctRecipient.ToString());
        FreeUpTalkers();
        myOrder.curState = OrderState.FAILED;
        GameObject weedOutEffect = Instantiate(appearEffectPrefab, this.transform.position, this.transform.rotation);
        weedOutEffect.transform.localScale *= 0.3f;
        SpriteRenderer renderer = weedOutEffect.GetComponent<SpriteRenderer>();
        renderer.color = Color.red;
        TryToClearOrderPanel();
        gameMan.TakeDamage();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Same steps as Die, but marks the order COMPLETED, shows green and costs no HP.
    /// </summary>
    private void SuccessDestroy() {
        Debug.Log("correct call! destroyed dot.");
        FreeUpTalkers();
        gameMan.PlaySuccessSound();
        myOrder.curState = OrderState.COMPLETED;
        GameObject weedOutEffect = Instantiate(appearEffectPrefab, this.transform.position, this.transform.rotation);
        weedOutEffect.transform.localScale *= 0.3f;
        SpriteRenderer renderer = weedOutEffect.GetComponent<SpriteRenderer>();
        renderer.color = Color.green;
        TryToClearOrderPanel();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// With no waiting order available the panel is cleared; otherwise it is flagged
    /// ORDER_COMPLETED and handed to OrderManager to show the next waiting order.
    /// </summary>
    private void TryToClearOrderPanel() {
        if (orderMan.waitingOrders.Count == 0 || !orderMan.WaitingOrderAvailable()) {
            myOrder.myPanel.ClearPanel();
        } else {
            myOrder.myPanel.myState = OrderPanel.PanelState.ORDER_COMPLETED;
            orderMan.PlaceNextWaitingOrder(myOrder.myPanel);
        }
    }

    /// <summary>
    /// Releases this call's caller and recipient so that new orders can use them.
    /// </summary>
    private void FreeUpTalkers() {
        orderMan.callersOccupied[myCaller] = false;
        orderMan.recipsOccupied[correctRecipient] = false;
        Debug.Log("freeUpTalkers");
        orderMan.PrintOccupiedStatus();
    }

    /// <summary>
    /// True when no entry is true, which includes an empty dictionary.
    /// </summary>
    private bool DistortionIsGone() {
        return !distortionStatus.ContainsValue(true);
    }
}
