/*
 * Survey popup screen with a request popup and a completed popup. SelectSurveyPopup initializes
 * one of them and remembers it, and OnEnable shows only that one. OnOpenURL opens the survey,
 * reopens this screen on the completed popup and updates the reward amount. OnClaimSurveyReward
 * then resets that amount through the progress manager and closes the screen.
 */
using UnityEngine;
using UnityEngine.Events;

public class SurveyPopupMenu : MenuScreen 
{
	public enum ESurveyPopupType
	{
		NONE = 0,
		SURVEY_REQUEST,
		SURVEY_COMPLETED
	};

	public PopupSurvey m_pPopupSurveyRequest;
	public PopupSurvey m_pPopupSurveyCompleted;

	private PopupSurvey m_pSelectedPopup;

	public void OnEnable()
	{
		if(m_pPopupSurveyRequest != null)
		{
			m_pPopupSurveyRequest.gameObject.SetActive(false);
		}

		if(m_pPopupSurveyCompleted != null)
		{
			m_pPopupSurveyCompleted.gameObject.SetActive(false);
		}

		if(m_pSelectedPopup != null)
		{
			m_pSelectedPopup.gameObject.SetActive(true);
		}
	}

	public void SelectSurveyPopup(ESurveyPopupType ePopupType)
	{
		// Any type other than SURVEY_COMPLETED, including NONE, selects the request popup.
		PopupSurvey pSelectedPopup = m_pPopupSurveyRequest;

		if(ePopupType == ESurveyPopupType.SURVEY_COMPLETED)
		{
			pSelectedPopup = m_pPopupSurveyCompleted;
		}

		pSelectedPopup.Init();
		m_pSelectedPopup = pSelectedPopup;
	}

	public void OnOpenURL()
	{

		// Without a network connection nothing happens and the popup stays as it is.
		if(AppInfo.IsConnectedToNetwork())
		{
			Application.OpenURL("https://www.surveymonkey.com/r/SURVEY_ID");

			// Goes back and then pushes this screen again, so the completed popup is what the
			// player sees next.
			MenuManager.Instance.OnBack();

			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SURVEY_POPUP, true, false);
			MenuManager.Instance.Get_SurveyPopupMenu().SelectSurveyPopup(ESurveyPopupType.SURVEY_COMPLETED);

			SurveyEntity pSurveyEntity = GlobalDataManager.economyData.m_pSurveyEntity;

			// The reward update sits between SetKeepAmountUpdate(true) and
			// SetKeepAmountUpdate(false). OnClaimSurveyReward later resets the same item type with
			// GetAmountToUpdate.
			PlayerProgressManager.SetKeepAmountUpdate(true);
			if(pSurveyEntity != null)
			{
				PlayerProgressManager.UpdateEntityInventoryAmount(pSurveyEntity.m_eReceivedItemType, pSurveyEntity.m_nReceivedItemAmount);
			}
			PlayerProgressManager.SetKeepAmountUpdate(false);
			PlayerProgressManager.bSurveyRewardReceived = true;
		}

	}

	public void OnClaimSurveyReward()
	{
		SurveyEntity pSurveyEntity = GlobalDataManager.economyData.m_pSurveyEntity;

		if(pSurveyEntity != null)
		{
			Statistics.SetProductType(Statistics.EProductType.FROM_SURVEY);
			PlayerProgressManager.ResetWithStepAmountToUpdate(pSurveyEntity.m_eReceivedItemType, PlayerProgressManager.GetAmountToUpdate(pSurveyEntity.m_eReceivedItemType));
			Statistics.OnEventInventoryAll(true);
		}

		MenuManager.Instance.OnBack();
	}
}
