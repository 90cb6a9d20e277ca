/*
 * Scene singleton that exposes the game's configuration assets, sprite association lists and UI
 * materials to the rest of the code. Static shortcut properties such as TXT, economyData and hats
 * all go through Instance. Instance only becomes non-null once this component's Awake has run, so
 * static access before that yields null or throws. If a second instance wakes up, it replaces the
 * first as the singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalDataManager : MonoBehaviour
{
    /// <summary>
    /// Data
    /// </summary>
    public TextsData                    pTextData;
    public EconomySettingsData          pEconomySettingsData;
    public PlayerSettingsData           pPlayerSettingsData;
    public PlayerInitialWalletData      pPlayerInitialWalletData;
    public GameMazesListData            pGameMazesListData;
    public WorldListData                pWorldListData;
    public GameplayGlobalsData          m_pGameplayGlobalsData;
    public HatsGlobalsData              m_pHatsGlobalsData;
    public ClassicTiersData             m_pClassicTiersData;

    public List<GhostsManager.GhostAssocData>                   ghostsAssocList;
    public List<InteractiveManager.InteractiveObjectAssoc>      interactiveObjectsAssocList;
    public List<EntityInventorySpritePerType>                   entityInventoryGameplaySpriteAssocList;
    public List<EntityInventorySpritePerType>                   entityInventoryMenuSpriteAssocList;
    public List<GoalSpriteAssoc>                                goalSpriteMenuAssocList;
    public List<HatSpriteAssoc>                                 hatSpriteMenuAssocList;
    public List<HatSpriteAssoc>                                 hatSpriteIngameAssocList;
    public List<ChestsSpriteAssoc>                              chestsSpriteMenuAssocList;
    public List<TutorialSettingsData>                           tutorialSettingsDataList;
    public List<GameplayVariationIconFromSagaMapAssoc>          GameplayVariationIconsFromSagaMapAssocList;

    public Material m_pMaterialUIDefault;
    public Material m_pMaterialUIGray;

    /// <summary>
    /// Filled in Awake from Camera.main, which is null when no enabled camera is tagged MainCamera.
    /// </summary>
    [HideInInspector] public Camera m_pMainCamera;


    //SINGLETON
    public static GlobalDataManager Instance
    {
        // Logs a message when accessed before Awake but still returns null, so chained access such
        // as TXT.InitDictionary then throws a NullReferenceException.
        get
        {
            if (s_instance == null)
            { Debug.Log("--- GlobalDataManager instance is null - and someone is trying to access it ---"); }

            return s_instance;
        }
    }
    public static GameplayGlobalsData gameplayGlobalsData
	{
		get
		{
			return Instance.m_pGameplayGlobalsData;
		}
	}
	public static TextsData TXT
    {
        get
        {
			return Instance.pTextData;
        }
    }
    public static EconomySettingsData economyData
    {
        get
        {
            return Instance.pEconomySettingsData;
        }
    }
    public static PlayerSettingsData settings
    {
        get
        {
            return Instance.pPlayerSettingsData;
        }
    }
    public static PlayerInitialWalletData initialWallet
    {
        get
        {
            return Instance.pPlayerInitialWalletData;
        }
    }
    public static HatsGlobalsData hats
    {
        get
        {
            return Instance.m_pHatsGlobalsData;
        }
    }
    public static ClassicTiersData classicTiers
    {
        get
        {
            return Instance.m_pClassicTiersData;
        }
    }

    private static GlobalDataManager s_instance = null;

    //MONOBEHAVIOUR METHODS
    void Awake()
    {
        // Must be set first, because the TXT call below reads the data through Instance.
        s_instance = this;

        LogicEventManager.InitEventNames();
        TXT.InitDictionary();
        m_pMainCamera = Camera.main;
    }
}
