/*
 * Results screen after losing a saga maze. Retry for world 0, game 0 restarts the level directly;
 * other levels go back through their intro screen. Back and dismiss return to the help screen when
 * play started there, and to the saga screen otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SagaMazeLoseResultsMenu : MenuScreen
{
    [SerializeField]
    public PrefabInstance m_pDefeatWidgetParent;

    protected override void Awake()
    {
        base.Awake();

        if (m_pDefeatWidgetParent != null)
        {
            m_pDefeatWidgetParent.GetObject(false);
        }
    }

    public void OnReplayButtonClicked()
    {
        Statistics.OnEventSagaResultsRetryTap(false);
        LogicsManager.Instance.DestroyLogicsObject();

        // Only world 0, game 0 skips the intro screen and restarts immediately, at original speed.
        if (Logics.s_pRoundStaticRMSData.nWorldID == 0 && Logics.s_pRoundStaticRMSData.nGameID == 0)
        {
            LogicsManager.Instance.SetLevelToPlay(Logics.s_pRoundStaticRMSData.eMenuScreenStartToPlay, EGameType.GAME_TYPE_SAGA, 0, 0, ESpeedDifficultyID.SPEED_ORIGINAL, 0);
            LogicsManager.Instance.StartLevel(true);
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);
        }
        else
        {
            MenuManager.Instance.GoToIntroScreen(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID, EMenuScreenType.MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS);
        }
    }

    public void OnBackButton() 
    {
        Statistics.OnEventSagaResultsNextTap(false);
        
        if(Logics.s_pRoundStaticRMSData.eMenuScreenStartToPlay == EMenuScreenType.MENU_SCREEN_HELP)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_HELP, false, true);
        }
        else
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA, false, true);
        } 
    }

    public override void OnDismiss()
    {
        OnBackButton();
    }
}
