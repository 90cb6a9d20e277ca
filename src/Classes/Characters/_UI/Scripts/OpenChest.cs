/*
 * Plays the chest-opening sequence and reveals the gifts one at a time. Init picks the chest
 * sprites and starts the first animation. InitAnim chooses an animator trigger and a target widget
 * from the current gift's type: the top inventory bar or the hat intro. Animator events call
 * StartAnimAmount, which starts Update counting the gift's pending amount, and
 * EndCurrentAnimation, which settles that amount and moves to TAP. Taps advance m_nGiftIndex.
 * After the last gift, END resets all pending amount updates and fires OPEN_CHEST_STATE. The
 * per-type pending amount kept by PlayerProgressManager is the state shared by the counting steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpenChest : MonoBehaviour,
                        IPointerDownHandler
{
    /// <summary>
    /// The state decides what OnPointerDown does with a tap. ANIM_FIRST and ANIM skip the running
    /// animation, TAP moves to the next gift, and NONE and END ignore taps.
    /// </summary>
    private enum EState
    {
        NONE,
        ANIM_FIRST,     // anim animazione apertura chest
        ANIM,           // anim animazione apertura chest
        TAP,            // tap su reward successivo
        END,            // fine, chiusura form
    }
    /// <summary>
    /// Records which widget the current gift animates, so EndCurrentAnimation and Update know which
    /// amount to refresh. Any value other than TOP_INVENTORY refreshes the hat intro.
    /// </summary>
    private enum EAnimItem
    {
        NONE,
        TOP_INVENTORY,  // new item sopra inventory
        HAT,
    }

    public Image m_pImgChestBottom = null;
    public Image m_pImgChestTopClosed = null;
    public Image m_pImgChestTopOpened = null;

    public GameObject m_pObjTxtTapToContinue = null;

    /// <summary>
    /// Index into m_arrGiftList of the gift on show. Init resets it, and only a tap in the TAP
    /// state advances it.
    /// </summary>
    int m_nGiftIndex = 0;
    List<EntityInventoryBase> m_arrGiftList = null;
    Animator m_pAnimator = null;
    EState m_eState = EState.NONE;

    // HAT
    public PrefabInstance m_pObjParentHat = null;
    private HatIntroUI m_pHatIntro = null;
    
    // INVENTORY
    public PrefabInstance m_pObjParentInventory = null;
    private TopBarInventoryItem m_pInventory = null;
    public List<Image> m_arrImgInv = null;
    public Text m_pTxtInvAmount = null;

    // DROP
    public Image m_pImgDrop = null;
    public Text m_pTxtDropAmount = null;

    EAnimItem m_eAnimItem = EAnimItem.NONE;

    bool m_bUpdateAmountAnim = false;
    /// <summary>
    /// Amount per second applied by Update while m_bUpdateAmountAnim is set. It is computed in
    /// StartAnimAmount.
    /// </summary>
    float                       m_nStep;



    private void Awake()
    {
        m_pAnimator = GetComponent<Animator>();
    }

    /// <summary>
    /// This resets the state to NONE, so Init has to be called after the object is enabled.
    /// Otherwise the first animation plays but its state is overwritten and taps are ignored.
    /// </summary>
    void OnEnable()
    {
        m_eAnimItem = EAnimItem.NONE;

        PreInitForPrefabInstance();

        m_pObjTxtTapToContinue.gameObject.SetActive(false);

        SetState(EState.NONE);
    }


    /// <summary>
    /// Each child instance is resolved only while its field is still null, so repeated enables
    /// reuse the same components. The hat intro is set not to receive input. The animator is
    /// restarted and rebound only when this call resolved a new instance.
    /// </summary>
    void PreInitForPrefabInstance()
    {
        // riprendo l'eventuale riferimento alle prefabInstance

        bool bPlayOnEnabledAnim = false;

        if (m_pObjParentHat != null &&
            m_pHatIntro == null)
        {
            m_pHatIntro = m_pObjParentHat.GetObject(false).GetComponent<HatIntroUI>();
            m_pHatIntro.SetCanReceiveInput(false);
            bPlayOnEnabledAnim = true;
        }

        if (m_pObjParentInventory != null &&
            m_pInventory == null)
        {
            m_pInventory = m_pObjParentInventory.GetObject(false).GetComponent<TopBarInventoryItem>();
            bPlayOnEnabledAnim = true;
        }

        if (bPlayOnEnabledAnim &&
            m_pAnimator != null)
        {
            // resetto e riattivo animator ( il mio e dell'oggetto instanziato) e rebind
            m_pAnimator.enabled = false;
            m_pAnimator.enabled = true;
            m_pAnimator.Rebind();
        }
    }


    /// <summary>
    /// An empty gift list leaves the state at NONE with no animation, but the chest sprites are
    /// still set.
    /// </summary>
    public void Init(EChestType eChestType, int chestIndex, List<EntityInventoryBase> giftList)
    {
        m_nGiftIndex = 0;
        m_arrGiftList = giftList;

        if (m_arrGiftList.Count > 0)
        {
            SetState(EState.ANIM_FIRST);
        }
        else
        {
            SetState(EState.NONE);
        }


        ChestsSpriteAssoc pAssoc = null;
        // SCORE chests have one sprite set per chest index, so the lookup matches both type and
        // index. Other chest types match on type alone. If nothing matches, the three images keep
        // their previous sprites.
        if (eChestType == EChestType.SCORE)
        {
            pAssoc = GlobalDataManager.Instance.chestsSpriteMenuAssocList.Find(x => x.m_eType == eChestType && x.m_nChestIndex == chestIndex);
        }
        else
        {
            pAssoc = GlobalDataManager.Instance.chestsSpriteMenuAssocList.Find(x => x.m_eType == eChestType);
        }
        
        if (pAssoc != null)
        {
            m_pImgChestBottom.sprite = pAssoc.m_SpriteBottom;
            m_pImgChestTopClosed.sprite = pAssoc.m_SpriteTopClosed;
            m_pImgChestTopOpened.sprite = pAssoc.m_SpriteTopOpened;
        }
    }


    void SetState(EState state)
    {
        m_eState = state;
        switch (m_eState)
        { 
            case EState.NONE:
                {
                    m_pObjTxtTapToContinue.gameObject.SetActive(false);
                }
                break;

            case EState.ANIM_FIRST:
                {
                    InitAnim(true);
                    m_pObjTxtTapToContinue.gameObject.SetActive(false);
                }
                break;

            case EState.ANIM:
                {
                    InitAnim(false);
                    m_pObjTxtTapToContinue.gameObject.SetActive(false);
                }
                break;

            case EState.TAP:
                {
                    m_pObjTxtTapToContinue.gameObject.SetActive(true);
                }
                break;

            // END keeps the tap text visible. OnPointerDown sends the OPEN_CHEST_STATE event right
            // after setting this state.
            case EState.END:
                {
                    // reset delle mie aziotn di update amounts
                    PlayerProgressManager.ResetEntityInventoryAmountUpdateAll();

                    m_pObjTxtTapToContinue.gameObject.SetActive(true);
                }
                break;
        }
    }


    /// <summary>
    /// Builds the trigger name from a prefix and an item part. Example: a first gift of DIAMONDS
    /// gives "FirstOpen" + "Inventory" = "FirstOpenInventory", and a later MAGIC_DUST_PIRATE gift
    /// gives "OpenHat". A type in neither list leaves the item part empty, so the trigger is just
    /// "FirstOpen" or "Open" and m_eAnimItem stays NONE.
    /// </summary>
    void InitAnim(bool first)
    {
        m_eAnimItem = EAnimItem.NONE;

        string sFirst = "Open";
        if (first)
        {
            sFirst = "FirstOpen";
        }

        string sItem = string.Empty;


        EEntityInventory invType = m_arrGiftList[m_nGiftIndex].m_eType;

        // controllo il tipo di dato ( inventory, hat )
        List<EEntityInventory> arrTypesInventory = new List<EEntityInventory> { EEntityInventory.QUARTERS, 
                                                                                EEntityInventory.STAMINA_SAGA,
                                                                                EEntityInventory.STAMINA_TOURNAMENT,
                                                                                EEntityInventory.DIAMONDS};
        List<EEntityInventory> arrTypesHats = new List<EEntityInventory> { EEntityInventory.MAGIC_DUST_ALIEN, 
                                                                            EEntityInventory.MAGIC_DUST_MAGICIAN, 
                                                                            EEntityInventory.MAGIC_DUST_PIRATE, 
                                                                            EEntityInventory.MAGIC_DUST_ZEUS };

        // INVENTORY
        int nType = arrTypesInventory.FindIndex(x => x == invType);
        if (nType >= 0 && nType < arrTypesInventory.Count)
        {
            m_eAnimItem = EAnimItem.TOP_INVENTORY;
            sItem = "Inventory";
            m_pInventory.Init(invType);

            for (int i = 0; i < m_arrImgInv.Count; ++i)
            {
                // Every image in m_arrImgInv gets the same sprite, the one associated with the
                // gift's inventory type.
                m_arrImgInv[i].sprite = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == invType).m_pSprite;
            }

            m_pTxtInvAmount.text = "x" + m_arrGiftList[m_nGiftIndex].m_nAmount.ToString();
        }
        else
        {
            // HAT
            nType = arrTypesHats.FindIndex(x => x == invType);
            if (nType >= 0 && nType < arrTypesHats.Count)
            {
                m_eAnimItem = EAnimItem.HAT;
                sItem = "Hat";
                // A magic dust type maps to a hat type, which selects both the hat intro and the
                // fuel sprite shown as the drop.
                EHatType type = GlobalDataManager.hats.GetHatsType(invType);
                m_pHatIntro.Init(type, false, true);

                m_pImgDrop.sprite = GlobalDataManager.Instance.hatSpriteMenuAssocList.Find(x => x.m_eType == type).m_SpriteFuel;
                m_pTxtDropAmount.text = "x" + m_arrGiftList[m_nGiftIndex].m_nAmount.ToString();
            }
        }

        // hack fix problema di unity
        m_pHatIntro.m_pAnimator.enabled = false;
        m_pHatIntro.m_pAnimator.enabled = true;

        // hack fix problema di unity
        m_pAnimator.enabled = false;
        m_pAnimator.enabled = true;

        // Both animators have just been switched off and on, so the trigger is set on freshly
        // restarted animators.
        m_pAnimator.SetTrigger(sFirst + sItem);

        // The chest-open sound plays only for the first gift; later gifts play the reward sound.
        if (first)
        {
            SpecificAudioManager.Instance.OnChestOpen();
        }
        else
        {
            SpecificAudioManager.Instance.OnRewardRetrieve();
        }
    }


    // triggerata dall'animazione
    public void EndCurrentAnimation()
    {
        // Runs both from the animation and from a tap during ANIM or ANIM_FIRST. It applies the
        // whole remaining amount in one step, so the shown count lands on its final value. It then
        // replays the current state from 80% of its length and moves to TAP.
        if (m_pAnimator == null)
        {
            return;
        }

        // avanzo l'update di azioni per il gift corrente
        PlayerProgressManager.ResetWithStepAmountToUpdate(m_arrGiftList[m_nGiftIndex].m_eType, PlayerProgressManager.GetAmountToUpdate(m_arrGiftList[m_nGiftIndex].m_eType));


        if (m_eAnimItem == EAnimItem.TOP_INVENTORY)
        {
            m_pInventory.RefreshAmount();
        }
        else
        {
            m_pHatIntro.RefreshAmount();
        }


        AnimatorStateInfo animState = m_pAnimator.GetCurrentAnimatorStateInfo(0);

        m_pAnimator.Play(animState.shortNameHash, 0, 0.8f);

        OnAnimEnded();
    }

    /// <summary>
    /// Example with two gifts. Once the first animation ends, the state is TAP. A tap makes the
    /// index 1 and starts ANIM. The next tap in TAP makes the index 2, which equals Count, so END
    /// is set and OPEN_CHEST_STATE is fired.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_eState == EState.TAP)
        {
            m_nGiftIndex++;

            if (m_nGiftIndex >= m_arrGiftList.Count)
            {
                // fine
                SetState(EState.END);

                LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE));
            }
            else
            {
                SetState(EState.ANIM);
            }
        }
        else if (m_eState == EState.ANIM ||
                 m_eState == EState.ANIM_FIRST)
        {
            EndCurrentAnimation();
        }
    }

    /// <summary>
    /// Switches to TAP, which shows the tap text and makes the next tap advance to the following
    /// gift.
    /// </summary>
    public void OnAnimEnded()
    {
        SetState(EState.TAP);
    }




    // EVENTI DA ANIMATOR
    public void StartAnimAmount()
    {
        // The step spreads the pending amount over the part of the clip after this event. Example:
        // a 2.0 s clip with the event at 0.5 s and 300 pending gives 300 / 1.5 = 200 per second,
        // about 3.3 per frame at 60 fps. The event is found by its function name, so the clip
        // needs an event called StartAnimAmount.
        m_bUpdateAmountAnim = true;

        // calcolo lo step in base all'animazione
        AnimatorClipInfo[] ClipInfo = m_pAnimator.GetCurrentAnimatorClipInfo(0);
        if (ClipInfo.Length> 0)
        {
            float totalTime = ClipInfo[0].clip.length;
            AnimationEvent[] arrEvents = ClipInfo[0].clip.events;

            // calcolo il tempo dalla fine
            AnimationEvent item = Array.Find(arrEvents, a => a.functionName == "StartAnimAmount");
            float nStartTime = item.time;

            float nAmount = PlayerProgressManager.GetAmountToUpdate(m_arrGiftList[m_nGiftIndex].m_eType);
    
            m_nStep = 1.0f * nAmount / (totalTime - nStartTime);
        }
    }

    public void Update()
    {
        if (m_bUpdateAmountAnim)
        {
            // Each frame passes deltaTime × step to PlayerProgressManager and refreshes the
            // widget. Counting stops once the pending amount reads exactly 0.
            float nStep = Time.deltaTime * m_nStep;

            PlayerProgressManager.ResetWithStepAmountToUpdate(m_arrGiftList[m_nGiftIndex].m_eType, nStep);

            if (m_eAnimItem == EAnimItem.TOP_INVENTORY)
            {
                m_pInventory.RefreshAmount();
            }
            else
            {
                m_pHatIntro.RefreshAmount();
            }


            if (PlayerProgressManager.GetAmountToUpdate(m_arrGiftList[m_nGiftIndex].m_eType) == 0)
            {
                m_bUpdateAmountAnim = false;
            }

        }
    }

}
