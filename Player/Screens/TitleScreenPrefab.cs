// The title screen prefab (MENU_SCREEN_TITLE_SCREEN): logo, copyright with the version, "tap to continue" on a full-screen button.
using UnityEngine;
using UnityEngine.UI;

public static class TitleScreenPrefab
{
    public static MenuScreen Build()
    {
        TitleScreen s = Ui.Screen<TitleScreen>(EMenuScreenType.MENU_SCREEN_TITLE_SCREEN);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("title_bg");
        Ui.Listen(go.AddComponent<Button>().onClick, s, "OnNextButtonClick");
        Ui.Image(go, "Logo", "pacman_logo");
        s.m_txtTapToContinue = Ui.Text(go, "TapToContinue");
        s.m_txtPacmanCopyright = Ui.Text(go, "Copyright");
        return s;
    }
}
