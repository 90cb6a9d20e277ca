/*
 * Sets the badge and ribbon label texts; an unassigned label is skipped.
 */
using UnityEngine;
using ProductCode;
using UnityEngine.UI;

public class InfoBadge : MonoBehaviour
{
	public Text m_pBadgeTxt;
	public Text m_pRibbonTxt;

	public void Init(string sBadgeTxt, string sRibbonTxt)
	{
		if(m_pBadgeTxt != null)
		{
			m_pBadgeTxt.text = sBadgeTxt;
		}

		if(m_pRibbonTxt != null)
		{
			m_pRibbonTxt.text = sRibbonTxt;
		}
	}
}
