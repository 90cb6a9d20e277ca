/*
 * Links an inventory type to its sprite; both default to unset.
 */
using UnityEngine;

[System.Serializable]
public class EntityInventorySpritePerType
{
    public EEntityInventory m_eEntityInventory = EEntityInventory.NONE;
    public Sprite m_pSprite = null;
}
