/*
 * Serializable per-maze save record holding an index, reached stage and completion flag.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseMazeRMSData
{
	[HideInInspector] public int m_nIdx;
	[HideInInspector] public int m_nStageReached;
	[HideInInspector] public bool m_bIsMazeCompleted;
}
