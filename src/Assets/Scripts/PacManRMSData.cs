/*
 * A serializable snapshot of Pac-Man's state inside the saved gameplay record, read through
 * Logics.GetPacManRMSDataFromRMS. It covers position, current and wanted direction, current and
 * previous cell, cached input, freeze and stun timers, portal progress, and nested animation and
 * state-manager data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PacManRMSData
{
    // Base Data
    [HideInInspector]
    public Vector3 POSITION = Vector3.zero;
    [HideInInspector]
    public DirectionVector2 m_wantedDirection = DirectionVector2.zero;
    [HideInInspector]
    public DirectionVector2 m_crtDirection = DirectionVector2.zero;
    /// <summary>
    /// Both cell ids start at -1, and every timer starts at 0.
    /// </summary>
    [HideInInspector]
    public int m_crtCellId = -1;
    [HideInInspector]
    public int m_previousCellId = -1;
    [HideInInspector]
    public Vector2 m_previousPosition = Vector2.zero;
    [HideInInspector]
    public GameplayInput.InputTypes m_cachedInput = GameplayInput.InputTypes.NULL;
    [HideInInspector]
    public bool m_isVisible = true;
    [HideInInspector]
    public float m_fFreezeTime = 0.0f;
    [HideInInspector]
    public float m_fEffectFromMovingBadFruitsTime = 0.0f;
    [HideInInspector]
    public float m_fEffectZeusHatStunTime = 0.0f;
    [HideInInspector]
    public int m_nPortalTargetTile;
    [HideInInspector]
    public float m_fUsingPortalRemainingTime = 0.0f;
    /// <summary>
    /// The portal state starts at NONE, and m_nPortalTargetTile keeps the int default of 0.
    /// </summary>
    [HideInInspector]
    public ETeleportState m_eUsingPortalState = ETeleportState.NONE;
    /// <summary>
    /// The nested records are created together with this object, so a fresh instance never holds
    /// null for them.
    /// </summary>
    [HideInInspector]
    public PacManAnimManagerRMSData m_pPacManAnimManagerRMSData = new PacManAnimManagerRMSData();
    [HideInInspector]
    public PacManStatesManagerRMSData m_pPacManStatesManagerRMSData = new PacManStatesManagerRMSData();
}
