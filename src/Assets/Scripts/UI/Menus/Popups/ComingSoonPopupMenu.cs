/*
 * Forwards a text, a reference object and a vertical alignment to a floating text, which is
 * resolved from its prefab holder on the first Init call.
 */
using UnityEngine;

public class ComingSoonPopupMenu : MenuScreen
{
    public PrefabInstance m_pParentFloatingText;
    private FloatingText m_pFloatingText;

    private void PreInitForPrefabInstance()
    {
        if (m_pParentFloatingText != null && m_pFloatingText == null)
        {
            m_pFloatingText = m_pParentFloatingText.GetObject(false).GetComponent<FloatingText>();
        }
    }

    public void Init(GameObject floatingTextRef, FloatingText.EVerticalAlign allign, string t)
    {
        PreInitForPrefabInstance();
        m_pFloatingText.Init(t, floatingTextRef, allign);
    }
}
