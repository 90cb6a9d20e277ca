/*
 * Extends the maze save record with one completed-objective counter per objective slot.
 */
using UnityEngine;
using System;

[Serializable]
public class SagaMazeRMSData : BaseMazeRMSData
{
	[HideInInspector] public uint[] m_arrGameObjectivesCompleted = new uint[Globals.NO_OBJECTIVES];
}
