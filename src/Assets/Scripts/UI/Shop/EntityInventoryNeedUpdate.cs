using UnityEngine;

// display state of one inventory item: the amount received but not yet counted up on screen, and the last time its timers were updated
[System.Serializable]
public class EntityInventoryNeedUpdate
{
    public EEntityInventory m_eType = EEntityInventory.NONE;
    public float m_fAmountToUpdate = 0f;
    public double m_fCurrentUtcTime = 0;
}
