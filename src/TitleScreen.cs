using UnityEngine;
using UnityEngine.UI;

public class TitleScreen : MenuScreen
{
	public Text m_txtPacmanCopyright = null ;
	public Text m_txtTapToContinue = null ;

	/// <summary>
	/// A half-second countdown run in Update; audio is initialized once, on the frame the countdown
	/// crosses zero.
	/// </summary>
	float m_fDisableTimer = 0.5f;

	protected override void Awake()
	{
		base.Awake() ;

		m_txtPacmanCopyright.text = GlobalDataManager.TXT.PACMAN_COPYRIGHT.str;
		// Replaces the "$VER$" token in the localized text with the app version.
		m_txtPacmanCopyright.text = m_txtPacmanCopyright.text.Replace("$VER$", AppInfo.AppVersion);

		m_txtTapToContinue.text = GlobalDataManager.TXT.TAP_SCREEN_TO_CONTINUE.str ;
	}

	void OnEnable()
	{
		RefreshUIEvent(EventData.EmptyEventData);
	}

	void RefreshUIEvent(EventData ev)
	{

	}

	protected override void Update()
	{
		base.Update();

		if(m_fDisableTimer>0f)
		{
			m_fDisableTimer-=Time.deltaTime;
			if(m_fDisableTimer<=0f)
			{
				SpecificAudioManager.Instance.OnInit();
			}
		}
	}

	public void OnNextButtonClick()
	{
		// Taps are ignored until the countdown has gone below zero.
		if(m_fDisableTimer<0f)
		{
			Statistics.OnEventSplashTapToPlay();

			// If a game is already running, it is restarted with false and the pause screen that
			// matches the stored game type opens.
			if(Logics.IsInGameplay())
			{
				LogicsManager.Instance.StartLevel(false);
				
				if(Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
				{
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE) ;
				}
				else
				{
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE) ;
				}
			}
			else
			{
				PlayerProgressManager.ResetEntityInventoryAmountUpdateAll();
				// First launch: starts saga level 0 of world 0 at original speed and marks the
				// tutorial as displayed, so later taps take the other routes.
				if(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.FIRST_LAUNCH_GO_TO_SAGA_LEVEL_1))
				{
					Statistics.SetProductType(Statistics.EProductType.LEVEL_START);
					Statistics.OnEventInventoryAll(true);
				
					SagaManager.Instance.SetSagaLastClickedLevelStateRMSData (0, 0);
					LogicsManager.Instance.SetLevelToPlay(EMenuScreenType.MENU_SCREEN_SAGA, EGameType.GAME_TYPE_SAGA, 0, 0, ESpeedDifficultyID.SPEED_ORIGINAL, 0);
					LogicsManager.Instance.StartLevel(true);
					
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false);
					PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.FIRST_LAUNCH_GO_TO_SAGA_LEVEL_1);
				}
				else if(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_MAP_HOME_BUTTON_HINT))
				{
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA, false);
				}
				else
				{
					MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_MAIN, false) ;
				}
			}
		}
	}

	public override void OnDismiss()
	{
		Application.Quit() ;
	}
}
