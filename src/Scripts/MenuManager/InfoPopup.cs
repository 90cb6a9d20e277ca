using System;
using UnityEngine;
using ProductCode;
using UnityEngine.UI;
using UnityEngine.Events;

public class InfoPopup : MonoBehaviour
{
	public Text m_pTxtTitle;
	public Text m_pTxtDesc;
	public Button m_pButtonLeft;
	public Button m_pButtonRight;

	/// <summary>
	/// Initialization for the entire popup
	/// gets the strings and Action of the buttons
	/// If popup button is not used it will be disabled from elements
	/// </summary>
	/// <param name="sTitle">Popup title</param>
	/// <param name="sDescription">Popup description</param>
	/// <param name="pBtnLeftEvent">Action for left Button</param>
	/// <param name="sBtnLeftTxt">string of left Button</param>
	/// <param name="pBtnRightEvent">Action for right button</param>
	/// <param name="sBtnRightTxt">string of right Button</param>
	public void Init(string sTitle = null, string sDescription = null, UnityAction pBtnLeftEvent = null, string sBtnLeftTxt = null, UnityAction pBtnRightEvent = null, string sBtnRightTxt = null)
	{
		// Null arguments leave that element as it was; nothing is deactivated here, so a reused
		// popup keeps earlier content.
		if(sTitle != null)
		{
			m_pTxtTitle.text = sTitle;
			m_pTxtTitle.gameObject.SetActive(true);
		}

		if(sDescription != null)
		{
			m_pTxtDesc.text = sDescription;
			m_pTxtDesc.gameObject.SetActive(true);
		}

		if(pBtnLeftEvent != null)
		{
			// AddListener accumulates, so calling Init twice on the same popup makes both handlers
			// fire.
			m_pButtonLeft.onClick.AddListener(pBtnLeftEvent);
			m_pButtonLeft.gameObject.SetActive(true);
		}

		// The label is set only if the button is active, either from this call or from before.
		if(sBtnLeftTxt != null && m_pButtonLeft.gameObject.activeSelf)
		{
			m_pButtonLeft.GetComponentInChildren<Text>().text = sBtnLeftTxt;
		}

		if(pBtnRightEvent != null)
		{
			m_pButtonRight.onClick.AddListener(pBtnRightEvent);
			m_pButtonRight.gameObject.SetActive(true);
		}

		if(sBtnRightTxt != null && m_pButtonRight.gameObject.activeSelf)
		{
			m_pButtonRight.GetComponentInChildren<Text>().text = sBtnRightTxt;
		}
	}
}
