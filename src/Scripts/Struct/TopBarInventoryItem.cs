/*
 * A static inventory readout showing a type's sprite and displayed amount. It listens to no
 * events, so RefreshAmount must be called to update the text after Init.
 */
using UnityEngine;
using UnityEngine.UI;


public class TopBarInventoryItem : MonoBehaviour
{
	public Image m_pImgItem;
	public Text m_pTxtAmount;

	private EEntityInventory m_eType;
	
	public void Init(EEntityInventory t)
	{
		m_eType = t;
		if (m_pImgItem != null)
		{
			m_pImgItem.sprite = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == m_eType).m_pSprite;
		}

		if (m_pTxtAmount != null)
		{
			m_pTxtAmount.text = PlayerProgressManager.GetEntityInventoryAmountToDisplay(m_eType).ToString();
		}
	}

	public void RefreshAmount()
	{
		if (m_pTxtAmount != null)
		{
			m_pTxtAmount.text = PlayerProgressManager.GetEntityInventoryAmountToDisplay(m_eType).ToString();
		}
	}
}
