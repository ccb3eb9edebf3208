/*
 * Shows one order on an animated UI panel. SetOrder stores the order, marks the panel in use and
 * starts a coroutine. That coroutine triggers the "ToUp" animation, swaps in the order's images
 * 0.7 seconds later, then triggers "ToIdle" after another 0.5 seconds. ClearPanel runs the same
 * slide but blanks the images instead. Images are hidden by setting their colour to clear rather
 * than by disabling them. Start fetches the Animator that both coroutines use, so they need Start
 * to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class OrderPanel : MonoBehaviour {

    public Order myOrder;
    /// <summary>
    /// Of these, SetOrder sets IN_USE_BY_ORDER and FinalClear sets BLANK; this class never assigns
    /// ORDER_COMPLETED.
    /// </summary>
    public enum PanelState { IN_USE_BY_ORDER, BLANK, ORDER_COMPLETED };

    private RectTransform myRect;
    private Animator anim;

    /// <summary>
    /// SetImages indexes both arrays by the order of the enum cases in its switches, so each array
    /// needs at least five sprites.
    /// </summary>
    public Sprite[] callerSprites;
    public Sprite[] recipSprites;

    public Image callerImg;
    public Image recipImg;
    public Image redImg;
    public Image greenImg;
    public Image blueImg;
    public Image blackImg;
    public Image dialModImg;
    public Image switchModImg;

    public PanelState myState;

    // Use this for initialization
    void Start() {
        myRect = GetComponent<RectTransform>();
        anim = GetComponent<Animator>();

        // Blanks all images so an empty panel shows nothing until the first order arrives.
        FinalClear();

        myState = PanelState.BLANK;


    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetOrder(Order ord) {
        myOrder = ord;
        // The state changes at once, while the images only change 0.7 seconds later. An earlier
        // ClearPanel_Coroutine that is still running then sees IN_USE_BY_ORDER and leaves the
        // state alone.
        myState = PanelState.IN_USE_BY_ORDER;
        StartCoroutine(SwitchOrderGraphics_Coroutine());
    }

    public void ClearPanel() {
        StartCoroutine(ClearPanel_Coroutine());
    }

    /// <summary>
    /// Slides up, clears the images after 0.7s, then returns to idle. State is already BLANK from
    /// FinalClear at 0.7s, about 1s before this coroutine ends; an order set in that second keeps
    /// the panel IN_USE_BY_ORDER.
    /// </summary>
    IEnumerator ClearPanel_Coroutine() {
        anim.SetTrigger("ToUp");
        yield return new WaitForSeconds(.7f);
        FinalClear();
        yield return new WaitForSeconds(.5f);
        anim.SetTrigger("ToIdle");
        yield return new WaitForSeconds(.5f);
        if (myState != PanelState.IN_USE_BY_ORDER) { myState = PanelState.BLANK; }
        yield return null;
    }

    IEnumerator SwitchOrderGraphics_Coroutine() {
        Debug.Log("started coroutine switch graphics order panel");

        anim.SetTrigger("ToUp");
        yield return new WaitForSeconds(.7f);
        // This reads myOrder when the wait ends, not the order passed to SetOrder. If SetOrder is
        // called twice within 0.7 seconds, both coroutines show the newer order.
        SetImages(myOrder);
        yield return new WaitForSeconds(.5f);
        anim.SetTrigger("ToIdle");

        yield return null;
    }

    private void SetImages(Order ord) {
        // A caller value with no case here keeps the previous sprite but is still made visible
        // below.
        switch (ord.caller) {
            case CallerEnum.NIXON: callerImg.sprite = callerSprites[0]; break;
            case CallerEnum.REAGAN: callerImg.sprite = callerSprites[1]; break;
            case CallerEnum.LINCOLN: callerImg.sprite = callerSprites[2]; break;
            case CallerEnum.ROOSEVELT: callerImg.sprite = callerSprites[3]; break;
            case CallerEnum.JFK: callerImg.sprite = callerSprites[4]; break;
        }
        callerImg.color = Color.white;
        switch (ord.recipient) {
            case RecipientEnum.STALIN: recipImg.sprite = recipSprites[0]; break;
            case RecipientEnum.LENIN: recipImg.sprite = recipSprites[1]; break;
            case RecipientEnum.PUTIN: recipImg.sprite = recipSprites[2]; break;
            case RecipientEnum.RASPUTIN: recipImg.sprite = recipSprites[3]; break;
            case RecipientEnum.GORBACHEV: recipImg.sprite = recipSprites[4]; break;
        }
        recipImg.color = Color.white;

        // Each distortion marker is shown tinted when its flag is set and made invisible
        // otherwise. A marker left unset would keep the previous order's colour.
        if (ord.distortions[DistortionEnum.RED]) { redImg.color = Color.red; }
        else{ redImg.color = Color.clear; }
        if (ord.distortions[DistortionEnum.GREEN]) { greenImg.color = Color.green; }
        else { greenImg.color = Color.clear; }
        if (ord.distortions[DistortionEnum.BLUE]) { blueImg.color = Color.blue; }
        else { blueImg.color = Color.clear; }
        if (ord.distortions[DistortionEnum.BLACK]) { blackImg.color = Color.white; }
        else { blackImg.color = Color.clear; }

        // The modifier markers are tinted magenta and cyan.
        if(ord.wantsDialMod) {dialModImg.color = Color.magenta;}
        else{dialModImg.color = Color.clear;}
        if(ord.wantsSwitchMod) {switchModImg.color = Color.cyan;}
        else {switchModImg.color = Color.clear;}

    }

    /// <summary>
    /// Also resets the state to BLANK, which ClearPanel_Coroutine relies on when it checks the
    /// state at its end.
    /// </summary>
    public void FinalClear() {
        callerImg.color = Color.clear;
        recipImg.color = Color.clear;
        redImg.color = Color.clear;
        greenImg.color = Color.clear;
        blueImg.color = Color.clear;
        blackImg.color = Color.clear;
        dialModImg.color = Color.clear;
        switchModImg.color = Color.clear;
        myState = PanelState.BLANK;
    }

}
