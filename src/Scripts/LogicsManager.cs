/*
 * A scene singleton that owns at most one live Logics clone, made from a deactivated prefab.
 * SetLevelToPlay resets the save and fills in the shared static round data. StartLevel then
 * destroys any earlier clone and creates a fresh active one, and that clone's Start initializes
 * the gameplay. Call SetLevelToPlay first so the new Logics reads the configured round.
 */
using UnityEngine;

public class LogicsManager : MonoBehaviour
{
    private static LogicsManager s_instance = null;
    public static LogicsManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    public Logics m_pLogicsPrefab;
    private Logics m_pLogics;

    void Awake()
    {
        // Instance is null until this Awake runs; if several exist, the last Awake wins.
        s_instance = this;
    }

    void Start()
    {
        // The prefab's object is deactivated so its own Logics never runs.
        m_pLogicsPrefab.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    public Logics GetLogics()
    {
        return m_pLogics;
    }

    private void CreateLogicsObject()
    {
        m_pLogics = Instantiate(m_pLogicsPrefab);
        // The clone copies the inactive state, so it must be activated for Awake and Start to run.
        m_pLogics.gameObject.SetActive(true);
    }

    public void DestroyLogicsObject()
    {
        if (m_pLogics != null)
        {
            // Destroy completes at the end of the frame, but the reference is cleared at once, so
            // GetLogics returns null immediately.
            Destroy(m_pLogics.gameObject);
            m_pLogics = null;
        }
    }

    public void SetLevelToPlay(EMenuScreenType menuScreenStartToPlay, EGameType gameType, int worldID, int gameID, ESpeedDifficultyID difficulty, int round = 0)
    {
        // This replaces the round data object, so the fields below must be set after the call.
        Logics.ResetGameplaySave(true);

        Logics.s_pRoundStaticRMSData.eMenuScreenStartToPlay = menuScreenStartToPlay;

        Logics.s_pRoundStaticRMSData.eGameType = gameType;
        Logics.s_pRoundStaticRMSData.nWorldID = worldID;
        Logics.s_pRoundStaticRMSData.nGameID  = gameID;
        Logics.s_pRoundStaticRMSData.eSpeedDifficultyToStart = difficulty;

        Logics.s_pRoundStaticRMSData.nFirstRound = round;
        // The game type, world and game ids are assigned above, because SetRoundToStart reads them
        // to compute the saga timer.
        Logics.s_pRoundStaticRMSData.SetRoundToStart(Logics.s_pRoundStaticRMSData.nFirstRound);

        Logics.s_pRoundStaticRMSData.eSelectedHatType = EHatType.HAT_NONE;
    }

    public void StartLevel(bool bOnFromMenuToGameplay = true)
    {
        if (bOnFromMenuToGameplay == true)
        {
            // Loading and audio transitions happen only when starting from a menu.
            MenuManager.Instance.AddLoading();
            SpecificAudioManager.Instance.OnFromMenuToGameplay();
        }
        Statistics.SetStartStageInfos();
        // The old clone is destroyed before the new one is created, so GetLogics always points to
        // the newest instance.
        DestroyLogicsObject();
        CreateLogicsObject();
    }
}
