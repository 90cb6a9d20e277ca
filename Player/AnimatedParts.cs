// Stands in for the curves of a widget's animation clips that show and hide its parts (a lock, a tick, a highlight...):
// each state of the widget's controller starts with the animation event ShowParts("A,B"), which shows the parts named
// there and hides the others. A part that a script reads while hidden (m_arrEnabled) is enabled or disabled instead.
using System.Collections.Generic;
using UnityEngine;

public class AnimatedParts : MonoBehaviour
{
    public List<GameObject> m_arrParts = new List<GameObject>();
    public List<Behaviour> m_arrEnabled = new List<Behaviour>();

    public void ShowParts(string names)
    {
        List<string> shown = new List<string>(names.Split(','));
        foreach (GameObject part in m_arrParts)
        {
            part.SetActive(shown.Contains(part.name));
        }
        foreach (Behaviour part in m_arrEnabled)
        {
            part.enabled = shown.Contains(part.name);
        }
    }
}
