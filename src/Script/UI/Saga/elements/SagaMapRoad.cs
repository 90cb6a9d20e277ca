/*
 * Shows one road segment on the saga map: SetState tints every listed image with the given RGB,
 * keeping each image's own alpha, and plays the animator clip for the ESagaWorldRoadState.
 * UpdateUI reports DONE__SHOW__UNLOCK_ROAD to the SagaMenu once the locked_TO_unlocked clip has
 * ended while the menu is in SHOW__UNLOCK_ROAD.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SagaMapRoad : MonoBehaviour {
	public List<Image>   	m_arrImagesToColor;
	
	private Animator		m_pAnimator;
	
	private ESagaWorldRoadState eSagaWorldRoadCurrentState = ESagaWorldRoadState.ERROR;
	
	protected void Awake()
	{
	}
	
	public void SetState(ESagaWorldRoadState eSagaWorldRoadState, Color pColor)
	{
		this.eSagaWorldRoadCurrentState = eSagaWorldRoadState;


		for (int i=0; i < m_arrImagesToColor.Count; i++) 
		{		
			Color pColornew = new Color();
			pColornew.a = m_arrImagesToColor[i].color.a;
			pColornew.r = pColor.r;
			pColornew.g = pColor.g;
			pColornew.b = pColor.b;
			
			m_arrImagesToColor[i].color = pColornew;
		}
		
		m_pAnimator = gameObject.GetComponent<Animator>();
		if (m_pAnimator != null) 
		{
			// Disabling and re-enabling resets the animator before the clip for the state is
			// played.
			m_pAnimator.enabled = false;
			m_pAnimator.enabled = true;
			
			switch (eSagaWorldRoadCurrentState) 			
			{
			// ERROR is shown like locked_IDLE.
			case ESagaWorldRoadState.ERROR:
			case ESagaWorldRoadState.locked_IDLE:
				m_pAnimator.Play("sagaLvRoad_locked_IDLE");
				break;									
			case ESagaWorldRoadState.locked_TO_unlocked:
				m_pAnimator.Play("sagaLvRoad_locked_TO_unlocked");
				break;									
			case ESagaWorldRoadState.unlocked_IDLE:
				m_pAnimator.Play("sagaLvRoad_unlocked_IDLE");
				break;															
			}
		}
	}
	
	private bool IsAnimatorPlaying()
	{
		// normalizedTime passes 1 when the clip's first play ends; with no animator this returns
		// false, so UpdateUI reports the unlock as done at once.
		return (m_pAnimator != null && m_pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f);
	}
	
	public void UpdateUI(SagaMenu pSagaMenu)
	{		
		if( eSagaWorldRoadCurrentState == ESagaWorldRoadState.locked_TO_unlocked &&
			pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__UNLOCK_ROAD)
		{
			if(IsAnimatorPlaying()==false)
			{		
				pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__UNLOCK_ROAD, false);	
			}
		}
	}
	
}
