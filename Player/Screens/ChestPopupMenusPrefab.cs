// The popup prefabs after a game over and for chests: the continue offer (MENU_POPUP_CONTINUE: the wallet's diamonds in the
// top bar, what a continue gives, its price or FREE, the X), the error popup (MENU_POPUP_ERROR: OK) and the free chest
// (MENU_POPUP_FREE_CHEST: the chest opening).
using UnityEngine;
using UnityEngine.UI;

public static class ChestPopupMenusPrefab
{
    public static MenuScreen BuildContinue()
    {
        ContinuePopupMenu s = Ui.Screen<ContinuePopupMenu>(EMenuScreenType.MENU_POPUP_CONTINUE, true);
        Widgets.Shade(s);
        // the whole wallet's top bar, of which the popup shows the diamonds only; a paid continue plays its transaction
        WalletWidgets.TopBar(s);
        GameObject popup = Panel(s, "Popup", "CONTINUE_TITLE_POPUP");
        s.m_pTxtDesc = Ui.Text(popup, "Description");
        s.m_pInventoryBtnPref = Ui.Holder(popup, "Wallet", WalletWidgets.InventoryItem());
        Button buy = Ui.Button(popup, "Continue", s, "OnBuyContinueButton");
        s.m_pTxtBtn = Ui.Text(buy.gameObject, "Label");
        GameObject price = Ui.Panel(buy.gameObject, "Price");
        s.m_pImgDiamonds = Ui.Image(price, "Diamond", "icon_diamond");
        s.m_pTxtPrice = Ui.Text(price, "Amount");
        s.m_pBtnXPref = Ui.Holder(popup, "Close", Widgets.ButtonX());
        return s;
    }

    public static MenuScreen BuildError()
    {
        ErrorPopupMenu s = Ui.Screen<ErrorPopupMenu>(EMenuScreenType.MENU_POPUP_ERROR, true);
        Widgets.Shade(s);
        GameObject popup = Panel(s, "Popup", null);
        Ui.Image(popup, "ErrorIcon", "icon_error");
        Ui.Button(popup, "OK", s, "OnCloseButton", Ui.Label("OK"));
        return s;
    }

    public static MenuScreen BuildFreeChest()
    {
        FreeChestPopupMenu s = Ui.Screen<FreeChestPopupMenu>(EMenuScreenType.MENU_POPUP_FREE_CHEST, true);
        Widgets.Shade(s);
        Ui.Text(s.gameObject, "Title", Ui.Label("FREE_CHEST_TITLE"));
        s.m_pObjParentOpenChest = Ui.Holder(s.gameObject, "Chest", ChestWidgets.OpenChest());
        return s;
    }

    static GameObject Panel(MenuScreen s, string name, string titleKey)
    {
        GameObject popup = Ui.Panel(s.gameObject, name);
        ((RectTransform)popup.transform).sizeDelta = new Vector2(900f, 1000f);
        popup.AddComponent<Image>().sprite = Ui.Sprite("popup_bg");
        if (titleKey != null)
        {
            Ui.Text(popup, "Title", Ui.Label(titleKey));
        }
        return popup;
    }
}
