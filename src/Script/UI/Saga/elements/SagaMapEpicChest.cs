/*
 * Shows the epic chest on the saga map: a collected/target counter with a fill bar, the world's
 * goal sprite and an animator clip for each EEpicChestState. SetState refreshes all of these from
 * PlayerProgressManager and the world list. UpdateUI is polled with the SagaMenu, and while the
 * menu is in SHOW__EPIC_CHEST_UNLOCK and the chest in LOCKED_TO_UNLOCKED it reports
 * DONE__SHOW__EPIC_CHEST_UNLOCK once the clip has passed its end.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SagaMapEpicChest : MonoBehaviour {
	public Button 			pButton;
	public Text        		pTxtCondition;
	public Image       		pGoalImage;
	public RectTransform	m_pParentFillRectTransform;
	public RectTransform	m_pFillRectTransform;

	private Animator		m_pAnimator;

	[HideInInspector]
	public EEpicChestState eEpicChestCurrentState = EEpicChestState.ERROR;

	[HideInInspector]
	public Canvas m_pCanvas;
	
	protected void Awake()
	{
	}
	
	public void SetState(EEpicChestState eEpicChestState, int nWorldID, bool bShowCollectedOld)
	{
		if (this.eEpicChestCurrentState != eEpicChestState)
		{
			this.eEpicChestCurrentState = eEpicChestState;
		}

		// In OPENED and UNLOCKED the counter and bar keep whatever they last showed.
		if (pTxtCondition != null && eEpicChestCurrentState != EEpicChestState.OPENED && eEpicChestCurrentState != EEpicChestState.UNLOCKED) 
		{
			int nTotalCollected = PlayerProgressManager.GetEpicChestProgress(nWorldID);		
			if(bShowCollectedOld == true)
			{
				// Shows one less than the stored progress, e.g. stored 5 is shown as 4.
				nTotalCollected--;
			}
			
			pTxtCondition.text = "" + nTotalCollected + "/" + PlayerProgressManager.GetEpicChestTarget(nWorldID);

			float target = 0.0f;
			// A count of zero or below, including -1 after the decrement above, leaves the bar at
			// zero width; example: 3 of 12 with a parent width of 200 gives 0.25 * 200 = 50.
			if (nTotalCollected > 0) 
			{
				target = (float)nTotalCollected/ (float)PlayerProgressManager.GetEpicChestTarget(nWorldID);
			}
			m_pFillRectTransform.sizeDelta = new Vector2(m_pParentFillRectTransform.sizeDelta.x * target, m_pFillRectTransform.sizeDelta.y);
		}

		// World 0 keeps its current goal sprite.
		if (pGoalImage != null && nWorldID > 0) 
		{
			pGoalImage.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_pImgItemForGate;
		}

		m_pAnimator = gameObject.GetComponent<Animator>();
		if (m_pAnimator != null) 
		{
			// Disabling and re-enabling resets the animator before the new clip is played.
			m_pAnimator.enabled = false;
			m_pAnimator.enabled = true;
		
			switch (eEpicChestCurrentState) 			
			{
			// ERROR is shown like LOCKED.
			case EEpicChestState.ERROR:
			case EEpicChestState.LOCKED:
				m_pAnimator.Play("sagaMapEpicChest_locked_IDLE");
				break;									
			case EEpicChestState.LOCKED_TO_UNLOCKED:
				m_pAnimator.Play("sagaMapEpicChest_locked_to_unlocked");
				break;
			case EEpicChestState.UNLOCKED:
				m_pAnimator.Play("sagaMapEpicChest_unlocked_IDLE");
				break;
			case EEpicChestState.OPENED:
				m_pAnimator.Play("sagaMapEpicChest_collected_IDLE");
				break;
			}
		}

		Animator pButtonAnimator = pButton.GetComponent<Animator> ();
		if (pButtonAnimator != null) 
		{
			pButtonAnimator.enabled = false;
			pButtonAnimator.enabled = true;
		}
	}
	private bool IsAnimatorPlaying()
	{
		// normalizedTime passes 1 once the clip's first play ends; with no animator this returns
		// false, so UpdateUI reports the unlock as done at once.
		return (m_pAnimator != null && m_pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f);
	}
	
	public void UpdateUI(SagaMenu pSagaMenu)
	{
	
		if(       eEpicChestCurrentState == EEpicChestState.LOCKED_TO_UNLOCKED 
			   && pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__EPIC_CHEST_UNLOCK)
		{
			if(IsAnimatorPlaying()==false)
			{		
				pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_UNLOCK, false);	
			}
		}
		
		
	}	
	
	public void DrawOnTop(bool b)
	{
		if(m_pCanvas == null)
			return;
		
		if(b==true)
		{
			m_pCanvas.overrideSorting = true;
			m_pCanvas.sortingOrder = 10;
		}
		else
		{
			m_pCanvas.overrideSorting = false;
		}		
	}
}
