// Reading the Player's output as a user reads the phone: the screens it printed, what a tap reaches, and the game's English texts.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Screens
{
    // The screens printed, in order (each starts with its "screen:" line).
    public static List<string> Of(string output)
    {
        List<string> list = new List<string>();
        // Lines before the first "screen:" are dropped. With output ending in a newline, the last
        // screen ends with one more "\n".
        foreach (string line in output.Replace("\r\n", "\n").Split('\n'))
        {
            if (line.StartsWith("screen: "))
            {
                list.Add("");
            }
            if (list.Count > 0)
            {
                list[list.Count - 1] += line + "\n";
            }
        }
        return list;
    }

    // What a tap reaches on this screen (its "tap:" line), by name.
    public static string[] Taps(string screen)
    {
        // Only the first "tap:" line counts. With none, the result is one empty name.
        return Regex.Match(screen, "\ntap: (.*)\n").Groups[1].Value.Split(", ");
    }

    // The game's texts (src/Data/TextsData.json, as the Player loads it).
    public static TextsData Texts()
    {
        // A ScriptableObject must be created by CreateInstance and then filled in place;
        // JsonUtility.FromJson cannot build one.
        TextsData txt = ScriptableObject.CreateInstance<TextsData>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Data.Folder, "TextsData.json")), txt);
        return txt;
    }
}
