/*
 * Fills the level title and timer labels of the saga maze screens each time the object is enabled.
 * It reads the round's world and game ids and reads the current menu screen type. On the pause
 * screen it switches the title text and shows the time left instead of the level's total time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SagaMazeUIInfo : MonoBehaviour
{
    public Text m_pTxtTitleLevel = null;

    public GameObject m_pObjTimer = null;
    public Text m_pTxtTimerValue = null;


    public PrefabInstance m_pPrefParentTimer = null;


    void Awake()
    {
        if (m_pPrefParentTimer != null)
        {
            // The returned object is not kept; the call is made only for its effect on the prefab
            // instance.
            m_pPrefParentTimer.GetObject(false);
        }
    }

    void OnEnable()
    {
        RefreshUI();
    }


    void RefreshUI()
    {
        int nIdWorld = Logics.s_pRoundStaticRMSData.nWorldID;
        int nIdGame = Logics.s_pRoundStaticRMSData.nGameID;

        // A negative world or game id leaves both labels unchanged.
        if (nIdWorld < 0 ||
            nIdGame < 0)
        {
            return;
        }


        // testo di livello
        if (m_pTxtTitleLevel != null)
        {
            // The title defaults to the maze title; only the pause screen replaces it with the
            // paused title.
            string sTitle = GlobalDataManager.TXT.MAZE_TITLE.str;

            EMenuScreenType eSceenType = MenuManager.Instance.GetCurrentScreenType();
            switch (eSceenType)
            {
                case EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE:
                    {
                        sTitle = GlobalDataManager.TXT.SAGA_PAUSED_TITLE.str;
                    }
                    break;
            }

            string sLevel = SagaManager.Instance.GetLevelId(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID).ToString();
            // Example: with level id 12, a title containing "$X$" has that placeholder replaced by
            // "12".
            sTitle = sTitle.Replace("$X$", sLevel);

            m_pTxtTitleLevel.text = sTitle;
        }

        // timer level
        if (m_pObjTimer != null &&
            m_pTxtTimerValue != null)
        {
            // The timer block shows only for timed levels and is hidden otherwise.
            bool bTimer = GameplayDataManager.IsSagaLevelTimed(nIdWorld, nIdGame, 0);
            if (bTimer)
            {
                m_pObjTimer.SetActive(true);

                // se PAUSE prendo il valore corrente altrimenti il totale assegnato al livello
                if (MenuManager.Instance.GetCurrentScreenType() == EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE)
                {
                    string sTimer = GlobalDataManager.TXT.TIME_LEFT.str;
                    // The remaining time is truncated to whole seconds, so 12.7 is shown as "12".
                    m_pTxtTimerValue.text = sTimer.Replace("$X$", ((int)Logics.s_pRoundStaticRMSData.m_fTimedLevelTimer).ToString());
                }
                else
                {
                    string sTimer = GlobalDataManager.TXT.SECONDS_ABREV.str;
                    // Outside the pause screen, the level's full assigned time is shown with the
                    // seconds abbreviation.
                    m_pTxtTimerValue.text = sTimer.Replace("$X$", ((int)GameplayDataManager.GetSagaTimerForTimedLevel(nIdWorld, nIdGame, 0)).ToString());
                }
            }
            else
            {
                m_pObjTimer.SetActive(false);
            }
        }
    }
}
