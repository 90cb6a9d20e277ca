// The quit confirmation popup prefab (MENU_POPUP_QUIT_CONFIRM): an InfoPopup asking to quit, YES / NO.
using UnityEngine;

public static class QuitConfirmPopupMenuPrefab
{
    public static MenuScreen Build()
    {
        QuitConfirmPopupMenu s = Ui.Screen<QuitConfirmPopupMenu>(EMenuScreenType.MENU_POPUP_QUIT_CONFIRM, true);
        Widgets.Shade(s);
        s.m_pPrefInfoPopup = Widgets.InfoPopup();
        return s;
    }
}
