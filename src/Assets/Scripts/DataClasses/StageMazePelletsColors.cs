/*
 * Serializable tint for each pellet kind (normal, power, fat, fast), all white by default.
 */
using UnityEngine;

[System.Serializable]
public class StageMazePelletsColors
{
    public Color m_pPelletColor = Color.white;
    public Color m_pPowerPelletColor = Color.white;
    public Color m_pFatPelletColor = Color.white;
    public Color m_pFastPelletColor = Color.white;
}
