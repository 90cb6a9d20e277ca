/*
 * Tournament stamina variant: it refreshes on tournament stamina amount events and never selects
 * the free-charge popup.
 */
using UnityEngine;
using UnityEngine.Events;

public class StaminaTournamentPopupMenu : StaminaPopupMenu
{
	protected override void SetAmountListener()
	{
		m_aAmountUpdateListener = new UnityAction<EventData>(RefreshUIEvent);
		LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.STAMINA_TOURNAMENTS_AMOUNT), m_aAmountUpdateListener);
	}

	protected override bool IsTutorialFreeChargeActive()
	{
		return false;
	}
}
