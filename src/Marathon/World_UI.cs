/*
 * Lays out and refreshes one world section of a saga map: a background image, an optional epic
 * chest, an optional gate and a list of level entries. InitEpicChest, InitGate and one
 * InitSagaLevel call per level resolve components from prefab instances and record each item's
 * local Y. SetWorldYAndGetWorldHeight then places the image and turns those Ys into scaled,
 * world-offset values. RefreshUI sets gate, chest and level visuals from progress held by
 * SagaManager and PlayerProgressManager. Where the SagaMenu animation state has not yet passed an
 * unlock step, the item is held in its before or transition state. Most buttons become clickable
 * only when that state is ALL_DONE.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

[Serializable]
public class World_UI : MonoBehaviour
{
	#region General
	public RectTransform m_Image;
	/// <summary>
	/// Y given to the world by the last SetWorldYAndGetWorldHeight call.
	/// </summary>
	[HideInInspector] public float m_fY = 0.0f;
	//....................
	public PrefabInstance m_pEpicChestPrefab;
	[HideInInspector] public SagaMapEpicChest m_pSagaMapEpicChest;
	/// <summary>
	/// Local Y recorded by InitEpicChest, then rewritten in place by SetWorldYAndGetWorldHeight
	/// into a scaled, world-offset Y.
	/// </summary>
	[HideInInspector] public float m_fEpicChestY = 0.0f;
	//....................
	public PrefabInstance m_pGatePrefab;
	[HideInInspector] public SagaMapGate m_pSagaMapGate;
	[HideInInspector] public float m_fGateY = 0.0f;
	//....................
	public List<GameObject> m_arrLevels;
	[HideInInspector] public List<SagaLevel> m_arrSagaLevels;
	/// <summary>
	/// World index used in every progress query and passed to the chest, gate and level states; it
	/// starts at -1.
	/// </summary>
	[HideInInspector] public int m_nIdx = -1;
	//....................
	public Color m_pUnLockedTextsToColor = Color.white;

	/// <summary>
	/// End points of the per-level color ramp computed by GetLevelColor.
	/// </summary>
	public Color m_pColorForFirstLevel = Color.white;
	public Color m_pColorForLastLevel = Color.white;
	#endregion

	#region WORLD
	/// <summary>
	/// Call after the Init methods, because it rewrites their stored Ys in place; a second call
	/// scales and offsets them again. Example: a level with local Y 100, scale 0.5 and fY 2000
	/// becomes 100 * 0.5 + 2000 = 2050. The return value is the image rect height times the scale,
	/// for example 1600 * 0.5 = 800.
	/// </summary>
	public float SetWorldYAndGetWorldHeight(float fY, float fScaleFactor)
	{
		m_fY = fY;
		m_Image.localPosition = new Vector3(m_Image.localPosition.x, m_fY, m_Image.localPosition.z);
		if(m_pSagaMapEpicChest != null)
		{
			m_fEpicChestY *= fScaleFactor;
			m_fEpicChestY += m_fY;
		}
		if(m_pSagaMapGate != null)
		{
			m_fGateY *= fScaleFactor;
			m_fGateY += m_fY;
		}
		for (int i = 0; i < m_arrSagaLevels.Count; i++)
		{
			m_arrSagaLevels[i].m_fY *= fScaleFactor;
			m_arrSagaLevels[i].m_fY += m_fY;
		}
		
		return (fScaleFactor * m_Image.rect.height);
	}
	#endregion

	public void RefreshUI(SagaMenu pSagaMenu)
	{
		RefreshGateUI(pSagaMenu);
		RefreshEpicChestUI(pSagaMenu);
		RefreshSagaLevelsUI(pSagaMenu);
	}

	public void UpdateUI(SagaMenu pSagaMenu)
	{
		// Forwards UpdateUI to the gate, the chest, and each level's roads and button.
		if(m_pSagaMapGate != null)
		{
			m_pSagaMapGate.UpdateUI(pSagaMenu);
		}

		if(m_pSagaMapEpicChest != null)
		{
			// A chest shown as UNLOCKED is re-read from progress, so one that has become OPENED
			// since the last refresh switches state without the new flag.
			if(m_pSagaMapEpicChest.eEpicChestCurrentState == EEpicChestState.UNLOCKED)
			{
				EEpicChestState state = PlayerProgressManager.GetEpicChestState(m_nIdx);
				if(state == EEpicChestState.OPENED)
				{
					m_pSagaMapEpicChest.SetState(state, m_nIdx, false);
				}
			}
			m_pSagaMapEpicChest.UpdateUI(pSagaMenu);
		}

		for (int i = 0; i < m_arrSagaLevels.Count; i++)
		{
			for (int j = 0; j < m_arrSagaLevels[i].m_arrRoads.Count; j++)
			{
				m_arrSagaLevels[i].m_arrRoads[j].UpdateUI(pSagaMenu);
			}
			
			m_arrSagaLevels[i].m_pSagaMapLevel.UpdateUI(pSagaMenu);
		}
	}
	
	#region REWARDTYPE
	#region EPICCHEST
	/// <summary>
	/// The chest field is reset first, so a missing prefab, object or component leaves no chest
	/// from an earlier call; each call that finds the chest adds another click listener.
	/// </summary>
	public void InitEpicChest()
	{
		m_pSagaMapEpicChest = null;
		if(m_pEpicChestPrefab != null)
		{
			GameObject buttonObj = m_pEpicChestPrefab.GetObject(false);
			if (buttonObj != null)
			{
				m_pSagaMapEpicChest = buttonObj.GetComponent<SagaMapEpicChest>();
				if (m_pSagaMapEpicChest != null)
				{
					// The Y and the Canvas come from the prefab holder's transform, not from the
					// instanced chest object.
					m_fEpicChestY = m_pEpicChestPrefab.transform.localPosition.y;
					m_pSagaMapEpicChest.pButton.onClick.AddListener(() => { OnEpicChestClicked(); });
					m_pSagaMapEpicChest.m_pCanvas = m_pEpicChestPrefab.gameObject.transform.GetComponent<Canvas>() ;
				}
			}
		}
	}

	/// <summary>
	/// Starts from the stored chest state. When this world is the old state's world of the last
	/// clicked level, and the menu has not reached DONE__SHOW__EPIC_CHEST_UNLOCK, the stored state
	/// is overridden. It shows LOCKED, flagged as new, before SHOW__EPIC_CHEST_UNLOCK and
	/// LOCKED_TO_UNLOCKED from then on. These comparisons depend on the numeric order of
	/// ESagaMenuAnimState.
	/// </summary>
	public void RefreshEpicChestUI(SagaMenu pSagaMenu)
	{
		if(m_pSagaMapEpicChest != null)
		{
			EEpicChestState state = PlayerProgressManager.GetEpicChestState(m_nIdx);
			
			bool bIsNewEpicChest = false;
			if (pSagaMenu.m_bIsNewEpicChestUnlocked && 
			    m_nIdx == pSagaMenu.m_pSagaLastClickedLevelOldState.m_nWorldIdx && 
			    pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_UNLOCK)
			{
				if (pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.SHOW__EPIC_CHEST_UNLOCK)
				{
					bIsNewEpicChest = true;
					state = EEpicChestState.LOCKED;
				}
				else
				{
					state = EEpicChestState.LOCKED_TO_UNLOCKED;
				}
			}
			
			m_pSagaMapEpicChest.SetState(state, m_nIdx, bIsNewEpicChest);
			m_pSagaMapEpicChest.DrawOnTop(false);
				
			// Disable button if not in the last anim state
			if(m_pSagaMapEpicChest.pButton)
			{
				m_pSagaMapEpicChest.pButton.interactable = (pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.ALL_DONE);
			}
		}
	}
	#endregion
	#endregion
	/// <summary>
	/// Lowers the chest's draw order, passes this world index and the chest object to the info
	/// popup, and only then switches to that popup screen.
	/// </summary>
	public void OnEpicChestClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		MenuManager.Instance.Get_SagaMenu().HideEpicChestUnlockHint();
		m_pSagaMapEpicChest.DrawOnTop(false);

		MenuManager.Instance.Get_EpicChestInfoPopupMenu().SetWorldIdx(m_nIdx, m_pSagaMapEpicChest.gameObject);
		MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_EPIC_CHEST_INFO, true, false);
	}
	#region GATE
	/// <summary>
	/// Same pattern as InitEpicChest, but the Y is read from the instanced gate's own transform.
	/// </summary>
	public void InitGate()
	{
		m_pSagaMapGate = null;
		if(m_pGatePrefab != null)
		{
			GameObject buttonObj = m_pGatePrefab.GetObject(false);
			if (buttonObj != null)
			{
				m_pSagaMapGate = buttonObj.GetComponent<SagaMapGate>();
				if (m_pSagaMapGate != null)
				{
					m_fGateY = m_pSagaMapGate.transform.localPosition.y;
					m_pSagaMapGate.pButton.onClick.AddListener(() => { OnGateClicked(); });
				}
			}
		}
	}

	public void RefreshGateUI(SagaMenu pSagaMenu)
	{
		if(m_pSagaMapGate != null)
		{
			// Unlike the chest, the new-gate match below uses the new state's last unlocked world
			// index.
			ESagaWorldGateState state = (SagaManager.Instance.IsWorldUnlocked(m_nIdx)) ? ESagaWorldGateState.unlocked_IDLE : ESagaWorldGateState.locked_IDLE;
			
			bool bIsNewGate = false;
			if (pSagaMenu.m_bIsNewGateUnlocked && 
			    m_nIdx == pSagaMenu.m_pSagaLastClickedLevelNewState.m_nLastUnlockedWordIdx && 
			    pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__GATE_UNLOCK)
			{
				if (pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.SHOW__GATE_UNLOCK)
				{
					bIsNewGate = true;
					state = ESagaWorldGateState.locked_IDLE;
				}
				else
				{
					state = ESagaWorldGateState.locked_TO_unlocked;
				}
			}
			
			m_pSagaMapGate.SetState(state, m_nIdx, bIsNewGate);
			
			// Disable button if not in the last anim state
			if(m_pSagaMapGate.pButton)
			{
				m_pSagaMapGate.pButton.interactable = (pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.ALL_DONE);
			}
		}
	}

	/// <summary>
	/// Does something only while the locked-gate hint tutorial entity is active and this world is
	/// still locked; any other click is ignored.
	/// </summary>
	public void OnGateClicked()
	{
		if(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT))
		{
			if(!SagaManager.Instance.IsWorldUnlocked(m_nIdx))
			{
				Statistics.OnEventGateStatus(m_nIdx);
				TutorialSagaGatePopupMenu.Show(ETutorialType.SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT, m_nIdx);
			}
		}
	}
	#endregion

	#region LEVELS
	/// <summary>
	/// Uses the object's position in m_arrLevels; an object not in the list falls back to index 0,
	/// which is the first-level color.
	/// </summary>
	public Color GetLevelColor(GameObject pLevel)
	{
		int nLevelId = 0;
		if (m_arrLevels != null && m_arrLevels.Count > 0)
		{
			for (int i = 0; i < m_arrLevels.Count; i++)
			{
				if (m_arrLevels[i] == pLevel)
				{
					nLevelId = i;
					break;
				}
			}
		}
		return GetLevelColor(nLevelId);
	}

	/// <summary>
	/// Linear ramp that divides by the level count, not by count minus one. Example: with 5 levels,
	/// first r 0 and last r 1, id 4 gives 0 + (1 * 4) / 5 = 0.8. Alpha is not set and keeps the
	/// value from new Color(). An empty or null list yields the first-level RGB.
	/// </summary>
	public Color GetLevelColor(int nLevelId)
	{
		Color csReturnColor = new Color();
		if (m_arrLevels != null && m_arrLevels.Count > 0)
		{
			// R Component
			csReturnColor.r = m_pColorForFirstLevel.r + (((m_pColorForLastLevel.r - m_pColorForFirstLevel.r)*nLevelId) / m_arrLevels.Count);
				
			// G Component
			csReturnColor.g = m_pColorForFirstLevel.g + (((m_pColorForLastLevel.g - m_pColorForFirstLevel.g)*nLevelId) / m_arrLevels.Count);
				
			// B Component
			csReturnColor.b = m_pColorForFirstLevel.b + (((m_pColorForLastLevel.b - m_pColorForFirstLevel.b)*nLevelId) / m_arrLevels.Count);
		}
		else
		{
			csReturnColor.r = m_pColorForFirstLevel.r;
			csReturnColor.g = m_pColorForFirstLevel.g;
			csReturnColor.b = m_pColorForFirstLevel.b;
		}
		
		return csReturnColor;
	}
	
	/// <summary>
	/// Adds one level entry; nLevelId must be a valid index into m_arrLevels. Its child objects are
	/// matched by exact name: TutorialHighlight, Road (there may be several) and Button.
	/// </summary>
	public void InitSagaLevel(int nLevelId, int nLevelIdToDisplay)
	{
		if (m_arrSagaLevels == null)
		{
			m_arrSagaLevels = new List<SagaLevel>();
			m_arrSagaLevels.Clear();
		}
		
		SagaLevel sagaLevel = new SagaLevel();
		sagaLevel.m_nIdx = nLevelId;
		
		// idx to display
		sagaLevel.m_nIdxToDisplay = nLevelIdToDisplay;
		
		// Get color 
		sagaLevel.m_pColor = GetLevelColor(sagaLevel.m_nIdx);
		
		// Tutorial highlight
		sagaLevel.m_pImgTutorialHighLight = null;
		sagaLevel.m_pCanvas = null;
		
		// roads
		sagaLevel.m_arrRoads = new List<SagaMapRoad>();
		sagaLevel.m_arrRoads.Clear();
		
		// button
		sagaLevel.m_pSagaMapLevel = null;
		
		// The level's Y starts at the level object's local Y; when the Button instance resolves,
		// the Button child's local Y is added.
		sagaLevel.m_fY = m_arrLevels[sagaLevel.m_nIdx].transform.localPosition.y;
		
		foreach (Transform item in m_arrLevels[sagaLevel.m_nIdx].transform)
		{
			if (item.name == "TutorialHighlight")
			{
				sagaLevel.m_pImgTutorialHighLight = item.GetComponent<Image>();
				if (sagaLevel.m_pImgTutorialHighLight != null)
				{
					sagaLevel.m_pCanvas = m_arrLevels[sagaLevel.m_nIdx].transform.GetComponent<Canvas>();
					sagaLevel.DrawOnTop(false);
				}
			}
			else if (item.name == "Road")
			{
				// Road and Button children must carry a PrefabInstance component, because pref is
				// used without a null check.
				PrefabInstance pref = item.GetComponent<PrefabInstance>();
				GameObject instanceObj = pref.GetObject(false);
				if (instanceObj != null)
				{
					SagaMapRoad road = instanceObj.GetComponent<SagaMapRoad>();
					sagaLevel.m_arrRoads.Add(road);
				}
			}
			else if (item.name == "Button")
			{
				PrefabInstance pref = item.GetComponent<PrefabInstance>();
				GameObject instanceObj = pref.GetObject(false);
				if (instanceObj != null)
				{
					sagaLevel.m_fY += item.localPosition.y;
					sagaLevel.m_pSagaMapLevel = instanceObj.GetComponent<SagaMapLevel>();
				}
			}
		}
		
		bool bUnlocked = SagaManager.Instance.IsMazeUnlocked(m_nIdx, sagaLevel.m_nIdx);
		
		if (sagaLevel.m_pSagaMapLevel != null)
		{
			// The lambda captures this sagaLevel, so each button reports its own index. The
			// interactable value set here is overwritten by RefreshSagaLevelsUI.
			sagaLevel.m_pSagaMapLevel.m_pButton.onClick.AddListener(() => { OnLevelButtonClicked(sagaLevel.m_nIdx); });
			sagaLevel.m_pSagaMapLevel.m_pButton.interactable = bUnlocked;
		}
		
		m_arrSagaLevels.Add(sagaLevel);
	}

	public void OnLevelButtonClicked(int sagaMazeIndex)
	{
		// The clicked world and level are recorded before any branch, so both paths below see the
		// same last-clicked data.
		SagaManager.Instance.SetSagaLastClickedLevelStateRMSData(m_nIdx, sagaMazeIndex);

		// World 0, level 0 skips the intro screen: it sets statistics, configures a saga level
		// with original speed, starts it and opens the in-game screen.
		if (m_nIdx == 0 && sagaMazeIndex == 0)
		{
			Statistics.SetProductType(Statistics.EProductType.LEVEL_START);
			Statistics.OnEventInventoryAll(true);
			LogicsManager.Instance.SetLevelToPlay(MenuManager.Instance.GetCurrentScreenType()
				, EGameType.GAME_TYPE_SAGA
				, 0
				, 0
				, ESpeedDifficultyID.SPEED_ORIGINAL
				, 0);
			LogicsManager.Instance.StartLevel(true);
			
			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);
		}
		else
		{
			if(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT))
			{
				// The level-two hint event is logged only when level 0 of world 0 is completed and
				// level 1 is not.
				if(SagaManager.Instance.IsMazeCompleted(0, 0) && !SagaManager.Instance.IsMazeCompleted(0, 1))
				{
					Statistics.OnEventTutorial(ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT, false);
				}
			}
			
			MenuManager.Instance.GoToIntroScreen(m_nIdx, sagaMazeIndex, EMenuScreenType.MENU_SCREEN_SAGA);
		}
	}

	#region GRA
	/// <summary>
	/// For each level, the flags below combine the last clicked level's old state and new state
	/// with the menu animation step, producing one road state and one level state.
	/// </summary>
	public void RefreshSagaLevelsUI(SagaMenu pSagaMenu)
	{
		for (int i = 0; i < m_arrSagaLevels.Count; i++)
		{
			#region DETERMINE_REFRESH_STATE
			bool bIsCurrentLevel = (pSagaMenu.m_pSagaLastClickedLevelOldState.m_nWorldIdx == m_nIdx &&
			                        pSagaMenu.m_pSagaLastClickedLevelOldState.m_nLevelIdx == m_arrSagaLevels[i].m_nIdx);
			
			bool bIsNewLevel = (pSagaMenu.m_bIsNewLevelUnlocked && 
			                    pSagaMenu.m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked == m_nIdx && 
			                    pSagaMenu.m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId == m_arrSagaLevels[i].m_nIdx);
			
			// The level that should show as current. While a level unlock has not reached
			// DONE__SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED, it is read from the old state
			// instead, so the previous current level keeps that role until its transition plays.
			bool bIsTheLastOnlyNewLevel = (pSagaMenu.m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked == m_nIdx && 
			                               pSagaMenu.m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId == m_arrSagaLevels[i].m_nIdx);
			
			if (pSagaMenu.m_bIsNewLevelUnlocked &&
			    pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED)
			{
				// Get new last unlocked level
				bIsTheLastOnlyNewLevel = (pSagaMenu.m_pSagaLastClickedLevelOldState.m_nLastWordIdxWithLevelsUnlocked == m_nIdx && 
				                          pSagaMenu.m_pSagaLastClickedLevelOldState.m_nLastUnlockedLevelId == m_arrSagaLevels[i].m_nIdx);
			}
			
			// When pSagaMenu.m_pToggle is on, every level counts as unlocked.
			bool bIsLevelUnlocked = (pSagaMenu.m_pToggle.isOn ? true : SagaManager.Instance.IsMazeUnlocked(m_nIdx, m_arrSagaLevels[i].m_nIdx));
			
			bool bIsSagaMazeObjectiveCompleted = (SagaManager.Instance.GetNoSagaMazeObjectiveCompleted(m_nIdx, m_arrSagaLevels[i].m_nIdx) != 0);
			#endregion
			
			#region ROADS_REFRESH
			// Current level exists
			if (m_arrSagaLevels[i].m_arrRoads.Count > 0)
			{
				for (int j = 0; j < m_arrSagaLevels[i].m_arrRoads.Count; j++)
				{
					ESagaWorldRoadState roadState = (bIsLevelUnlocked ? ESagaWorldRoadState.unlocked_IDLE : ESagaWorldRoadState.locked_IDLE);
					
					if (bIsNewLevel)
					{
						// The new level's roads stay locked_IDLE before SHOW__UNLOCK_ROAD and
						// animate locked_TO_unlocked until DONE__SHOW__UNLOCK_ROAD.
						if(pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__UNLOCK_ROAD)
						{
							// Stop at all road to level unlocked state
							if(pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.SHOW__UNLOCK_ROAD)
							{
								roadState = ESagaWorldRoadState.locked_IDLE;
							}
							else
							{
								roadState = ESagaWorldRoadState.locked_TO_unlocked;
							}
						}
					}
					
					// Update road
					m_arrSagaLevels[i].m_arrRoads[j].SetState(roadState, m_arrSagaLevels[i].m_pColor);
				}
			}
			// First level done, no current level
			else
			{
				if (bIsNewLevel)
				{
					// Next level to be done when finishing road animation
					if(pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__UNLOCK_ROAD)
					{
						// With no road to animate, the menu is advanced past the road step here.
						pSagaMenu.SetState(ESagaMenuAnimState.DONE__SHOW__UNLOCK_ROAD, false);
					}
				}
			}
			#endregion
			
			#region LEVELS_REFRESH
			
			// The branches are checked in order: goal completion on the last clicked level, then
			// the previous current level turning completed, then the new level turning from locked
			// to current, then the settled state.
			ESagaWorldLevelState levelState = ESagaWorldLevelState.ERROR;
			
			// Last left level clicked, let's check if level goal has been completed
			if (pSagaMenu.m_bIsNewLevelGoalCompleted && bIsCurrentLevel &&
			    pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__LEVEL_COMPLETE_GOAL)
			{
				if (pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.SHOW__LEVEL_COMPLETE_GOAL)
				{
					if (bIsTheLastOnlyNewLevel)
					{
						levelState = ESagaWorldLevelState.current_goal_todo_IDLE;
					}
					else
					{
						levelState = ESagaWorldLevelState.completed_goal_todo_IDLE;
					}
				}
				else
				{
					if (bIsTheLastOnlyNewLevel)
					{
						levelState = ESagaWorldLevelState.current_goal_todo_TO_current_goal_done;
					}
					else
					{
						levelState = ESagaWorldLevelState.completed_goal_todo_TO_completed_goal_done;
					}
				}
			}
			else if (pSagaMenu.m_bIsNewLevelUnlocked && bIsTheLastOnlyNewLevel && !bIsNewLevel &&
			         pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED)
			{
				if (pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED)
				{
					if (bIsSagaMazeObjectiveCompleted)
					{
						levelState = ESagaWorldLevelState.current_goal_done_IDLE;
					}
					else
					{
						levelState = ESagaWorldLevelState.current_goal_todo_IDLE;
					}
				}
				else
				{
					if (bIsSagaMazeObjectiveCompleted)
					{
						levelState = ESagaWorldLevelState.current_goal_done_TO_completed_goal_done;
					}
					else
					{
						levelState = ESagaWorldLevelState.current_goal_todo_TO_completed_goal_todo;
					}
				}
			}
			else if (pSagaMenu.m_bIsNewLevelUnlocked && bIsTheLastOnlyNewLevel && bIsNewLevel &&
			         pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT)
			{
				if (pSagaMenu.m_eSagaMenuAnimState < ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT)
				{
					levelState = ESagaWorldLevelState.locked_IDLE;
				}
				else
				{
					levelState = ESagaWorldLevelState.locked_TO_current_goal_todo;
				}
			}
			else
			{
				// Update state
				if (bIsLevelUnlocked)
				{
					// An unlocked level shows locked_IDLE only when it is the new level but not
					// yet the current one.
					if (!bIsNewLevel || (bIsNewLevel && bIsTheLastOnlyNewLevel))
					{
						if (bIsTheLastOnlyNewLevel)
						{
							if (bIsSagaMazeObjectiveCompleted)
							{
								levelState = ESagaWorldLevelState.current_goal_done_IDLE;
							}
							else
							{
								levelState = ESagaWorldLevelState.current_goal_todo_IDLE;
							}
						}
						else
						{
							if (bIsSagaMazeObjectiveCompleted)
							{
								levelState = ESagaWorldLevelState.completed_goal_done_IDLE;
							}
							else
							{
								levelState = ESagaWorldLevelState.completed_goal_todo_IDLE;
							}
						}
					}
					else
					{
						levelState = ESagaWorldLevelState.locked_IDLE;
					}
				}
				else
				{
					levelState = ESagaWorldLevelState.locked_IDLE;
				}
			}
			
			// Every level needs a resolved Button instance, because m_pSagaMapLevel is used here
			// without a null check.
			m_arrSagaLevels[i].m_pSagaMapLevel.SetState(levelState, m_arrSagaLevels[i].m_pColor, m_pUnLockedTextsToColor, m_nIdx, m_arrSagaLevels[i].m_nIdx, m_arrSagaLevels[i].m_nIdxToDisplay);
			
			// draw on top if tutorial highlight on
			m_arrSagaLevels[i].DrawOnTop(false);
			
			// Disable button if not in the last anim state or if level is locked 
			if(m_arrSagaLevels[i].m_pSagaMapLevel.m_pButton)
			{
				// The button is clickable only when the level is unlocked and the menu animation
				// is ALL_DONE.
				m_arrSagaLevels[i].m_pSagaMapLevel.m_pButton.interactable = (bIsLevelUnlocked && pSagaMenu.m_eSagaMenuAnimState == ESagaMenuAnimState.ALL_DONE);
			}
			#endregion
		}
	}
	#endregion
	#endregion
}
