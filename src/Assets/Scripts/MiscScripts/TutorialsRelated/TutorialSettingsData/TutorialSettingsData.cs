/*
 * Serializable settings for one tutorial type: its map sprite, a prefab object, and string keys
 * for its title and description text.
 */
using System;
using UnityEngine;

//==================================================================
[Serializable]
public class TutorialSettingsData
{
	public ETutorialType	m_eType;
	public Sprite			m_pSpriteMap		= null;
	public GameObject		m_pObjPref			= null;

	public String			m_sTitleKey			= null;
	public String			m_sDescriptionKey	= null;
}
