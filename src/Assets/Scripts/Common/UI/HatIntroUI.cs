/*
 * Drives one hat button on the level intro screen. Init binds it to a hat type, loads its sprite,
 * name and fuel colors, and subscribes to that hat's inventory event so charge counts redraw on
 * change. RefreshUI derives a state from the round's selected hat, unlock progress and the current
 * saga level, and SetState turns that state into an animator trigger and a name color. Press,
 * reached from a touch or called directly, acts on the current state. It then broadcasts the
 * selected hat and asks the intro menu to unpress the other hats and update the Play button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HatIntroUI : MonoBehaviour, IPointerDownHandler
{
	public enum EState
	{
		NONE = 0,
		UNLOCKED,
		UNLOCKED_PRESSED,
		LOCKED,
		UNLOCKED_SPECIAL_LEVEL_LOCKED,
		UNAVAILABLE
	}

    /// <summary>
    /// Names must match the Animator trigger parameters exactly, because Awake hashes each enum
    /// name with StringToHash. Count sizes the hash array, so new triggers go before it.
    /// </summary>
    public enum ETriggersAnim
    {
        Unlocked = 0,
        Pressed,
        Locked,
		UnlockedSpecialLevelLocked,
		Unavailable,
		UnlockedClassic,
		PressedClassic,
        Count //Put on last always
    }

    [HideInInspector] public EHatType m_eType;
    public Text       m_pTxtHatName;
    public Image      m_pImgHat;
    public Text       m_pTxtNoCharges;
	[Tooltip("Used for animation")]
	public Text		  m_pTxtNoChargesDuplicate;
	public Image      m_pImgFuelDrop;
	public Image	  m_pFuelFill;
	public Text		  m_pTxtFuelFill;

	/// <summary>
	/// Starts as LOCKED until RefreshUI or Press sets a real state.
	/// </summary>
	private EState    m_eState = EState.LOCKED;
	private Canvas    m_pCanvas;

	[HideInInspector]
    public Animator   m_pAnimator;
	protected int[]   m_arrTriggersAnimator = new int[(int)ETriggersAnim.Count];

	/// <summary>
	/// Name color for the unlocked but unselected state; the pressed state uses the hat's own menu
	/// color instead.
	/// </summary>
	private Color	  m_pColorNone = new Color(0.34f, 0.44f, 0.53f, 1.0f);
    /// <summary>
    /// When false, the charge count shows the initial free charges instead of the hat's stored
    /// count.
    /// </summary>
    private bool	  m_bWasPreviouslyUnlocked = true;
	
	
	private UnityAction<EventData> m_aQuantityUpdateListener;
	private bool m_bShowFuelTxtInfo = false;

	/// <summary>
	/// Hashes trigger names once so SetAnimatorTrigger can work with ints; m_pCanvas may be null,
	/// which DrawOnTop tolerates.
	/// </summary>
	private void Awake()
	{
		m_pCanvas = GetComponent<Canvas>();

		m_pAnimator = GetComponent<Animator>();
		for (int i = 0; i < (int)ETriggersAnim.Count; ++i)
		{
			m_arrTriggersAnimator[i] = Animator.StringToHash(((ETriggersAnim)i).ToString());
		}
	}

    /// <summary>
    /// Redraws on every enable; before Init has run, this uses the default value of m_eType.
    /// </summary>
    private void OnEnable()
    {
        RefreshUI();
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		Press(true);
	}

	public void Init(EHatType type, bool bShowFuelTxtInfo = false, bool bWasPreviouslyUnlocked = true)
	{
		m_eType = type;
		m_bShowFuelTxtInfo = bShowFuelTxtInfo;
        m_bWasPreviouslyUnlocked = bWasPreviouslyUnlocked;

		m_pImgHat.sprite = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == m_eType).m_Sprite;

		if (m_pTxtHatName != null)
		{
			m_pTxtHatName.text = GlobalDataManager.Instance.m_pHatsGlobalsData.GetHatName(m_eType).ToUpper();
		}

		if (m_pImgFuelDrop != null)
		{
			m_pImgFuelDrop.sprite = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == m_eType).m_SpriteFuel;
		}

		if (m_pFuelFill != null)
		{
			m_pFuelFill.color = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == m_eType).m_pColor;
		}

		// Created once, so every Init hands the same delegate object to StartListening.
		if (m_aQuantityUpdateListener == null)
		{
			m_aQuantityUpdateListener = RefreshAmount;
		}
		// The event name is the hat's inventory entity converted to a string, so quantity updates
		// for that entity reach RefreshAmount.
		string str = GlobalDataManager.hats.GetHatEntityInventory(m_eType).ToString();
		LogicEventManager.StartListening(str, m_aQuantityUpdateListener);
		
		RefreshUI();
	}

	/// <summary>
	/// Event adapter: the payload is ignored and everything is reread from hat data.
	/// </summary>
	private void RefreshAmount(EventData ev)
	{
		RefreshAmount();
	}

	public void RefreshAmount()
	{
		// All three widgets are required; a button lacking any of them never shows counts.
		if (m_pTxtNoCharges == null || m_pFuelFill == null || m_pTxtFuelFill == null)
		{
			return;
		}

		int nNumRecahrgesToDisplay = GlobalDataManager.hats.GetHatNumberOfRechargeToDisplay(m_eType);
		// A zero count shows "x0" in red, and any other value shows in white.
		if (nNumRecahrgesToDisplay == 0)
		{
			m_pTxtNoCharges.text = "x0";
			m_pTxtNoCharges.color = new Color(1f, 0f, 0f, 1f);
		}
		else
		{
			m_pTxtNoCharges.text = "x" + nNumRecahrgesToDisplay;
			m_pTxtNoCharges.color = new Color(1f, 1f, 1f, 1f);
		}


		int nCurrentInclompteRecharge = 0;
		int nTotalInclompteRecharge = 0;
		// Example: 3 of 5 partial fuel gives fillAmount 0.6 and the text "3/5".
		GlobalDataManager.hats.GetHatIncompletRechargeStatusToDisplay(m_eType, ref nCurrentInclompteRecharge, ref nTotalInclompteRecharge);
		m_pFuelFill.fillAmount = (1.0f * nCurrentInclompteRecharge) / nTotalInclompteRecharge;
		m_pTxtFuelFill.text = nCurrentInclompteRecharge + "/" + nTotalInclompteRecharge;

		// Only turns the fuel text panel on; nothing here turns it off, so it stays visible once
		// shown.
		if (m_bShowFuelTxtInfo)
		{
			m_pTxtFuelFill.transform.parent.gameObject.SetActive(true);
		}

        // Runs after the count above so it overrides it: a hat not unlocked before shows the
        // initial free charges in white.
        if(!m_bWasPreviouslyUnlocked)
        {
            m_pTxtNoCharges.text = "x" + GlobalDataManager.hats.GetInitialFreeCharges();
            m_pTxtNoCharges.color = new Color(1f, 1f, 1f, 1f);
        }


		// Copied last so the duplicate matches any override.
		if (m_pTxtNoChargesDuplicate != null)
		{
			m_pTxtNoChargesDuplicate.text = m_pTxtNoCharges.text;
		}
	}

	/// <summary>
	/// Checks run in order: the round's selected hat wins over everything, then HAT_NONE, then
	/// HAT_UNAVAILABLE, then unlocked hats. Anything else is locked. Counts are refreshed and the
	/// sorting override is dropped before the state is applied.
	/// </summary>
	public void RefreshUI()
	{
		EState eState = EState.NONE;

		DrawOnTop(false);

		RefreshAmount();

		if (m_eType == Logics.s_pRoundStaticRMSData.eSelectedHatType)
		{
			eState = EState.UNLOCKED_PRESSED;
		}
		else if (m_eType == EHatType.HAT_NONE)
		{
			eState = EState.UNLOCKED;
		}
        else if (m_eType == EHatType.HAT_UNAVAILABLE)
        {
            eState = EState.UNAVAILABLE;
        }
		else if (PlayerProgressManager.IsHatUnlocked(m_eType))
		{
			eState = EState.UNLOCKED;

			int nWorldID = Logics.s_pRoundStaticRMSData.nWorldID;
			int nGameID = Logics.s_pRoundStaticRMSData.nGameID;
			// With either ID negative the level check is skipped and the state stays UNLOCKED.
			if (nWorldID >= 0 && nGameID >= 0)
			{
				EHatType eHatType = GlobalDataManager.Instance.m_pHatsGlobalsData.SagaLevelUnlockingNewHat(nWorldID, nGameID);
				// If the current saga level unlocks a new hat, any unlocked hat that is not the
				// selected one shows the special locked state.
				if (eHatType != EHatType.HAT_NONE)
				{
					eState = EState.UNLOCKED_SPECIAL_LEVEL_LOCKED;
				}
			}
		}
		else
		{
			eState = EState.LOCKED;
		}

		SetState(eState);
	}

	/// <summary>
	/// bFromTouch only gates the sound and the info popup; state and selection change either way.
	/// Whatever case runs, the code after the switch broadcasts the selected hat and updates the
	/// intro menu, even when the selection did not change.
	/// </summary>
	public void Press(bool bFromTouch)
	{
		EventData ev = new EventData();

		switch (m_eState)
		{
			case EState.LOCKED:
			{
				MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(m_eType, EHatPopupType.LOCKED, gameObject);
				MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true);

				MenuManager.Instance.Get_SagaMazeIntroMenu().HideAlllHints();
				break;
			}
			case EState.UNAVAILABLE:
			{
				break;
			}
			case EState.UNLOCKED:
			{
                // An unlocked hat with zero or fewer charges opens the out-of-magic-dust popup
                // instead of being selected. The free variant is used while the free-charge
                // tutorial is active. HAT_NONE skips this check.
                if (GlobalDataManager.hats.GetHatNumberOfRecharge(m_eType) <= 0 && m_eType != EHatType.HAT_NONE)
                {
					if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.FREE_CHARGE_HAT_HINT))
					{
						Statistics.OnEventTutorial(ETutorialType.FREE_CHARGE_HAT_HINT, true);
						MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(m_eType, EHatPopupType.OUT_OF_MAGIC_DUST_FREE, gameObject);
					}
					else
					{
						MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(m_eType, EHatPopupType.OUT_OF_MAGIC_DUST, gameObject);
					}
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true);

					MenuManager.Instance.Get_SagaMazeIntroMenu().HideAlllHints();
                }
				else if (MenuManager.Instance.Get_SagaMazeIntroMenu().IsSagaLevel2IntroTutorialActive() &&
						 PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT))
				{
					// Only the pirate hat can be selected while this tutorial is active
					if (m_eType == EHatType.HAT_PIRATE)
					{
						// Selecting the pirate hat completes the tutorial step before the normal
						// selection: hints are hidden, the stat is logged and the entity is marked
						// as displayed.
						MenuManager.Instance.Get_SagaMazeIntroMenu().HideAllTutorialHints();
						Statistics.OnEventTutorial(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT, false);
						PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT);

						SetState(EState.UNLOCKED_PRESSED);

						if (bFromTouch)
						{
							SpecificAudioManager.Instance.OnButtonPress();
						}

						Logics.s_pRoundStaticRMSData.eSelectedHatType = m_eType;
					}
				}
				else
				{
					SetState(EState.UNLOCKED_PRESSED);

					if (bFromTouch)
					{
						SpecificAudioManager.Instance.OnButtonPress();
					}

					Logics.s_pRoundStaticRMSData.eSelectedHatType = m_eType;
				}
				break;
			}
			case EState.UNLOCKED_PRESSED:
			{
				// A second press on the selected hat reselects it and, from a touch, opens its
				// info popup.
				Logics.s_pRoundStaticRMSData.eSelectedHatType = m_eType;

				if (bFromTouch)
				{
					MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(m_eType, EHatPopupType.INFO, gameObject);
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true);

					MenuManager.Instance.Get_SagaMazeIntroMenu().HideAlllHints();

					SpecificAudioManager.Instance.OnButtonPress();
				}
				break;
			}
			case EState.UNLOCKED_SPECIAL_LEVEL_LOCKED:
			{
				int nWorldID = Logics.s_pRoundStaticRMSData.nWorldID;
				int nGameID = Logics.s_pRoundStaticRMSData.nGameID;
				EHatType eLockedHatType = EHatType.HAT_NONE;

				if (nWorldID >= 0 && nGameID >= 0)
				{
					eLockedHatType = GlobalDataManager.Instance.m_pHatsGlobalsData.SagaLevelUnlockingNewHat(nWorldID, nGameID);
				}

				// The popup is shown for the hat the current level unlocks, not for this button's
				// hat. With no valid level IDs it gets HAT_NONE.
				MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(eLockedHatType, EHatPopupType.UNLOCKED_SPECIAL_LEVEL_LOCKED, gameObject);
				MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true);

				MenuManager.Instance.Get_SagaMazeIntroMenu().HideAlllHints();
				break;
			}
		}

		ev.valueInt = (int)Logics.s_pRoundStaticRMSData.eSelectedHatType;
		LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.BUTTON_HAT_INTRO_SELECTED), ref ev);

		MenuManager.Instance.Get_SagaMazeIntroMenu().UnpressUnselectedHats(Logics.s_pRoundStaticRMSData.eSelectedHatType);
		// Play is enabled only when the selected hat lies from HAT_NONE up to, but not including,
		// HAT_FEDORA.
		MenuManager.Instance.Get_SagaMazeIntroMenu().SetPlayButtonInteractable(Logics.s_pRoundStaticRMSData.eSelectedHatType >= EHatType.HAT_NONE && Logics.s_pRoundStaticRMSData.eSelectedHatType < EHatType.HAT_FEDORA);

	}

	/// <summary>
	/// Only a pressed button reverts to UNLOCKED; all other states stay as they are.
	/// </summary>
	public void Unpress()
	{
		if (m_eState == EState.UNLOCKED_PRESSED)
		{
			SetState(EState.UNLOCKED);
		}
	}

	/// <summary>
	/// Stores the state, then sets its trigger. UNLOCKED and UNLOCKED_PRESSED pick the Classic
	/// triggers for HAT_NONE, and the name text switches between m_pColorNone and the hat's color.
	/// NONE matches no case and only gets stored.
	/// </summary>
	private void SetState(EState state)
	{	
		m_eState = state;

		switch (m_eState)
		{
			case EState.LOCKED:
			{
				SetAnimatorTrigger(ETriggersAnim.Locked);
				break;
			}
			case EState.UNLOCKED:
			{
				if (m_pTxtHatName != null)
				{
					m_pTxtHatName.color = m_pColorNone;
				}

				if (m_eType == EHatType.HAT_NONE)
				{
					SetAnimatorTrigger(ETriggersAnim.UnlockedClassic);
				}
				else
				{
					SetAnimatorTrigger(ETriggersAnim.Unlocked);
				}
				break;
			}
			case EState.UNLOCKED_SPECIAL_LEVEL_LOCKED:
            {
                SetAnimatorTrigger(ETriggersAnim.UnlockedSpecialLevelLocked);
                break;
            }
            case EState.UNAVAILABLE:
            {
                SetAnimatorTrigger(ETriggersAnim.Unavailable);
                break;
            }
			case EState.UNLOCKED_PRESSED:
			{
				if (m_pTxtHatName != null)
				{
					m_pTxtHatName.color = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == m_eType).m_pColor;
				}

				if (m_eType == EHatType.HAT_NONE)
				{
					SetAnimatorTrigger(ETriggersAnim.PressedClassic);
				}
				else
				{
					SetAnimatorTrigger(ETriggersAnim.Pressed);
				}
				break;
			}
		}
	}

    private void SetAnimatorTrigger(ETriggersAnim trig)
    {
        // Skipped when the Animator is missing or inactive, so a state set while hidden is only
        // stored in m_eState; the RefreshUI in OnEnable reapplies it later.
        if (m_pAnimator == null || !m_pAnimator.isActiveAndEnabled)
        {
            return;
        }

        //Reset
        m_pAnimator.enabled = false;
        m_pAnimator.enabled = true;

        //Reset triggers
        for (int i = 0; i < m_arrTriggersAnimator.Length; ++i)
        {
            m_pAnimator.ResetTrigger(m_arrTriggersAnimator[i]);
        }

        m_pAnimator.SetTrigger(m_arrTriggersAnimator[(int)trig]);
    }

    /// <summary>
    /// True lifts this button above its siblings by giving its own Canvas sorting order 10; false
    /// returns it to the parent's sorting.
    /// </summary>
    public void DrawOnTop(bool b)
    {
        if (m_pCanvas == null)
        {
            return;
        }

        if (b)
        {
            m_pCanvas.overrideSorting = true;
            m_pCanvas.sortingOrder = 10;
        }
        else
        {
            m_pCanvas.overrideSorting = false;
        }
    }

	/// <summary>
	/// Toggles the GraphicRaycaster on this object, if it has one, which decides whether its UI
	/// receives pointer events.
	/// </summary>
	public void SetCanReceiveInput(bool bIsRaycaster)
	{
		GraphicRaycaster pRaycaster = gameObject.GetComponent<GraphicRaycaster>();
		if (pRaycaster != null)
		{
			pRaycaster.enabled = bIsRaycaster;
		}
	}
}
