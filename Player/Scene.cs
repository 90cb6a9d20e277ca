// The game's scene file: its root objects with their scripts and inspector values, in the order Unity wakes them,
// and the Canvas with the menu manager and every screen prefab.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build is the one public entry; ScreenPrefabs, Blocker and PlaceholderClips are helpers it calls
/// while laying out the scene.
/// </summary>
public static class Scene
{
    // The screen prefabs of MenuManager.m_arrScreenPrefabs: one line per screen (Player/Screens/<Screen>Prefab.cs).
    static List<MenuScreen> ScreenPrefabs()
    {
        // Each entry is built on the spot, and the list keeps this order in
        // MenuManager.m_arrScreenPrefabs; several prefab classes give more than one screen, such
        // as the six wallet popups.
        return new List<MenuScreen>
        {
            TitleScreenPrefab.Build(),
            MainMenuPrefab.Build(),
            QuitConfirmPopupMenuPrefab.Build(),
            ComingSoonPopupMenuPrefab.Build(),
            SurveyPopupMenuPrefab.Build(),
            MazesMenuPrefab.Build(),
            TutorialGameplayPopupMenusPrefab.BuildGameplay(),
            TutorialGameplayPopupMenusPrefab.BuildVariation(),
            GameScreenMenuPrefab.Build(),
            WalletPopupMenusPrefab.BuildStamina(),
            WalletPopupMenusPrefab.BuildTournament(),
            WalletPopupMenusPrefab.BuildQuarters(),
            WalletPopupMenusPrefab.BuildDiamonds(),
            WalletPopupMenusPrefab.BuildOutOfDiamonds(),
            WalletPopupMenusPrefab.BuildOffline(),
            ClassicIntroMenuPrefab.Build(),
            ClassicIntroMenuPrefab.BuildChestsInfo(),
            HelpMenuPrefab.Build(),
            HelpMenuPrefab.BuildVariation(),
            PauseMenusPrefab.BuildSaga(),
            PauseMenusPrefab.BuildClassic(),
            PauseMenusPrefab.BuildAbandon(),
            ResultsMenusPrefab.BuildSagaWin(),
            ResultsMenusPrefab.BuildSagaLose(),
            ResultsMenusPrefab.BuildClassic(),
            ChestPopupMenusPrefab.BuildContinue(),
            ChestPopupMenusPrefab.BuildError(),
            ChestPopupMenusPrefab.BuildFreeChest(),
            SagaMenuPrefab.Build(),
            SagaMazeIntroMenuPrefab.Build(),
            SagaPopupMenusPrefab.BuildHatIntro(),
            SagaPopupMenusPrefab.BuildEpicChestInfo(),
            SagaPopupMenusPrefab.BuildSagaGate(),
        };
    }

    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks up, so the camera is found without
        // a reference.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Unity UI needs an EventSystem in the scene for the canvas's GraphicRaycaster to deliver
        // taps and clicks.
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // the data first: the menus' Awake read GlobalDataManager (its Awake must come before MenuManager's)
        GlobalDataManager data = new GameObject("GlobalDataManager").AddComponent<GlobalDataManager>();
        // the analytics transports with the keys and Adjust event tokens a build holds (src/Data/AnalyticsManager.json)
        JsonUtility.FromJsonOverwrite(Data.Json("AnalyticsManager"), new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>());
        new GameObject("RequestManagerPlayer").AddComponent<RequestManagerPlayer>();
        GameObject notifications = new GameObject("LocalNotificationManager");
        notifications.AddComponent<LocalNotificationManager>();
        // Both notification components sit on one object.
        notifications.AddComponent<LocalNotificationManager_Specific>();

        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        SpecificAudioManager sounds = new GameObject("SpecificAudioManager").AddComponent<SpecificAudioManager>();
        // The specific sounds get their AudioManager before their clips are filled in.
        sounds.m_pAudioManager = audio;
        PlaceholderClips(sounds);

        DeviceGraphicsQuality quality = new GameObject("DeviceGraphicsQuality").AddComponent<DeviceGraphicsQuality>();
        LogicsManager logics = new GameObject("LogicsManager").AddComponent<LogicsManager>();
        // Only the Logics component of the built gameplay prefab is kept, so that prefab's root
        // must carry one.
        logics.m_pLogicsPrefab = GameplayPrefabs.BuildLogics().GetComponent<Logics>();

        // The null parent makes the canvas a root object of the scene.
        GameObject canvasObj = Ui.FullScreen(null, "Canvas");
        Canvas canvas = canvasObj.AddComponent<Canvas>();
        canvasObj.AddComponent<GraphicRaycaster>();
        MenuManager menus = canvasObj.AddComponent<MenuManager>();
        canvasObj.AddComponent<MenuInputController>();
        menus.m_Canvas = canvas;
        menus.m_BgForFade = Ui.FullScreen(canvasObj, "BgForFade", false);
        menus.m_BgForFade.AddComponent<Image>().sprite = Ui.Sprite("bg_for_fade");
        // The two stop-touch panels and the loading panel come after BgForFade under the canvas,
        // and later siblings draw above earlier ones in Unity UI.
        menus.m_pPanelStopTouchObjectSelected = Blocker(canvasObj, "PanelStopTouchObjectSelected");
        menus.m_pPanelStopTouchSimple = Blocker(canvasObj, "PanelStopTouchSimple");
        menus.m_pPanelLoading = Blocker(canvasObj, "PanelLoading");
        Ui.Image(menus.m_pPanelLoading, "Spinner", "loading_spinner");
        menus.fpsCounter = Ui.Panel(canvasObj, "FPSCounter").AddComponent<FPSCounter>();
        // The counter's Text is added to the counter's own object rather than to a child.
        menus.fpsCounter.UI_Text = menus.fpsCounter.gameObject.AddComponent<Text>();
        // The quality component's debug text lives on the menu canvas, so it draws with the menus.
        quality.m_pDeviceDebugInfo = Ui.Text(canvasObj, "DeviceDebugInfo");
        menus.m_arrScreenPrefabs = ScreenPrefabs();

        // FromJsonOverwrite writes only the fields the JSON names into the component created
        // first, and every other field keeps its current value; it runs last, once every other
        // root object and the screens exist.
        JsonUtility.FromJsonOverwrite(Data.Json("GlobalDataManager"), data);
    }

    // A full-screen panel that catches every tap (stop-touch and loading panels).
    static GameObject Blocker(GameObject canvas, string name)
    {
        GameObject go = Ui.FullScreen(canvas, name);
        // An Image is a raycast target by default, so even a transparent sprite makes the panel
        // take the taps meant for what lies beneath it.
        go.AddComponent<Image>().sprite = Ui.Sprite("transparent");
        return go;
    }

    // Every sound slot of the audio manager gets a blank clip named after it (one clip for the list of game loops).
    static void PlaceholderClips(SpecificAudioManager sounds)
    {
        // Only public instance fields are filled; fields of any other type than AudioClip or
        // AudioClip[] are left as they are.
        foreach (FieldInfo f in typeof(SpecificAudioManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip))
            {
                // The clip's name is the field's name exactly.
                f.SetValue(sounds, Engine.Asset<AudioClip>(f.Name));
            }
            else if (f.FieldType == typeof(AudioClip[]))
            {
                // An array field gets a single clip named after it with "0" appended, so a field
                // named loops would hold one clip named "loops0".
                f.SetValue(sounds, new[] { Engine.Asset<AudioClip>(f.Name + "0") });
            }
        }
    }
}
