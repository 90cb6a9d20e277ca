/*
 * Spawns and runs a collectible item that sits on a maze tile or wanders, removes itself after a
 * timer, and is eaten on contact with the Pacman object unless a hat spell or mine holds it. Init
 * reads the kind from type, sets the fruit ID and the autodestroy time, then chooses a tile with
 * GetFruitTileIdx and a point on it with GetFruitPosition. Each StepUpdate blinks the sprite
 * during the last two seconds outside classic mode. GetCurrentSpeed both reports speed and clears
 * attackedBySpellID once its spell or mine is gone, and that is what lets OnCollidedWithPacman
 * accept the fruit again. MOVING_BAD_FRUIT changes its speed and target rules with blue time and
 * the ghosts' attack phase.
 */
using UnityEngine;

public class Fruit : InteractiveObject
{
	public SpriteRenderer fruitSpriteRenderer;
	public SpriteRenderer fruitTutorialHighLightSpriteRenderer;
	
	private EFruitIDs m_fruitID;
	/// <summary>
	/// Set only for MOVING_BAD_FRUIT; it makes GetCurrentSpeed, UseNewRandomTargetPoint and
	/// GetWantedTargetToReach depend on blue time and the attack phase.
	/// </summary>
	private bool m_bUseMovingStates;

	public override void Init(EInteractiveObjectType eInteractiveObjectType)
	{
		base.Init(eInteractiveObjectType);

		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		
		needUpdate = true;
		isMoving = false;

		m_bUseMovingStates = false;

		switch (type)
		{
			case EInteractiveObjectType.MOVING_FRUIT:
				// Each case sets the ID and timer before placement; only FRUIT gets its sprite
				// replaced inside SetFruitID.
				SetFruitID(Logics.GetGameplayDataManager().GetMovingFruitID());
				SetAutodestroyTimer(Logics.GetGameplayDataManager().GetMovingFruitTime());
				isMoving = true;
				break;

			case EInteractiveObjectType.MOVING_BAD_FRUIT:
				SetFruitID(Logics.GetGameplayDataManager().GetMovingBadFruitID());
				SetAutodestroyTimer(Logics.GetGameplayDataManager().GetMovingBadFruitTime());
				isMoving = true;
				m_bUseMovingStates = true;
				break;

			case EInteractiveObjectType.FRUIT:
			default:
				SetFruitID(Logics.GetGameplayDataManager().GetFruitID());
				SetAutodestroyTimer(Logics.GetGameplayDataManager().GetFruitTime());
				break;
		}

		// Placement runs after the switch because GetFruitTileIdx filters tiles by type, for
		// example keeping MOVING_BAD_FRUIT away from Pacman.
		int nTargetFruitTileIdx = GetFruitTileIdx();
		SetPosition(GetFruitPosition(nTargetFruitTileIdx));

		if (isMoving)
		{
			// The first target is the spawn point itself, with a random heading.
			targetPoint = transform.position;
			SetDirection(DirectionVector2.GetRandomDirection());
		}

		// The highlight sprite survives only for a FRUIT in a tutorial stage while that tutorial
		// entity is active; every other case clears it.
		if (type == EInteractiveObjectType.FRUIT && Logics.IsTutorialStage() && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_1_V2_FRUIT_HIGHLIGHT))
		{
			//Do Nothing. Keeping the sprite for now.
		}
		else
		{
			fruitTutorialHighLightSpriteRenderer.sprite = null;
		}
	}

	public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);

		// Blinking applies only while the timer is still running and the object is neither marked
		// for destruction nor exempt from timed removal.
		if (!markedToDestroy && !disableAutodestroyOnTimer && autodestroyTimer > 0.0f)
		{
			if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
			{
				fruitSpriteRenderer.color = Color.white;
			}
			else
			{
				// Blink maths: a 2000 ms window shown 4 times gives slots of 2000 / (2 * 4) = 250
				// ms. Above 2000 ms the fruit is white; below, an even slot index (ms / 250) shows
				// it and an odd one hides it. For example, 1.7 s gives 1700 / 250 = 6 and is
				// visible, while 1.9 s gives 7 and is hidden.
				int msTimeGameplayData = (int)(autodestroyTimer * 1000.0f);

				int msTotalTimeGameplayData = 2 * 1000;
				int iTimesTotalTimeShown = 4;

				if ((msTimeGameplayData > msTotalTimeGameplayData) || (msTimeGameplayData <= msTotalTimeGameplayData && ((msTimeGameplayData / (msTotalTimeGameplayData / (2 * iTimesTotalTimeShown))) % 2) == 0))
				{
					fruitSpriteRenderer.color = Color.white;
				}
				else
				{
					fruitSpriteRenderer.color = Color.clear;
				}
			}
		}
	}

	public override bool OnCollidedWithPacman()
	{
		// A fruit held by a spell or mine cannot be eaten: it is not marked for destruction and
		// the call returns false.
		if (attackedBySpellID == -1)
		{
			base.OnCollidedWithPacman();
			LogicsManager.Instance.GetLogics().pLevelManager.OnFruitEaten(this, true, false, false);
			
			if (type == EInteractiveObjectType.FRUIT && Logics.IsTutorialStage() && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_1_V2_FRUIT_HIGHLIGHT))
			{
				// Eating the highlighted tutorial fruit records that tutorial entity as displayed.
				PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_LEVEL_1_V2_FRUIT_HIGHLIGHT);
			}

			markedToDestroy = true;

			return true;
		}
		return false;
	}

	private int GetFruitTileIdx()
	{
		StageMazeData pStageMaze = Logics.GetGameplayDataManager().GetStageMazeData();

		int nTileIdx = -1;

		if (Logics.GetGameplayDataManager().GetCurrentMaze_IsRandomFruitEnabled())
		{
			// Random.Range with ints excludes the upper bound, so the start is a valid tile index.
			int nStartRandomTileIndex = Random.Range(0, pStageMaze.m_arrTilesData.Length);

			//Compute the Bad Fruit Distance from Pacman
			int numTilesCheckedForPacmanDistance = 6;
			int pcRowIdx = -1;
			int pcColIdx = -1;
			// Pacman's crtCellId is turned into a row and column for the distance test below.
			pStageMaze.GetTileRowColumn(LogicsManager.Instance.GetLogics().pPacman.crtCellId, ref pcRowIdx, ref pcColIdx);

			for (int i = 0; i < pStageMaze.m_arrTilesData.Length; i++)
			{
				// The scan wraps around from the random start: with 100 tiles and a start of 97 it
				// visits 97, 98, 99, 0, 1 and so on, each tile once, and the first acceptable tile
				// wins.
				int nTestTileIdx = (nStartRandomTileIndex + i) % pStageMaze.m_arrTilesData.Length;
				int _nTestRow = -1;
				int _nTestColumn = -1;
				pStageMaze.GetTileRowColumn(nTestTileIdx, ref _nTestRow, ref _nTestColumn);

				bool canPlaceTile = true;

				//Making the Bad Fruit Not Spawn Too Near Pacman.
				if (canPlaceTile && type == EInteractiveObjectType.MOVING_BAD_FRUIT)
				{
					// MOVING_BAD_FRUIT needs both row and column at least 6 away. With Pacman at
					// row 10, column 10, tile (3, 20) passes, but tile (3, 10) fails on its column
					// even though it is 7 rows away.
					canPlaceTile = false;
					if (_nTestRow <= pcRowIdx - numTilesCheckedForPacmanDistance || _nTestRow >= pcRowIdx + numTilesCheckedForPacmanDistance)
					{
						if (_nTestColumn <= pcColIdx - numTilesCheckedForPacmanDistance || _nTestColumn >= pcColIdx + numTilesCheckedForPacmanDistance)
						{
							canPlaceTile = true;
						}
					}
				}
				
				//Don't Spawn inside boundaries
				//There are either 2 or 3 Walls to the Left/Right
				if (canPlaceTile
				    && _nTestRow != 0
				    && _nTestRow != (pStageMaze.m_nHeight - 1)
				    && _nTestColumn != 0
				    && _nTestColumn != (pStageMaze.m_nWidth - 1))
				{
					// Border rows and columns are never chosen, because every later check sits
					// inside this test. The live tile comes from the logic maze, while the tile
					// type and object list are read from the static maze data at the same index.
					StageMazeTile pTestMazeTile = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nTestTileIdx];
					
					// Only PATH tiles can hold the fruit.
					if (Logics.GetGameplayDataManager().GetStageMazeData().m_arrTilesData[nTestTileIdx].m_eTileType != StageMazeTileData.ETileType.PATH)
					{
						canPlaceTile = false;
					}
					
					//Only moving/normal fruits can't intersect with pellets.
					if (canPlaceTile && (type == EInteractiveObjectType.FRUIT))
					{
						// Only FRUIT is checked against the live tile's contents; the moving kinds
						// may spawn on pellets or other objects.
						if (
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.PELLET) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.FRUIT) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.POWER_PELLET) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.BONUS_FRUIT_PELLET) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.FAT_PELLET) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.FAST_PELLET) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.VORTEX) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.PORTAL_1) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.PORTAL_2) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.PORTAL_3) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.HIDING_PLACE) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.UNLOCK_HAT_PIRATE) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.UNLOCK_HAT_ZEUS) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.UNLOCK_HAT_MAGICIAN) ||
						    pTestMazeTile.HasContentOfType(EInteractiveObjectType.UNLOCK_HAT_ALIEN)
						   )
						{
							canPlaceTile = false;
						}
					}

					if (canPlaceTile)
					{
						// The tile's static object list must contain at least one of the listed
						// types; an empty list leaves isFreeTile false and rejects the tile.
						bool isFreeTile = false;

						for (int j = 0; j < pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects.Count; j++)
						{
							if (pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.NULL ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.FRUIT ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.BONUS_FRUIT_PELLET ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__ON_A_SPEED_SLOW_TILE ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__NO_TURN_STRAIGHT ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__ON_A_SPEED_UP_TILE ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__NO_TURN__RIGHT ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__NO_TURN__LEFT ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__NO_TURN__UP ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.GHOST_MOVE__NO_TURN__DOWN ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.FAT_PELLET ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.FAST_PELLET ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.NULL ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.HIDING_PLACE ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.SPEED_BUMP ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.SPEED_HIGH ||
							    pStageMaze.m_arrTilesData[nTestTileIdx].m_arrInteractiveObjects[j] == EInteractiveObjectType.UNLOCK_HAT_TRIGGER)
							{
								isFreeTile = true;
								break;
							}
						}

						if (isFreeTile)
						{
							nTileIdx = nTestTileIdx;
							break;
						}
					}
				}
			}
		}

		// If no tile was accepted, or random placement is off, the fruit uses the maze's fixed
		// fruit row and column.
		if (nTileIdx == -1)
		{
			nTileIdx = pStageMaze.GetTileIdx(pStageMaze.m_pFruit.m_nRowPosition, pStageMaze.m_pFruit.m_nColumnPosition);
		}

		return nTileIdx;
	}

	private Vector2 GetFruitPosition(int nTileIdx)
	{
		// With random placement on, even the fallback tile is used at its center; otherwise the
		// sub-position comes from the maze's fruit data.
		if (Logics.GetGameplayDataManager().GetCurrentMaze_IsRandomFruitEnabled())
		{
			return LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nTileIdx].GetSubPosition(ETileSubpositionType.CENTER);
		}
		else
		{
			StageMazeData pStageMaze = Logics.GetGameplayDataManager().GetStageMazeData();

			return LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nTileIdx].GetSubPosition(pStageMaze.m_pFruit.m_eTileSubpositionType);
		}
	}

	private void SetFruitID(EFruitIDs eFruitID)
	{
		m_fruitID = eFruitID;

		// Only enables the Animator; no clip is chosen here.
		Animator animator = GetComponent<Animator>();
		if (animator)
		{
			animator.enabled = true;
		}

		if (type == EInteractiveObjectType.FRUIT) 
		{
			// The sprite is looked up by ID in the fruit data list; the moving kinds keep whatever
			// sprite they already have.
			FruitNameAndSpritePerTypedata pFruitData = (Logics.GetGameplayDataManager().GetFruitsDataPerTypeList()).Find(x => x.m_eFruitID == m_fruitID);
			fruitSpriteRenderer.sprite = pFruitData.m_pSprite;
		}
		
		fruitSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_INTERACTIVE_FRUIT);
	}

	public override float GetCurrentSpeed()
	{
		// The fruit stops only while the matching hat is selected and an object of that kind with
		// this id is still active. Otherwise attackedBySpellID is reset to -1 as a side effect, so
		// calling this getter also frees the fruit for OnCollidedWithPacman.
		if (attackedBySpellID != -1)
		{
			bool bFruitAttackedByMagicianSpell = 
				(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_MAGICIAN) &&
				LogicsManager.Instance.GetLogics().pInteractiveManager.ExistActiveObject(EInteractiveObjectType.HAT_MAGICIAN__SPELL, attackedBySpellID);

			if (bFruitAttackedByMagicianSpell)
			{
				return 0.0f;
			}

			bool bFruitAttackedByAlienMine =
				(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_ALIEN) &&
				LogicsManager.Instance.GetLogics().pInteractiveManager.ExistActiveObject(EInteractiveObjectType.HAT_ALIEN__MINE, attackedBySpellID);

			if (bFruitAttackedByAlienMine)
			{
				return 0.0f;
			}

			//The Spell\Mine disappeared and the Fruit speed must be back to normal
			attackedBySpellID = -1;
		}

		float fSpeedMultiplier = 1.0f;
		switch (type)
		{
			case EInteractiveObjectType.MOVING_FRUIT:
				fSpeedMultiplier = Logics.GetGameplayDataManager().GetMovingFruitsSpeedMultiplier();
				break;

			case EInteractiveObjectType.MOVING_BAD_FRUIT:
				fSpeedMultiplier = Logics.GetGameplayDataManager().GetMovingBadFruitsSpeedMultiplier();
				break;

			case EInteractiveObjectType.FRUIT:
			default:
				break;
		}

		// MOVING_BAD_FRUIT uses normal ghost speed during blue time; every other case uses
		// frightened ghost speed, and both are scaled by the type's multiplier.
		if (m_bUseMovingStates && LogicsManager.Instance.GetLogics().pLevelManager.IsBlueTimeOn())
		{
			float norm = Logics.GetGameplayDataManager().GetGhostSpeedNormal();
			return norm * fSpeedMultiplier;
		}
		else
		{
			float fVal = Logics.GetGameplayDataManager().GetGhostSpeedFrightened();
			return fVal * fSpeedMultiplier;
		}
	}

	public override bool UseNewRandomTargetPoint()
	{
		// False only for MOVING_BAD_FRUIT during blue time.
		bool ret = (!m_bUseMovingStates || !LogicsManager.Instance.GetLogics().pLevelManager.IsBlueTimeOn());
		return ret;
	}
	
	public override Vector2 GetWantedTargetToReach()
	{
		Vector2 vWantedTarget = Vector2.zero;

		//Using the same behaviour of GhostBlinky
		if (m_bUseMovingStates && LogicsManager.Instance.GetLogics().pGhostsManager.crtAttackSequenceIsAttack)
		{
			// Only MOVING_BAD_FRUIT during the attack phase gets the attacking target; every other
			// fruit, and the bad fruit while resting, gets the resting target.
			vWantedTarget = GhostBlinky.GetStaticAttackingTarget();
		}
		else
		{
			vWantedTarget = GhostBlinky.GetStaticRestingTarget();
		}

		return vWantedTarget;
	}
}
