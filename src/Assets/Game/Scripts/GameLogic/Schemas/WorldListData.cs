/*
 * ScriptableObject holding the worlds, indexed by world number in TutorialEntity.
 */
using UnityEngine;

public class WorldListData : ScriptableObject
{
    public WorldEntity[] m_arrWorldEntityList;
}
