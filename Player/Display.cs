// The phone's screen: what the player sees, as text: the current screen, the visible texts and what can be tapped; and
// what the phone plays and the pages it opens.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Display
{
    public static string Describe()
    {
        StringBuilder sb = new StringBuilder();
        MenuManager mm = MenuManager.Instance;
        sb.Append("screen: ").Append(mm != null ? mm.GetCurrentScreenType().ToString() : "NONE");
        List<string> below = new List<string>();
        foreach (MenuScreen s in ActiveScreens())
        {
            if (s.m_eType != mm.GetCurrentScreenType())
            {
                below.Add(s.m_eType.ToString());
            }
        }
        if (below.Count > 0)
        {
            sb.Append(" (over ").Append(string.Join(", ", below)).Append(')');
        }
        sb.Append('\n');
        List<GameObject> all = Walk();
        foreach (GameObject go in all)
        {
            Text t = go.GetComponent<Text>();
            if (t != null && t.enabled && t.text.Trim().Length > 0 && UnderCanvas(go))
            {
                sb.Append("text: ").Append(Flat(t.text)).Append('\n');
            }
        }
        List<string> taps = new List<string>();
        foreach (GameObject go in Tappables(all))
        {
            taps.Add(NameOf(go) + State(go));
        }
        sb.Append("tap: ").Append(string.Join(", ", taps));
        string level = LevelDisplay.Describe();
        if (!string.IsNullOrEmpty(level))
        {
            sb.Append('\n').Append(level.TrimEnd('\n'));
        }
        return sb.ToString();
    }

    // "sound: music CLIP; CLIP, CLIP": the looping clips playing and the clips started since Engine.PlayedClips[from] (none
    // with the sound off).
    public static string Sound(int from)
    {
        List<string> music = new List<string>();
        foreach (GameObject go in Walk())
        {
            foreach (AudioSource a in go.GetComponents<AudioSource>())
            {
                if (a.isPlaying && a.loop)
                {
                    music.Add(a.clip.name);
                }
            }
        }
        List<string> started = Engine.PlayedClips.Skip(from).Select(c => c.name).Where(n => !music.Contains(n)).ToList();
        List<string> parts = new List<string>();
        if (music.Count > 0)
        {
            parts.Add("music " + string.Join(", ", music));
        }
        if (started.Count > 0)
        {
            parts.Add(string.Join(", ", started));
        }
        return parts.Count > 0 ? "\nsound: " + string.Join("; ", parts) : "";
    }

    // "page opened: URL" for each page opened since Engine.OpenedUrls[from].
    public static string Pages(int from) => string.Concat(Engine.OpenedUrls.Skip(from).Select(url => "\npage opened: " + url));

    public static string Flat(string s) => s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Trim();

    // Every active object of the scene in drawing order (roots in creation order, children in sibling order).
    public static List<GameObject> Walk()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in Engine.GetRootObjects())
        {
            Add(root.transform, list);
        }
        return list;
    }

    static void Add(Transform t, List<GameObject> list)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Add(t.GetChild(i), list);
        }
    }

    static bool UnderCanvas(GameObject go)
    {
        Canvas c = MenuManager.Instance != null ? MenuManager.Instance.m_Canvas : null;
        return c != null && (go.transform == c.transform || IsUnder(go.transform, c.transform));
    }

    static bool IsUnder(Transform t, Transform parent)
    {
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            if (p == parent)
            {
                return true;
            }
        }
        return false;
    }

    // The menu screens shown, bottom first.
    public static List<MenuScreen> ActiveScreens()
    {
        List<MenuScreen> list = new List<MenuScreen>();
        Canvas c = MenuManager.Instance != null ? MenuManager.Instance.m_Canvas : null;
        if (c == null)
        {
            return list;
        }
        for (int i = 0; i < c.transform.childCount; i++)
        {
            MenuScreen s = c.transform.GetChild(i).GetComponent<MenuScreen>();
            if (s != null && s.gameObject.activeSelf)
            {
                list.Add(s);
            }
        }
        return list;
    }

    // The layers that cover the whole screen and catch every tap on what is drawn before them: the shown screens and the
    // full-screen panels (the manager's stop-touch and loading panels, a screen's gray tutorial panel), in drawing order.
    public static List<GameObject> Layers(List<GameObject> all)
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject go in all)
        {
            RectTransform rt = go.transform as RectTransform;
            if (UnderCanvas(go) && (go.GetComponent<MenuScreen>() != null
                || (go.GetComponent<Image>() != null && rt != null && rt.sizeDelta.x >= Screen.width && rt.sizeDelta.y >= Screen.height)))
            {
                list.Add(go);
            }
        }
        return list;
    }

    // The layer that catches a tap on go, or null when the tap reaches go: the last layer drawn after it (objects that a
    // Canvas with overrideSorting draws on top, e.g. a tutorial's highlighted button and its hint, are not covered).
    public static GameObject CoveredBy(GameObject go, List<GameObject> all, List<GameObject> layers)
    {
        if (!UnderCanvas(go))
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Canvas c = t.GetComponent<Canvas>();
            if (c != null && c.overrideSorting && c.sortingOrder > 0)
            {
                return null;
            }
        }
        int index = all.IndexOf(go);
        for (int i = layers.Count - 1; i >= 0; i--)
        {
            if (all.IndexOf(layers[i]) > index)
            {
                return layers[i];
            }
        }
        return null;
    }

    // Objects that take a tap themselves: an active and enabled Button or Toggle, or a pointer down/click handler.
    public static bool IsTappable(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            if (!(c is Behaviour b) || !b.isActiveAndEnabled)
            {
                continue;
            }
            if (c is Selectable s)
            {
                if (s.interactable && (c is Button || c is Toggle))
                {
                    return true;
                }
            }
            else if (c is IPointerClickHandler || c is IPointerDownHandler)
            {
                return true;
            }
        }
        return false;
    }

    public static List<GameObject> Tappables(List<GameObject> all)
    {
        List<GameObject> list = new List<GameObject>();
        List<GameObject> layers = Layers(all);
        foreach (GameObject go in all)
        {
            if (IsTappable(go) && CoveredBy(go, all, layers) == null)
            {
                list.Add(go);
            }
        }
        return list;
    }

    // The name an object is shown and tapped by: a prefab instance made by a PrefabInstance holder goes by the holder's
    // name, a Help variation button by its variation, any other instance by its prefab's name ("(Clone)" dropped).
    public static string NameOf(GameObject go)
    {
        ButtonHelpVariation variation = go.GetComponent<ButtonHelpVariation>();
        if (variation != null)
        {
            return variation.m_eType.ToString();
        }
        string name = go.name;
        if (name.EndsWith("(Clone)"))
        {
            Transform p = go.transform.parent;
            if (p != null && p.GetComponent<PrefabInstance>() != null)
            {
                return p.name;
            }
            name = name.Substring(0, name.Length - "(Clone)".Length);
        }
        return name;
    }

    // What a tappable shows of its state: an on/off toggle, a greyed (disabled) button.
    static string State(GameObject go)
    {
        Toggle_Bg_Image_Centered t = go.GetComponent<Toggle_Bg_Image_Centered>();
        if (t != null && t.m_pImgOff != null)
        {
            return t.m_pImgOff.gameObject.activeSelf ? " (off)" : " (on)";
        }
        ApplyMaterialOnAllChildren m = go.GetComponent<ApplyMaterialOnAllChildren>();
        if (m != null && GlobalDataManager.Instance != null && m.m_pMaterial != null && m.m_pMaterial == GlobalDataManager.Instance.m_pMaterialUIGray)
        {
            return " (disabled)";
        }
        return "";
    }
}
