/*
 * Asset listing the mazes, each with its own fruit and blue time overrides.
 */
using UnityEngine;

public class GameMazesListData : ScriptableObject
{
    public GameMazeEntity[] m_arrGameMazeEntityList;
}
