/*
 * Serializable pair of a visual tile color type and its 32-bit color.
 */
using UnityEngine;

[System.Serializable]
public class StageMazeColorData
{
    public EVisualTileColorType m_eVisualTileColorType;
    public Color32 m_pColor32;
}
