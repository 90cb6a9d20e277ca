/*
 * A base popup with an optional title and description. Enabling it runs the RefreshUI hook and
 * fades in. Closing fades out when an Animator exists, or goes back a screen at once when it does
 * not.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class SimplePopup : MonoBehaviour 
{
	public Text m_pTxtTitle;
	public Text m_pTxtDesc;

	private Animator m_pAnimator;

	public void Init(string title, string desc)
	{
		if (m_pTxtTitle != null)
		{
			m_pTxtTitle.text = title;
		}
		if (m_pTxtDesc != null)
		{
			m_pTxtDesc.text = desc;
		}
	}

	void Awake()
	{
		m_pAnimator = GetComponent<Animator>();
	}

	protected virtual void OnEnable()
	{
		RefreshUI();
		if (m_pAnimator != null)
		{
			m_pAnimator.SetTrigger("FadeIn");
		}
	}

	public virtual void RefreshUI()
	{

	}

	public void OnCloseButton()
	{
		if (m_pAnimator)
		{
			m_pAnimator.SetTrigger("FadeOut");
		}
		else
		{
			ClosePopup();
		}
	}

	public virtual void ClosePopup()
	{
		MenuManager.Instance.OnBack(true);
	}
}
