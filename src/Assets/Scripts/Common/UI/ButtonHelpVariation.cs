/*
 * Help button for a gameplay variation: Init shows the variation's saga map icon, and a click
 * plays the button sound and shows the variation help popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHelpVariation : MonoBehaviour
{
	[HideInInspector] public ETutorialType m_eType;
	public Image  m_pImgVariation;
	
	public void Init(ETutorialType t)
	{
		m_eType = t;

		m_pImgVariation.sprite = GlobalDataManager.Instance.GameplayVariationIconsFromSagaMapAssocList.Find(x => x.m_eType == m_eType).m_pSpriteMap;
	}

	public void OnClick()
	{
		SpecificAudioManager.Instance.OnButtonPress();

		HelpVariationPopup.Show(m_eType);
	}
}
