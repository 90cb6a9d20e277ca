/*
 * Shows one player inventory in a popup (its amount, amount over cap, refill timer, price and
 * icon) and handles the popup's close and refill buttons. The two subclasses supply the popup type
 * id, the title and the extra info line. Init stores the inventory type, parent screen and sprite,
 * sets up the optional top-bar indicator, subscribes RefreshUIEvent to the logic event for that
 * inventory's amount, and draws the UI. After that, the event, OnEnable and each refill click
 * redraw it, while Update rewrites only the timer every frame. Closing goes through
 * SetAnimatorTrigger("Out"), and OnOut reads m_bBtnClosePressed to tell a close-button exit, which
 * hides the parent screen, from any other exit, which turns the parent screen off and on again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base popup. Until Init is called, m_eEntityInventoryType stays NONE and RefreshUI draws nothing,
/// so Init must run before the popup shows data.
/// </summary>
[Serializable]
public class InventoryPopup : MonoBehaviour
{
    public Text m_pTxtTitle;
    public Text m_pTxtAdditionalInfo;
    public Image m_pImgEntityInventory;
    public Text m_pTxtAmount;
    public Text m_pTxtAmountCap;
    public Text m_pTxtRefillTimer;
    public Text m_pTxtPrice;
    public Button m_pBtnRefill;
    /// <summary>
    /// Holds the close button. Awake wires the first Button found under its object to
    /// OnCloseBtnClicked.
    /// </summary>
    public PrefabInstance m_pBtnXPref;
    /// <summary>
    /// Optional. When set, Init takes its TopBarInventoryItem and RefreshUI asks it to refresh its
    /// amount.
    /// </summary>
    public PrefabInstance m_pInventoryIndicatorPref;

    /// <summary>
    /// Screen object given to Init. OnOut and OnAutoOut hide it, so it must be set before either of
    /// them runs.
    /// </summary>
    private GameObject m_pParentScreen;
    private Animator m_pAnimator;
    /// <summary>
    /// Set only by OnCloseBtnClicked and cleared at the end of OnOut and OnAutoOut, so it marks
    /// whether the current Out transition came from the close button.
    /// </summary>
    private bool m_bBtnClosePressed;
    private TopBarInventoryItem m_pInventoryIndicator;

    protected EEntityInventory m_eEntityInventoryType = EEntityInventory.NONE;

    /// <summary>
    /// Delegate built in SetAmountListener and registered with LogicEventManager; the registered
    /// instance is kept in this field.
    /// </summary>
    protected UnityEngine.Events.UnityAction<EventData> m_aAmountUpdateListener;

    private Sprite m_pSpriteEntityInventory;

    /// <summary>
    /// Base value is NONE; OutFreeInventoryPopup returns OUT_FREE and OutInventoryPopup returns
    /// OUT.
    /// </summary>
    public virtual EInventoryPopupType GetPopupType()
    {
        return EInventoryPopupType.NONE;
    }

    protected virtual void Awake()
    {
        m_pAnimator = gameObject.GetComponent<Animator>();
        if (m_pBtnXPref != null)
        {
            GameObject xPref = m_pBtnXPref.GetObject(false);

            Button btnX = null;
            if (xPref != null)
            {
                btnX = xPref.GetComponentInChildren<Button>();
                // The lambda forwards every click to OnCloseBtnClicked, so the X button plays the
                // sound and starts the Out transition.
                btnX.onClick.AddListener(() => { OnCloseBtnClicked(); });
            }
        }
        m_bBtnClosePressed = false;
    }

    /// <summary>
    /// Fetches the Animator again when the field is still null. With an Animator, the trigger is
    /// passed on only while this object is active itself. Without one, the two known transitions
    /// are mimicked: "In" activates the object, "Out" calls OnOut at once, and any other trigger is
    /// ignored.
    /// </summary>
    public void SetAnimatorTrigger(string trigger)
    {
        if (m_pAnimator == null)
        {
            m_pAnimator = gameObject.GetComponent<Animator>();
        }
        if (m_pAnimator == null)
        {
            if (trigger == "In")
            {
                gameObject.SetActive(true);
            }
            else if (trigger == "Out")
            {
                OnOut();
            }
        }
        else
        {
            // Checks activeSelf only, so a popup that is active but sits under an inactive parent
            // still receives the trigger.
            if (gameObject.activeSelf)
                m_pAnimator.SetTrigger(trigger);
        }
    }

    /// <summary>
    /// The fields are assigned before the indicator, the listener and RefreshUI run, because
    /// SetAmountListener and RefreshUI both switch on m_eEntityInventoryType. Each call builds and
    /// registers a new listener.
    /// </summary>
    public virtual void Init(EEntityInventory itemType, GameObject p, Sprite sprite)
    {
        m_pParentScreen = p;
        m_eEntityInventoryType = itemType;
        m_pSpriteEntityInventory = sprite;

        if (m_pInventoryIndicatorPref != null)
        {
            m_pInventoryIndicator = m_pInventoryIndicatorPref.GetObject(false).GetComponent<TopBarInventoryItem>();
            m_pInventoryIndicator.Init(m_eEntityInventoryType);
        }

        SetAmountListener();

        RefreshUI();
    }

    /// <summary>
    /// Before Init the type is NONE, so this redraw returns at once; after Init it brings the texts
    /// up to date each time the popup is shown.
    /// </summary>
    private void OnEnable()
    {
        RefreshUI();
    }

    /// <summary>
    /// Rewrites the timer text every frame, since the remaining refill time changes between amount
    /// events.
    /// </summary>
    private void Update()
    {
        if (m_pTxtRefillTimer != null)
        {
            m_pTxtRefillTimer.text = PlayerProgressManager.GetEntityInventoryTimer(m_eEntityInventoryType);
        }
    }

    /// <summary>
    /// Each widget is optional and is skipped when unassigned. The title and info line come from
    /// the virtual GetTitle and GetAdditionalInfo, so subclasses set the wording.
    /// </summary>
    protected virtual void RefreshUI()
    {
        if (m_eEntityInventoryType == EEntityInventory.NONE)
        {
            return;
        }

        if (m_pInventoryIndicator != null)
        {
            m_pInventoryIndicator.RefreshAmount();
        }

        if (m_pTxtTitle != null)
        {
            m_pTxtTitle.text = GetTitle();
        }
        if (m_pTxtAdditionalInfo != null)
        {
            m_pTxtAdditionalInfo.text = GetAdditionalInfo();
        }
        if (m_pTxtAmountCap != null)
        {
            // Shows the amount over the cap taken from the inventory settings; for example, amount
            // 3 with m_nCap 5 gives "3/5".
            m_pTxtAmountCap.text = "" + PlayerProgressManager.GetEntityInventoryAmount(m_eEntityInventoryType).ToString() + "/" + PlayerProgressManager.GetEntityInventorySettings(m_eEntityInventoryType).m_nCap;
        }
        if (m_pTxtAmount != null)
        {
            m_pTxtAmount.text = "" + PlayerProgressManager.GetEntityInventoryAmount(m_eEntityInventoryType).ToString();
        }
        if (m_pTxtRefillTimer != null)
        {
            m_pTxtRefillTimer.text = PlayerProgressManager.GetEntityInventoryTimer(m_eEntityInventoryType);
        }
        if (m_pTxtPrice != null)
        {
            // The price is the cost of the buy entry that GetEconomyBuyEntityInventory returns for
            // the value from GetEntityInventoryCap.
            int cap = PlayerProgressManager.GetEntityInventoryCap(m_eEntityInventoryType);
            m_pTxtPrice.text = PlayerProgressManager.GetEconomyBuyEntityInventory(m_eEntityInventoryType, cap).m_nCostItemAmount.ToString();
        }
        if (m_pImgEntityInventory != null)
        {
            m_pImgEntityInventory.sprite = m_pSpriteEntityInventory;
        }
    }

    /// <summary>
    /// Adapts the event callback signature to RefreshUI; the event data is not read.
    /// </summary>
    protected void RefreshUIEvent(EventData ev)
    {
        RefreshUI();
    }

    /// <summary>
    /// Maps the inventory type to the logic event that reports its amount; for example, QUARTERS
    /// listens to QUARTERS_AMOUNT. A type outside the four cases keeps NONE, and the listener is
    /// still registered under that event's name.
    /// </summary>
    protected virtual void SetAmountListener()
    {
        ELogicEventType eventToListen = ELogicEventType.NONE;
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.STAMINA_SAGA:
                eventToListen = ELogicEventType.STAMINA_SAGA_AMOUNT;
                break;
            case EEntityInventory.STAMINA_TOURNAMENT:
                eventToListen = ELogicEventType.STAMINA_TOURNAMENTS_AMOUNT;
                break;
            case EEntityInventory.QUARTERS:
                eventToListen = ELogicEventType.QUARTERS_AMOUNT;
                break;
            case EEntityInventory.DIAMONDS:
                eventToListen = ELogicEventType.DIAMONDS_AMOUNT;
                break;
        }

        m_aAmountUpdateListener = new UnityEngine.Events.UnityAction<EventData>(RefreshUIEvent);
        LogicEventManager.StartListening(LogicEventManager.GetEventName(eventToListen), m_aAmountUpdateListener);
    }

    /// <summary>
    /// The base text is "NA" for both title and info; subclasses override them.
    /// </summary>
    protected virtual string GetTitle()
    {
        return "NA";
    }

    protected virtual string GetAdditionalInfo()
    {
        return "NA";
    }

    /// <summary>
    /// The flag is set before the trigger because, without an Animator, SetAnimatorTrigger calls
    /// OnOut synchronously, and OnOut must already see the close request.
    /// </summary>
    public void OnCloseBtnClicked()
    {
        SpecificAudioManager.Instance.OnButtonPress();
        m_bBtnClosePressed = true;
        SetAnimatorTrigger("Out");
    }

    public void OnOut()
    {
        if (m_bBtnClosePressed)
        {
            // Close-button path: hide the parent screen and, if its MenuScreen is a
            // StaminaPopupMenu, tell it through OnPopupOut.
            m_pParentScreen.SetActive(false);
            if (m_pParentScreen.GetComponent<MenuScreen>() != null)
            {
                MenuScreen screen = m_pParentScreen.GetComponent<MenuScreen>();
                StaminaPopupMenu sPM = screen as StaminaPopupMenu;
                if (sPM != null)
                {
                    sPM.OnPopupOut();
                }
            }
        }
        else
        {
            // Any other Out: turning the parent screen off and straight back on makes Unity call
            // OnDisable and then OnEnable on its active components. This reruns their OnEnable
            // handlers, such as this class's RefreshUI call when the popup sits under that screen.
            m_pParentScreen.SetActive(false);
            m_pParentScreen.SetActive(true);
        }
        // Cleared on both paths, so the next Out counts as a non-close exit unless the button is
        // pressed again.
        m_bBtnClosePressed = false;
    }

    //used to close this panel automatically
    public void OnAutoOut()
    {
        // Same hiding as the close path of OnOut, with no sound or animation, but a
        // StaminaPopupMenu gets ForceClose instead of OnPopupOut.
        m_pParentScreen.SetActive(false);
        if (m_pParentScreen.GetComponent<MenuScreen>() != null)
        {
            MenuScreen screen = m_pParentScreen.GetComponent<MenuScreen>();
            StaminaPopupMenu sPM = screen as StaminaPopupMenu;
            if (sPM != null)
            {
                sPM.ForceClose();
            }
        }
        m_bBtnClosePressed = false;
    }
    /// <summary>
    /// Only STAMINA_SAGA is handled; other types just play the sound and redraw.
    /// </summary>
    public void OnRefillFreeButtonClicked()
    {
        SpecificAudioManager.Instance.OnButtonPress();
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.STAMINA_SAGA:
                {
                    int cap = PlayerProgressManager.GetEntityInventoryCap(EEntityInventory.STAMINA_SAGA);
                    EconomyBuyEntityInventory buy = PlayerProgressManager.GetEconomyBuyEntityInventory(EEntityInventory.STAMINA_SAGA, cap);

                    Statistics.SetProductType(Statistics.EProductType.SAGA_STAMINA_PAID);

                    // Adds the buy entry's received item and amount straight to the inventory
                    // without ExecuteBuy, so no cost is taken in this method.
                    PlayerProgressManager.UpdateEntityInventoryAmount(buy.m_eReceivedItemType, buy.m_nReceivedItemAmount, false);

                    Statistics.OnEventInventoryAll(true);

                    // Records the free-charge hint tutorial as displayed.
                    PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.FREE_CHARGE_SAGA_STAMINA_HINT);
                }
                break;
        }

        RefreshUI();
    }

    /// <summary>
    /// Handles paid refills for STAMINA_SAGA and QUARTERS; any other type only plays the sound and
    /// redraws.
    /// </summary>
    public void OnRefillButtonClicked()
    {
        SpecificAudioManager.Instance.OnButtonPress();
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.STAMINA_SAGA:
                {
                    int cap = PlayerProgressManager.GetEntityInventoryCap(EEntityInventory.STAMINA_SAGA);
                    EconomyBuyEntityInventory buy = PlayerProgressManager.GetEconomyBuyEntityInventory(EEntityInventory.STAMINA_SAGA, cap);

                    Statistics.SetProductType(Statistics.EProductType.SAGA_STAMINA_PAID);

                    // ExecuteBuy reports whether the purchase went through. On false, the
                    // statistics product type set above is reset before the out-of-diamonds popup
                    // is opened.
                    bool bStaminaBought = PlayerProgressManager.ExecuteBuy(buy);
                    if (!bStaminaBought)
                    {
                        Statistics.ResetProductType();
                        // The refill button's object, or null when none is assigned, is handed to
                        // the out-of-diamonds popup together with the reason.
                        MenuManager.Instance.Get_OutOfDiamondsPopupMenu().SetReason(EOutOfDiamondsReason.STAMINA_SAGA, m_pBtnRefill != null ? m_pBtnRefill.gameObject : null);
                        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_OUT_OF_DIAMONDS, true, false);
                    }
                    else
                    {
                        Statistics.OnEventInventoryAll(true);
                    }
                }
                break;
            case EEntityInventory.QUARTERS:
                // Quarters are bought as one pack (second argument 1), and the pack's cost is
                // recorded for statistics before the purchase.
                EconomyBuyEntityInventory boq = PlayerProgressManager.GetEconomyBuyEntityInventory(EEntityInventory.QUARTERS, 1);

                Statistics.SetProductType(Statistics.EProductType.QUARTERS_PAID);
                Statistics.SetProductPrice(boq.m_nCostItemAmount);

                bool bQuartersBought = PlayerProgressManager.ExecuteBuy(boq);
                if (bQuartersBought)
                {
                    Statistics.OnEventInventoryAll(true);

                    // On success the statistics event fires and MenuManager.OnBack(true) is
                    // called; the stamina branch does not do this.
                    MenuManager.Instance.OnBack(true);
                }
                else
                {
                    Statistics.ResetProductType();
                    MenuManager.Instance.Get_OutOfDiamondsPopupMenu().SetReason(EOutOfDiamondsReason.QUARTERS, m_pBtnRefill != null ? m_pBtnRefill.gameObject : null);
                    MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_OUT_OF_DIAMONDS, true, false);
                }
                break;
        }

        // Redraws after every branch, including a failed buy, so amount and price reflect the
        // state held by PlayerProgressManager.
        RefreshUI();
    }
}

/// <summary>
/// Free-refill variant: reports OUT_FREE, has titles for both stamina kinds, shows "NA" for
/// QUARTERS and DIAMONDS, and has an info hint only for saga stamina.
/// </summary>
public class OutFreeInventoryPopup : InventoryPopup
{
    public override EInventoryPopupType GetPopupType()
    {
        return EInventoryPopupType.OUT_FREE;
    }

    protected override string GetTitle()
    {
        string str = string.Empty;
        // Types outside the four cases return an empty string.
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.STAMINA_SAGA:
                str = GlobalDataManager.TXT.TITLE_OUT_OF_STAMINA_SAGA.str;
                break;
            case EEntityInventory.STAMINA_TOURNAMENT:
                str = GlobalDataManager.TXT.TITLE_OUT_OF_STAMINA_TOURNAMENT.str;
                break;
            case EEntityInventory.QUARTERS:
                str = "NA";
                break;
            case EEntityInventory.DIAMONDS:
                str = "NA";
                break;
        }
        return str;
    }

    protected override string GetAdditionalInfo()
    {
        string str = string.Empty;
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.STAMINA_SAGA:
                str = GlobalDataManager.TXT.FREE_SAGA_STAMINA_CHARGE_HINT.str;
                break;
            default:
                str = "NA";
                break;
        }
        return str;
    }
}

/// <summary>
/// Paid variant: reports OUT, adds a quarters title, and adds a line showing how many quarters one
/// pack gives.
/// </summary>
public class OutInventoryPopup : InventoryPopup
{
    public Text m_pTxtAmountToReceive;

    public override EInventoryPopupType GetPopupType()
    {
        return EInventoryPopupType.OUT;
    }

    /// <summary>
    /// Runs the base drawing first, then fills in the pack amount, which always reads the QUARTERS
    /// one-pack entry whatever the popup's type.
    /// </summary>
    protected override void RefreshUI()
    {
        base.RefreshUI();
        if (m_pTxtAmountToReceive != null)
        {
            EconomyBuyEntityInventory bo = PlayerProgressManager.GetEconomyBuyEntityInventory(EEntityInventory.QUARTERS, 1);
            int receivedItemAmount = 0;
            if (bo != null)
            {
                receivedItemAmount = bo.m_nReceivedItemAmount;
            }

            // A pack giving 10 shows "x10"; a null buy entry shows "x0".
            m_pTxtAmountToReceive.text = "x" + receivedItemAmount.ToString();
        }
    }

    protected override string GetTitle()
    {
        string str = string.Empty;
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.STAMINA_SAGA:
                str = GlobalDataManager.TXT.TITLE_OUT_OF_STAMINA_SAGA.str;
                break;
            case EEntityInventory.STAMINA_TOURNAMENT:
                str = GlobalDataManager.TXT.TITLE_OUT_OF_STAMINA_TOURNAMENT.str;
                break;
            case EEntityInventory.QUARTERS:
                str = GlobalDataManager.TXT.TITLE_OUT_OF_QUARTERS.str;
                break;
            case EEntityInventory.DIAMONDS:
                str = "NA";
                break;
        }
        return str;
    }

    protected override string GetAdditionalInfo()
    {
        string str = string.Empty;
        switch (m_eEntityInventoryType)
        {
            case EEntityInventory.QUARTERS:
                str = GlobalDataManager.TXT.OUT_OF_QUARTERS_GET_PACK.str;
                EconomyBuyEntityInventory bo = PlayerProgressManager.GetEconomyBuyEntityInventory(EEntityInventory.QUARTERS, 1);
                int receivedItemAmount = 0;
                if (bo != null)
                {
                    receivedItemAmount = bo.m_nReceivedItemAmount;
                }
                // Puts the pack amount into the "$X$" placeholder of the localized text, so a
                // 10-quarter pack writes "10" there.
                str = str.Replace("$X$", receivedItemAmount.ToString());
                break;
            default:
                str = "NA";
                break;
        }
        return str;
    }
}
