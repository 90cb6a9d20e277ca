// The shared widget prefabs (the project's UI prefab folder): buttons, navigation and top bars, hints, popups, floating text.
// Each builder makes its prefab once per scene (registered under its name) and returns it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Widgets
{
    // ---- the ButtonRelease family: pressed and released by animation, the click comes with the release event ----

    static void Release(GameObject go, ButtonRelease b)
    {
        b.m_pOnClick = new Button.ButtonClickedEvent();
        b.m_pOnClickDisabled = new Button.ButtonClickedEvent();
    }

    static void ReleaseParts(GameObject go)
    {
        Ui.Canvas(go);
        Ui.Animator(go, "ButtonRelease");
        go.AddComponent<ApplyMaterialOnAllChildren>();
    }

    // Round button with a background and a centered icon (navigation bar, help, ...), set up by its screen's Init.
    public static GameObject ButtonBgImageCentered() => Ui.Once("Button_Bg_Image_Centered", go =>
    {
        ReleaseParts(go);
        Button_Bg_Image_Centered b = go.AddComponent<Button_Bg_Image_Centered>();
        Release(go, b);
        b.m_pImgBg = Ui.Image(go, "Bg");
        b.m_pImg = Ui.Image(go, "Img");
        b.m_pImgNotify = Ui.Image(go, "Notify", "notify", false);
    });

    // The on/off version (sound); the "Off" images show while off.
    public static GameObject ToggleBgImageCentered() => Ui.Once("Toggle_Bg_Image_Centered", go =>
    {
        ReleaseParts(go);
        Toggle_Bg_Image_Centered b = go.AddComponent<Toggle_Bg_Image_Centered>();
        Release(go, b);
        b.m_pImgBg = Ui.Image(go, "Bg");
        b.m_pImg = Ui.Image(go, "Img");
        b.m_pImgBgOff = Ui.Image(go, "BgOff", null, false);
        b.m_pImgOff = Ui.Image(go, "ImgOff", null, false);
        b.m_pImgNotify = Ui.Image(go, "Notify", "notify", false);
    });

    // The main menu's big picture button with its label on top.
    public static GameObject ButtonRectangleTopLabelWithBg() => Ui.Once("Button_Rectangle_TopLabelWithBg", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(900f, 400f);
        ReleaseParts(go);
        Button_Rectangle_TopLabelWithBg b = go.AddComponent<Button_Rectangle_TopLabelWithBg>();
        Release(go, b);
        b.m_pImgBtn = Ui.Image(go, "Img");
        b.m_pLabelBg = (RectTransform)Ui.Image(go, "LabelBg", "label_bg").transform;
        b.m_pTxtBtnName = Ui.Text(b.m_pLabelBg.gameObject, "Label");
    });

    // Inspector values for a Button_Bg_Image_Centered placed by its screen in a holder named name.
    public static Properties_Button_Bg_Image_Centered_Properties PropButton(GameObject parent, string name, MonoBehaviour target, string method)
    {
        Properties_Button_Bg_Image_Centered_Properties p = new Properties_Button_Bg_Image_Centered_Properties();
        p.m_pPrefParent = Ui.Holder(parent, name, ButtonBgImageCentered());
        p.m_pSpriteBg = Ui.Sprite("btn_round_bg");
        p.m_pSpriteImg = Ui.Sprite("icon_" + name.ToLowerInvariant());
        p.m_pEvent = Ui.Event(target, method);
        p.m_pEventDisabled = Ui.Event(null, null);
        return p;
    }

    public static Properties_Toggle_Bg_Image_Centered PropToggle(GameObject parent, string name, MonoBehaviour target, string method)
    {
        Properties_Toggle_Bg_Image_Centered p = new Properties_Toggle_Bg_Image_Centered();
        p.m_pPrefParent = Ui.Holder(parent, name, ToggleBgImageCentered());
        p.m_pSpriteBg = Ui.Sprite("btn_round_bg");
        p.m_pSpriteImg = Ui.Sprite("icon_" + name.ToLowerInvariant() + "_on");
        p.m_pSpriteBgOff = Ui.Sprite("btn_round_bg_off");
        p.m_pSpriteImgOff = Ui.Sprite("icon_" + name.ToLowerInvariant() + "_off");
        p.m_pEvent = Ui.Event(target, method);
        p.m_pEventDisabled = Ui.Event(null, null);
        return p;
    }

    // ---- navigation bar: one container per ENavigationButton (hidden until a screen's settings ask for it) ----

    public static GameObject NavigationBar() => Ui.Once("NavigationBar", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, 250f);
        NavigationBar bar = go.AddComponent<NavigationBar>();
        bar.m_arrNavigationBtnContainers = new List<NavigationButtonContainer>();
        GameObject left = Zone(go, "ZoneLeft"), center = Zone(go, "ZoneCenter"), right = Zone(go, "ZoneRight");
        foreach (ENavigationButton t in Enum.GetValues(typeof(ENavigationButton)))
        {
            GameObject zone = t == ENavigationButton.PLAY || t == ENavigationButton.REPLAY || t == ENavigationButton.MAZES ? center
                : t == ENavigationButton.SOUND || t == ENavigationButton.HOME ? right : left;
            GameObject container = Ui.Panel(zone, "Nav" + t, false);
            PrefabInstance holder = Ui.Holder(container, t.ToString(), ButtonBgImageCentered());
            holder.gameObject.AddComponent<LayoutElement>();
            GameObject label = Ui.Panel(container, "LabelZone");
            GameObject labelTxt = Ui.Panel(label, "LabelText", false);
            Ui.Text(labelTxt, "Text");
            bar.m_arrNavigationBtnContainers.Add(new NavigationButtonContainer
            {
                m_eBtnType = t,
                m_pBtnContainer = container,
                m_pLabelZone = label,
                m_pLabelTxt = labelTxt,
                m_pLabelItemImg = Ui.Image(label, "LabelItem", null, false)
            });
        }
    });

    static GameObject Zone(GameObject parent, string name)
    {
        GameObject zone = Ui.Panel(parent, name);
        zone.AddComponent<LayoutElement>();
        return zone;
    }

    // A screen's navigation button settings: its type, its click (and disabled-click) handler on the screen.
    public static NavigationButtonProperties NavButton(ENavigationButton type, MonoBehaviour target, string method, string disabledMethod = null, bool larger = false)
    {
        return new NavigationButtonProperties
        {
            m_eBtnType = type,
            m_pSpriteBg = Ui.Sprite("btn_round_bg"),
            m_pSpriteImg = Ui.Sprite("icon_" + type.ToString().ToLowerInvariant()),
            m_pEvent = Ui.Event(target, method),
            m_pEventDisabled = Ui.Event(disabledMethod != null ? target : null, disabledMethod),
            m_bLarger = larger,
            m_sLabelTxt = ""
        };
    }

    // Puts the navigation bar on a screen with these buttons.
    public static void Nav(MenuScreen screen, params NavigationButtonProperties[] buttons)
    {
        screen.m_pBottomNavigationButtonsContainer = Ui.Holder(screen.gameObject, "NavigationBar", NavigationBar());
        screen.m_arrNavigationBtnsProperties = new List<NavigationButtonProperties>(buttons);
    }

    // ---- top bar: the wallet items shown at the top of a screen; a spending plays the transaction animation ----

    public static GameObject ButtonTopBarInventory() => Ui.Once("ButtonTopBarInventory", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(250f, 100f);
        go.AddComponent<Image>().sprite = Ui.Sprite("topbar_btn_bg");
        Button btn = go.AddComponent<Button>();
        ButtonTopBarInventory b = go.AddComponent<ButtonTopBarInventory>();
        Ui.Listen(btn.onClick, b, "OnClick");
        b.m_pLayoutImgInvItem = Ui.Image(go, "Item").gameObject.AddComponent<LayoutElement>();
        b.m_pLayoutTxtInvQuantity = Ui.Text(go, "Amount").gameObject.AddComponent<LayoutElement>();
    });

    // A top bar with these wallet buttons, each in a holder named after its EEntityInventory value.
    public static GameObject TopBar(params EEntityInventory[] types) => Ui.Once("TopBar_" + string.Join("_", types), go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, 150f);
        go.AddComponent<Image>().sprite = Ui.Sprite("topbar_bg");
        go.AddComponent<HorizontalLayoutGroup>();
        Ui.Animator(go, "TopBarInventory");
        TopBarInventory bar = go.AddComponent<TopBarInventory>();
        bar.m_arrTopBarButtons = new List<TopBarInventoryButtonPropr>();
        foreach (EEntityInventory t in types)
        {
            bar.m_arrTopBarButtons.Add(new TopBarInventoryButtonPropr { m_eButtonType = t, m_pObjParentBtn = Ui.Holder(go, t.ToString(), ButtonTopBarInventory()) });
        }
        bar.m_pTransactionAnimObj = Ui.Panel(go, "Transaction");
        // the amount shows during the transaction only (the controller's ShowParts); its object stays on for the script
        Text diff = Ui.Text(bar.m_pTransactionAnimObj, "Diff");
        diff.enabled = false;
        go.AddComponent<AnimatedParts>().m_arrEnabled.Add(diff);
    });

    public static void TopBar(MenuScreen screen, params EEntityInventory[] types)
    {
        screen.m_pTopBarContainer = Ui.Holder(screen.gameObject, "TopBar", TopBar(types));
    }

    // ---- hints (tutorials) ----

    public static GameObject HintWidget() => Ui.Once("HintWidget", go =>
    {
        Ui.Canvas(go);
        go.AddComponent<LayoutElement>();
        HintWidget h = go.AddComponent<HintWidget>();
        h.m_arrArrows = new List<HintArrowObject>();
        foreach (EHintArrowType t in new[] { EHintArrowType.UP, EHintArrowType.DOWN })
        {
            GameObject arrowParent = Ui.Panel(go, "Arrow" + t);
            h.m_arrArrows.Add(new HintArrowObject { m_eArrowType = t, m_pArrowObj = Ui.Image(arrowParent, "Arrow", "hint_arrow_" + t.ToString().ToLowerInvariant(), false).gameObject });
        }
        h.m_pAnimation = Ui.Holder(go, "Animation", null, false);
        h.m_pTitleText = Ui.Text(go, "Title");
        h.m_pTitleText.enabled = false;
        h.m_pDescriptionText = Ui.Text(go, "Description");
        h.m_pDescriptionText.enabled = false;
        h.m_pButtonContainer = Ui.Panel(go, "ButtonContainer", false);
        Ui.Button(h.m_pButtonContainer, "HintOk", null, null, Ui.Label("OK"));
    });

    // A screen's hint holder (MenuScreen.m_pPrefHint), hidden until a hint shows.
    public static PrefabInstance HintHolder(GameObject parent, string name = "Hint") => Ui.Holder(parent, name, HintWidget(), false);

    // A screen's settings for one tutorial hint: its button (if any) calls target.method.
    public static HintWidgetProperties Hint(ETutorialType type, GameObject reference, MonoBehaviour target = null, string method = null,
        EHintArrowType arrow = EHintArrowType.DOWN, EPositionRelativeToReferenceObject pos = EPositionRelativeToReferenceObject.POS_UP_LEFT)
    {
        return new HintWidgetProperties
        {
            m_eTutorialType = type,
            m_bHasButton = method != null,
            m_pEvent = Ui.Event(target, method),
            m_pArrowPropreties = new HintArrowProperties { m_eArrowType = arrow, m_fArrowHPosPercentFromParent = 50f },
            m_pReferenceObject = reference,
            m_ePosFromReferenceObj = pos
        };
    }

    // ---- popups ----

    // A popup's dark full-screen background (it catches the taps meant for the screens under the popup).
    public static GameObject Shade(MenuScreen s)
    {
        GameObject go = Ui.FullScreen(s.gameObject, "Shade");
        go.AddComponent<Image>().sprite = Ui.Sprite("popup_shade");
        return go;
    }

    // A text that appears, stays a moment and fades out, then closes its screen (animation events).
    public static GameObject FloatingText() => Ui.Once("FloatingText", go =>
    {
        Ui.Animator(go, "FloatingText");
        FloatingText f = go.AddComponent<FloatingText>();
        f.m_pText = Ui.Text(go, "Text");
    });

    // Title, description and up to two buttons, each shown once Init gives it something.
    public static InfoPopup InfoPopup() => Ui.Once("InfoPopup", go =>
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(900f, 700f);
        go.AddComponent<Image>().sprite = Ui.Sprite("popup_bg");
        InfoPopup p = go.AddComponent<InfoPopup>();
        p.m_pTxtTitle = Ui.Text(go, "Title", "", false);
        p.m_pTxtDesc = Ui.Text(go, "Description", "", false);
        p.m_pButtonLeft = Ui.Button(go, "ButtonLeft", null, null, "");
        p.m_pButtonLeft.gameObject.SetActive(false);
        p.m_pButtonRight = Ui.Button(go, "ButtonRight", null, null, "");
        p.m_pButtonRight.gameObject.SetActive(false);
    }).GetComponent<InfoPopup>();

    // The popups' close button ("X").
    public static GameObject ButtonX() => Ui.Once("ButtonX", go =>
    {
        go.AddComponent<Image>().sprite = Ui.Sprite("btn_x");
        go.AddComponent<Button>();
    });
}
