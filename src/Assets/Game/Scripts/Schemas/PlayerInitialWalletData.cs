/*
 * ScriptableObject listing the starting inventory progress and hat inventory; both lists start
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInitialWalletData : ScriptableObject
{
    public List<EntityInventoryProgress>               m_arrEntityInventoryProgress = new List<EntityInventoryProgress>();
    public List<HatInventory>                          m_arrHatsInventory = new List<HatInventory>();
}
