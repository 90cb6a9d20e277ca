/*
 * Flags that say whether an object can collide and whether that collision is tested dynamically.
 */
using UnityEngine;
using System;

[Serializable]
public class CollideSettings
{
	public bool	m_bCanCollide;
	public bool	m_bHasDynamicCollision;
}
