/*
 * Maze select screen that creates one button per entry in m_GameMazeListData in Awake, labelled
 * with the maze name; clicking a button starts that maze and switches to the in-game screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MazesMenu : MenuScreen
{
    public Button m_ButtonPrefab;
    public GameMazesListData m_GameMazeListData;
    public RectTransform m_Content;
    [HideInInspector]
    public List<Button> m_arrButtons;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < m_GameMazeListData.m_arrGameMazeEntityList.Length; ++i)
        {
            Button button = Instantiate(m_ButtonPrefab, m_Content);
            button.GetComponentInChildren<Text>().text = "" + m_GameMazeListData.m_arrGameMazeEntityList[i].m_pGameMazeData.m_szName;
            // Each iteration captures its own copy, so each listener gets its own index; capturing
            // i would give every button the final loop value.
            int levelIndex = i;
            button.onClick.AddListener(delegate { OnLevelButtonClicked(levelIndex); });
        }
    }
    void Start()
    {
    }
    public void OnLevelButtonClicked(int levelIndex)
    {

        // The button's list index is passed as the level; the level is set before StartLevel, and
        // only then is the in-game screen requested.
        LogicsManager.Instance.SetLevelToPlay(MenuManager.Instance.GetCurrentScreenType(), EGameType.GAME_TYPE_MAZES, -1, levelIndex, ESpeedDifficultyID.SPEED_ORIGINAL);
        LogicsManager.Instance.StartLevel();
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);

    }
    public void OnBackButton()
    {
        MenuManager.Instance.OnBack(true);
    }
}
