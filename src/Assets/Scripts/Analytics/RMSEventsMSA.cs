/*
 * Loads and saves the static TransportMSA.m_pEventsMSARMSData as JSON in a file under
 * persistentDataPath. Load does nothing when the file is missing, and resets the data with Init
 * when reading or parsing throws. Save creates the folder first and only logs a failure.
 */
using System;
using System.IO;
using UnityEngine;

// The MSA analytics queue record (TransportMSA.m_pEventsMSARMSData), saved with JsonUtility in persistentDataPath.
public class RMSEventsMSA
{
    private const string SAVE_FILENAME = "/rms_events_msa.dat";

    private string FileName
    {
        get { return Application.persistentDataPath + SAVE_FILENAME; }
    }

    public void Load()
    {
        if (!File.Exists(FileName))
        {
            return;
        }

        try
        {
            // FromJsonOverwrite fills the existing object, so fields missing from the JSON keep
            // their current values.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(FileName), TransportMSA.m_pEventsMSARMSData);
        }
        catch (Exception e)
        {
            TransportMSA.m_pEventsMSARMSData.Init();
            Debug.LogError("RMSEventsMSA::Load - cannot read " + FileName + ": " + e.Message);
        }
    }

    public void Save()
    {
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FileName, JsonUtility.ToJson(TransportMSA.m_pEventsMSARMSData));
        }
        catch (Exception e)
        {
            Debug.LogError("RMSEventsMSA::Save - cannot write " + FileName + ": " + e.Message);
        }
    }
}
