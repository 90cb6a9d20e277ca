/*
 * Shows the gate into a world: how many items of the previous world are collected against the
 * number needed, a fill bar, the previous world's item sprite and an animator clip for each
 * ESagaWorldGateState. SetState refreshes these and plays the chapter-unlocked sound with the
 * unlock transition. UpdateUI reports DONE__SHOW__GATE_UNLOCK to the SagaMenu once the
 * locked_TO_unlocked clip has ended while the menu is in SHOW__GATE_UNLOCK.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SagaMapGate : MonoBehaviour {
	public Button 			pButton;
	public Text        		pTxtCondition;
	public Image       		pGoalImage;
	public RectTransform	m_pParentFillRectTransform;
	public RectTransform	m_pFillRectTransform;

	private Animator		m_pAnimator;



	private ESagaWorldGateState eSagaWorldGateCurrentState = ESagaWorldGateState.ERROR;
	
	protected void Awake()
	{
	}
	
	public void SetState(ESagaWorldGateState eSagaWorldGateState, int nWorldID, bool bShowCollectedOld)
	{
		this.eSagaWorldGateCurrentState = eSagaWorldGateState;

		// The counter is refreshed in every state except unlocked_IDLE, including ERROR.
		if (pTxtCondition != null  && 
			eSagaWorldGateCurrentState != ESagaWorldGateState.unlocked_IDLE) 
		{
			int nTotalCollected = SagaManager.Instance.GetPrevWorldItemsCollected(nWorldID);
			if(bShowCollectedOld == true){
				nTotalCollected--;
			}

			pTxtCondition.text = "" + nTotalCollected + "/" + GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_nNoPrevWorldItemsNeededToUnlock;

			float target = 0.0f;
			// Example: 7 collected of 10 needed fills 0.7 of the parent width; zero or a count
			// made negative by the decrement leaves the bar empty.
			if (nTotalCollected > 0) 
			{
				target = (float)nTotalCollected/ (float)GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_nNoPrevWorldItemsNeededToUnlock;
			}
			m_pFillRectTransform.sizeDelta = new Vector2(m_pParentFillRectTransform.sizeDelta.x * target, m_pFillRectTransform.sizeDelta.y);
				
		}

		// World 0 is skipped because the sprite is read from index nWorldID - 1.
		if (pGoalImage != null && nWorldID > 0) 
		{
			// previous world item, they share poster
			pGoalImage.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID-1].m_pImgItemForGate;
		}


		m_pAnimator = gameObject.GetComponent<Animator>();
		if (m_pAnimator != null) 
		{
			m_pAnimator.enabled = false;
			m_pAnimator.enabled = true;
			
			switch (eSagaWorldGateCurrentState) 			
			{
			case ESagaWorldGateState.ERROR:
			case ESagaWorldGateState.locked_IDLE:
				m_pAnimator.Play("sagaMapGate_locked_IDLE");
				break;									
			case ESagaWorldGateState.locked_TO_unlocked:
				// The sound plays on every SetState call made with this state, before the clip
				// starts.
				SpecificAudioManager.Instance.OnChapterUnlocked();
				m_pAnimator.Play("sagaMapGate_locked_to_unlocked");
				break;
			case ESagaWorldGateState.unlocked_IDLE:
				m_pAnimator.Play("sagaMapGate_unlocked_IDLE");
				break;			
			}
		}

		Animator pButtonAnimator = pButton.GetComponent<Animator> ();
		if (pButtonAnimator != null) {
			pButtonAnimator.enabled = false;
			pButtonAnimator.enabled = true;
		}
	}
	
	private bool IsAnimatorPlaying()
	{
		// Returns false with no animator, so UpdateUI then reports the unlock as finished straight
		// away.
		return (m_pAnimator != null && m_pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f);
	}
	
	public void UpdateUI(SagaMenu pSagaMenu)
	{	
		if(       eSagaWorldGateCurrentState == ESagaWorldGateState.locked_TO_unlocked 
			   && pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__GATE_UNLOCK)
		{
			if(IsAnimatorPlaying()==false)
			{		
				pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__GATE_UNLOCK, false);	
			}
		}
		
		
	}
}
