// The wallet's widget prefabs: the inventory popups shown by the stamina/quarters/diamonds popup menus (one per
// EInventoryPopupType and wallet item), the wallet item indicator, the top bar with every wallet item, a close button
// nested one level down (the screens that look for the first child Button of their holder's instance).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class WalletWidgets
{
    // The top bar with the whole wallet: saga energy, tournament energy, quarters and diamonds.
    public static void TopBar(MenuScreen screen)
    {
        Widgets.TopBar(screen, EEntityInventory.STAMINA_SAGA, EEntityInventory.STAMINA_TOURNAMENT, EEntityInventory.QUARTERS, EEntityInventory.DIAMONDS);
    }

    // A wallet item's icon and amount (TopBarInventoryItem).
    public static GameObject InventoryItem() => Ui.Once("TopBarInventoryItem", go =>
    {
        TopBarInventoryItem item = go.AddComponent<TopBarInventoryItem>();
        item.m_pImgItem = Ui.Image(go, "Item");
        item.m_pTxtAmount = Ui.Text(go, "Amount");
    });

    // A close button one level down in its prefab: the scripts take the first child that has a Button.
    public static GameObject CloseChild() => Ui.Once("ButtonX_Nested", go =>
    {
        Ui.Button(go, "Close", null, null);
    });

    // One of a StaminaPopupMenu's four popups for a wallet item; its parts as the item and the popup type use them.
    // FULL is a floating text that closes the menu by itself; the others are panels with their X ("Close").
    public static GameObject InventoryPopup(EEntityInventory item, EInventoryPopupType type) => Ui.Once("InventoryPopup_" + item + "_" + type, go =>
    {
        bool stamina = item == EEntityInventory.STAMINA_SAGA || item == EEntityInventory.STAMINA_TOURNAMENT;
        InventoryPopup p;
        switch (type)
        {
            case EInventoryPopupType.OUT: p = go.AddComponent<OutInventoryPopup>(); break;
            case EInventoryPopupType.OUT_FREE: p = go.AddComponent<OutFreeInventoryPopup>(); break;
            case EInventoryPopupType.FULL: p = go.AddComponent<FullInventoryPopup>(); break;
            default: p = go.AddComponent<AvailableInventoryPopup>(); break;
        }
        Ui.Animator(go, "InventoryPopup");
        if (type == EInventoryPopupType.FULL)
        {
            go.AddComponent<PrefabInstance>().prefab = Widgets.FloatingText();
            return;
        }
        ((RectTransform)go.transform).sizeDelta = new Vector2(900f, 800f);
        go.AddComponent<Image>().sprite = Ui.Sprite("popup_bg");
        p.m_pTxtTitle = Ui.Text(go, "Title");
        p.m_pImgEntityInventory = Ui.Image(go, "Icon");
        if (type == EInventoryPopupType.OUT_FREE || (type == EInventoryPopupType.OUT && item == EEntityInventory.QUARTERS))
        {
            p.m_pTxtAdditionalInfo = Ui.Text(go, "Info");
        }
        if (stamina)
        {
            if (type != EInventoryPopupType.OUT_FREE)
            {
                p.m_pTxtAmountCap = Ui.Text(go, "AmountCap");
            }
            GameObject timer = Ui.Panel(go, "Timer");
            Ui.Text(timer, "Label", Ui.Label("TIME_TO_NEXT_STAMINA_UNIT"));
            p.m_pTxtRefillTimer = Ui.Text(timer, "Value");
        }
        else
        {
            p.m_pInventoryIndicatorPref = Ui.Holder(go, "Indicator", InventoryItem());
        }
        if (item == EEntityInventory.QUARTERS && p is OutInventoryPopup o)
        {
            o.m_pTxtAmountToReceive = Ui.Text(go, "AmountToReceive");
        }
        // what the code sells: a saga energy refill, a pack of quarters (diamonds); the first saga refill is free
        if (type == EInventoryPopupType.OUT_FREE && item == EEntityInventory.STAMINA_SAGA)
        {
            Ui.Button(go, "RefillFree", p, "OnRefillFreeButtonClicked", Ui.Label("FREE_REFILL"));
        }
        else if (type != EInventoryPopupType.OUT_FREE && (item == EEntityInventory.STAMINA_SAGA || item == EEntityInventory.QUARTERS))
        {
            GameObject price = Ui.Panel(go, "Price");
            Ui.Image(price, "Diamond", "icon_diamond");
            p.m_pTxtPrice = Ui.Text(price, "Value");
            p.m_pBtnRefill = Ui.Button(go, "Refill", p, "OnRefillButtonClicked", Ui.Label(item == EEntityInventory.QUARTERS ? "BUY" : "REFILL"));
        }
        p.m_pBtnXPref = Ui.Holder(go, "Close", Widgets.ButtonX());
    });
}
