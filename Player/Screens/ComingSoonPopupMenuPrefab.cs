// The "coming soon" popup prefab (MENU_POPUP_COMING_SOON): a floating text that closes itself.
using UnityEngine;

public static class ComingSoonPopupMenuPrefab
{
    public static MenuScreen Build()
    {
        ComingSoonPopupMenu s = Ui.Screen<ComingSoonPopupMenu>(EMenuScreenType.MENU_POPUP_COMING_SOON, true);
        s.m_pParentFloatingText = Ui.Holder(s.gameObject, "FloatingText", Widgets.FloatingText());
        return s;
    }
}
