/*
 * Drives a hazard object on the maze tile grid that calls KillMe on the Pacman object and turns
 * ghosts blue or kills them on contact. It can also switch on and off on a timer and shuttle
 * between two tiles. Init picks per-type animation clips and then calls SetStartProps; each
 * StepUpdate counts the on/off timer down, and UpdateAnim then shows the matching clip. All
 * runtime state (tile range, current target tile, active flag, timer) is read and written through
 * m_pInteractiveObjectRMSData, so the properties below are views onto that record rather than
 * fields of the component. A fire moves only after SetMovingFire is called with two different
 * tiles, and GetWantedTargetToReach then flips its target between them.
 */
using UnityEngine;

public class Fire : InteractiveObject
{
	public enum EFireState
	{
		OFF,
		ON,
		READY,

		/// <summary>
		/// COUNT is not a real state; it sizes m_arrAnimationNames so each of OFF, ON and READY
		/// gets a slot.
		/// </summary>
		COUNT
	}

	public int tileStartIdx
	{
		get { return m_pInteractiveObjectRMSData.m_nTileStartIdx; }
		set { m_pInteractiveObjectRMSData.m_nTileStartIdx = value; }
	}	
	
	public int tileEndIdx
	{
		get { return m_pInteractiveObjectRMSData.m_nTileEndIdx; }
		set { m_pInteractiveObjectRMSData.m_nTileEndIdx = value; }
	}

	private int currentTargetTileIDX
	{
		get { return m_pInteractiveObjectRMSData.m_nCurrentTargetTileIDX; }
		set { m_pInteractiveObjectRMSData.m_nCurrentTargetTileIDX = value; }
	}

	private bool activeFire
	{
		get { return m_pInteractiveObjectRMSData.m_bActive; }
		set { m_pInteractiveObjectRMSData.m_bActive = value; }
	}

	private bool isOnOff
	{
		get { return m_pInteractiveObjectRMSData.m_bOnOff; }
		set { m_pInteractiveObjectRMSData.m_bOnOff = value; }
	}

	private float timerOnOff
	{
		get { return m_pInteractiveObjectRMSData.m_fOnOffTimer; }
		set { m_pInteractiveObjectRMSData.m_fOnOffTimer = value; }
	}

	public SpriteRenderer fireSpriteRenderer;

	/// <summary>
	/// Starts as ON, the state SetStartProps requests; it changes only when OnChangeAnim finds an
	/// Animator, and UpdateAnim compares against it to avoid restarting the current clip.
	/// </summary>
	private EFireState m_eLastEFireState = EFireState.ON;
	/// <summary>
	/// Indexed by (int)EFireState and filled per type in Init before SetStartProps makes the first
	/// OnChangeAnim call read it.
	/// </summary>
	private string[] m_arrAnimationNames = new string[(int)EFireState.COUNT];

	public override void Init(EInteractiveObjectType eInteractiveObjectType)
	{
		base.Init(eInteractiveObjectType);

		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);

		fireSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_INTERACTIVE_FIRE);

		// -1 means no tile range until SetMovingFire supplies one.
		tileStartIdx = -1;
		tileEndIdx = -1;
		currentTargetTileIDX = -1;
		needUpdate = true;
		isMoving = false;

		switch (type)
		{
			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
				m_arrAnimationNames[(int)EFireState.OFF] = "anim_Fire_OnOff_Off";
				m_arrAnimationNames[(int)EFireState.READY] = "anim_Fire_OnOff_Ready";
				m_arrAnimationNames[(int)EFireState.ON] = "anim_Fire_OnOff_On";
				break;

			case EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
				m_arrAnimationNames[(int)EFireState.OFF] = "anim_Dragon_off";
				m_arrAnimationNames[(int)EFireState.READY] = "anim_Dragon_Ready";
				m_arrAnimationNames[(int)EFireState.ON] = "anim_Dragon_On";
				break;

			// The non-switching types use one clip for every state, so state changes chosen by
			// UpdateAnim leave their look unchanged.
			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS:
				m_arrAnimationNames[(int)EFireState.OFF] = "anim_Fire_Static";
				m_arrAnimationNames[(int)EFireState.READY] = "anim_Fire_Static";
				m_arrAnimationNames[(int)EFireState.ON] = "anim_Fire_Static";
				break;

			// Any type not listed above also falls through to the moving clip.
			case EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS:
			default:
				m_arrAnimationNames[(int)EFireState.OFF] = "anim_Fire_Moving";
				m_arrAnimationNames[(int)EFireState.READY] = "anim_Fire_Moving";
				m_arrAnimationNames[(int)EFireState.ON] = "anim_Fire_Moving";
				break;
		}

		SetStartProps();
	}

	public void SetStartProps()
	{
		// Every fire starts active; only the two ON_OFF types get the switching flag, beginning
		// with a full on-period on the timer.
		activeFire = true;
		isOnOff = false;
		timerOnOff = 0.0f;

		switch (type)
		{
			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
			case EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
				isOnOff = true;
				timerOnOff = Logics.GetGameplayDataManager().GetFireOnTime();
				break;

			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS:
			case EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS:
			default:
				break;
		}

		// Called directly rather than through UpdateAnim, so the ON clip restarts even when
		// m_eLastEFireState is already ON.
		OnChangeAnim(EFireState.ON);
	}

	public void OnChangeAnim(EFireState eFireState)
	{
		Animator animator = GetComponent<Animator>();
		if (animator)
		{
			m_eLastEFireState = eFireState;

			animator.enabled = true;
			// A zero-length CrossFade switches to the clip at once with no blend.
			animator.CrossFade(m_arrAnimationNames[(int)m_eLastEFireState], 0.0f);
		}
	}

	public void UpdateAnim()
	{
		// An active fire always shows ON, and within this class only switching fires ever clear
		// activeFire, so the other types stay ON.
		EFireState eNeedState = EFireState.ON;

		if (!activeFire)
		{
			// While off, the timer counts down the off-period: with an off-time of 3 and a ready
			// time of 1, the clip is OFF above 1 and READY from 1 down until StepUpdate turns the
			// fire back on.
			if (timerOnOff <= Logics.GetGameplayDataManager().GetFireReadyTimeUntilOn())
			{
				eNeedState = EFireState.READY;
			}
			else
			{
				eNeedState = EFireState.OFF;
			}
		}

		// Only a changed state reaches OnChangeAnim, so the running clip is not restarted every
		// step.
		if (eNeedState != m_eLastEFireState)
		{
			OnChangeAnim(eNeedState);
		}
	}

	public void SetMovingFire(int nTileStartIdx, int nTileEndIdx)
	{
		tileStartIdx = nTileStartIdx;
		tileEndIdx = nTileEndIdx;
		// Equal start and end indices give a fire that stays on one tile.
		isMoving = !(tileStartIdx == tileEndIdx);

		SetPosition(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[tileStartIdx].GetSubPosition(ETileSubpositionType.CENTER));
		if (isMoving)
		{
			considerOppositeDirection = true;
			targetPoint = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[tileStartIdx].GetSubPosition(ETileSubpositionType.CENTER);
			// With both current target and crtTileId on the start tile, the first
			// GetWantedTargetToReach call picks the end tile.
			currentTargetTileIDX = tileStartIdx;

			SetDirection(DirectionVector2.GetRandomDirection());
			crtTileId = tileStartIdx;
			SetNewWantedTargetPoint();

			SetTrackMovement(true);
		}
	}

	public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);

		// While frozen the on/off timer stops, but UpdateAnim below still runs.
		if (!InteractiveManager.m_bFreeze)
		{
			if (isOnOff)
			{
				// Uses the real step delta. When the time left is at or below one step, the state
				// flips and the timer reloads to the full new period, dropping the rest: 0.05 left
				// with a 0.1 step flips and reloads without taking off the extra 0.05.
				if (timerOnOff > fRealStepDeltaTime)
				{
					timerOnOff -= fRealStepDeltaTime;
				}
				else
				{
					if (activeFire)
					{
						activeFire = false;
						timerOnOff = Logics.GetGameplayDataManager().GetFireOffTime();
					}
					else
					{
						activeFire = true;
						timerOnOff = Logics.GetGameplayDataManager().GetFireOnTime();
					}
				}
			}
		}

		UpdateAnim();
	}

	public override bool OnCollidedWithPacman()
	{
		// An inactive fire does nothing here; the call returns false in every case.
		if (activeFire)
		{
			LogicsManager.Instance.GetLogics().pPacman.KillMe();
		}

		return false;
	}

	public override bool OnCollidedWithGhost(Ghost pGhost)
	{
		// In both branches, ghosts whose vortex state is other than NONE or DONE are ignored.
		if (type == EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF)
		{
			if (activeFire)
			{
				if ((pGhost.eUsingVortexState == ETeleportState.NONE) || (pGhost.eUsingVortexState == ETeleportState.DONE))
				{
					// A ghost in any listed state, including one already frightened by fire, is
					// marked with SetFrightenedFireKill and then killed.
					if ((pGhost.crtState == Ghost.EState.NORMAL) || (pGhost.crtState == Ghost.EState.FRIGHTENED) || (pGhost.crtState == Ghost.EState.FRIGHTENED_PARROT) || (pGhost.crtState == Ghost.EState.FRIGHTENED_FIRE) || (pGhost.crtState == Ghost.EState.FRIGHTENED_FIRE_KILL))
					{
						pGhost.SetFrightenedFireKill();
						pGhost.KillMe();
					}
				}
			}
		}
		else
		{
			if (activeFire)
			{
				if ((pGhost.eUsingVortexState == ETeleportState.NONE) || (pGhost.eUsingVortexState == ETeleportState.DONE))
				{
					// A ghost already in FRIGHTENED_FIRE gets its fire-frightened time set again,
					// but without the sound; FRIGHTENED_PARROT and other states are left alone.
					if ((pGhost.crtState == Ghost.EState.NORMAL) || (pGhost.crtState == Ghost.EState.FRIGHTENED_FIRE) || (pGhost.crtState == Ghost.EState.FRIGHTENED))
					{
						if (pGhost.crtState != Ghost.EState.FRIGHTENED_FIRE)
						{
							SpecificAudioManager.Instance.OnFireMakesGhostBlue();
						}

						pGhost.SetFrightenedFire(Logics.GetGameplayDataManager().GetGhostBlueFromFireTime());
					}
				}
			}
		}

		return false;
	}

	public override float GetCurrentSpeed()
	{
		// Every fire moves at frightened ghost speed; only the moving type scales it by its
		// multiplier.
		float fSpeedMultiplier = 1.0f;
		switch (type)
		{
			case EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS:
				fSpeedMultiplier = Logics.GetGameplayDataManager().GetMovingFireSpeedMultiplier();
				break;

			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS:
			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
			case EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
			default:
				break;
		}

		float fVal = Logics.GetGameplayDataManager().GetGhostSpeedFrightened();

		return fVal * fSpeedMultiplier;
	}

	public override bool UseNewRandomTargetPoint()
	{
		// Always false, so movement follows the tile targets from GetWantedTargetToReach.
		return false;
	}

	public override Vector2 GetWantedTargetToReach()
	{
		Vector2 vWantedTarget = Vector2.zero;

		bool useTargetStart = true;
		// Ping-pong trace with start 10 and end 14: while the target is 10, it is kept until
		// crtTileId reaches 10, then 14 is picked; while the target is 14, it is kept until
		// crtTileId reaches 14, then 10 is picked.
		if (currentTargetTileIDX == tileStartIdx)
		{
			useTargetStart = (crtTileId != tileStartIdx);
		}
		else
		{
			useTargetStart = (crtTileId == tileEndIdx);
		}

		int oldTargetID = currentTargetTileIDX;
		currentTargetTileIDX = (useTargetStart ? tileStartIdx : tileEndIdx);
		vWantedTarget = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[currentTargetTileIDX].GetSubPosition(ETileSubpositionType.CENTER);

		// Only on an actual target switch are considerOppositeDirection and track movement set
		// again, the same pair SetMovingFire sets at start.
		if (currentTargetTileIDX != oldTargetID)
		{
			considerOppositeDirection = true;
			SetTrackMovement(true);
		}
			
		return vWantedTarget;
	}
}
