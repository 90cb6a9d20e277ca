// The chest and results widget prefabs: the opening chest (OpenChest), the rewards recap and its items, the score
// widget, the score chests bar of the results and pause screens, the help's score chests, a chest picture (ChestUI) and
// the classic chests received button. Each builder makes its prefab once per scene (registered under its name).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ChestWidgets
{
    // A chest opening over the screen, one gift at a time (animations FirstOpen/Open + Inventory/Hat, whose events
    // count the gift into the wallet and then wait for a tap); a wallet item rises above the chest (its amount counts
    // up), a hat with its fuel drops for magic dust.
    public static GameObject OpenChest() => Ui.Once("OpenChest", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        go.AddComponent<Image>().sprite = Ui.Sprite("chest_open_bg");
        Ui.Animator(go, "OpenChest");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        OpenChest c = go.AddComponent<OpenChest>();
        GameObject chest = Ui.Panel(go, "ChestImages");
        c.m_pImgChestBottom = Ui.Image(chest, "ChestBottom", "chest_bottom");
        c.m_pImgChestTopClosed = Ui.Image(chest, "ChestTopClosed", "chest_top_closed");
        c.m_pImgChestTopOpened = Ui.Image(chest, "ChestTopOpened", "chest_top_opened");
        // the gift's parts, shown by the animation of its kind (active here so that their widgets wake with the chest)
        GameObject inventory = Ui.Panel(go, "Inventory");
        parts.m_arrParts.Add(inventory);
        c.m_pObjParentInventory = Ui.Holder(inventory, "Wallet", WalletWidgets.InventoryItem());
        c.m_arrImgInv = new List<Image> { Ui.Image(inventory, "Gift") };
        c.m_pTxtInvAmount = Ui.Text(inventory, "GiftAmount");
        GameObject hat = Ui.Panel(go, "Hat");
        parts.m_arrParts.Add(hat);
        c.m_pObjParentHat = Ui.Holder(hat, "HatGift", SagaWidgets.HatIntroUI());   // the saga side's hat widget
        c.m_pImgDrop = Ui.Image(hat, "Drop");
        c.m_pTxtDropAmount = Ui.Text(hat, "DropAmount");
        c.m_pObjTxtTapToContinue = Ui.Text(go, "TapToContinue", Ui.Label("TAP_TO_CONTINUE"), false).gameObject;
    });

    // The list of every gift received, one item (icon and amount) per wallet item.
    public static GameObject RewardsRecap() => Ui.Once("RewardsRecap", go =>
    {
        RewardsRecap r = go.AddComponent<RewardsRecap>();
        r.m_pPrefParentRewardItem = (RectTransform)Ui.Once("RewardItemSlot", slot => { }).transform;
        r.m_pPrefRewardItem = RewardItemRecap();
    });

    public static RewardItemRecap RewardItemRecap() => Ui.Once("RewardItemRecap", go =>
    {
        RewardItemRecap i = go.AddComponent<RewardItemRecap>();
        i.m_pImgReward = Ui.Image(go, "Reward");
        i.m_pTxtAmount = Ui.Text(go, "Amount");
    }).GetComponent<RewardItemRecap>();

    // The level's score under its title: counted up on the results (animation ScoreCountAnim).
    public static GameObject ScoreResultsWidget() => ScoreWidget("ScoreResultsWidget", "ScoreResultsWidget");

    // The pause screens' version: its animation starts with Simple, which shows the score at once each time it shows.
    public static GameObject ScoreResultsWidgetPause() => ScoreWidget("ScoreResultsWidgetPause", "ScoreResultsWidgetPause");

    // The classic results' version: its animation starts with the count each time the results show.
    public static GameObject ScoreResultsWidgetCount() => ScoreWidget("ScoreResultsWidgetCount", "ScoreResultsWidgetCount");

    static GameObject ScoreWidget(string name, string controller) => Ui.Once(name, go =>
    {
        Ui.Animator(go, controller);
        ScoreResultsWidget w = go.AddComponent<ScoreResultsWidget>();
        Ui.Text(go, "Title", Ui.Label("SCORE_TITLE"));
        w.m_pTxtScore = Ui.Text(go, "Score");
    });

    // The three score chests with the score each needs: the results fill it up to the chest won (ScoreChest1..3 /
    // ScoreChestNone), a tap on it presses and opens that chest (_Press, _Release); the pause screens show the fill (_Pause).
    public static GameObject ScoreChestsBar() => Ui.Once("ScoreChestsBar", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, 300f);
        go.AddComponent<Image>().sprite = Ui.Sprite("score_chests_bar");
        Ui.Canvas(go);
        Ui.Animator(go, "ScoreChestsBar");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        ScoreChestsBar b = go.AddComponent<ScoreChestsBar>();
        b.m_arrScoreChestsInfo = new List<ScoreChestsBar.ScoreChestInfo>();
        for (int i = 1; i <= Globals.NO_CHESTS_SCORE; i++)
        {
            GameObject chest = Ui.Image(go, "Chest" + i, "score_chest_" + i).gameObject;
            b.m_arrScoreChestsInfo.Add(new ScoreChestsBar.ScoreChestInfo
            {
                m_pObjChest = chest,
                m_pTxtScore = Ui.Text(chest, "Score"),
                // shown by the animation of the chest won ("Tap1".."Tap3")
                m_pTxtTap = Ui.Text(chest, "Tap" + i, Ui.Label("TAP_TO_OPEN"), false)
            });
            parts.m_arrParts.Add(b.m_arrScoreChestsInfo[i - 1].m_pTxtTap.gameObject);
        }
    });

    // The help page's picture of the three score chests.
    public static GameObject ScoreChestWidget() => Ui.Once("ScoreChestWidget", go =>
    {
        Ui.Canvas(go);
        Ui.Animator(go, "ScoreChestWidget");
        ScoreChestWidget w = go.AddComponent<ScoreChestWidget>();
        w.m_arrScoreChestsProperties = new List<ScoreChestWidget.ScoreChestProperties>();
        for (int i = 1; i <= Globals.NO_CHESTS_SCORE; i++)
        {
            w.m_arrScoreChestsProperties.Add(new ScoreChestWidget.ScoreChestProperties
            {
                m_pParent = Ui.Holder(go, "Chest" + i, PanelScoreChest()),
                m_pSpriteChest = Ui.Sprite("score_chest_" + i),
                m_pSpriteChestOutline = Ui.Sprite("score_chest_outline_" + i)
            });
        }
    });

    static GameObject PanelScoreChest() => Ui.Once("PanelScoreChest", go =>
    {
        PanelScoreChest p = go.AddComponent<PanelScoreChest>();
        p.m_pImgChest = Ui.Image(go, "Chest");
        p.m_pImgChestOutline = Ui.Image(go, "Outline");
    });

    // A closed chest's picture (epic, classic tier, score chests).
    public static GameObject ChestUI() => Ui.Once("ChestUI", go =>
    {
        ChestUI c = go.AddComponent<ChestUI>();
        c.m_pImgBottom = Ui.Image(go, "Bottom", "chest_bottom");
        c.m_pImgTop = Ui.Image(go, "Top", "chest_top_closed");
    });

    // The classic tier chests received in this game ("xN"), gray when none; a press-and-release button on the results.
    public static GameObject ClassicChestsReceived() => Ui.Once("ClassicChestsReceived", go =>
    {
        Ui.Canvas(go);
        Ui.Animator(go, "ButtonRelease");
        go.AddComponent<ApplyMaterialOnAllChildren>();
        ClassicChestsReceived c = go.AddComponent<ClassicChestsReceived>();
        c.m_pOnClick = new Button.ButtonClickedEvent();
        c.m_pOnClickDisabled = new Button.ButtonClickedEvent();
        c.m_pImgClouds = Ui.Image(go, "Clouds", "classic_chest_clouds");
        GameObject chest = Ui.Panel(go, "Chest");
        c.m_pApplyMatChest = chest.AddComponent<ApplyMaterialOnAllChildren>();
        Ui.Image(chest, "ChestBottom", "chest_classic_bottom");
        Ui.Image(chest, "ChestTop", "chest_classic_top_closed");
        c.m_pTxtNoChestsReceived = Ui.Text(go, "Count");
    });
}
