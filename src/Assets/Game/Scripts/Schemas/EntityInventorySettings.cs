/*
 * Rules for one inventory type: an optional cap, an optional recharge of one unit per interval,
 * and the amount that makes one unit.
 */
using UnityEngine;

[System.Serializable]
public class EntityInventorySettings
{
    public EEntityInventory m_eType = EEntityInventory.NONE;
    [Tooltip("max amount (-1 => no cap)")]
    public int m_nCap = -1;
    [Tooltip("seconds to recharge one unit up to the cap (0 => no recharge)")]
    public double m_fRechargeTime = 0;
    [Tooltip("amount making one usable unit (e.g. magic dust for one hat charge)")]
    public int m_nAmountPerUnit = 1;
}
