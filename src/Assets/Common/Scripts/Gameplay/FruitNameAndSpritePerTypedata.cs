/*
 * Ties a fruit ID and sprite to the name that FruitData.m_szName uses.
 */
using UnityEngine;

[System.Serializable]
public class FruitNameAndSpritePerTypedata
{
    public string m_szNameFromEditor;
    public EFruitIDs m_eFruitID;
    public Sprite m_pSprite;
}
