/*
 * The quarters version of the stamina popup: it refreshes on the quarters amount event and greys
 * out its panel unless the popup type is AVAILABLE.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuartersPopupMenu : StaminaPopupMenu
{
	protected override void SetAmountListener()
	{
		m_aAmountUpdateListener = new UnityAction<EventData>(RefreshUIEvent);
		LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.QUARTERS_AMOUNT), m_aAmountUpdateListener);
	}

	protected override void RefreshUI()
	{
		base.RefreshUI();

		if (m_pPanelGray != null)
		{
			m_pPanelGray.gameObject.SetActive(GetCurrentPopupType() != EInventoryPopupType.AVAILABLE);
		}
	}
	
}
