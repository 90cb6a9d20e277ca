using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

#if UNITY_EDITOR
using UnityEditor;	
#endif

//-----------------------------------------------
[ExecuteInEditMode]
public class AbandonGamePopupMenu : MenuScreen
{
	public InfoPopup							m_pPrefInfoPopup = null;

	private InfoPopup							m_pInfoPopup = null;

	protected override void Awake()
	{
		base.Awake();

		if(m_pInfoPopup == null)
		{
			m_pInfoPopup = GetComponentInChildren<InfoPopup>(true);
			if(m_pInfoPopup == null)
				m_pInfoPopup = Instantiate(m_pPrefInfoPopup, transform);

			string sText = null;
			string sYes = null;
			string sNo = null;
			if(!Application.isPlaying)
			{
				sText = "ABANDON_GAME_text";
				sYes = "YES";
				sNo = "NO";
			}
			else
			{
				sText = GlobalDataManager.TXT.ABANDON_GAME.str;
				sYes = GlobalDataManager.TXT.ABANDON_GAME_YES.str;
				sNo = GlobalDataManager.TXT.ABANDON_GAME_NO.str;
			}

			m_pInfoPopup.Init(null, sText, OnYesButton, sYes, OnNoButton, sNo);
		}
	}

	//-----------------------------------------------
	public void OnNoButton()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		MenuManager.Instance.OnBack(true);
	}

	//-----------------------------------------------
	public void OnYesButton()
	{
		SpecificAudioManager.Instance.OnButtonPress();

		bool bAnyObjectivesCompleted = false;
		if(Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
		{
			SagaMazeRMSData pSagaMazeRMSData = SagaManager.GetSagaMazeRMS(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
			bAnyObjectivesCompleted = (pSagaMazeRMSData.m_arrGameObjectivesCompleted[0] != 0);
		}
		Statistics.OnEventGameEnded(EEndGameType.ABANDON, bAnyObjectivesCompleted, false);

		EMenuScreenType eNextScreen = EMenuScreenType.MENU_SCREEN_MAIN;
		if(Logics.s_pRoundStaticRMSData.eMenuScreenStartToPlay == EMenuScreenType.MENU_SCREEN_HELP)
			eNextScreen = EMenuScreenType.MENU_SCREEN_HELP;
		else if(Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
			eNextScreen = EMenuScreenType.MENU_SCREEN_SAGA;
		else if(Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_MAZES)
			eNextScreen = EMenuScreenType.MENU_SCREEN_MAZES;

		Logics.ResetGameplaySave(false);
		LogicsManager.Instance.DestroyLogicsObject();

		MenuManager.Instance.SetNextScreen(eNextScreen, false, true);
	}
}
