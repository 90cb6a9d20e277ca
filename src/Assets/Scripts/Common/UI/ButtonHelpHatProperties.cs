/*
 * Defines a serializable pairing of a hat type with a prefab instance, and a help button that
 * shows a hat's menu sprite and uppercase name. Clicking the button plays the button sound and
 * opens that hat's info popup on the hat intro screen.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ButtonHelpHatProperties
{
	public EHatType m_eType;
	public PrefabInstance m_pPrefParent;
}

[System.Serializable]
public class ButtonHelpHat : MonoBehaviour
{
	[HideInInspector] public EHatType m_eType;
	public Text   m_pTxtHatName;
	public Image  m_pImgHat;

	public void Init(EHatType t)
	{
		m_eType = t;
		
        m_pImgHat.sprite = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == m_eType).m_Sprite;
        m_pTxtHatName.text = GlobalDataManager.Instance.m_pHatsGlobalsData.GetHatName(m_eType).ToUpper();
	}

	public void OnClick()
	{
		SpecificAudioManager.Instance.OnButtonPress();

		MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(m_eType, EHatPopupType.INFO, gameObject);
		MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true);
	}
}
