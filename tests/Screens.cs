// Reading the Player's output as a user reads the phone: the screens it printed, and the game's English texts.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Screens
{
    // The screens printed, in order (each starts with its "screen:" line).
    public static List<string> Of(string output)
    {
        List<string> list = new List<string>();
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

    // The game's texts (src/Data/TextsData.json, as the Player loads it).
    public static TextsData Texts()
    {
        TextsData txt = ScriptableObject.CreateInstance<TextsData>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Data.Folder, "TextsData.json")), txt);
        return txt;
    }
}
