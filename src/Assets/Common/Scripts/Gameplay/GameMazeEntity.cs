/*
 * One entry of a maze list: a maze asset plus that entry's fruit position and blue time overrides.
 */
using UnityEngine;

[System.Serializable]
public class GameMazeEntity
{
    public GameMazeData m_pGameMazeData;

    [Tooltip("fruits appear on a random tile instead of the maze's fruit position")]
    public bool m_bRandomFruitPosition;
    [Tooltip("blue time in seconds for the whole maze; negative = use the difficulty's blue time")]
    public float m_fOverwriteBlueTime = -1f;
}
