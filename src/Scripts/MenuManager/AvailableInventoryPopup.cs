/*
 * Popup variant for the "available" inventory state. Awake caches the PrefabInstance on the same
 * object. Init runs the base setup, obtains the floating-text child from that PrefabInstance once,
 * and gives it the title that GetTitle picks for the stored inventory type.
 */
using UnityEngine;
using ProductCode;
using UnityEngine.UI;

public class AvailableInventoryPopup : InventoryPopup 
{
	private PrefabInstance m_pPrefParentFloatingText;
	private FloatingText m_pFloatingText;

	protected override void Awake()
	{
		base.Awake();
		m_pPrefParentFloatingText = GetComponent<PrefabInstance> ();
	}

	public override void Init(EEntityInventory itemType, GameObject p, Sprite sprite)
	{
		base.Init (itemType, p, sprite);
		// The floating text is resolved only on the first Init. If Awake found no PrefabInstance,
		// no floating text is created and the title is never shown.
		if (m_pFloatingText == null && m_pPrefParentFloatingText != null) {
			m_pPrefParentFloatingText = gameObject.GetComponent<PrefabInstance> ();
			m_pFloatingText = m_pPrefParentFloatingText.GetObject (false).GetComponent<FloatingText>(); 
		}

		if (m_pFloatingText != null) {
			m_pFloatingText.Init(GetTitle(), null, FloatingText.EVerticalAlign.NONE);
		}
	}

	//---------------------------------------------------// 
	// EXTERNAL
	//---------------------------------------------------// 

	public override EInventoryPopupType GetPopupType()
	{
		return EInventoryPopupType.AVAILABLE;
	}

	//---------------------------------------------------// 
	// EXTERNAL
	//---------------------------------------------------// 	
	protected override string GetTitle()
	{
		// Inventory types with no case here return an empty title.
		string sTemp = string.Empty;
		switch (m_eEntityInventoryType) {
		case EEntityInventory.STAMINA_SAGA:
			sTemp = GlobalDataManager.TXT.TITLE_AVAILABLE_STAMINA_SAGA.str;
			break;
		case EEntityInventory.STAMINA_TOURNAMENT:
			sTemp = GlobalDataManager.TXT.TITLE_AVAILABLE_STAMINA_TOURNAMENT.str;
			break;
		case EEntityInventory.QUARTERS:
			sTemp = GlobalDataManager.TXT.TITLE_AVAILABLE_QUARTERS.str;
			break;
		case EEntityInventory.DIAMONDS:
			sTemp = GlobalDataManager.TXT.TITILE_AVAILABLE_DIAMONDS.str;
			break;
		}

		return sTemp;
	}
}
