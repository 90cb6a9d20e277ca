/*
 * Hosts the hat popups: one menu screen that owns several popup roots, each tagged with a popup
 * type, plus per-hat colour sets handed to the popup content. SelectHatPopup stores the chosen
 * popup and hat, sets the gray backdrop and initializes the prefab content. OnEnable then shows
 * only the root of the stored popup, so the selection must come first. OnActionPopup, reached
 * directly or through OnOut and OnDismiss, runs the action for the popup type: free or paid
 * recharge, back, or unlock dismissal. Outside gameplay it may also reset the intro menu's hat
 * selection, and it always clears the stored selection.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HatInfoPopupUIProperties
{
	/// <summary>
	/// Key for GetHatInfoUIProp; the first entry with a matching hat type wins.
	/// </summary>
	public EHatType m_eHatType = EHatType.HAT_NONE;

	public Color m_pBorderColor = Color.white;
	public Color m_pTitleRibbonColor = Color.white;
	public Color m_pTextHighlightColor = Color.white;
	public Color m_pTextTitleColor = Color.white;

}

[System.Serializable]
public class HatPopupProperties
{
	/// <summary>
	/// Root object that OnEnable activates when this entry is selected; m_eHatPopupType is the key
	/// SelectHatPopup searches by.
	/// </summary>
	public GameObject m_pPopupParent = null;
	public EHatPopupType m_eHatPopupType = EHatPopupType.INFO;

}

public class HatPopupMenu : MenuScreen
{
	/// <summary>
	/// Gray backdrop, turned on for the charge, info and unlocked popups and off for the
	/// floating-text ones.
	/// </summary>
	public GameObject m_pPanelGray;

	/// <summary>
	/// Set by SelectHatPopup and cleared at the end of OnActionPopup; while it is null, OnDismiss
	/// uses the base behaviour.
	/// </summary>
	private HatPopupProperties m_pSelectedPopup = null;
	private EHatType m_eSelectedHatTypePopup = EHatType.HAT_NONE;

	public List<HatInfoPopupUIProperties> m_arrHatInfoUI = new List<HatInfoPopupUIProperties> ();
	public List<HatPopupProperties> m_arrPopupsProp = new List<HatPopupProperties> ();

	//----
	//----

	private void OnEnable ()
	{
		//First, set all of them to deactivate
		for (int i = 0; i < m_arrPopupsProp.Count; i++)
		{
			// Hides every root first so that at most the selected one is visible.
			m_arrPopupsProp [i].m_pPopupParent.gameObject.SetActive (false);
		}

		if (m_pSelectedPopup != null && m_pSelectedPopup.m_pPopupParent != null)
		{
			m_pSelectedPopup.m_pPopupParent.gameObject.SetActive (true);
		}
	}

	//----
	//-----------

	private HatInfoPopupUIProperties GetHatInfoUIProp (EHatType eHatType)
	{
		HatInfoPopupUIProperties pHatInfoPopupUIProperties = null;
		if (m_arrHatInfoUI != null && m_arrHatInfoUI.Count > 0)
		{
			// Returns null when the list is empty or no entry matches.
			pHatInfoPopupUIProperties = m_arrHatInfoUI.Find (x => x.m_eHatType == eHatType);
		}

		return pHatInfoPopupUIProperties;

	}

	//--------------
	//Select hat popup action
	public void SelectHatPopup (EHatType ehatType, EHatPopupType ePopupType, GameObject objAlign = null, FloatingText.EVerticalAlign vertAlign = FloatingText.EVerticalAlign.NONE)
	{
		// If no entry matches, the selection becomes null and nothing else happens. If the entry's
		// root is null, the entry stays selected but the hat type is not stored.
		m_pSelectedPopup = m_arrPopupsProp.Find (x => x.m_eHatPopupType == ePopupType);

		if (m_pSelectedPopup == null)
			return;

		GameObject pPopupToActivate = m_pSelectedPopup.m_pPopupParent;

		if (pPopupToActivate == null)
			return;

		m_eSelectedHatTypePopup = ehatType;

		switch (ePopupType)
		{
			case EHatPopupType.OUT_OF_MAGIC_DUST:
			case EHatPopupType.OUT_OF_MAGIC_DUST_FREE:
				if (m_pPanelGray != null)
					m_pPanelGray.SetActive (true);

				PrefabInstance pPrefabInstanceCharge = pPopupToActivate.GetComponent<PrefabInstance> ();
				if (pPrefabInstanceCharge != null)
				{
					HatChargePopup pHatChargePopup = pPrefabInstanceCharge.GetObject (true).GetComponent<HatChargePopup> ();
					// The last argument tells the charge popup whether this is the free variant.
					pHatChargePopup.Init (this, GetHatInfoUIProp (ehatType), ePopupType == EHatPopupType.OUT_OF_MAGIC_DUST_FREE);
				}
				break;
			case EHatPopupType.LOCKED:
				if (m_pPanelGray != null)
					m_pPanelGray.SetActive (false);

				PrefabInstance pPrefabInstanceHatlocked = pPopupToActivate.GetComponent<PrefabInstance> ();
				if (pPrefabInstanceHatlocked != null)
				{
					FloatingText pHatLocked = pPrefabInstanceHatlocked.GetObject (false).GetComponent<FloatingText> ();
					string strText = GlobalDataManager.TXT.HAT_UNLOCKS_AT_LEVEL.str;
					// $X$ becomes the level id that unlocks this hat.
					strText = strText.Replace ("$X$", GlobalDataManager.Instance.m_pHatsGlobalsData.GetLevelIdToUnlockHat (ehatType).ToString ());
					pHatLocked.Init (strText, objAlign, vertAlign);
				}
				break;
			case EHatPopupType.UNLOCKED_SPECIAL_LEVEL_LOCKED:
				if (m_pPanelGray != null)
					m_pPanelGray.SetActive (false);

				PrefabInstance pPrefabInstanceHatUnlockedSpecialLevelLocked = pPopupToActivate.GetComponent<PrefabInstance> ();
				if (pPrefabInstanceHatUnlockedSpecialLevelLocked != null)
				{
					FloatingText pHatLocked = pPrefabInstanceHatUnlockedSpecialLevelLocked.GetObject (false).GetComponent<FloatingText> ();
					string strText = GlobalDataManager.TXT.HAT_UNLOCKED_SPECIAL_LEVEL_LOCKED.str;
					// $X$ becomes the hat's display name.
					strText = strText.Replace ("$X$", GlobalDataManager.Instance.m_pHatsGlobalsData.GetHatName (ehatType));
					pHatLocked.Init (strText, objAlign, vertAlign);
				}
				break;
			case EHatPopupType.TRY_TO_PLAY_WITHOUT_HAT_SELECTED:
				if (m_pPanelGray != null)
					m_pPanelGray.SetActive (false);

				PrefabInstance pPrefabInstancePlayWithoutHatSelected = pPopupToActivate.GetComponent<PrefabInstance> ();
				if (pPrefabInstancePlayWithoutHatSelected != null)
				{
					FloatingText pPlayWithoutHat = pPrefabInstancePlayWithoutHatSelected.GetObject (false).GetComponent<FloatingText> ();
					pPlayWithoutHat.Init (GlobalDataManager.TXT.TRY_TO_PLAY_WITHOUT_HAT_SELECTED.str, objAlign, vertAlign);
				}
				break;
			case EHatPopupType.INFO:
				if (m_pPanelGray != null)
					m_pPanelGray.SetActive (true);

				PrefabInstance pPrefabInstanceInfoHatSpecialPurpose = pPopupToActivate.GetComponent<PrefabInstance> ();
				if (pPrefabInstanceInfoHatSpecialPurpose != null)
				{
					HatPopup pHatPopup = pPrefabInstanceInfoHatSpecialPurpose.GetObject (true).GetComponent<HatPopup> ();
					pHatPopup.Init (this, GetHatInfoUIProp (ehatType), true, false, true);
				}
				break;
			case EHatPopupType.UNLOCKED:
				// Plays the pickup sound before the unlock popup is shown.
				SpecificAudioManager.Instance.OnHatPickup ();

				if (m_pPanelGray != null)
					m_pPanelGray.SetActive (true);

				PrefabInstance pPrefabInstanceHatUnlocked = pPopupToActivate.GetComponent<PrefabInstance> ();
				if (pPrefabInstanceHatUnlocked != null)
				{
					HatPopup pHatPopup = pPrefabInstanceHatUnlocked.GetObject (true).GetComponent<HatPopup> ();
					pHatPopup.Init (this, GetHatInfoUIProp (ehatType), false, true, false);
				}
				break;
			default:
				break;
		}
	}

	//Action popup
	public void OnActionPopup ()
	{
		SpecificAudioManager.Instance.OnButtonPress ();

		// LOCKED, UNLOCKED_SPECIAL_LEVEL_LOCKED and TRY_TO_PLAY_WITHOUT_HAT_SELECTED have no
		// action here but still go through the steps below.
		switch (m_pSelectedPopup.m_eHatPopupType)
		{
			case EHatPopupType.OUT_OF_MAGIC_DUST:
				HatRecharge ();
				break;
			case EHatPopupType.OUT_OF_MAGIC_DUST_FREE:
				FreeHatRecharge ();
				//Hat charge hint
				Statistics.OnEventTutorial (ETutorialType.FREE_CHARGE_HAT_HINT);
				break;
			case EHatPopupType.INFO:
				MenuManager.Instance.OnBack (true);
				break;
			case EHatPopupType.UNLOCKED:
				UnlockHatDismiss ();
				break;
			default:
				break;
		}

		//If we are in no gameplay, show the panel immediately
		if (!Logics.IsInGameplay ())
		{
			EHatType eUnlockedHatType = EHatType.HAT_NONE;

			// A negative world or game id skips the unlock lookup and leaves HAT_NONE.
			if (Logics.s_pRoundStaticRMSData.nWorldID >= 0 &&
			    Logics.s_pRoundStaticRMSData.nGameID >= 0)
			{
				eUnlockedHatType = GlobalDataManager.hats.SagaLevelUnlockingNewHat (Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
			}

			//With exception, if eUnlockedHatType is HAT non
			if (eUnlockedHatType != EHatType.HAT_NONE || m_pSelectedPopup.m_eHatPopupType == EHatPopupType.UNLOCKED_SPECIAL_LEVEL_LOCKED)
			{
				// Clears the intro menu's hat selection when the current saga level unlocks a new
				// hat or the special-level-locked popup was the one shown.
				MenuManager.Instance.Get_SagaMazeIntroMenu ().SetSelectedHatButton (EHatType.HAT_NONE);
			}

		}

		// Both fields are cleared so a later dismiss with no new selection falls back to base
		// behaviour.
		m_pSelectedPopup = null;
		m_eSelectedHatTypePopup = EHatType.HAT_NONE;

	}

	protected void FreeHatRecharge ()
	{
		EconomyBuyEntityInventory pEconomyBuyEntityInventory = GlobalDataManager.hats.GetHatRechargeBuyEntityInventory (m_eSelectedHatTypePopup);
		// Grants the recharge's items with no purchase, then marks the free-charge hint as
		// displayed.
		PlayerProgressManager.UpdateEntityInventoryAmount (pEconomyBuyEntityInventory.m_eReceivedItemType, pEconomyBuyEntityInventory.m_nReceivedItemAmount);

		//Do the tutorial entitity displayed
		PlayerProgressManager.DoTutorialEntityDisplayed (ETutorialType.FREE_CHARGE_HAT_HINT);
		PlayerProgressManager.ResetEntityInventoryAmountUpdateAll ();

		// Fires an event named after the hat's inventory entity so that listeners refresh its
		// count.
		LogicEventManager.TriggerEvent (GlobalDataManager.hats.GetHatEntityInventory (m_eSelectedHatTypePopup).ToString ());

		//Statistics

		//Charge 0 -> No charge
		Statistics.OnEventHatPaid (m_eSelectedHatTypePopup, 0);

		//Informing the sust menu if he needs to select the recharged hat
		MenuManager.Instance.Get_SagaMazeIntroMenu ().SetSelectedHatButton (m_eSelectedHatTypePopup);

		//We need to toggle the panel again
		MenuManager.Instance.OnBack (true);
	}

	protected void HatRecharge ()
	{
		// ExecuteBuyHatRecharge reports whether the purchase went through. On failure, this popup
		// stays and the out-of-diamonds popup opens with the magic-dust reason.
		if (GlobalDataManager.hats.ExecuteBuyHatRecharge (GlobalDataManager.hats.GetHatRechargeBuyEntityInventory (m_eSelectedHatTypePopup)))
		{
			PlayerProgressManager.ResetEntityInventoryAmountUpdateAll ();

			LogicEventManager.TriggerEvent (GlobalDataManager.hats.GetHatEntityInventory (m_eSelectedHatTypePopup).ToString ());

			//Informing the sust menu if he needs to select the recharged hat
			MenuManager.Instance.Get_SagaMazeIntroMenu ().SetSelectedHatButton (m_eSelectedHatTypePopup);

			//We need to toggle the panel again
			MenuManager.Instance.OnBack (true);	
		}
		else
		{
			MenuManager.Instance.Get_OutOfDiamondsPopupMenu ().SetReason (EOutOfDiamondsReason.MAGIC_DUST);
			MenuManager.Instance.SetNextScreen (EMenuScreenType.MENU_POPUP_OUT_OF_DIAMONDS, true, false);	
		}
	}

	protected void DismissPopup ()
	{
		SpecificAudioManager.Instance.OnButtonPress ();
		// Closes the popup through the menu back stack, with a button sound.
		MenuManager.Instance.OnBack (true);
	}

	protected void UnlockHatDismiss ()
	{
		// During the tutorial stage, the first hat unlock is also recorded as a tutorial step.
		if (Logics.IsTutorialStage ())
		{
			//HAT Unlocked shown for first time tutorial hint
			//Analytics
			Statistics.OnEventTutorial (ETutorialType.SAGA_LEVEL_1_V2_HAT_REACHED);
			PlayerProgressManager.DoTutorialEntityDisplayed (ETutorialType.SAGA_LEVEL_1_V2_HAT_REACHED);
		}

		//Now show the game ready text
		LogicsManager.Instance.GetLogics ().pLevelManager.textReady.Hide ();
		// Hiding and then showing the ready text restarts it after the popup closes.
		LogicsManager.Instance.GetLogics ().pLevelManager.textReady.ShowAfterPause ();

		// Refreshes the game overlay so the hat panel reflects the newly unlocked hat.
		MenuManager.Instance.Get_GameScreenMenu ().RefreshUI ();

		//We need to toggle the panel again
		MenuManager.Instance.OnBack (true);
	}

	public override void OnOut ()
	{
		//Redirects to Action
		OnActionPopup ();
	}

	public override void OnDismiss ()
	{
		// Charge popups close without acting, while every other type runs its action, so
		// dismissing an info or unlock popup acts like confirming it.
		if (m_pSelectedPopup != null)
		{
			switch (m_pSelectedPopup.m_eHatPopupType)
			{
				case EHatPopupType.OUT_OF_MAGIC_DUST:
				case EHatPopupType.OUT_OF_MAGIC_DUST_FREE:
					DismissPopup ();
					break;
				default:
					OnActionPopup ();
					break;
			}

		}
		else
		{
			base.OnDismiss ();
		}
	}
}
