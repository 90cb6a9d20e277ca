/*
 * Asset holding the list of fruit ID, name and sprite links.
 */
using UnityEngine;
using System.Collections.Generic;

public class FruitsData : ScriptableObject
{
    public List<FruitNameAndSpritePerTypedata> m_arrFruitsDataPerTypeList = new List<FruitNameAndSpritePerTypedata>();
}
