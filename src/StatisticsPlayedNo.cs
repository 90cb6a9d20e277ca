using UnityEngine;

// how many times a game was started from the same start stage (analytics)
[System.Serializable]
public class StatisticsPlayedNo
{
    [HideInInspector] public EGameType game_mode;
    [HideInInspector] public int game_id;
    [HideInInspector] public int start_stage_id;
    [HideInInspector] public int played_no;

    public void Init()
    {
        game_mode = EGameType.GAME_TYPE_NONE;
        game_id = -1;
        start_stage_id = 0;
        played_no = 0;
    }
}
