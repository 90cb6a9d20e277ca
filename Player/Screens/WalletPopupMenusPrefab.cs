// The wallet popup prefabs: MENU_POPUP_STAMINA, MENU_POPUP_STAMINA_TOURNAMENTS, MENU_POPUP_QUARTERS, MENU_POPUP_DIAMONDS (a
// StaminaPopupMenu with its four inventory popups), MENU_POPUP_OUT_OF_DIAMONDS (the reason as a floating text, or the refill
// panel with its buy-diamonds button) and MENU_OFFLINE (a floating text).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class WalletPopupMenusPrefab
{
    public static MenuScreen BuildStamina() => Inventory<StaminaSagaPopupMenu>(EMenuScreenType.MENU_POPUP_STAMINA, EEntityInventory.STAMINA_SAGA);

    public static MenuScreen BuildTournament() => Inventory<StaminaTournamentPopupMenu>(EMenuScreenType.MENU_POPUP_STAMINA_TOURNAMENTS, EEntityInventory.STAMINA_TOURNAMENT);

    public static MenuScreen BuildQuarters() => Inventory<QuartersPopupMenu>(EMenuScreenType.MENU_POPUP_QUARTERS, EEntityInventory.QUARTERS);

    public static MenuScreen BuildDiamonds() => Inventory<StaminaPopupMenu>(EMenuScreenType.MENU_POPUP_DIAMONDS, EEntityInventory.DIAMONDS, "DiamondsPopupMenu");

    // These menus have no screen Animator: each inventory popup animates in and out itself, and its "Out" event closes the
    // menu (StaminaPopupMenu.OnPopupOut); a screen FadeIn would leave the shown popup as the "previous" one, and the close
    // would then look for the popup of type NONE.
    static MenuScreen Inventory<T>(EMenuScreenType type, EEntityInventory item, string name = null) where T : StaminaPopupMenu
    {
        GameObject go = Ui.Prefab(name ?? typeof(T).Name, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        T s = go.AddComponent<T>();
        s.m_eType = type;
        s.m_bIsPopup = true;
        s.m_arrNavigationBtnsProperties = new List<NavigationButtonProperties>();
        s.m_arrHintWidgetsProperties = new List<HintWidgetProperties>();
        s.m_eEntityInventoryType = item;
        s.m_pPanelGray = Ui.FullScreen(s.gameObject, "PanelGray", false);
        s.m_pPanelGray.AddComponent<Image>().sprite = Ui.Sprite("panel_gray");
        s.m_arrPrefParents = new List<PrefabInstance>
        {
            Ui.Holder(s.gameObject, "Out", WalletWidgets.InventoryPopup(item, EInventoryPopupType.OUT)),
            Ui.Holder(s.gameObject, "OutFree", WalletWidgets.InventoryPopup(item, EInventoryPopupType.OUT_FREE)),
            Ui.Holder(s.gameObject, "Full", WalletWidgets.InventoryPopup(item, EInventoryPopupType.FULL)),
            Ui.Holder(s.gameObject, "Available", WalletWidgets.InventoryPopup(item, EInventoryPopupType.AVAILABLE)),
        };
        return s;
    }

    public static MenuScreen BuildOutOfDiamonds()
    {
        OutOfDiamondsPopupMenu s = Ui.Screen<OutOfDiamondsPopupMenu>(EMenuScreenType.MENU_POPUP_OUT_OF_DIAMONDS, true);
        s.m_pPrefParentFloatingText = Ui.Holder(s.gameObject, "FloatingText", Widgets.FloatingText(), false);
        s.m_pPanelRefill = Ui.Panel(s.gameObject, "PanelRefill", false);
        s.m_pPanelRefill.AddComponent<Image>().sprite = Ui.Sprite("popup_bg");
        Ui.Text(s.m_pPanelRefill, "Title", Ui.Label("OUT_OF_DIAMONDS_TITLE"));
        Ui.Image(s.m_pPanelRefill, "Diamonds", "icon_diamond");
        Ui.Button(s.m_pPanelRefill, "BuyDiamonds", s, "OnBuyDiamondsButton", Ui.Label("BUY"));
        Ui.Button(s.m_pPanelRefill, "Close", s, "OnCloseButton");
        return s;
    }

    public static MenuScreen BuildOffline()
    {
        OfflineMenu s = Ui.Screen<OfflineMenu>(EMenuScreenType.MENU_OFFLINE, true);
        s.m_pParentFloatingText = Ui.Holder(s.gameObject, "FloatingText", Widgets.FloatingText());
        return s;
    }
}
