/*
 * Builds a recap list of rewards. Each Init removes the rows from the previous call, then
 * instantiates one parent slot with a RewardItemRecap inside for every gift, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardsRecap : MonoBehaviour
{
    public RectTransform m_pPrefParentRewardItem = null;
    public RewardItemRecap m_pPrefRewardItem = null;
    

    List<EntityInventoryBase> m_arrGiftList = null;
    List<RectTransform> m_arrRewards = new List<RectTransform>();


    public void Init(List<EntityInventoryBase> giftList)
    {
        // Rows from an earlier Init are destroyed first, so calling Init again replaces the list
        // rather than appending to it.
        DestroyAll();

        m_arrGiftList = giftList;
        RefreshUI();
    }

    void DestroyAll()
    {
        for (int i = 0; i < m_arrRewards.Count; ++i)
        {
            // Unity destroys objects at the end of the frame, so the old rows stay visible until
            // then.
            Destroy(m_arrRewards[i].gameObject);
        }
        m_arrRewards.Clear();
    }


    void OnEnable()
    {

    }

    void RefreshUI()
    {
        // With a null list, no rows are built.
        if (m_arrGiftList == null)
        {
            return;
        }

        for (int i = 0; i < m_arrGiftList.Count; ++i)
        {
            RectTransform pParent = Instantiate(m_pPrefParentRewardItem, gameObject.transform);

            RewardItemRecap pRewardItem = Instantiate(m_pPrefRewardItem, pParent.transform);
            pRewardItem.Init(m_arrGiftList[i]);

            // recupero il parent
            m_arrRewards.Add(pParent);
        }
    }
}
