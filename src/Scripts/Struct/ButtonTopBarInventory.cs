/*
 * Shows one inventory counter in a top bar, an icon plus the displayed amount, and keeps it
 * current. Init stores the inventory type and an optional callback, subscribes RefreshQuantity to
 * the logic event that matches that type, then fills in the sprite and the amount. Each later
 * event rewrites the amount. When the amount went down, it reports the negative difference to the
 * callback, which TopBarInventory uses to play its transaction animation. Clicking opens the
 * screen for the counter's type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonTopBarInventory : MonoBehaviour
{
	public delegate void InventoryChangedDelegate(EEntityInventory eBtnEntityType, int nDiffAmount);
	protected InventoryChangedDelegate onInventoryChangedDelegate;

	public LayoutElement m_pLayoutImgInvItem;
	public LayoutElement m_pLayoutTxtInvQuantity;
	private Image m_pImgInvItem;
	private Text m_pTxtInvQuantity;

	private UnityAction<EventData> m_aQuantityUpdateListener;

	private EEntityInventory m_eInventoryItemType = EEntityInventory.NONE;
	
	private int m_nOldQuantityValue;
	
	public void Init(EEntityInventory type, InventoryChangedDelegate inventoryChangedDelegate = null)
	{
		m_eInventoryItemType = type;
		onInventoryChangedDelegate = inventoryChangedDelegate;

		// The listener is set up first and the label is filled second. RefreshQuantity then parses
		// the amount InitItemInventory just wrote, so old equals new and the initial fill is not
		// reported as a change.
		InitLogicEventListener();

		InitItemInventory();
		RefreshQuantity (EventData.EmptyEventData);
	}

	public EEntityInventory GetEntityInventoryType()
	{
		return m_eInventoryItemType;
	}


	void Awake()
	{
		// Init reads these cached components, so Awake must have run before Init is called.
		m_pImgInvItem = m_pLayoutImgInvItem.gameObject.GetComponent<Image>();
		m_pTxtInvQuantity = m_pLayoutTxtInvQuantity.gameObject.GetComponent<Text>();
	}

	private void InitLogicEventListener()
	{
		// This keeps repeated Init calls from subscribing twice. The event chosen on the first
		// mapped call stays in place, and types with no matching event get no listener.
		if (m_aQuantityUpdateListener != null)
			return;
		
		ELogicEventType type = ELogicEventType.NONE;
		switch (m_eInventoryItemType)
		{
		case EEntityInventory.DIAMONDS:
			type = ELogicEventType.DIAMONDS_AMOUNT;
			break;
		case EEntityInventory.STAMINA_SAGA:
			type = ELogicEventType.STAMINA_SAGA_AMOUNT;
			break;
		case EEntityInventory.QUARTERS:
			type = ELogicEventType.QUARTERS_AMOUNT;
			break;
		case EEntityInventory.STAMINA_TOURNAMENT:
			type = ELogicEventType.STAMINA_TOURNAMENTS_AMOUNT;
			break;
		}
		
		if (type != ELogicEventType.NONE)
		{
			m_aQuantityUpdateListener = new UnityAction<EventData>(RefreshQuantity);
			LogicEventManager.StartListening(LogicEventManager.GetEventName(type), m_aQuantityUpdateListener);
		}
	}

	private void InitItemInventory()
	{
		Sprite pSprite = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == m_eInventoryItemType).m_pSprite;
		m_pImgInvItem.sprite = pSprite;
		int inventoryAmount = PlayerProgressManager.GetEntityInventoryAmountToDisplay(m_eInventoryItemType);
		m_pTxtInvQuantity.text =  inventoryAmount.ToString(); // indicer le montant de l'inventaire correspondant
	}
	
	private void RefreshQuantity(EventData ev)
	{
		// The old value is read back from the label text. Non-numeric text counts as 0, which
		// blocks the callback.
		bool success = Int32.TryParse(m_pTxtInvQuantity.text, out m_nOldQuantityValue);
		if (!success)
		{
			m_nOldQuantityValue = 0;
		}
		
		int inventoryAmount = PlayerProgressManager.GetEntityInventoryAmountToDisplay(m_eInventoryItemType);
		m_pTxtInvQuantity.text =  inventoryAmount.ToString(); // indicer le montant de l'inventaire correspondant
		
		// Only a drop from a positive amount on an active object is reported. For example, 50 to
		// 40 passes -10, while 0 to 5 or 40 to 50 reports nothing.
		if (m_nOldQuantityValue > 0 && m_nOldQuantityValue > inventoryAmount && gameObject.activeSelf && gameObject.activeInHierarchy)
		{
			if (onInventoryChangedDelegate != null)
			{
				onInventoryChangedDelegate(m_eInventoryItemType, (inventoryAmount - m_nOldQuantityValue));
			}
		}
	}

	public void OnClick()
	{
		switch (m_eInventoryItemType)
		{
		case EEntityInventory.STAMINA_SAGA:
			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_STAMINA, true);
			break;
		case EEntityInventory.STAMINA_TOURNAMENT:
			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_STAMINA_TOURNAMENTS, true);
			break;
		case EEntityInventory.QUARTERS:
			MenuManager.Instance.Get_QuartersPopupMenu().ForcePopup(EInventoryPopupType.AVAILABLE);
			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_QUARTERS, true);
			break;
		case EEntityInventory.DIAMONDS:
			MenuManager.Instance.Get_DiamondsPopupMenu().ForcePopup(EInventoryPopupType.AVAILABLE);
			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_DIAMONDS, true);
			break;
		}
		
		// The sound plays for every click, even for types with no screen.
		SpecificAudioManager.Instance.OnButtonPress();
	}
}
