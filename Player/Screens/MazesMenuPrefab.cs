// The mazes list prefab (MENU_SCREEN_MAZES, a debug screen): one button per maze of the GameMazesListData, and Back.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the maze list screen: a scroll panel with an empty content panel, the maze list data
/// loaded by name, a maze button prefab, and BACK wired to OnBackButton.
/// </summary>
public static class MazesMenuPrefab
{
    public static MenuScreen Build()
    {
        MazesMenu s = Ui.Screen<MazesMenu>(EMenuScreenType.MENU_SCREEN_MAZES);
        s.gameObject.AddComponent<Image>().sprite = Ui.Sprite("menu_bg");
        GameObject scroll = Ui.Panel(s.gameObject, "Scroll");
        s.m_Content = (RectTransform)Ui.Panel(scroll, "Content").transform;
        s.m_GameMazeListData = Data.Get<GameMazesListData>("GameMazesListData");
        s.m_ButtonPrefab = MazeButton();
        Widgets.Nav(s, Widgets.NavButton(ENavigationButton.BACK, s, "OnBackButton"));
        return s;
    }

    static Button MazeButton()
    {
        // An existing MazeButton prefab is reused. Otherwise one is built with a background, a
        // Button and a Name text, and its Button is returned either way.
        GameObject go = Ui.Find("MazeButton");
        if (go == null)
        {
            go = Ui.Prefab("MazeButton");
            go.AddComponent<Image>().sprite = Ui.Sprite("maze_btn_bg");
            go.AddComponent<Button>();
            Ui.Text(go, "Name");
        }
        return go.GetComponent<Button>();
    }
}
