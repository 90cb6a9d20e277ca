/*
 * Serializable snapshot of the ghost manager's counters, timers and nest exit order, plus one
 * GhostRMSData per ghost. A default of -1 marks a timer or counter as inactive, because the
 * manager only counts down timers that are above zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GhostsManagerRMSData
{
    [HideInInspector]
    public int m_nGhostsCounter = 0;
    
    [HideInInspector]
    public int m_nAnimFrameCount = 0;

    [HideInInspector]
    public bool m_bShouldUpdateFrameAnim = false;

    [HideInInspector]
    public float m_nAnimTimer = 0f;

	[HideInInspector]
	public bool m_crtAttackSequenceIsAttack = false;

	[HideInInspector]
	public float m_crtAttackSequenceTimer = -1f;

	[HideInInspector]
	public int m_crtAttackSequenceIdx = -1;
	
	[HideInInspector]
    public int m_nTileAboveNestLeftDoor_id = -1;

    [HideInInspector]
    public int m_nTileAboveNestRightDoor_id = -1;

    /// <summary>
    /// A value of -1 keeps nest exit on the per-ghost counters until ResetAfterPacmanDeath sets it
    /// to 0.
    /// </summary>
    [HideInInspector]
    public int m_nestExitGlobalCounter = -1;

    [HideInInspector]
    public int m_nestExitGhostOrderIdx = 0;

    [HideInInspector]
    public float m_nestExitNoEatTimer = -1f;

    [HideInInspector]
    public List< int > m_arrNestExitGhostsInOrder = new List< int >();

    [HideInInspector]
    public float m_timerGhostDeath = -1f;

    [HideInInspector]
    public int m_nCrtDyingGhostUniqueID = -1;

    [HideInInspector]
    public List< GhostRMSData > m_GhostRMSDataList = new List< GhostRMSData >();
}
