/*
 * A serializable save record for one interactive object. InteractiveManager.PrepareForSave
 * collects one record per live object, and LoadFromSave passes each record back to a newly spawned
 * object, using m_type and m_parentMapCellId to recreate it. The fields form common state, track
 * movement, and blocks labelled for fruit, parrot, spell, mine and fire. Most fields are hidden in
 * the Inspector, but the two collide settings and the dynamic box collider size and offset stay
 * visible.
 */
using UnityEngine;
using System;

[Serializable]
public class InteractiveObjectRMSData
{
   [HideInInspector]                  public EInteractiveObjectType         m_type = EInteractiveObjectType.NULL;
   /// <summary>
   /// AddInteractiveObjectToList reads these two settings to decide whether the object joins the
   /// dynamic-collision list.
   /// </summary>
   public CollideSettings                                                   m_pCollideWithPacman;
   public CollideSettings                                                   m_pCollideWithGhosts;
   [HideInInspector]                  public Vector3 POSITION = Vector3.zero;
   /// <summary>
   /// -1 means the object is not attached to a map cell, matching the cellIdx default in
   /// AddInteractiveObject.
   /// </summary>
   [HideInInspector]                  public int m_parentMapCellId = -1;
   /// <summary>
   /// Saved objects with this set are never written, because PrepareForSave skips flagged objects.
   /// </summary>
   [HideInInspector]                  public bool m_bMarkedToDestroy = false;
   /// <summary>
   /// ExistActiveObject looks objects up by this id.
   /// </summary>
   [HideInInspector]                  public int m_nUniqueID;
   /// <summary>
   /// Read when the object is added, to decide whether it joins the update list.
   /// </summary>
   [HideInInspector]                  public bool m_needUpdate = false;
   [HideInInspector]                  public bool m_collidedWithPacMan = false;
   [HideInInspector]                  public EGhostID m_eCollidedWithGhost = EGhostID.NULL;
   [HideInInspector]                  public bool m_bIsMoving = false;
   [HideInInspector]                  public bool m_bDisableAutodestroyOnTimer = true;
   [HideInInspector]                  public float m_fAutodestroyTimer = -1.0f;
   [HideInInspector]                  public bool m_bConsiderOppositeDirection = false;
   [HideInInspector]                  public bool m_bStunEffect = false;
   // Track movement
   [HideInInspector]                  public bool          m_bEnableTrackMovement = false;
   [HideInInspector]                  public int           m_nAttackedBySpellID = -1;
   [HideInInspector]                  public int[]         m_arrTrackMovementPerTile;
   [HideInInspector]                  public int           m_crtTileId = -1;
   [HideInInspector]                  public Vector2       m_targetPoint = Vector2.zero;
   [HideInInspector]                  public DirectionVector2 m_crtDirection = DirectionVector2.zero;
   [HideInInspector]                  public Vector2       m_previousPos = Vector2.zero;   
   [HideInInspector]                  public int           m_previousTileId = -1;
   // Other fruit
   public float dynamicBoxColliderSize = 1.0f;
   public Vector2 dynamicBoxColliderOffset = Vector2.zero;
   [HideInInspector]                  public int           m_nScore;
   // For Parrot
   [HideInInspector]                  public float         m_fHideTimer = -1.0f;
   [HideInInspector]                  public EGhostID      m_eParrotGhostID = EGhostID.NULL;
   [HideInInspector]                  public EParrotState  m_eParrotState;
   // For spell
   [HideInInspector]      public      int m_nTileStartIdx = -1;
   [HideInInspector]      public      int m_nTileEndIdx = -1;
   [HideInInspector]      public      int m_nCurrentTargetTileIDX = -1;
   [HideInInspector]                  public ESpellState       m_eSpellState;
   // For Mine
   [HideInInspector]                  public EMineState        m_eMineState;
   // For Fire
   [HideInInspector]                  public bool m_bOnOff;
   [HideInInspector]                  public float m_fOnOffTimer;
   [HideInInspector]                  public bool m_bActive = true;      
}
