/*
 * Serializable pairing of a tutorial type with its map sprite, editable in the Unity inspector.
 */
using System;
using UnityEngine;

//==================================================================
[Serializable]
public class GameplayVariationIconFromSagaMapAssoc
{
	public ETutorialType	m_eType;
	public Sprite			m_pSpriteMap	= null;
}
