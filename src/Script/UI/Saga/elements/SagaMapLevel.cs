/*
 * Draws one level button on the saga map. SetState stores the level state, recolors the texts,
 * sets the level number and goal sprites, chooses between a gameplay-variation icon and the
 * number, and plays the animator clip for the state, logging a statistics event for the two
 * transitions that end in a completed state. UpdateUI is polled with the SagaMenu and, for each
 * transition state, reports the matching DONE__ menu state once the clip has ended. CheckInScreen
 * turns the whole object on or off depending on whether its position lies on screen, and
 * IsInScreen returns the last result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


[ExecuteInEditMode]
public class SagaMapLevel : MonoBehaviour {
	public Button         			m_pButton;	
	public List<Text>    			m_arrLockedTextsToColor;
	public List<Text>   			m_arrUnLockedTextsToColor;
	public List<Image>				m_arrVariationImages;
	public List<Text>				m_arrLevelNoTexts;
	
	public Image 					m_pCurrentVariationImages;
	public Sprite					m_pCurrentVariationDefaultSprite;
	public Image         			m_pCurrentGoalTodo;
	public Image         			m_pCurrentGoalDone;
	public Image         			m_pCompletedGoalTodo;			
	public Image         			m_pCompletedGoalDone;	
	
	private Animator				m_pAnimator;
	private Animator				m_pButtonAnimator;
	
	private ESagaWorldLevelState 	eSagaWorldLevelCurrentState = ESagaWorldLevelState.ERROR;
	/// <summary>
	/// Starts true; only CheckInScreen changes it.
	/// </summary>
	private bool					m_bInScreen = true;
	
	
	protected void Awake()
	{
		// m_pButton must be assigned before Awake, which caches its animator and adds the click
		// sound listener.
		m_pButtonAnimator = m_pButton.GetComponent<Animator>();
		m_pButton.onClick.AddListener(OnClick);
	}

	public bool CheckInScreen()
	{				
		m_bInScreen = false;

		// transform.position is tested as pixel coordinates using only x and y; Rect.Contains
		// excludes the right and top edges, so with a 1080-wide screen x = 1080 counts as off
		// screen.
		if (new Rect(0, 0, Screen.width, Screen.height).Contains ( gameObject.transform.position)) {
			m_bInScreen = true;
		}

		// activate/deactivate game object and animators
		SetElementsVisible(m_bInScreen);

		return m_bInScreen;
	}	

	public void SetElementsVisible(bool visible)
	{
		// This can still be called on an inactive object, since it is a plain method call, so
		// CheckInScreen can show it again later.
		gameObject.SetActive (visible);

		// m_pAnimator stays null until the first SetState, so before that only the button animator
		// is toggled.
		if(m_pAnimator!=null){
			m_pAnimator.enabled = visible;
		}
		if(m_pButtonAnimator!=null){
			m_pButtonAnimator.enabled = visible;
		}
	}
	
	public void SetState(ESagaWorldLevelState eSagaWorldLevelState, Color pLockedColor, Color pUnLockedColor, int nWorldID, int nLevelId, int nLevelIdToDisplay)
	{
		// CURRENT_STATE keeps the stored state, so the texts, icons and clip are reapplied without
		// changing it.
		if (eSagaWorldLevelState != ESagaWorldLevelState.CURRENT_STATE)
		{
			this.eSagaWorldLevelCurrentState = eSagaWorldLevelState;
		}
		UpdateComponents(pLockedColor, pUnLockedColor, nWorldID, nLevelId, nLevelIdToDisplay);

		// change state
		m_pAnimator = gameObject.GetComponent<Animator>();
		if (m_pAnimator != null) 
		{
			m_pAnimator.enabled = false;
			// Disabling and re-enabling resets the animator before a clip is chosen.
			m_pAnimator.enabled = true;
		
			// False when the object is inactive, e.g. after CheckInScreen found it off screen; the
			// state is still stored, but no clip is played.
			if(m_pAnimator.isActiveAndEnabled){
				switch (eSagaWorldLevelCurrentState) 
				{
				case ESagaWorldLevelState.ERROR:
				case ESagaWorldLevelState.locked_IDLE:
					m_pAnimator.Play("sagaLvBt_locked_IDLE");
					break;									
				case ESagaWorldLevelState.locked_TO_current_goal_todo:
					m_pAnimator.Play("sagaLvBt_locked_TO_currentGoalTodo");
					break;									
				case ESagaWorldLevelState.current_goal_todo_IDLE:
					m_pAnimator.Play("sagaLvBt_currentGoalTodo_IDLE");
					break;															
				case ESagaWorldLevelState.current_goal_todo_TO_current_goal_done:
					m_pAnimator.Play("sagaLvBt_currentGoalTodo_TO_currentGoalDone");
					break;
				case ESagaWorldLevelState.current_goal_done_IDLE:
					m_pAnimator.Play("sagaLvBt_currentGoalDone_IDLE");
					break;				
				case ESagaWorldLevelState.current_goal_todo_TO_completed_goal_todo:
					
					// Logged on every SetState call in this state, before the clip starts.
					Statistics.OnEventUnlockAnim(nWorldID, nLevelId);
					m_pAnimator.Play("sagaLvBt_currentGoalTodo_TO_completedGoalTodo");
					break;
				case ESagaWorldLevelState.current_goal_done_TO_completed_goal_done:

					Statistics.OnEventUnlockAnim(nWorldID, nLevelId);
					m_pAnimator.Play("sagaLvBt_currentGoalDone_TO_completedGoalDone");
					break;
					
				case ESagaWorldLevelState.completed_goal_todo_IDLE:
					m_pAnimator.Play("sagaLvBt_completedGoalTodo_IDLE");
					break;					
				case ESagaWorldLevelState.completed_goal_todo_TO_completed_goal_done:
					m_pAnimator.Play("sagaLvBt_completedGoalTodo_TO_completedGoalDone");
					break;
				case ESagaWorldLevelState.completed_goal_done_IDLE:
					m_pAnimator.Play("sagaLvBt_completedGoalDone_IDLE");
					break;	
				}				
			}

		}
		// The button animator is reset in every state, even if the object's own animator is
		// missing.
		if(m_pButtonAnimator != null){
			m_pButtonAnimator.enabled = false;
			m_pButtonAnimator.enabled = true;
		}
	}

	/// <summary>
	/// Sets everything SetState shows except the animation: number texts, text colors, goal
	/// sprites, and whether a variation icon replaces the number.
	/// </summary>
	private void UpdateComponents(Color pLockedColor,  Color pUnLockedColor, int nWorldID,  int nLevelId, int nLevelIdToDisplay) 
	{
		// no
		for(int i=0; i < m_arrLevelNoTexts.Count ; i++){
			m_arrLevelNoTexts[i].text = nLevelIdToDisplay.ToString();
		}
		
		// locked texts
		for (int j=0; j < m_arrLockedTextsToColor.Count; j++) 
		{

			// Only RGB is taken from the given color; each text keeps its own alpha, e.g. alpha
			// 0.5 with locked color (1,0,0,1) gives (1,0,0,0.5).
			Color pColor = new Color();
			pColor.a = m_arrLockedTextsToColor[j].color.a;
			pColor.r = pLockedColor.r;
			pColor.g = pLockedColor.g;
			pColor.b = pLockedColor.b;
			
			m_arrLockedTextsToColor[j].color = pColor;
		}

		// unlocked texts
		for (int j=0; j < m_arrUnLockedTextsToColor.Count; j++) 
		{
			
			Color pColor = new Color();
			pColor.a = m_arrUnLockedTextsToColor[j].color.a;
			pColor.r = pUnLockedColor.r;
			pColor.g = pUnLockedColor.g;
			pColor.b = pUnLockedColor.b;
			
			m_arrUnLockedTextsToColor[j].color = pColor;
		}

		// icons
		m_pCurrentGoalTodo.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_pImgItemForLevelBtn;
		m_pCurrentGoalDone.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_pImgItemForLevelBtn;
		m_pCompletedGoalTodo.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_pImgItemForLevelBtn;
		m_pCompletedGoalDone.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldID].m_pImgItemForLevelBtn;					

		// variations icons
		EHatType eHatTypeUnlock  = GlobalDataManager.Instance.m_pHatsGlobalsData.SagaLevelUnlockingNewHat(nWorldID, nLevelId);
		
		// get the identifier for the variation icon: if a variation unlocking
		ETutorialType eTutorialType = GlobalDataManager.hats.GetTutorialType(eHatTypeUnlock);
		
		// override for a normal tutorial assoc
		if(eTutorialType == ETutorialType.NONE){
			// A hat unlocked at this level takes priority; the level's own tutorial is used only
			// when the hat gives NONE.
			eTutorialType = TutorialEntity.SagaLevelTutorialType(nWorldID, nLevelId);
		}
		
		if (eTutorialType != ETutorialType.NONE) 
		{			
			GameplayVariationIconFromSagaMapAssoc pGameplayVariationIconFromSagaMapAssoc = GlobalDataManager.Instance.GameplayVariationIconsFromSagaMapAssocList.Find(delegate (GameplayVariationIconFromSagaMapAssoc x) {return x.m_eType==eTutorialType;});	
			
			// If no entry matches the type, Find returns null, so this image and the variation
			// images keep their previous sprites while still being shown.
			if(pGameplayVariationIconFromSagaMapAssoc != null){
				m_pCurrentVariationImages.sprite = pGameplayVariationIconFromSagaMapAssoc.m_pSpriteMap;
			}
			
			// if there is a variation to show, show the icon and hide the no
			for(int i=0; i < m_arrVariationImages.Count ; i++){
				
				m_arrVariationImages[i].gameObject.SetActive(true);
				
				if(pGameplayVariationIconFromSagaMapAssoc != null
				   && pGameplayVariationIconFromSagaMapAssoc.m_pSpriteMap != null){
					m_arrVariationImages[i].sprite = pGameplayVariationIconFromSagaMapAssoc.m_pSpriteMap;
				}
			}
			// Any type other than NONE hides the level number in favour of the icon.
			for(int i=0; i < m_arrLevelNoTexts.Count ; i++){
				m_arrLevelNoTexts[i].gameObject.SetActive(false);
			}			
		}
		else
		{
			// set the default sprite
			m_pCurrentVariationImages.sprite = m_pCurrentVariationDefaultSprite;
						
			// default is no variation
			for(int i=0; i < m_arrVariationImages.Count ; i++){						
				m_arrVariationImages[i].gameObject.SetActive(false);
			}
			// show the number instead
			for(int i=0; i < m_arrLevelNoTexts.Count ; i++){
				m_arrLevelNoTexts[i].gameObject.SetActive(true);
			}			
		}
	}
	
	private bool IsAnimatorPlaying()
	{
		// Returns false with no animator, so UpdateUI then reports the transition as finished at
		// once.
		return (m_pAnimator != null && m_pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f);
	}
	
	public void UpdateUI(SagaMenu pSagaMenu)
	{
		// Both goal transitions report to SHOW__LEVEL_COMPLETE_GOAL; idle states and the rest
		// report nothing.
		if(eSagaWorldLevelCurrentState == ESagaWorldLevelState.current_goal_todo_TO_current_goal_done ||
			eSagaWorldLevelCurrentState == ESagaWorldLevelState.completed_goal_todo_TO_completed_goal_done)
		{
			if(pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__LEVEL_COMPLETE_GOAL)
			{
				if(IsAnimatorPlaying()==false)
				{		
					pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__LEVEL_COMPLETE_GOAL, false);	
				}
			}
		}
		else if(eSagaWorldLevelCurrentState == ESagaWorldLevelState.current_goal_todo_TO_completed_goal_todo ||
				eSagaWorldLevelCurrentState == ESagaWorldLevelState.current_goal_done_TO_completed_goal_done)
		{
			if(pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED)
			{
				if(IsAnimatorPlaying()==false)
				{		
					pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED, false);	
				}
			}
		}
		else if(eSagaWorldLevelCurrentState == ESagaWorldLevelState.locked_TO_current_goal_todo)
		{
			if(pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT)
			{
				if(IsAnimatorPlaying()==false)
				{		
					pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT, false);	
				}
			}			
		}
	}

	public bool IsInScreen()
	{
		return m_bInScreen;
	}

	public void OnClick()
	{
		// Only plays the button sound; the listener is added in Awake.
		SpecificAudioManager.Instance.OnButtonPress ();
	}
}
