/*
 * A serialized pairing of a button prefab instance with the inventory type it displays.
 */
using System;
using UnityEngine;

[Serializable]
public class TopBarInventoryButtonPropr
{
	public PrefabInstance m_pObjParentBtn;
	public EEntityInventory m_eButtonType = EEntityInventory.NONE;
}
