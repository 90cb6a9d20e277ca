// The Unity editor's GameObject menu and inspector: makers of the UI objects the scene and the prefabs are built from.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Ui
{
    // A UI object (RectTransform) under parent (null: a root), active or not.
    public static GameObject Panel(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    // A full-screen UI object (the screen's size).
    public static GameObject FullScreen(GameObject parent, string name, bool active = true)
    {
        GameObject go = Panel(parent, name, active);
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        return go;
    }

    // A prefab asset's root (a UI object), registered under its name; inactive prefabs stay inactive when instantiated.
    public static GameObject Prefab(string name, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        Engine.MakePrefab(go);
        if (!active)
        {
            go.SetActive(false);
        }
        Engine.RegisterAsset(go);
        return go;
    }

    // The prefab registered under this name, or null (a prefab builder builds once per scene with it).
    public static GameObject Find(string name) => Engine.Asset<GameObject>(name);

    // The prefab registered under this name, built by build the first time it is asked for (once per scene).
    public static GameObject Once(string name, System.Action<GameObject> build)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            go = Prefab(name);
            build(go);
        }
        return go;
    }

    // A menu screen prefab: its root is inactive (screens wake when first shown), carries the screen script with its
    // type and popup flag, and the screen Animator whose FadeIn event ends each transition (MenuScreen.FadeIn).
    public static T Screen<T>(EMenuScreenType type, bool popup = false, string name = null) where T : MenuScreen
    {
        GameObject go = Prefab(name ?? typeof(T).Name, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        Animator(go, "MenuScreen");
        T screen = go.AddComponent<T>();
        screen.m_eType = type;
        screen.m_bIsPopup = popup;
        screen.m_arrNavigationBtnsProperties = new System.Collections.Generic.List<NavigationButtonProperties>();
        screen.m_arrHintWidgetsProperties = new System.Collections.Generic.List<HintWidgetProperties>();
        return screen;
    }

    public static Text Text(GameObject parent, string name, string text = "", bool active = true)
    {
        Text t = Panel(parent, name, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // An Image showing the sprite of this name (a blank placeholder unless the data names one).
    public static Image Image(GameObject parent, string name, string sprite = null, bool active = true)
    {
        Image img = Panel(parent, name, active).AddComponent<Image>();
        img.sprite = sprite != null ? Sprite(sprite) : null;
        return img;
    }

    public static Sprite Sprite(string name) => Engine.Asset<Sprite>(name);

    // The English text a prefab's static label was authored with: the TextsData entry of that key.
    public static string Label(string key)
    {
        TextsData txt = Data.Get<TextsData>("TextsData");
        TextEntity e = txt != null ? typeof(TextsData).GetField(key)?.GetValue(txt) as TextEntity : null;
        return e != null ? e.str : key;
    }

    // A Button (with its Image) whose onClick calls target.method, wired as the inspector does; a label is a child Text.
    public static Button Button(GameObject parent, string name, UnityEngine.Object target, string method, string label = null, object arg = null)
    {
        GameObject go = Panel(parent, name);
        go.AddComponent<Image>().sprite = Sprite(name);
        Button b = go.AddComponent<Button>();
        if (target != null)
        {
            Listen(b.onClick, target, method, arg);
        }
        if (label != null)
        {
            Text(go, "Label", label);
        }
        return b;
    }

    // An inspector-wired event: one persistent listener calling target.method.
    public static Button.ButtonClickedEvent Event(UnityEngine.Object target, string method, object arg = null)
    {
        Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
        if (target != null)
        {
            Listen(ev, target, method, arg);
        }
        return ev;
    }

    public static void Listen(UnityEventBase ev, UnityEngine.Object target, string method, object arg = null)
        => Engine.AddPersistentListener(ev, target, method, arg);

    // A nested prefab holder: the prefab is instantiated under it when a script first asks for its object.
    // The instance is known (shown and tapped) by the holder's name.
    public static PrefabInstance Holder(GameObject parent, string name, GameObject prefab, bool active = true)
    {
        PrefabInstance p = Panel(parent, name, active).AddComponent<PrefabInstance>();
        p.prefab = prefab;
        return p;
    }

    // An Animator playing the controller src/Data/RuntimeAnimatorController.<controller>.json.
    public static Animator Animator(GameObject go, string controller)
    {
        Animator a = go.AddComponent<Animator>();
        a.runtimeAnimatorController = Data.Get<RuntimeAnimatorController>(controller);
        if (a.runtimeAnimatorController == null)
        {
            throw new InvalidOperationException("no animator controller " + controller + " in src/Data");
        }
        return a;
    }

    // A nested Canvas (so a script can draw its object on top) with its raycaster.
    public static Canvas Canvas(GameObject go)
    {
        Canvas c = go.AddComponent<Canvas>();
        go.AddComponent<GraphicRaycaster>();
        return c;
    }
}
