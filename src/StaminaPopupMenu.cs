/*
 * A menu screen that shows one of several inventory popups for a single inventory type, chosen
 * from the player's current amount of it. The choices are OUT when the amount is empty (OUT_FREE
 * while a free-charge tutorial is active), FULL at or above the cap, AVAILABLE otherwise, or a
 * type forced by the caller. Awake indexes the child popups by type. RefreshUI picks the popup and
 * animates it on enable, fade-in and amount events. OnPopupOut then either swaps from the previous
 * popup to the current one or backs out of the menu, depending on whether m_ePrevPopup is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class StaminaPopupMenu : MenuScreen
{
	public EEntityInventory m_eEntityInventoryType = EEntityInventory.NONE;
	public List<PrefabInstance> m_arrPrefParents;
	public GameObject m_pPanelGray;
	/// <summary>
	/// Keyed by each popup's own reported type; if two popups report the same type, the later one
	/// wins.
	/// </summary>
	private Dictionary<EInventoryPopupType, InventoryPopup> m_arrPopups = new Dictionary<EInventoryPopupType,InventoryPopup>();
	protected UnityAction<EventData> m_aAmountUpdateListener;
	/// <summary>
	/// Holds the popup type that was showing before the last selection; NONE means the next
	/// OnPopupOut leaves the menu.
	/// </summary>
	private EInventoryPopupType m_ePrevPopup;
	private EInventoryPopupType m_eCurrentPopup;
	/// <summary>
	/// Set by ForcePopup; it overrides the amount-based choice until OnDisable clears it.
	/// </summary>
	private EInventoryPopupType m_eForcePopup;
	private InventoryPopup m_pCurrentPopup;

	public override void FadeIn()
	{
		base.FadeIn();

		RefreshUI();
	}

	protected override void Awake()
	{
		base.Awake();

		m_arrPopups.Clear();
		for(int i=0; i<m_arrPrefParents.Count; ++i)
		{
			InventoryPopup pInvPopup = m_arrPrefParents[i].GetObject().GetComponent<InventoryPopup>();
			// Find returns the first sprite association for this screen's inventory type, so every
			// popup gets the same sprite.
			Sprite pSprite = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == m_eEntityInventoryType).m_pSprite;
			pInvPopup.Init(m_eEntityInventoryType, this.gameObject, pSprite);
			m_arrPopups[pInvPopup.GetPopupType()] = pInvPopup;
		}

		SetAmountListener();

		RefreshUI();
	}

	void OnEnable()
	{
		// Hiding resets the current type to NONE, so the following RefreshUI treats this as a
		// first showing and plays "In".
		HideAllPopups();

		RefreshUI();
	}

	protected void OnDisable()
	{
		m_eForcePopup = EInventoryPopupType.NONE;

		HideAllPopups();
	}

	public void ForcePopup(EInventoryPopupType forcePopup)
	{
		m_eForcePopup = forcePopup;
	}

	protected virtual void SetAmountListener()
	{

	}

	public InventoryPopup GetPopup(EInventoryPopupType type)
	{
		InventoryPopup pTarget = null;
		m_arrPopups.TryGetValue(type, out pTarget);

		return pTarget;
	}

	void HideAllPopups()
	{
		m_eCurrentPopup = EInventoryPopupType.NONE;

		foreach (InventoryPopup child in m_arrPopups.Values)
		{
			child.gameObject.SetActive(false);

			if(m_pPanelGray != null)
			{
				m_pPanelGray.gameObject.SetActive(false);
			}
		}
	}

	protected void RefreshUIEvent(EventData ev)
	{
		RefreshUI();
	}

	protected virtual void RefreshUI()
	{
		// Example: the AVAILABLE popup is showing and the amount reaches the cap. The current type
		// becomes FULL and "Out" plays on AVAILABLE, but the previous type is then reset to NONE,
		// so the later OnPopupOut backs out of the menu instead of swapping to FULL.
		m_ePrevPopup = m_eCurrentPopup;
		
		// Select the one to show
		SelectCurrentPopup();

		// On a first showing the chosen popup is activated and animated at once. A change from
		// another popup only plays "Out" on the old one and leaves the swap to OnPopupOut.
		if(m_ePrevPopup == EInventoryPopupType.NONE)
		{
			InventoryPopup curPopup = GetPopup(m_eCurrentPopup);
			if(curPopup != null)
			{
				curPopup.gameObject.SetActive(true);
				curPopup.SetAnimatorTrigger("In");
			}
		}
		else if(m_ePrevPopup != m_eCurrentPopup)
		{
			InventoryPopup prevPopup = GetPopup(m_ePrevPopup);
			if(prevPopup != null)
			{
				prevPopup.SetAnimatorTrigger("Out");
			}
		}

		if(m_eCurrentPopup == EInventoryPopupType.FULL)
		{
			m_ePrevPopup = EInventoryPopupType.NONE;
		}

		if(m_pPanelGray != null)
		{
			// The gray panel is shown for every state except FULL, including NONE.
			m_pPanelGray.gameObject.SetActive(m_eCurrentPopup != EInventoryPopupType.FULL);
		}
	}

	protected virtual bool IsTutorialFreeChargeActive()
	{
		return false;
	}

	void SelectCurrentPopup()
	{
		if(m_eForcePopup != EInventoryPopupType.NONE)
		{
			m_eCurrentPopup = m_eForcePopup;
			return;
		}

		// Example with a cap of 5: an amount of 0 gives OUT, 3 gives AVAILABLE, and 5 or more
		// gives FULL.
		if(PlayerProgressManager.GetEntityInventoryAmount(m_eEntityInventoryType) == 0)
		{
			if(IsTutorialFreeChargeActive())
			{
				m_eCurrentPopup = EInventoryPopupType.OUT_FREE;
				if(m_eEntityInventoryType == EEntityInventory.STAMINA_SAGA)
				{
					Statistics.OnEventTutorial(ETutorialType.FREE_CHARGE_SAGA_STAMINA_HINT, true);
				}
			}
			else
			{
				m_eCurrentPopup = EInventoryPopupType.OUT;
			}
		}
		else if(PlayerProgressManager.GetEntityInventoryAmount(m_eEntityInventoryType) >= PlayerProgressManager.GetEntityInventorySettings(m_eEntityInventoryType).m_nCap)
		{
			m_eCurrentPopup = EInventoryPopupType.FULL;
		}
		else
		{
			m_eCurrentPopup = EInventoryPopupType.AVAILABLE;
		}
	}

	public void OnCloseButtonClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		// Clearing the previous type makes the following OnPopupOut leave the menu instead of
		// swapping popups.
		m_ePrevPopup = EInventoryPopupType.NONE;
		m_pCurrentPopup = GetPopup(m_eCurrentPopup);
		if(m_pCurrentPopup != null)
		{
			m_pCurrentPopup.SetAnimatorTrigger("Out");
		}

		if(m_eCurrentPopup == EInventoryPopupType.OUT_FREE)
		{
			Statistics.OnEventTutorial(ETutorialType.FREE_CHARGE_SAGA_STAMINA_HINT, false);
		}
	}

	public void ForceClose()
	{
		// Skips the "Out" animation and leaves the menu right away through OnPopupOut.
		m_ePrevPopup = EInventoryPopupType.NONE;
		OnPopupOut();
	}

	public void OnPopupOut()
	{
		if(m_ePrevPopup != EInventoryPopupType.NONE)
		{
			InventoryPopup pPreviousPopup = GetPopup(m_ePrevPopup);
			pPreviousPopup.gameObject.SetActive(false);

			InventoryPopup pCurrentPopup = GetPopup(m_eCurrentPopup);
			pCurrentPopup.SetAnimatorTrigger("In");
			pCurrentPopup.gameObject.SetActive(true);
		}
		else
		{
			MenuManager.Instance.OnBack();
		}

		// Reset so that a repeated call leaves the menu.
		m_ePrevPopup = EInventoryPopupType.NONE;
	}

	public EInventoryPopupType GetCurrentPopupType()
	{
		return m_eCurrentPopup;
	}

	public override void OnDismiss()
	{
		// Dismissing goes through the current popup's own close handler.
		GetPopup(m_eCurrentPopup).OnCloseBtnClicked();
	}
}
