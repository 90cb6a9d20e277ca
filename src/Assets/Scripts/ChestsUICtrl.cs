/*
 * Chest reward UI pieces. ChestRewardsUI is a state machine: it reveals a gift list one item per
 * tap, then shows all the gifts in a grid, waits, and finally destroys the grid items.
 * ChestItemReward draws each gift with its sprite and amount. ClassicChestsReceived is a button
 * that shows how many classic tier chests are due, turns gray at zero, and switches the classic
 * results menu to its single-reward state. ChestUI picks chest sprites by type and index, and the
 * epic chest popups show a floating already-claimed message.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChestItemReward : MonoBehaviour
{
    public Image m_pImgReward;
    public Text m_pTxtAmount;
    public void Init(EntityInventoryBase reward)
    {
        // Every reward type shown needs an entry in entityInventoryMenuSpriteAssocList; for
        // example, an amount of 3 gives the text " x3".
        var sprite = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == reward.m_eType);
        m_pImgReward.sprite = sprite.m_pSprite;
        m_pTxtAmount.text = " x" + reward.m_nAmount;
    }
}

public class ChestRewardsUI : MonoBehaviour
{
    //Chest received. Show its rewards after
    public ChestItemReward m_pPrefChestItemReward;

    /// <summary>
    /// SetChestGiftListAndTitle enters SHOW_ITEM, and taps walk through the list until
    /// SHOW_ALL_REWARDS. One more tap gives WAIT_ALL_REWARDS. DESTROY_ALL_REWARDS, requested
    /// through SetState, clears the grid and ends in NONE.
    /// </summary>
    public enum EChestRewardsUIState
    {
        NONE,
        SHOW_ITEM,
        SHOW_ALL_REWARDS,
        WAIT_ALL_REWARDS,
        DESTROY_ALL_REWARDS        
    }

    [System.Serializable]
    public class SingleRewardScreen
    {
        public GameObject m_Panel;
        public GameObject m_pObjParentReward;
        public Text m_pTxtTitle;
        public Text m_pTxtTutorialHint;
    }
    [System.Serializable]
    public class AllRewardsScreen
    {
        public GameObject m_Panel;
        public Transform m_GridParent;
        public Text m_pTxtTitle;

        [HideInInspector]
        public List<ChestItemReward> m_arrRewards = new List<ChestItemReward>();
    }

    public SingleRewardScreen m_SingleRewardScreen;
    public AllRewardsScreen m_AllRewardsScreen;

    [HideInInspector]
    public List<EntityInventoryBase> m_arrTotalByTypeGiftsList;
    /// <summary>
    /// Position in the gift list in single-item mode; it is -1 until a list is set, then runs from
    /// 0 up to the list count.
    /// </summary>
    private int m_nRewardIndex = -1;

    //Control current state
    private EChestRewardsUIState m_eState;
    public EChestRewardsUIState State { get { return m_eState; } }

    //Reset state to none
    public void Reset()
    {
        // Only hides both panels; the grid items and the index are kept. Unity also calls a
        // MonoBehaviour method named Reset when the component is reset in the editor.
        SetState(EChestRewardsUIState.NONE);
    }

    //Init information and set state to show first item
    public void SetChestGiftListAndTitle(List<EntityInventoryBase> giftList, string title, EChestType eChestType)
    {
        m_nRewardIndex = 0;
        // The caller's list is stored, not copied, and it must hold at least one gift because
        // SHOW_ITEM reads index 0 straight away.
        m_arrTotalByTypeGiftsList = giftList;
        if (m_SingleRewardScreen.m_pTxtTitle != null){
            m_SingleRewardScreen.m_pTxtTitle.text = title;
        }

        if (m_AllRewardsScreen.m_pTxtTitle != null){
            m_AllRewardsScreen.m_pTxtTitle.text = title;
        }

        // The hint text is required here, unlike the two title fields, which are checked for null
        // above.
        m_SingleRewardScreen.m_pTxtTutorialHint.text = string.Empty;
        SetState(EChestRewardsUIState.SHOW_ITEM);
    }

    //Main function: Set state to show the different information to the player
    public void SetState(EChestRewardsUIState state)
    {
        m_eState = state;
        switch (m_eState)
        {           
            case EChestRewardsUIState.NONE:
                //Diactivate all screens
                m_SingleRewardScreen.m_Panel.SetActive(false);
                m_AllRewardsScreen.m_Panel.SetActive(false);
                break;

            case EChestRewardsUIState.SHOW_ITEM://Show the reward item
                m_SingleRewardScreen.m_Panel.SetActive(true);
                m_AllRewardsScreen.m_Panel.SetActive(false);
                {   
                    var reward = m_arrTotalByTypeGiftsList[m_nRewardIndex];
                    //First delete the old one
                    GameObject oldObjReward = m_SingleRewardScreen.m_pObjParentReward.transform.GetChild(0).gameObject;
                    GameObject.Destroy(oldObjReward);
                    //Now add the new one
                    ChestItemReward newObjReward = Instantiate(m_pPrefChestItemReward, m_SingleRewardScreen.m_pObjParentReward.transform);
                    newObjReward.Init(reward);
                    m_SingleRewardScreen.m_pTxtTutorialHint.text = string.Empty;
                    ETutorialType tuto = TutorialEntity.GetEntityInventoryTutorialType(reward.m_eType);
                    // A hint appears only for tutorial types strictly between
                    // INVENTORY_AVAILABLE_TYPE_STEP and
                    // INVENTORY_AVAILABLE_TYPE_STEP_FOR_HELP_ONLY that are still active. Showing
                    // it logs true, and OnTap later marks it displayed and logs false.
                    if (tuto > ETutorialType.INVENTORY_AVAILABLE_TYPE_STEP && tuto < ETutorialType.INVENTORY_AVAILABLE_TYPE_STEP_FOR_HELP_ONLY)
                    {
                        if (PlayerProgressManager.IsTutorialEntityActive(tuto))
                        {
                            Statistics.OnEventTutorial(tuto, true);
                            m_SingleRewardScreen.m_pTxtTutorialHint.text = TutorialEntity.GetTutorialDesc(reward.m_eType);
                        }
                    }
                }
                break;

            case EChestRewardsUIState.SHOW_ALL_REWARDS://Show all the items together
                m_SingleRewardScreen.m_Panel.SetActive(false);
                m_AllRewardsScreen.m_Panel.SetActive(true);
                {
                    //create all items
                    for (int i = 0; i < m_arrTotalByTypeGiftsList.Count; ++i){
                        var reward = m_arrTotalByTypeGiftsList[i];
                        ChestItemReward obj = Instantiate(m_pPrefChestItemReward, m_AllRewardsScreen.m_GridParent);
                        obj.Init(reward);
                        m_AllRewardsScreen.m_arrRewards.Add(obj);
                    }
                }
                break;

            // Nothing changes on screen; the grid panel stays visible until another state is set.
            case EChestRewardsUIState.WAIT_ALL_REWARDS://Wait player action. Just wait
                break;

            case EChestRewardsUIState.DESTROY_ALL_REWARDS://Player action. Destroy all
                for (int i = 0; i<m_AllRewardsScreen.m_arrRewards.Count; ++i){
                    Destroy(m_AllRewardsScreen.m_arrRewards[i].gameObject);
                }
                m_AllRewardsScreen.m_arrRewards.Clear();
                // Recursing into NONE hides both panels, so after a destroy the final state is
                // NONE.
                SetState(EChestRewardsUIState.NONE);
                break;
        }
    }

    //Player tap the screen
    public void OnTap(){
        if (m_eState == EChestRewardsUIState.SHOW_ITEM){
            //Single reward mode showed
            ETutorialType tuto = TutorialEntity.GetEntityInventoryTutorialType(m_arrTotalByTypeGiftsList[m_nRewardIndex].m_eType);
            if (tuto > ETutorialType.INVENTORY_AVAILABLE_TYPE_STEP && tuto < ETutorialType.INVENTORY_AVAILABLE_TYPE_STEP_FOR_HELP_ONLY)
            {
                if (PlayerProgressManager.IsTutorialEntityActive(tuto))
                {
                    PlayerProgressManager.DoTutorialEntityDisplayed(tuto);
                    Statistics.OnEventTutorial(tuto, false);
                }
            }
            // For example, with 3 gifts the taps at index 0 and 1 show the next item. The tap at
            // index 2 makes it 3, which switches to the grid and fires OPEN_CHEST_STATE.
            m_nRewardIndex++;
            if (m_nRewardIndex >= m_arrTotalByTypeGiftsList.Count){
                SetState(EChestRewardsUIState.SHOW_ALL_REWARDS);
                LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE));
            }else{
                SetState(EChestRewardsUIState.SHOW_ITEM);
            }
        }else if (m_eState == EChestRewardsUIState.SHOW_ALL_REWARDS){
            //Multi rewards mode.
            //Deactivate Panel and send a message to destroy chests objects
            SetState(EChestRewardsUIState.WAIT_ALL_REWARDS);
            // OPEN_CHEST_STATE is raised both after the last single item and on this grid tap;
            // taps in NONE or WAIT_ALL_REWARDS do nothing.
            LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE));
            return;
        }
    }
}

public class ClassicChestsReceived : ButtonRelease
{
    public ApplyMaterialOnAllChildren m_pApplyMatChest;
    public Image m_pImgClouds;
    public Text m_pTxtNoChestsReceived;

    protected override void Awake()
    {
        base.Awake();
        // Added once, after base.Awake, to the base class's m_pOnClick event.
        m_pOnClick.AddListener(OnButtonClick);
        m_eDisabledMode = EDisabledMode.NONE;
    }

    protected override void OnEnable ()
	{
        base.OnEnable();
		int nNumChests = 0;
        // On the classic results screen the count is the number of chest results for the round, or
        // 0 when the list is null. Anywhere else, classicTiers is asked for round nRoundToStart -
        // 1; for example, 5 queries round 4.
        if (MenuManager.Instance != null && MenuManager.Instance.GetCurrentScreenType() == EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS)
        {
            if (Logics.s_pRoundStaticRMSData.m_arrClassicTierChestResult != null)
            {
                nNumChests = Logics.s_pRoundStaticRMSData.m_arrClassicTierChestResult.Count;
            }            
        }
		else
		{
			nNumChests = GlobalDataManager.classicTiers.GetNoOfNewTiersToReceive( Logics.s_pRoundStaticRMSData.nRoundToStart - 1 );
		}
		
		m_pTxtNoChestsReceived.text = "x" + nNumChests.ToString();
		
		// A count of zero or below grays both the chest and the clouds; any positive count
		// restores the default material.
		if (nNumChests <= 0)
		{
			m_pApplyMatChest.ApplyMaterial( GlobalDataManager.Instance.m_pMaterialUIGray );
			m_pImgClouds.material = GlobalDataManager.Instance.m_pMaterialUIGray;
		}
		else
		{
			m_pApplyMatChest.ApplyMaterial( GlobalDataManager.Instance.m_pMaterialUIDefault );
			m_pImgClouds.material = GlobalDataManager.Instance.m_pMaterialUIDefault;
		}
	}

    //Derived when button is pressed
    private void OnButtonClick()
    {
        MenuManager.Instance.Get_ClassicResultsMenu().SetState(ClassicResultsMenu.EState.SINGLE_REWARD);
    }    
}

public class ChestUI : MonoBehaviour{

    public Image m_pImgBottom;
    public Image m_pImgTop;

    EChestType m_eType;
    int m_nIndex = -1;

    public void Init(EChestType t, int i){
        m_eType = t;
        m_nIndex = i;

        ChestsSpriteAssoc chestSprites = null;
        // SCORE chests need both the type and the index to match, so each score index can have its
        // own sprites. Other types take the first entry of their type, and with no match the
        // images keep their current sprites.
        if (m_eType == EChestType.SCORE){
            chestSprites = GlobalDataManager.Instance.chestsSpriteMenuAssocList.Find(x => x.m_eType == m_eType && x.m_nChestIndex == m_nIndex);
        } else {
            chestSprites = GlobalDataManager.Instance.chestsSpriteMenuAssocList.Find(x => x.m_eType == m_eType);
        }

        if( chestSprites != null){
            m_pImgBottom.sprite = chestSprites.m_SpriteBottom;
            m_pImgTop.sprite = chestSprites.m_SpriteTopClosed;
        }
    }
}

public class EpicChestPopup : SimplePopup
{
    public EEpicChestPopupType m_eType;
    protected int m_nWorldIDx;
    protected GameObject m_pObjRefFloatingText;

    public void Init(int nWorldIdx, GameObject obj)
    {
        // Stores the world index for subclasses and the reference object that is later passed to
        // FloatingText.Init.
        m_nWorldIDx = nWorldIdx;
        m_pObjRefFloatingText = obj;
    }
}

public class EpicChestClaimedPopup : EpicChestPopup
{
    private PrefabInstance      m_pPrefParentFloatingText;
    private FloatingText        m_pFloatingText;

    private void Awake()
    {
        m_pPrefParentFloatingText = gameObject.GetComponent<PrefabInstance>();
    }

    protected override void OnEnable()
    {
        //Create FloatingText instance once.
        if (m_pPrefParentFloatingText != null && m_pFloatingText == null)
        {
            m_pFloatingText = m_pPrefParentFloatingText.GetObject(false).GetComponent<FloatingText>();
        }
        RefreshUI();
    }

    //Refresh UI info
    public override void RefreshUI()
    {
        // Re-initializes the text with the already-claimed message, aligned to the bottom of the
        // reference object, on every enable.
        if (m_pFloatingText != null)
        {
            m_pFloatingText.Init(GlobalDataManager.TXT.EPIC_CHEST_ALREADY_CLAIMED.str, m_pObjRefFloatingText, FloatingText.EVerticalAlign.BOTTOM);
        }
    }
}
