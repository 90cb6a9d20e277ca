/*
 * One row of a reward recap: shows the sprite associated with a reward's inventory type and its
 * amount as plain digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItemRecap : MonoBehaviour
{
    public Image m_pImgReward = null;
    public Text m_pTxtAmount = null;

    


    private void Awake()
    {
        
    }


    /// <summary>
    /// The sprite comes from the first entry in the menu sprite list whose type matches the
    /// reward's type.
    /// </summary>
    public void Init(EntityInventoryBase reward)
    {
        EntityInventorySpritePerType pSpriteAssoc = GlobalDataManager.Instance.entityInventoryMenuSpriteAssocList.Find(x => x.m_eEntityInventory == reward.m_eType);
        m_pImgReward.sprite = pSpriteAssoc.m_pSprite;
        m_pTxtAmount.text = reward.m_nAmount.ToString();
    }


    public void SetLayout(Vector2 pos, Vector2 size)
    {
    }

}
