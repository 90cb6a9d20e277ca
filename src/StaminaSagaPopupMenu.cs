/*
 * Saga stamina variant: it refreshes on STAMINA_SAGA_AMOUNT events and offers the free-charge
 * popup while its tutorial hint is active.
 */
using UnityEngine;
using UnityEngine.Events;

public class StaminaSagaPopupMenu : StaminaPopupMenu
{
	protected override void SetAmountListener()
	{
		m_aAmountUpdateListener = new UnityAction<EventData>(RefreshUIEvent);
		LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.STAMINA_SAGA_AMOUNT), m_aAmountUpdateListener);
	}

	protected override bool IsTutorialFreeChargeActive()
	{
		return PlayerProgressManager.IsTutorialEntityActive(ETutorialType.FREE_CHARGE_SAGA_STAMINA_HINT);
	}
}
