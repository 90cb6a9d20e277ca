/*
 * Base popup that describes one hat. Init picks the animated hat preview, runs Init on its
 * HatIntroUI, optionally shows a free-charge badge, and tints panels and texts from
 * HatInfoPopupUIProperties. Closing goes through OnButtonClicked, which sets the popup-out
 * trigger. OnPopupOutFinished then dismisses the parent screen when the X button started the close
 * and calls OnOut otherwise. With no parent screen it falls back to MenuManager.OnBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class HatPopup : Popup
{
	public PrefabInstance m_pDefaultHatAnimPrefab;
	public PrefabInstance m_pHatAnimation;
	public PrefabInstance m_pBadgePref;
	
	public Image m_pImgPanelBorder;
	public Image m_pImgPanelTitle;
	public Image m_pImgPanelTitleRibbonLeft;
	public Image m_pImgPanelTitleRibbonRight;

	public Text m_pTxtTitle;
    public Text m_pTxtDesciption;
	public Text m_pTxtAbilityTriggerDesc;
    public Text m_pTxtAbilityTitle;
	public Text m_pTxtAbilityDesc;

	public Image m_pAbilityTriggerHighlight;
	public Image m_pAbilityTitleHighlight;

	public GameObject m_pContentAnimatorParent;

	public PrefabInstance m_pBtnXPref;

	[Header("--------------------------------")]
	public GameObject m_pPanelAbilityTrigger;
	public GameObject m_pPanelAbilityInfo;

	private EHatType m_eHatType;

	private Animator m_pContentAnimator;

	/// <summary>
	/// Set by the X button, then read and cleared in OnPopupOutFinished to choose OnDismiss over
	/// OnOut.
	/// </summary>
	private bool m_bShouldForceClose;

	protected override void Awake()
	{
		base.Awake();

		if (m_pContentAnimatorParent != null)
		{
			m_pContentAnimator = m_pContentAnimatorParent.GetComponent<Animator>();
		}

		// Wires the X button once in Awake; the listener goes on the first Button found under the
		// instance's object.
		if (m_pBtnXPref != null)
		{
			GameObject pBtnObj = m_pBtnXPref.GetObject();
			UnityEngine.UI.Button pBtn = null;

			if (pBtnObj != null)
			{
				pBtn = pBtnObj.GetComponentInChildren<Button>();
				pBtn.onClick.AddListener(() => { OnXButtonClicked(); });
			}
		}
	}

	public void Init(MenuScreen pParent, HatInfoPopupUIProperties pHatProperties, bool bShowFuelInfo = false, bool bHasBadge = false, bool bWasPreviouslyUnlocked = true)
	{
		Init(pParent);

		m_eHatType = pHatProperties.m_eHatType;

        PrefabInstance pHatAnimPrefab = null;

		// Types strictly between HAT_NONE and HAT_FEDORA get the hat-specific preview; HAT_NONE
		// and the others use the default one. Only the chosen preview stays active.
		if (m_pHatAnimation != null && m_eHatType > EHatType.HAT_NONE && m_eHatType < EHatType.HAT_FEDORA)
		{
			pHatAnimPrefab = m_pHatAnimation;
			m_pHatAnimation.gameObject.SetActive(true);
			if (m_pDefaultHatAnimPrefab != null)
			{
				m_pDefaultHatAnimPrefab.gameObject.SetActive(false);
			}
		}
		else if (m_pDefaultHatAnimPrefab != null)
		{
			pHatAnimPrefab = m_pDefaultHatAnimPrefab;
			m_pDefaultHatAnimPrefab.gameObject.SetActive(true);
			if (m_pHatAnimation != null)
			{
				m_pHatAnimation.gameObject.SetActive(false);
			}

		}

        if(pHatAnimPrefab != null)
        {
            HatIntroUI anim = pHatAnimPrefab.GetObject().GetComponent<HatIntroUI>();
            // The preview subscribes to this hat's inventory event and shows fuel data according
            // to bShowFuelInfo.
            anim.Init(m_eHatType, bShowFuelInfo, bWasPreviouslyUnlocked);
        }

		// The badge shows the initial free-charge count; its BadgeAnim trigger is set later in
		// OnPopupInFinished.
		if (bHasBadge && m_pBadgePref != null)
		{
			m_pBadgePref.gameObject.SetActive(true);

			InfoBadge pInfoBadge = m_pBadgePref.GetObject().GetComponent<InfoBadge>();
			pInfoBadge.Init("x" + GlobalDataManager.hats.GetInitialFreeCharges(), GlobalDataManager.TXT.FREE_CHARGES.str);
		}

		// With null properties only the preview and badge are set up; colors, title, description
		// and ability texts keep their previous values.
		if (pHatProperties != null)
        {
			if (m_pImgPanelBorder != null)
			{
				m_pImgPanelBorder.color = pHatProperties.m_pBorderColor;
			}

			if (m_pImgPanelTitle != null)
			{
				m_pImgPanelTitle.color = pHatProperties.m_pBorderColor;
			}

			if (m_pImgPanelTitleRibbonLeft != null)
			{
				m_pImgPanelTitleRibbonLeft.color = pHatProperties.m_pTitleRibbonColor;
			}

			if (m_pImgPanelTitleRibbonRight != null)
			{
				m_pImgPanelTitleRibbonRight.color = pHatProperties.m_pTitleRibbonColor;
			}

			if (m_pTxtTitle != null)
            {
				string str = GlobalDataManager.TXT.HAT_INFO_TITLE.str;
				str = str.Replace("$HAT$", GlobalDataManager.hats.GetHatName(m_eHatType));
				m_pTxtTitle.text = str.ToUpper();

				m_pTxtTitle.color = pHatProperties.m_pTextTitleColor;
            }

			if (m_pTxtDesciption != null)
			{
				m_pTxtDesciption.text = GlobalDataManager.hats.GetHatDescription(m_eHatType);
			}

			InitHatInfoZone(pHatProperties);
		}
	}

	protected void InitHatInfoZone(HatInfoPopupUIProperties pHatProperties)
	{
		// HAT_NONE gets both ability panels hidden. Other hats show them, filled with the hat's
		// trigger text, ability name, description and highlight colors.
		if (m_eHatType == EHatType.HAT_NONE)
		{
			if (m_pPanelAbilityTrigger != null)
			{
				m_pPanelAbilityTrigger.gameObject.SetActive(false);
			}

			if (m_pPanelAbilityInfo != null)
			{
				m_pPanelAbilityInfo.gameObject.SetActive(false);
			}
		}
		else
		{
			if (m_pPanelAbilityTrigger != null)
			{
				m_pPanelAbilityTrigger.gameObject.SetActive(true);
			}

			if (m_pPanelAbilityInfo != null)
			{
				m_pPanelAbilityInfo.gameObject.SetActive(true);
			}

			if (m_pTxtAbilityTriggerDesc != null)
			{
				m_pTxtAbilityTriggerDesc.text = GlobalDataManager.hats.GetHatAbilityTrigger(m_eHatType);
			}

			if (m_pAbilityTriggerHighlight != null)
			{
				m_pAbilityTriggerHighlight.color = pHatProperties.m_pTextHighlightColor;
			}

			if (m_pTxtAbilityTitle != null)
			{
				m_pTxtAbilityTitle.text = GlobalDataManager.hats.GetHatAbilityName(m_eHatType);
			}

			if (m_pTxtAbilityDesc != null)
			{
				m_pTxtAbilityDesc.text = GlobalDataManager.hats.GetHatAbilityDescription(m_eHatType);
			}

			if (m_pAbilityTitleHighlight != null)
			{
				m_pAbilityTitleHighlight.color = pHatProperties.m_pTextHighlightColor;
			}
		}
	}

	protected override void OnPopupInFinished()
	{
		base.OnPopupInFinished();

		// BadgeAnim is triggered only when the badge object is active and a content animator was
		// found in Awake.
		if (m_pBadgePref != null && m_pBadgePref.gameObject.activeSelf && m_pContentAnimator != null)
		{
			m_pContentAnimator.SetTrigger("BadgeAnim");
		}
	}

	public void OnXButtonClicked()
	{
		m_bShouldForceClose = true;
		OnButtonClicked();
	}

	public void OnButtonClicked()
	{
		// The close itself is handled in OnPopupOutFinished, which reads m_bShouldForceClose.
		SetAnimatorTrigger(ETriggersAnim.OnPopupOut);
	}

	protected override void OnPopupOutFinished()
	{
		base.OnPopupOutFinished();

		MenuScreen pMenu = GetParentScreen();
		if (pMenu == null)
		{
			MenuManager.Instance.OnBack(true);
			return;
		}

		if (m_bShouldForceClose)
		{
			// Cleared before use, so the next close defaults to OnOut unless the X button sets it
			// again.
			m_bShouldForceClose = false;
			pMenu.OnDismiss();
		}
		else
		{
			pMenu.OnOut();
		}
	}
}
