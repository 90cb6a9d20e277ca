using UnityEngine; 
using System.Collections.Generic;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;	
#endif

//-----------------------------------------------
[System.Serializable]
public class ClassicChestInfo
{
	[HideInInspector]		public int 						m_nTierID = -1;
	[HideInInspector]		public RectTransform 			m_pRectTransform = null;
	[HideInInspector]		public RectTransform			m_pPanelCompleted = null;
	[HideInInspector]		public Text						m_pTextCompleted = null;
	[HideInInspector]		public RectTransform			m_pPanelComplete = null;
	[HideInInspector]		public Text						m_pTextComplete = null;
}

//-----------------------------------------------
public class ClassicChestsInfoPopup : MenuScreen
{
	public	RectTransform									m_pEditChestInfo = null;
	public	RectTransform									m_pChestInfoRef = null;
	public	PrefabInstance									m_pXBtnPrefabInstance = null;
	public	ScrollRect										m_pScrollRect = null;
	public	RectTransform									m_pContent = null;
	private List<ClassicChestInfo>							m_arrClassicChests = new List<ClassicChestInfo>();

	protected override void Awake()
	{
		base.Awake();

		GameObject pXBtn = m_pXBtnPrefabInstance.GetObject();
		Button pBtnX = null;
		foreach (Transform pChild in pXBtn.transform)
		{
			pBtnX = pChild.GetComponent<Button>();
			if(pBtnX != null)
				break;
		}

		pBtnX.onClick.AddListener(()=>{OnCloseButton();});
	}

	//-----------------------------------------------
	private void OnEnable()
	{
		InitInfos();
		RefreshUI();
	}

	//-----------------------------------------------
	private bool								m_bInitialized = false;
	private void InitInfos()
	{
		if(m_bInitialized)
			return;

		m_bInitialized = true;

		m_pEditChestInfo.gameObject.SetActive(false);

		float fOldSizeX = 0f;
		float fOldSizeY = 0f;
		m_pContent.sizeDelta = new Vector2(fOldSizeX, fOldSizeY);

		m_arrClassicChests.Clear();
		for (int i = GlobalDataManager.classicTiers.m_arrClassicTiersData.Count - 1; i >= 0; --i)
		{
			ClassicChestInfo pCI = new ClassicChestInfo();
			pCI.m_nTierID = i;
			pCI.m_pRectTransform = Instantiate(m_pChestInfoRef, m_pContent.transform);
			pCI.m_pRectTransform.gameObject.SetActive(true);

			foreach (RectTransform pChildRT in pCI.m_pRectTransform)
			{
				if(pChildRT.name == "Completed")
				{
					pCI.m_pPanelCompleted = pChildRT.GetComponent<RectTransform>();
					foreach (RectTransform pChildRT2 in pCI.m_pPanelCompleted)
					{
						if(pChildRT2.name == "Panel_Text")
						{
							foreach (RectTransform pChildRT3 in pChildRT2)
							{
								if(pChildRT3.name == "Text")
								{
									pCI.m_pTextCompleted = pChildRT3.GetComponent<Text>();
									break;
								}
							}
							break;
						}
					}
				}
				if(pChildRT.name == "Complete")
				{
					pCI.m_pPanelComplete = pChildRT.GetComponent<RectTransform>();
					foreach (RectTransform pChildRT2 in pCI.m_pPanelComplete)
					{
						if(pChildRT2.name == "Panel_Text")
						{
							foreach (RectTransform pChildRT3 in pChildRT2)
							{
								if(pChildRT3.name == "Text")
								{
									pCI.m_pTextComplete = pChildRT3.GetComponent<Text>();
									break;
								}
							}
							break;
						}
					}
				}
			}

			fOldSizeY += pCI.m_pRectTransform.rect.height;
			m_arrClassicChests.Add(pCI);
		}

		m_pContent.sizeDelta = new Vector2(fOldSizeX, fOldSizeY);

		float fOldY = 0;
		for (int i = 0; i < m_arrClassicChests.Count; ++i)
		{
			m_arrClassicChests[i].m_pRectTransform.localPosition = new Vector3(m_arrClassicChests[i].m_pRectTransform.localPosition.x, fOldY, m_arrClassicChests[i].m_pRectTransform.localPosition.z);
			fOldY += m_arrClassicChests[i].m_pRectTransform.rect.height;
		}
	}

	//-----------------------------------------------
	private void RefreshUI()
	{
		Canvas.ForceUpdateCanvases();
		m_pScrollRect.verticalNormalizedPosition = 1f;
		Canvas.ForceUpdateCanvases();

		for (int i = 0; i < m_arrClassicChests.Count; ++i)
		{
			bool bUnlocked = GlobalDataManager.classicTiers.m_arrClassicTiersData[m_arrClassicChests[i].m_nTierID].IsUnlocked();
			int nStageToComplete = GlobalDataManager.classicTiers.m_arrClassicTiersData[m_arrClassicChests[i].m_nTierID].m_nStageToComplete + 1;

			m_arrClassicChests[i].m_pPanelComplete.gameObject.SetActive(!bUnlocked);
			m_arrClassicChests[i].m_pPanelCompleted.gameObject.SetActive(bUnlocked);

			if(bUnlocked)
			{
				string sCompleted = GlobalDataManager.TXT.CLASSIC_CHEST_COMPLETED_INFO.str;
				sCompleted = sCompleted.Replace("$X$", nStageToComplete.ToString());
				m_arrClassicChests[i].m_pTextCompleted.text = sCompleted;
			}
			else
			{
				string sComplete = GlobalDataManager.TXT.CLASSIC_CHEST_COMPLETE_INFO.str;
				sComplete = sComplete.Replace("$X$", nStageToComplete.ToString());
				m_arrClassicChests[i].m_pTextComplete.text = sComplete;
			}
		}
	}


	//-----------------------------------------------
	public void OnCloseButton()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		MenuManager.Instance.OnBack(true);
	}
}
