// The saga map prefab (MENU_SCREEN_SAGA): a scroll view holding one World_UI per world of the data (its level buttons,
// the roads between them, the epic chest and the gate to the world), the gray tutorial panel, the hints, the hidden
// "unlock all" debug toggle and the navigation bar's home (BACK) button; and the map element prefabs (SagaMapLevel,
// SagaMapRoad, SagaMapGate, SagaMapEpicChest), whose animation states show their locked / open / completed parts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SagaMenuPrefab
{
    const float WorldWidth = 1080f;

    public static MenuScreen Build()
    {
        SagaMenu s = Ui.Screen<SagaMenu>(EMenuScreenType.MENU_SCREEN_SAGA);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("saga_bg");

        // the map: the worlds are instantiated into the content at run time, between the top and bottom pictures
        GameObject view = Ui.FullScreen(go, "ScrollView");
        s.m_pScrollRect = view.AddComponent<ScrollRect>();
        GameObject viewport = Ui.FullScreen(view, "Viewport");
        s.m_pScrollRect.viewport = (RectTransform)viewport.transform;
        s.m_Content = (RectTransform)Ui.Panel(viewport, "Content").transform;
        // the worlds' layout as edited (hidden at run time), with the map's top and bottom pictures
        GameObject edit = Ui.Panel(go, "EditWorlds");
        s.m_EditWorlds = (RectTransform)edit.transform;
        s.m_ImageWorldsTOP = WorldsPicture(edit, "ImageWorldsTop");
        s.m_ImageWorldsBOTTOM = WorldsPicture(edit, "ImageWorldsBottom");
        WorldEntity[] worlds = Data.Get<WorldListData>("WorldListData").m_arrWorldEntityList;
        s.m_arrWorld_UI = new List<World_UI>();
        for (int w = 0, first = 1; w < worlds.Length; first += worlds[w].m_arrLevels.m_arrSagaMazeEntityList.Length, w++)
        {
            s.m_arrWorld_UI.Add(World(w, first, worlds[w].m_arrLevels.m_arrSagaMazeEntityList.Length));
        }

        // debug: show every level unlocked (SagaMenu.Start hides it)
        GameObject toggle = Ui.Panel(go, "UnlockAll");
        toggle.AddComponent<Image>().sprite = Ui.Sprite("toggle_bg");
        s.m_pToggle = toggle.AddComponent<Toggle>();
        s.m_pToggle.isOn = false;
        Ui.Text(toggle, "Label", "Unlock all");

        Widgets.Nav(s, Widgets.NavButton(ENavigationButton.BACK, s, "OnBackButton"));

        // the tutorials: a gray panel over the map (a tap on it closes the epic chest hint), the highlighted element
        // drawn on top of it with its hint
        s.m_pPanelGray = Ui.FullScreen(go, "PanelGray", false);
        s.m_pPanelGray.AddComponent<Image>().sprite = Ui.Sprite("panel_gray");
        s.m_pPanelGrayButton = s.m_pPanelGray.AddComponent<Button>();
        Ui.Listen(s.m_pPanelGrayButton.onClick, s, "OnPanelGrayButtonClick");
        s.m_pPrefHint = Widgets.HintHolder(go);
        s.m_arrHintWidgetsProperties = new List<HintWidgetProperties>
        {
            Widgets.Hint(ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT, null),
            Widgets.Hint(ETutorialType.SAGA_MAP_HOME_BUTTON_HINT, null),
            Widgets.Hint(ETutorialType.SAGA_MAP_CHEST_UNLOCKED, null),
        };
        return s;
    }

    static RectTransform WorldsPicture(GameObject parent, string name)
    {
        Image img = Ui.Image(parent, name, name.ToLowerInvariant(), false);
        ((RectTransform)img.transform).sizeDelta = new Vector2(WorldWidth, 400f);
        return (RectTransform)img.transform;
    }

    // A world's map page: its picture with a spot per level of the world (each a road from the previous level, the level
    // button and a tutorial highlight, on a Canvas for drawing on top), the epic chest, and the gate to the world (after
    // world 0). The whole map fits the screen.
    static World_UI World(int w, int firstLevel, int levels)
    {
        GameObject go = Ui.Prefab("World_UI_" + w);
        World_UI world = go.AddComponent<World_UI>();
        Image picture = Ui.Image(go, "Image", "saga_world_" + w, false);
        ((RectTransform)picture.transform).sizeDelta = new Vector2(WorldWidth, 150f + 250f * levels);
        world.m_Image = (RectTransform)picture.transform;
        world.m_pUnLockedTextsToColor = Color.white;
        world.m_pColorForFirstLevel = w == 0 ? new Color(1f, 0.8f, 0.2f, 1f) : new Color(0.9f, 0.4f, 0.7f, 1f);
        world.m_pColorForLastLevel = w == 0 ? new Color(1f, 0.4f, 0.1f, 1f) : new Color(0.6f, 0.2f, 0.8f, 1f);
        if (w > 0)
        {
            world.m_pGatePrefab = Ui.Holder(picture.gameObject, "Gate", SagaMapGate());
            world.m_pGatePrefab.transform.localPosition = new Vector3(540f, 20f, 0f);
        }
        world.m_arrLevels = new List<GameObject>();
        for (int i = 0; i < levels; i++)
        {
            GameObject level = Ui.Panel(picture.gameObject, "Level" + (firstLevel + i));
            level.transform.localPosition = new Vector3(i % 2 == 0 ? 300f : 750f, 150f + 250f * i, 0f);
            Ui.Canvas(level);
            Ui.Image(level, "TutorialHighlight", "level_highlight", false);
            if (w > 0 || i > 0)
            {
                Ui.Holder(level, "Road", SagaMapRoad());
            }
            Ui.Holder(level, "Button", SagaMapLevel());
            world.m_arrLevels.Add(level);
        }
        PrefabInstance chest = Ui.Holder(picture.gameObject, "EpicChest", SagaMapEpicChest(w));
        chest.transform.localPosition = new Vector3(900f, 250f * levels, 0f);
        Ui.Canvas(chest.gameObject);
        world.m_pEpicChestPrefab = chest;
        return world;
    }

    // ---- the map elements: each state of their animation shows some parts (AnimatedParts) ----

    static GameObject Once(string name, System.Action<GameObject> build)
    {
        GameObject go = Ui.Find(name);
        if (go == null)
        {
            go = Ui.Prefab(name);
            build(go);
        }
        return go;
    }

    static GameObject Part(GameObject parent, AnimatedParts parts, string name, string caption)
    {
        GameObject go = Ui.Image(parent, name, name.ToLowerInvariant(), false).gameObject;
        if (caption != null)
        {
            Ui.Text(go, "Caption", caption);
        }
        parts.m_arrParts.Add(go);
        return go;
    }

    // A level button: its number (or the icon of the level's variation), locked or open; the current level's marker and
    // goal item; a completed level's goal item, won or not.
    static GameObject SagaMapLevel() => Once("SagaMapLevel", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(220f, 220f);
        Ui.Animator(go, "SagaMapLevel");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        SagaMapLevel l = go.AddComponent<SagaMapLevel>();
        l.m_pButton = Ui.Button(go, "Level", null, null);
        l.m_arrLevelNoTexts = new List<Text>();
        l.m_arrLockedTextsToColor = new List<Text>();
        l.m_arrUnLockedTextsToColor = new List<Text>();
        l.m_arrVariationImages = new List<Image>();
        foreach (string face in new[] { "Locked", "Unlocked" })
        {
            GameObject part = Part(l.m_pButton.gameObject, parts, face, face == "Locked" ? "[locked]" : null);
            Text no = Ui.Text(part, "No");
            l.m_arrLevelNoTexts.Add(no);
            (face == "Locked" ? l.m_arrLockedTextsToColor : l.m_arrUnLockedTextsToColor).Add(no);
            Image variation = Ui.Image(part, "Variation", null, false);
            Ui.Text(variation.gameObject, "Caption", "[variation]");
            l.m_arrVariationImages.Add(variation);
        }
        GameObject current = Part(l.m_pButton.gameObject, parts, "Current", "[current]");
        l.m_pCurrentVariationImages = Ui.Image(current, "Variation");
        l.m_pCurrentVariationDefaultSprite = Ui.Sprite("level_current_default");
        l.m_pCurrentGoalTodo = Part(current, parts, "CurrentGoalTodo", "[goal]").GetComponent<Image>();
        l.m_pCurrentGoalDone = Part(current, parts, "CurrentGoalDone", "[goal done]").GetComponent<Image>();
        GameObject completed = Part(l.m_pButton.gameObject, parts, "Completed", "[completed]");
        l.m_pCompletedGoalTodo = Part(completed, parts, "CompletedGoalTodo", "[goal]").GetComponent<Image>();
        l.m_pCompletedGoalDone = Part(completed, parts, "CompletedGoalDone", "[goal done]").GetComponent<Image>();
    });

    // The dotted road to a level: gray while the level is locked, in the level's color once open.
    static GameObject SagaMapRoad() => Once("SagaMapRoad", go =>
    {
        Ui.Animator(go, "SagaMapRoad");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        SagaMapRoad r = go.AddComponent<SagaMapRoad>();
        Part(go, parts, "RoadLocked", null);
        r.m_arrImagesToColor = new List<Image> { Part(go, parts, "RoadOpen", "[road]").GetComponent<Image>() };
    });

    // The gate to a world: closed with the previous worlds' items collected ("1/3", a fill bar and the item), or open.
    // (The button is a child: SagaMapGate restarts the button's own Animator.)
    static GameObject SagaMapGate() => Once("SagaMapGate", go =>
    {
        Ui.Animator(go, "SagaMapGate");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        SagaMapGate g = go.AddComponent<SagaMapGate>();
        g.pButton = Ui.Button(go, "Gate", null, null);
        ((RectTransform)g.pButton.transform).sizeDelta = new Vector2(600f, 200f);
        GameObject closed = Part(g.pButton.gameObject, parts, "GateClosed", "[gate closed]");
        Progress(closed, out g.pGoalImage, out g.pTxtCondition, out g.m_pParentFillRectTransform, out g.m_pFillRectTransform);
        Part(g.pButton.gameObject, parts, "GateOpen", "[gate open]");
    });

    // A world's epic chest: locked with the world's items collected ("1/3", a fill bar), ready to open, or opened. Each
    // world has its own (its art), whose button goes by the world's number.
    static GameObject SagaMapEpicChest(int w) => Once("SagaMapEpicChest" + (w + 1), go =>
    {
        Ui.Animator(go, "SagaMapEpicChest");
        AnimatedParts parts = go.AddComponent<AnimatedParts>();
        SagaMapEpicChest c = go.AddComponent<SagaMapEpicChest>();
        c.pButton = Ui.Button(go, "EpicChest" + (w + 1), null, null);
        ((RectTransform)c.pButton.transform).sizeDelta = new Vector2(200f, 200f);
        GameObject locked = Part(c.pButton.gameObject, parts, "ChestLocked", "[epic chest]");
        Progress(locked, out c.pGoalImage, out c.pTxtCondition, out c.m_pParentFillRectTransform, out c.m_pFillRectTransform);
        Part(c.pButton.gameObject, parts, "ChestReady", "[epic chest ready]");
        Part(c.pButton.gameObject, parts, "ChestOpened", "[epic chest opened]");
    });

    static void Progress(GameObject parent, out Image item, out Text condition, out RectTransform bar, out RectTransform fill)
    {
        item = Ui.Image(parent, "Item");
        condition = Ui.Text(parent, "Condition");
        bar = (RectTransform)Ui.Image(parent, "Bar", "progress_bar").transform;
        bar.sizeDelta = new Vector2(300f, 30f);
        fill = (RectTransform)Ui.Image(bar.gameObject, "Fill", "progress_fill").transform;
        fill.sizeDelta = new Vector2(0f, 30f);
    }
}
