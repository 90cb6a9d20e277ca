/*
 * Serializable analytics context whose defaults mean no game: mode NONE, game and last level -1,
 * stages 0, plus per-start-stage play counts.
 */
using System.Collections.Generic;
using UnityEngine;

// the game context sent with the analytics events
[System.Serializable]
public class StatisticsUtilsRMSData
{
    [HideInInspector] public EGameType game_mode = EGameType.GAME_TYPE_NONE;
    [HideInInspector] public int game_id = -1;
    [HideInInspector] public int last_level_id = -1;
    [HideInInspector] public int start_stage_id = 0;
    [HideInInspector] public int stage_id = 0;
    [HideInInspector] public List<StatisticsPlayedNo> arrStatisticsPlayedNo = new List<StatisticsPlayedNo>();
}
