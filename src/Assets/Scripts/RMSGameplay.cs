/*
 * Keeps the game in progress in a JSON file under the persistent data path. Load overwrites the
 * in-memory record from the file when the file exists, then hands the round record to Logics. Save
 * first refreshes the sub-records from the live managers while a game is running, then writes the
 * whole record.
 */
using System.IO;
using UnityEngine;

public class RMSGameplay
{
    private const string RMS_FILENAME = "/gameplay.dat";

    public GameplayRMSData pRMSData = new GameplayRMSData();

    private static string sFilePath { get { return Application.persistentDataPath + RMS_FILENAME; } }

    public void Load()
    {
        if (!File.Exists(sFilePath))
        {
            return;
        }

        // FromJsonOverwrite keeps the current values of any fields the file lacks.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(sFilePath), pRMSData);

        if (pRMSData.IS_IN_GAMEPLAY && pRMSData.m_pRoundStaticRMSData != null)
        {
            Logics.s_pRoundStaticRMSData = pRMSData.m_pRoundStaticRMSData;
        }
    }

    public void Save()
    {
        // Without a live, initialized game, the manager records from the last load or save are
        // written unchanged.
        Logics pLogics = (LogicsManager.Instance != null) ? LogicsManager.Instance.GetLogics() : null;
        if (pRMSData.IS_IN_GAMEPLAY && pLogics != null && pLogics.AreManagersInitialized())
        {
            pRMSData.m_pLevelManagerRMSData = pLogics.pLevelManager.PrepareForSave();
            pRMSData.m_pInteractiveManagerRMSData = pLogics.pInteractiveManager.PrepareForSave();
            pRMSData.m_pPacManRMSData = pLogics.pPacman.PrepareForSave();
            pRMSData.m_pGhostsManagerRMSData = pLogics.pGhostsManager.PrepareForSave();
        }
        pRMSData.m_pRoundStaticRMSData = Logics.s_pRoundStaticRMSData;

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(sFilePath, JsonUtility.ToJson(pRMSData));
    }
}
