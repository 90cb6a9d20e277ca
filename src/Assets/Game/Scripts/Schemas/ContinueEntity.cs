/*
 * What a continue grants, in lives and time, and what it costs; all three default to zero.
 */
using UnityEngine;

[System.Serializable]
public class ContinueEntity
{
    public int m_nLivesReceived = 0;
    public float m_fTimeReceived = 0f;
    [Tooltip("diamonds to pay (0 => free continue, shown with a hint)")]
    public int m_nCostItemAmount = 0;
}
