/*
 * Shows the first objective of the current saga level: world item sprites, goal icon, goal text
 * and a progress count. It also drives the Animator with a trigger chosen from completion state
 * and the current menu screen. World and game IDs come from the round's static data, unless
 * m_bFakeGoal is set, which uses world 0, level 0 and the completed-pause look. RefreshUI runs on
 * every enable and re-arms the sound flag. Update then plays the goal-completed sound once, when
 * the completion clip passes its halfway point. OnAnimEnded advances the win-results menu state
 * through a logic event.
 */
using UnityEngine.UI;
using UnityEngine;

public class InfoGoalUI : MonoBehaviour
{
	public Image m_pImgWorldGoalItem_Gray;
	public Image m_pImgWorldGoalItem_Colored;
	public Image m_pImgGoal;
	public Text m_pTxtGoal;
	public Text m_pTxtGoalPercent;

	private Canvas m_pCanvas;

	private Animator m_pAnimator;

	private SagaMazeEntity m_pCurrentSagaMazeRef;

	/// <summary>
	/// Set once the completion sound has played; RefreshUI resets it, so the sound plays once per
	/// refresh.
	/// </summary>
	private bool m_bGoalCompletedPlayed = false;

	[HideInInspector]
	public bool m_bFakeGoal = false;

	void Awake() 
	{
		m_pCanvas = GetComponent<Canvas>();
		m_pAnimator = GetComponent<Animator>();
	}

	void OnEnable() 
	{
		RefreshUI();
	}

	void Update()
	{
		if(m_pAnimator != null && m_bGoalCompletedPlayed == false)
		{
			AnimatorStateInfo stateInfo = m_pAnimator.GetCurrentAnimatorStateInfo(0);
			var clipInfo = m_pAnimator.GetCurrentAnimatorClipInfo(0);
			// No clip info exists when layer 0 has no playing clip, so the check waits for a later
			// frame.
			if(clipInfo.Length == 0) { return; }
			var clip = clipInfo[0].clip;
			
			// A normalizedTime of 0.5 means halfway through the clip's first loop.
			if(clip.name == "InfoGoal_Completed_Animated" && stateInfo.normalizedTime >= .5f)
			{
				SpecificAudioManager.Instance.OnGoalCompleted();
				m_bGoalCompletedPlayed = true;
			}
		}
	}

	public void RefreshUI() 
	{
		// Resets any raised sorting order from a previous DrawOnTop(true).
		DrawOnTop(false);
		m_bGoalCompletedPlayed = false; 

		int worldID = 0;
		int gameID = 0;

		if (m_bFakeGoal == false) {
			worldID = Logics.s_pRoundStaticRMSData.nWorldID;
			gameID = Logics.s_pRoundStaticRMSData.nGameID;
		}
		
		// A negative ID stops the refresh and leaves the previously shown values in place.
		if (worldID < 0 || gameID < 0) { return; }

		m_pCurrentSagaMazeRef = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [worldID].m_arrLevels.m_arrSagaMazeEntityList [gameID];

		if(m_pCurrentSagaMazeRef == null) { return; }

		if (m_pImgWorldGoalItem_Gray != null)
        {
            m_pImgWorldGoalItem_Gray.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [worldID].m_pImgItemColored;
        }
        if (m_pImgWorldGoalItem_Colored != null)
        {
            m_pImgWorldGoalItem_Colored.sprite = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [worldID].m_pImgItemColored;
        }
		// Count of objectives completed for this level; only objective index 0 is displayed below.
		uint nCompleted = SagaManager.Instance.GetNoSagaMazeObjectiveCompleted(worldID, gameID);

		if (m_pImgGoal != null) 
		{
			m_pImgGoal.sprite = GoalSpriteAssoc.GetSprite(m_pCurrentSagaMazeRef.m_arrGameObjectives[0]);
		}

		if (m_pTxtGoal != null) 
		{
			// The objective text shows when the goal is fake, when nothing is completed, or when
			// exactly one is completed and either the goal was just completed or the level-2 hint
			// tutorial is active. For example, a count of 1 from an earlier run shows the "goal
			// completed" text instead.
			if(m_bFakeGoal || ( ((Logics.s_pRoundStaticRMSData.m_bGoalJustCompleted || PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT)) && nCompleted == 1) || (nCompleted <= 0)))
			{
				m_pTxtGoal.text = m_pCurrentSagaMazeRef.m_arrGameObjectives[0].GetInfoText();
			}
			else
			{
				m_pTxtGoal.text = GlobalDataManager.TXT.GOAL_COMPLETED.str;
			}
		}

		if (m_pTxtGoalPercent != null) 
		{
			EGameGoalType objectiveType = m_pCurrentSagaMazeRef.m_arrGameObjectives[0].m_eType;
			// These "don't" objective types never show a counter.
			if (m_bFakeGoal || (objectiveType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOSTS || 
				objectiveType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS ||
				objectiveType == EGameGoalType.GAME_OBJECTIVE_DON_T_LOSE_ANY_LIVES))
			{
				m_pTxtGoalPercent.text = string.Empty;
			}
			else
			{
				if ((Logics.s_pRoundStaticRMSData.m_bGoalJustCompleted && nCompleted == 1) || (nCompleted <= 0))
				{
					// Displays progress over target, e.g. "3 / 5".
					m_pTxtGoalPercent.text = string.Empty + m_pCurrentSagaMazeRef.m_arrGameObjectives[0].GetProgress() + " / " 
					+ m_pCurrentSagaMazeRef.m_arrGameObjectives[0].m_nTarget;
				}
				else
				{
					m_pTxtGoalPercent.text = string.Empty;
				}
			}
		}

		if (m_pAnimator != null) 
		{
			if(m_bFakeGoal)
			{
				m_pAnimator.SetTrigger("Completed_Idle_Pause");
			}
			else
			{
				// Completed_Animated fires only on the refresh right after completion. Clearing
				// the flag makes later refreshes choose Completed_Idle.
				if (Logics.s_pRoundStaticRMSData.m_bGoalJustCompleted && nCompleted == 1)
				{
					m_pAnimator.SetTrigger("Completed_Animated");
					Logics.s_pRoundStaticRMSData.m_bGoalJustCompleted  = false;
				}
				else if (nCompleted >= 1)
				{
					m_pAnimator.SetTrigger ("Completed_Idle");
				}
				else
				{
					// With nothing completed, the intro screen uses Neutral_Animated; other
					// screens choose by current progress against the target.
					EMenuScreenType screenType = MenuManager.Instance.GetCurrentScreenType();
					if(screenType == EMenuScreenType.MENU_SCREEN_SAGA_MAZE_INTRO)
					{
						m_pAnimator.SetTrigger("Neutral_Animated");
					}
					else
					{
						EGameGoalType objectiveType = m_pCurrentSagaMazeRef.m_arrGameObjectives[0].m_eType;
						if (objectiveType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOSTS || 
							objectiveType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS ||
							objectiveType == EGameGoalType.GAME_OBJECTIVE_DON_T_LOSE_ANY_LIVES)
						{
							// For "don't" goals, reaching the target shows the paused-completed
							// look and missing it shows Failed_Idle. Other goals show Failed_Idle
							// only on the win-results screen and Neutral_Idle elsewhere.
							if(m_pCurrentSagaMazeRef.m_arrGameObjectives[0].GetProgress() >= m_pCurrentSagaMazeRef.m_arrGameObjectives[0].m_nTarget)
							{
								m_pAnimator.SetTrigger("Completed_Idle_Pause");
							}
							else
							{
								m_pAnimator.SetTrigger("Failed_Idle");
							}
						}
						else
						{
							if(m_pCurrentSagaMazeRef.m_arrGameObjectives[0].GetProgress() >= m_pCurrentSagaMazeRef.m_arrGameObjectives[0].m_nTarget)
							{
								m_pAnimator.SetTrigger("Completed_Idle_Pause");
							}
							else
							{
								if(screenType == EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS)
								{
									m_pAnimator.SetTrigger("Failed_Idle");
								}
								else
								{
									m_pAnimator.SetTrigger("Neutral_Idle");
								}
							}
						}
					}
				}
			}
		}
	}

	public void DrawOnTop(bool b)
	{
		if(m_pCanvas == null) { return; }

		if(b)
		{
			m_pCanvas.overrideSorting = true;
			// Raised sorting order 10 while drawn on top.
			m_pCanvas.sortingOrder = 10;
		}
		else
		{
			m_pCanvas.overrideSorting = false;
		}
	}

	/// <summary>
	/// Called by the Goal_InfoScreen animations
	/// </summary>
	public void OnAnimEnded()
	{
		EventData data;
		data = new EventData();
		// Carries the next win-menu state, SCORE_COUNT_ANIM, in the event payload.
		data.valueInt = (int)SagaMazeWinResultsMenu.EState.SCORE_COUNT_ANIM;
		LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.SAGA_WIN_MENU_STATE), ref data);
	}


	public void EndCurrentAnimation()
	{
		// Passes the animator and this component to the shared UI helper with the flag set to
		// false.
		UIUtils.AnimatorEndCurrentAnimation(m_pAnimator, this, false);
	}
}
