/*
 * Holds one ghost's saved state as a plain record: position and identity, state and effect timers,
 * nest and path data, speeds, and one record per move state. Every field is public and hidden in
 * the inspector, so the values are set and read from code rather than in the editor. The initial
 * values below are what a new record holds until the ghost's data is copied in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The saved state of one ghost (GhostsManagerRMSData.m_GhostRMSDataList)
[Serializable]
public class GhostRMSData
{
	[HideInInspector]
	public Vector3 POSITION = Vector3.zero;
	[HideInInspector]
	public int m_nUniqueID = 0;
	[HideInInspector]
	public EGhostID m_ghostId = EGhostID.NULL;
	/// <summary>
	/// An int rather than the enum, so a value read back must be cast to Ghost.EGhostDirection
	/// before it is used.
	/// </summary>
	[HideInInspector]
	public int m_nGhostDirection = (int)Ghost.EGhostDirection.GHOST_DOWN;
	[HideInInspector]
	public Ghost.EFrightenedColor m_FrightenedColor = Ghost.EFrightenedColor.BLUE;
	[HideInInspector]
	public EGamplayZOrderType m_eZOrder = EGamplayZOrderType.ZORDER_GHOSTS;
	[HideInInspector]
	public float m_nBlueWhiteTimer = 0.0f;
	[HideInInspector]
	public float m_fFrightenedParrotTimer = 0.0f;
	[HideInInspector]
	public float m_fFrightenedFireTimer = 0.0f;
	[HideInInspector]
	public float m_fKilledByMineAnimationTimer = 0.0f;
	[HideInInspector]
	public bool m_bStunEffect = false;
	[HideInInspector]
	public Ghost.EState m_crtState = Ghost.EState.NORMAL;
	[HideInInspector]
	public Vector2 m_positionStart = Vector2.zero;
	[HideInInspector]
	public Vector2 m_positionInNest = Vector2.zero;
	/// <summary>
	/// -1 stands for no cell, the same value the maze's cell lookup gives for a point in a tunnel
	/// beyond the maze.
	/// </summary>
	[HideInInspector]
	public int m_crtCellId = -1;
	[HideInInspector]
	public Vector2 m_targetPoint = Vector2.zero;
	/// <summary>
	/// DirectionVector2 is marked Serializable and has public x and y, so this field is stored with
	/// the record; zero means not moving.
	/// </summary>
	[HideInInspector]
	public DirectionVector2 m_crtDirection = DirectionVector2.zero;
	/// <summary>
	/// Set on a mode change; the in-maze move state reverses the ghost at the next tile centre or
	/// tunnel end and then clears it.
	/// </summary>
	[HideInInspector]
	public bool m_shouldChangeDirection = false;
	[HideInInspector]
	public Vector2 m_previousPos = Vector2.zero;
	/// <summary>
	/// Same -1 convention as the current cell.
	/// </summary>
	[HideInInspector]
	public int m_previousCellId = -1;
	[HideInInspector]
	public int m_nAttackedBySpellID = -1;
	[HideInInspector]
	public bool m_bFreezePosition = false;
	[HideInInspector]
	public float m_fUsingVortexRemainingTime = 0.0f;
	[HideInInspector]
	public ETeleportState m_eUsingVortexState = ETeleportState.NONE;
	/// <summary>
	/// A new record starts with an empty list rather than null.
	/// </summary>
	[HideInInspector]
	public List<Vector2> m_enterNestRoadPosList = new List<Vector2>();
	[HideInInspector]
	public int m_nestExitCounter = 0;
	[HideInInspector]
	public bool m_nestExitCounterEnabled = true;		// the personal pellet counters count from the level start
	/// <summary>
	/// Null by default, so code that reads it must check for null first.
	/// </summary>
	[HideInInspector]
	public GhostSpeedUpNotEatenPelletsCounterData m_speedUpData = null;
	[HideInInspector]
	public bool m_isInSpeedUp = false;
	[HideInInspector]
	public float m_fSpeedUpSpeed = 0.0f;
	[HideInInspector]
	public float m_fSpeedNormal = 0.0f;
	[HideInInspector]
	public float m_fSpeedFrightened = 0.0f;
	[HideInInspector]
	public float m_fSpeedOnASpeedSlowTile = 0.0f;
	[HideInInspector]
	public float m_fSpeedOnASpeedUpTile = 0.0f;
	[HideInInspector]
	public float m_fSpeedDead = 0.0f;
	[HideInInspector]
	public float m_fSpeedInNest = 0.0f;
	[HideInInspector]
	public Ghost.EMovingStateTypes m_crtMovingStateType = Ghost.EMovingStateTypes.NULL;
	[HideInInspector]
	public bool m_bEnableTrackMovement = false;
	/// <summary>
	/// Null by default, unlike the move-state array below, which starts empty.
	/// </summary>
	[HideInInspector]
	public int[] m_arrTrackMovementPerTile = null;
	[HideInInspector]
	public GhostMoveStateRMSData[] m_arrGhostMoveStateRMSData = new GhostMoveStateRMSData[0];
}
