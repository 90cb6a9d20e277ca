/*
 * EconomyEntity with an extra flag, false by default, about the cost item.
 */
using UnityEngine;

[System.Serializable]
public class EconomyBuyEntityInventory : EconomyEntity
{
    public bool m_bCostItemAvailableInInventory = false;
}
