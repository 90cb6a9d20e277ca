// The Unity player: loads the data and the scene, runs the frame loop and hands the player's touches and keys to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Game
{
    string m_sLastShown;
    int m_nClipsHeard, m_nPagesOpened;

    public bool Quitted => Engine.QuitRequested;

    public Game()
    {
        Engine.Reset();
        Data.Load();
        Engine.BeginSceneLoad();
        Scene.Build();
        Engine.EndSceneLoad();
        Engine.Step(60);
    }

    // Runs one command line and returns what to print: the screen if it changed (always for "show"), a "?" line for a
    // command or target it does not know, "" otherwise.
    public string Run(string command)
    {
        string line = command.Trim();
        if (line.Length == 0)
        {
            return "";
        }
        int space = line.IndexOf(' ');
        string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (verb)
            {
                case "show": return Show();
                case "tap": Tap(arg); break;
                case "swipe": Swipe(arg); break;
                case "key": Key(arg); break;
                case "wait":
                case "background":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                    {
                        return "? " + verb + " needs a number of seconds";
                    }
                    if (verb == "wait")
                    {
                        Wait(seconds);
                        break;
                    }
                    Background(seconds);
                    return Show();
                case "quit": Quit(); break;
                default: return "? unknown command \"" + verb + "\" (tap NAME, swipe up|down|left|right, key NAME, wait SECONDS, background SECONDS, show, quit)";
            }
        }
        catch (ArgumentException e)
        {
            return "? " + e.Message;
        }
        if (Quitted)
        {
            return "the game has closed";
        }
        string screen = Describe();
        if (screen == m_sLastShown)
        {
            return "";
        }
        m_sLastShown = screen;
        return screen;
    }

    public string Show()
    {
        m_sLastShown = Describe();
        return m_sLastShown;
    }

    // The screen, then what the phone did since the last look: its sound, the pages it opened.
    string Describe()
    {
        string screen = Display.Describe() + Display.Sound(m_nClipsHeard) + Display.Pages(m_nPagesOpened);
        m_nClipsHeard = Engine.PlayedClips.Count;
        m_nPagesOpened = Engine.OpenedUrls.Count;
        return screen;
    }

    // A finger on the object named name (case-insensitive) or showing the text name: if several, the tappable one drawn last.
    public void Tap(string name)
    {
        if (name.Length == 0)
        {
            throw new ArgumentException("tap what?");
        }
        List<GameObject> all = Display.Walk();
        List<GameObject> layers = Display.Layers(all);
        GameObject found = null, tappable = null;
        foreach (GameObject go in all)
        {
            UnityEngine.UI.Text t = go.GetComponent<UnityEngine.UI.Text>();
            bool match = string.Equals(Display.NameOf(go), name, StringComparison.OrdinalIgnoreCase)
                || (t != null && t.enabled && string.Equals(Display.Flat(t.text), name, StringComparison.OrdinalIgnoreCase));
            if (!match)
            {
                continue;
            }
            found = go;
            if (Reaches(go, all, layers))
            {
                tappable = go;
            }
        }
        GameObject target = tappable ?? found;
        if (target == null)
        {
            throw new ArgumentException("no active object \"" + name + "\"");
        }
        target = Display.CoveredBy(target, all, layers) ?? target;
        Engine.PointerDown(target);
        Engine.Step();
        Engine.PointerUp(target);
        Frames(0.5f);
    }

    // Whether a tap on go reaches a handler (on it or above it) that is not covered.
    static bool Reaches(GameObject go, List<GameObject> all, List<GameObject> layers)
    {
        if (Display.CoveredBy(go, all, layers) != null)
        {
            return false;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (Display.IsTappable(t.gameObject))
            {
                return true;
            }
        }
        return false;
    }

    public void Swipe(string dir)
    {
        Vector2 d;
        switch (dir.ToLowerInvariant())
        {
            case "up": d = new Vector2(0f, 200f); break;
            case "down": d = new Vector2(0f, -200f); break;
            case "left": d = new Vector2(-200f, 0f); break;
            case "right": d = new Vector2(200f, 0f); break;
            default: throw new ArgumentException("swipe up, down, left or right");
        }
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Engine.SetMouse(true, centre);
        Engine.Step();
        Engine.SetMouse(true, centre + d);
        Engine.Step();
        Engine.SetMouse(false, centre + d);
        Engine.Step();
    }

    // A key by its KeyCode name (Escape is the phone's back button).
    public void Key(string name)
    {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key))
        {
            throw new ArgumentException("no key \"" + name + "\"");
        }
        Engine.PressKey(key);
        Frames(0.5f);
    }

    public void Wait(float seconds) => Frames(seconds);

    // The phone's app switch: the app goes to the background, the device's clock moves on while no frame runs, then the app
    // comes back to the front.
    public void Background(float seconds)
    {
        Engine.Pause(true);
        Engine.PassTime(seconds);
        Engine.Pause(false);
        Frames(0.5f);
    }

    // Closes the app as the phone does when it is swiped away: it goes to the background, then the process ends (the game's
    // own quit, Application.Quit, is what sends OnApplicationQuit).
    public void Quit()
    {
        if (!Quitted)
        {
            Engine.Pause(true);
            Engine.Close();
        }
    }

    static void Frames(float seconds) => Engine.Step((int)Math.Round(seconds / Engine.FrameDuration));
}
