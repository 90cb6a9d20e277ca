using UnityEngine;

// amount owned of one inventory item and the time its last recharge unit was counted from
[System.Serializable]
public class EntityInventoryProgress : EntityInventoryBase
{
    public double m_fLastRechargeUtcTime = 0;
}
