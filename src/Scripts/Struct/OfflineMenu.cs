/*
 * A menu screen carrying one floating text: Init fetches the FloatingText from its prefab instance
 * on the first call, then sets the text, the anchor object and the vertical alignment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OfflineMenu : MenuScreen 
{
	public  PrefabInstance m_pParentFloatingText;
	private FloatingText m_pFloatingText;

	public void Init(GameObject floatingTextRef, FloatingText.EVerticalAlign allign, string t)
	{
		if (m_pParentFloatingText != null && m_pFloatingText == null)
		{
			m_pFloatingText = m_pParentFloatingText.GetObject(false).GetComponent<FloatingText>();
		}
		
		m_pFloatingText.Init(t, floatingTextRef, allign);
	}
}
