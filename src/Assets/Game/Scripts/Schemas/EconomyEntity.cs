/*
 * Trade entry: item type and amount received, and item type and amount paid; defaults are NONE and
 * 0.
 */
using UnityEngine;

[System.Serializable]
public class EconomyEntity
{
    public EEntityInventory  m_eReceivedItemType = EEntityInventory.NONE;
    public int               m_nReceivedItemAmount = 0;

    public EEntityInventory  m_eCostItemType = EEntityInventory.NONE;
    public int               m_nCostItemAmount = 0;

}
