/*
 * Fills the out-of-fuel popup for one hat. It first runs the base HatPopup Init with fuel info
 * shown, then overrides the title, hint text, fuel icon and recharge button. bIsFreeCharge picks
 * the free or paid texts and hides the price and currency when the charge is free. When the charge
 * is paid, the price shows the hat's recharge cost amount and the currency image shows the sprite
 * for that cost item type.
 */
using UnityEngine;
using UnityEngine.UI;

public class HatChargePopup : HatPopup
{
    public Text m_pTxtFuelDesc;
    public Text m_pTxtButton;
    public Text m_pTxtButtonPrice;
    public Image m_pImgButtonCurrency;
    public Image m_pImgHatFuel;

	public void Init(MenuScreen pParent, HatInfoPopupUIProperties pHatProperties, bool bIsFreeCharge)
	{
		// The third argument turns on fuel info in the hat preview's HatIntroUI.
		base.Init(pParent, pHatProperties, true);

		if (m_pTxtTitle != null)
		{
			// Replaces the title the base Init set: the $HAT$ token becomes the hat name, and the
			// hat's title color moves to every Outline component while the text itself turns
			// white.
			string str = GlobalDataManager.TXT.OUT_OF_MAGIC_DUST.str;
			str = str.Replace("$HAT$", GlobalDataManager.hats.GetHatName(pHatProperties.m_eHatType));
			m_pTxtTitle.text = str.ToUpper();

			Outline[] arrOutline = m_pTxtTitle.GetComponents<Outline>();
			for (int i = 0; i < arrOutline.Length; ++i)
			{
				arrOutline[i].effectColor = pHatProperties.m_pTextTitleColor;
			}

            m_pTxtTitle.color = Color.white;
		}

		if (m_pTxtFuelDesc != null)
		{
            string str = bIsFreeCharge ? GlobalDataManager.TXT.RECHARGE_FREE_HINT.str : GlobalDataManager.TXT.FIND_FUEL.str;
            m_pTxtFuelDesc.text = str;
		}

		if (m_pImgHatFuel != null)
		{
			m_pImgHatFuel.sprite = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == pHatProperties.m_eHatType).m_SpriteFuel;
		}

		if (m_pTxtButton != null)
		{
			m_pTxtButton.transform.parent.gameObject.SetActive(true);

            string str = bIsFreeCharge ? GlobalDataManager.TXT.RECHARGE_FREE.str : GlobalDataManager.TXT.RECHARGE.str;
            m_pTxtButton.text = str;
		}

        if (m_pTxtButtonPrice != null)
        {
            // Hidden first, so a free charge leaves the price off even if the popup last showed a
            // paid recharge; the currency image below follows the same rule.
            m_pTxtButtonPrice.transform.parent.gameObject.SetActive(false);

            if (!bIsFreeCharge)
            {
                m_pTxtButtonPrice.transform.parent.gameObject.SetActive(true);

                m_pTxtButtonPrice.text = GlobalDataManager.hats.GetHatRechargeBuyEntityInventory(pHatProperties.m_eHatType).m_nCostItemAmount.ToString();
            }
        }

        if (m_pImgButtonCurrency != null)
        {
            m_pImgButtonCurrency.transform.parent.gameObject.SetActive(false);

            if (!bIsFreeCharge)
            {
                m_pImgButtonCurrency.transform.parent.gameObject.SetActive(true);

                EEntityInventory eCostItemType = GlobalDataManager.hats.GetHatRechargeBuyEntityInventory(pHatProperties.m_eHatType).m_eCostItemType;
                Sprite pImg = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == eCostItemType).m_pSprite;
                m_pImgButtonCurrency.sprite = pImg;
            }
        }
	}
}
