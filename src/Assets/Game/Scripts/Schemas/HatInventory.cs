/*
 * One hat's saved state: which hat it is, whether it is unlocked, and its level.
 */
using UnityEngine;

[System.Serializable]
public class HatInventory
{
    public EHatType m_eHatType = EHatType.HAT_NONE;
    public bool m_bUnlocked = false;
    public int m_nLevel = 0;
}
