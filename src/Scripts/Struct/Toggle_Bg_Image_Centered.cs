/*
 * A two-state variant of the centered button, showing either the normal or the off images.
 * OnEnable takes the state from PlayerProgressManager.bSoundIsOn and shows it without firing the
 * click event. Each completed release flips the state and fires it. A disabled button ignores
 * both.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toggle_Bg_Image_Centered : Button_Bg_Image_Centered
{
	public Image m_pImgBgOff;
	public Image m_pImgOff;

	public bool m_bOn = true;

	public void Init(Sprite bg, Sprite img, Sprite bgOff, Sprite imgOff, Button.ButtonClickedEvent ev, Button.ButtonClickedEvent evDisabled)
	{
		Init(bg, img, ev, evDisabled);

		if (m_pImgBgOff != null)
		{
			m_pImgBgOff.sprite = bgOff;
		}
		if (m_pImgOff != null)
		{
			m_pImgOff.sprite = imgOff;
		}
	}

	protected override void OnEnable()
	{
		m_bOn = PlayerProgressManager.bSoundIsOn;
		base.OnEnable();
		// Passing false here means showing the stored state on enable does not invoke the click
		// handler; only a real toggle does.
		SetOnOff(false);
	}

	protected override void OnEndAnimNormalReleased()
	{
		Toggle();
		SetAnimatorTrigger(ButtonRelease.ETriggersAnim.Normal);
		MenuManager.Instance.UnselectObj();
	}

	private void SetOnOff(bool bCallInvoke = true)
	{
		if (m_eState == ButtonRelease.EState.DISABLED)
			return;

		if (m_bOn)
		{
			m_pImgBg.gameObject.SetActive(true);
			m_pImg.gameObject.SetActive(true);
			m_pImgBgOff.gameObject.SetActive(false);
			m_pImgOff.gameObject.SetActive(false);
		}
		else
		{
			m_pImgBgOff.gameObject.SetActive(true);
			m_pImgOff.gameObject.SetActive(true);
			m_pImgBg.gameObject.SetActive(false);
			m_pImg.gameObject.SetActive(false);
		}

		if (bCallInvoke && m_pOnClick != null)
		{
			m_pOnClick.Invoke();
		}
	}

	private void Toggle()
	{
		if (m_eState == ButtonRelease.EState.DISABLED)
			return;

		m_bOn = !m_bOn;
		SetOnOff(true);
	}
}
