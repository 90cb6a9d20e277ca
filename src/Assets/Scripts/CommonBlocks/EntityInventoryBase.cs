/*
 * A serializable pair of inventory type and amount, defaulting to NONE and 0.
 */
using UnityEngine;

[System.Serializable]
public class EntityInventoryBase
{
    public EEntityInventory m_eType = EEntityInventory.NONE;
    public int m_nAmount = 0;
}
