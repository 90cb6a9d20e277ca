/*
 * A popup shown when diamonds run short, with content picked by a reason set beforehand. SetReason
 * stores the reason and the object the floating text is anchored to. OnEnable then shows either a
 * top-aligned floating message for that reason or the refill panel. The buy button adds diamonds
 * and goes back a screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfDiamondsPopupMenu : MenuScreen
{	
	public GameObject m_pPanelRefill;
	public PrefabInstance m_pPrefParentFloatingText;
	private FloatingText m_pFloatingText;
	private GameObject m_pObjFloatingTextReference;

	private EOutOfDiamondsReason m_eReason;

	/// <summary>
	/// Call this before the popup is enabled, since OnEnable reads both values.
	/// </summary>
	public void SetReason(EOutOfDiamondsReason reason, GameObject obj = null)
	{
		m_eReason = reason;
		m_pObjFloatingTextReference = obj;
	}


	void OnEnable()
	{
		// Both parts start hidden, so only the one chosen by the reason shows. A reason not listed
		// below leaves both hidden.
		m_pPanelRefill.SetActive(false);
		m_pPrefParentFloatingText.gameObject.SetActive(false);
		if (m_pPrefParentFloatingText != null && m_pFloatingText == null)
		{
			m_pFloatingText = m_pPrefParentFloatingText.GetObject(false).GetComponent<FloatingText>();
		}

		switch (m_eReason)
		{
		case EOutOfDiamondsReason.CONTINUE:
			m_pFloatingText.Init(GlobalDataManager.TXT.OUT_OF_DIAMONDS_CONTINUE.str, m_pObjFloatingTextReference, FloatingText.EVerticalAlign.TOP);
            m_pPrefParentFloatingText.gameObject.SetActive(true);
			break;

		case EOutOfDiamondsReason.MAGIC_DUST:
			m_pFloatingText.Init(GlobalDataManager.TXT.OUT_OF_DIAMONDS_MAGIC_DUST.str, m_pObjFloatingTextReference, FloatingText.EVerticalAlign.TOP);
            m_pPrefParentFloatingText.gameObject.SetActive(true);
			break;

		case EOutOfDiamondsReason.QUARTERS:
			m_pFloatingText.Init(GlobalDataManager.TXT.OUT_OF_DIAMONDS_QUARTERS.str, m_pObjFloatingTextReference, FloatingText.EVerticalAlign.TOP);
            m_pPrefParentFloatingText.gameObject.SetActive(true);
			break;

		case EOutOfDiamondsReason.STAMINA_SAGA:
			m_pFloatingText.Init(GlobalDataManager.TXT.OUT_OF_DIAMONDS_STAMINA_SAGA.str, m_pObjFloatingTextReference, FloatingText.EVerticalAlign.TOP);
            m_pPrefParentFloatingText.gameObject.SetActive(true);
			break;
			
		case EOutOfDiamondsReason.REFILL:
			m_pPanelRefill.SetActive(true);
			break;
		}

	}

	public void OnCloseButton()
	{
		MenuManager.Instance.OnBack(true);
	}

	/// <summary>
	/// Adds a fixed 10 diamonds through PlayerProgressManager, then closes through the same back
	/// navigation as the close button.
	/// </summary>
	public void OnBuyDiamondsButton()
	{
		// increment du nombre de diamonds
		PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.DIAMONDS, 10, false);

		//close menu
	    OnCloseButton();
	}
}
