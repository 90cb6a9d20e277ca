/*
 * Serializable save record of one ghost movement state's progress, read and written through the
 * state's properties.
 */
using System;
using UnityEngine;

//-------------------------------------------------
// GhostMoveStateRMSData class
[Serializable]
public class GhostMoveStateRMSData
{
	[HideInInspector]
	public bool m_movingToNestEntrance = false;

	[HideInInspector]
	public int m_crtMovingIdx = 0;

	[HideInInspector]
	public Vector2 m_offset = Vector2.zero;
}
