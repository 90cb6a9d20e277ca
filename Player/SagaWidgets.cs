// The saga side's shared widget prefabs: the hat button (HatIntroUI), the level goal (InfoGoalUI), the hat popups
// (HatPopup, HatChargePopup) with their badge (InfoBadge), and the help page's hat button (ButtonHelpHat).
// Each builder makes its prefab once per scene (registered under its name) and returns it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SagaWidgets
{
    // A part of a widget that its animation clips show or hide (a placeholder icon with its caption).
    static GameObject Part(GameObject parent, AnimatedParts parts, string name, string caption, bool active = false)
    {
        GameObject go = Ui.Image(parent, name, name.ToLowerInvariant(), active).gameObject;
        if (caption != null)
        {
            Ui.Text(go, "Caption", caption);
        }
        parts.m_arrParts.Add(go);
        return go;
    }

    // A hat: its picture, name and charges ("x3"), the fuel drop with its fill and "7/10" (shown on demand), a lock and a
    // "selected" highlight shown by the state's animation. Tapped (pointer down) by the player; Init(hat) sets it up.
    public static GameObject HatIntroUI() => Ui.Once("HatIntroUI", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(200f, 260f);
        Ui.Canvas(go);
        go.AddComponent<Image>().sprite = Ui.Sprite("hat_btn_bg");
        Ui.Animator(go, "HatIntroUI");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        HatIntroUI h = go.AddComponent<HatIntroUI>();
        h.m_pImgHat = Ui.Image(go, "Hat");
        h.m_pTxtHatName = Ui.Text(go, "Name");
        GameObject charges = Part(go, parts, "Charges", null, true);
        h.m_pTxtNoCharges = Ui.Text(charges, "Amount");
        h.m_pImgFuelDrop = Ui.Image(charges, "FuelDrop");
        h.m_pFuelFill = Ui.Image(charges, "FuelFill");
        h.m_pTxtFuelFill = Ui.Text(Ui.Panel(charges, "FuelInfo", false), "Fuel");
        Part(go, parts, "Lock", "[locked]");
        Part(go, parts, "Selected", "[selected]");
    });

    // The level's goal: the goal icon and text ("Score 450 points"), the progress ("0 / 450") and the world item it wins;
    // its animation (neutral, completed, failed) ends with OnAnimEnded, which the win results wait for. The win results' prefab
    // holds it inactive (active false): the screen turns it on when its animation reaches the goal.
    public static GameObject InfoGoalUI(bool active = true) => Ui.Once(active ? "InfoGoalUI" : "InfoGoalUI (inactive)", go =>
    {
        go.SetActive(active);
        ((RectTransform)go.transform).sizeDelta = new Vector2(900f, 300f);
        Ui.Canvas(go);
        go.AddComponent<Image>().sprite = Ui.Sprite("info_goal_bg");
        Ui.Animator(go, "InfoGoal");
        InfoGoalUI g = go.AddComponent<InfoGoalUI>();
        g.m_pImgGoal = Ui.Image(go, "Goal");
        g.m_pTxtGoal = Ui.Text(go, "GoalText");
        g.m_pTxtGoalPercent = Ui.Text(go, "GoalProgress");
        g.m_pImgWorldGoalItem_Gray = Ui.Image(go, "ItemGray");
        g.m_pImgWorldGoalItem_Colored = Ui.Image(go, "ItemColored");
    });

    // The "x3 FREE CHARGES" badge of the hat-unlocked popup.
    public static GameObject InfoBadge() => Ui.Once("InfoBadge", go =>
    {
        go.AddComponent<Image>().sprite = Ui.Sprite("info_badge");
        InfoBadge b = go.AddComponent<InfoBadge>();
        b.m_pBadgeTxt = Ui.Text(go, "Badge");
        b.m_pRibbonTxt = Ui.Text(Ui.Image(go, "Ribbon", "info_badge_ribbon").gameObject, "Text");
    });

    // The hat popup (info, or "hat unlocked!" with its badge): title, the hat, its description and ability. OK plays the
    // popup's out animation, whose event hands the action to the popup screen (OnOut); the X dismisses it (OnDismiss).
    public static GameObject HatPopup() => Ui.Once("HatPopup", go =>
    {
        HatPopup p = PopupParts<HatPopup>(go, out GameObject content);
        p.m_pTxtDesciption = Ui.Text(content, "Description");
        p.m_pPanelAbilityTrigger = Ui.Panel(content, "AbilityTrigger");
        p.m_pAbilityTriggerHighlight = Ui.Image(p.m_pPanelAbilityTrigger, "Highlight");
        p.m_pTxtAbilityTriggerDesc = Ui.Text(p.m_pPanelAbilityTrigger, "Trigger");
        p.m_pPanelAbilityInfo = Ui.Panel(content, "AbilityInfo");
        p.m_pAbilityTitleHighlight = Ui.Image(p.m_pPanelAbilityInfo, "Highlight");
        p.m_pTxtAbilityTitle = Ui.Text(p.m_pPanelAbilityInfo, "Title");
        p.m_pTxtAbilityDesc = Ui.Text(p.m_pPanelAbilityInfo, "Description");
        Ui.Button(content, "OK", p, "OnButtonClicked", Ui.Label("OK"));
    });

    // The out-of-magic-dust popup: the hat with its fuel, "find fuel..." (or the free-recharge hint), and the recharge
    // button with its price (hidden when free). The button plays the out animation, then the popup screen recharges.
    public static GameObject HatChargePopup() => Ui.Once("HatChargePopup", go =>
    {
        HatChargePopup p = PopupParts<HatChargePopup>(go, out GameObject content);
        p.m_pImgHatFuel = Ui.Image(content, "Fuel");
        p.m_pTxtFuelDesc = Ui.Text(content, "FuelDescription");
        Button b = Ui.Button(content, "Recharge", p, "OnButtonClicked");
        b.gameObject.SetActive(false);
        p.m_pTxtButton = Ui.Text(b.gameObject, "Label");
        GameObject price = Ui.Panel(b.gameObject, "Price", false);
        p.m_pTxtButtonPrice = Ui.Text(price, "Amount");
        p.m_pImgButtonCurrency = Ui.Image(price, "Currency");
    });

    // The popup's Animator (in, out: its events) and its content, which the out animation hides.
    static T PopupParts<T>(GameObject go, out GameObject content) where T : HatPopup
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(900f, 1100f);
        Ui.Animator(go, "HatPopup");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        T p = go.AddComponent<T>();
        content = Ui.Image(go, "Content", "popup_bg").gameObject;
        parts.m_arrParts.Add(content);
        p.m_pImgPanelBorder = Ui.Image(content, "Border", "popup_border");
        p.m_pImgPanelTitle = Ui.Image(content, "TitleBg", "popup_title");
        p.m_pImgPanelTitleRibbonLeft = Ui.Image(p.m_pImgPanelTitle.gameObject, "RibbonLeft", "popup_ribbon_left");
        p.m_pImgPanelTitleRibbonRight = Ui.Image(p.m_pImgPanelTitle.gameObject, "RibbonRight", "popup_ribbon_right");
        p.m_pTxtTitle = Ui.Text(p.m_pImgPanelTitle.gameObject, "Title");
        p.m_pHatAnimation = Ui.Holder(content, "Hat", HatIntroUI(), false);
        p.m_pDefaultHatAnimPrefab = Ui.Holder(content, "NoHat", HatIntroUI(), false);
        p.m_pBadgePref = Ui.Holder(content, "Badge", InfoBadge(), false);
        p.m_pBtnXPref = Ui.Holder(content, "Close", Widgets.ButtonX());
        return p;
    }

    // The help page's hat button: picture and name; a tap shows the hat's info popup.
    public static GameObject ButtonHelpHat() => Ui.Once("ButtonHelpHat", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(200f, 260f);
        go.AddComponent<Image>().sprite = Ui.Sprite("help_hat_btn_bg");
        Button btn = go.AddComponent<Button>();
        ButtonHelpHat h = go.AddComponent<ButtonHelpHat>();
        Ui.Listen(btn.onClick, h, "OnClick");
        h.m_pImgHat = Ui.Image(go, "Hat");
        h.m_pTxtHatName = Ui.Text(go, "Name");
    });

    // The hats in their order of unlocking (HAT_NONE: no hat), with the colors of their popups.
    public static readonly EHatType[] Hats = { EHatType.HAT_NONE, EHatType.HAT_PIRATE, EHatType.HAT_ZEUS, EHatType.HAT_MAGICIAN, EHatType.HAT_ALIEN };

    public static HatInfoPopupUIProperties HatColors(EHatType hat)
    {
        Color c = hat == EHatType.HAT_PIRATE ? new Color(0.85f, 0.2f, 0.2f, 1f) : hat == EHatType.HAT_ZEUS ? new Color(1f, 0.85f, 0.2f, 1f)
            : hat == EHatType.HAT_MAGICIAN ? new Color(0.6f, 0.3f, 0.9f, 1f) : hat == EHatType.HAT_ALIEN ? new Color(0.3f, 0.9f, 0.4f, 1f)
            : new Color(0.34f, 0.44f, 0.53f, 1f);
        return new HatInfoPopupUIProperties { m_eHatType = hat, m_pBorderColor = c, m_pTitleRibbonColor = c, m_pTextHighlightColor = c, m_pTextTitleColor = c };
    }
}
