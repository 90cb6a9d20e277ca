/*
 * HatInfo holds a hat type, its name text and its image, and overrides the end of the normal
 * release animation; HatInfoProperties pairs a hat type with a prefab instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HatInfoProperties
{
	public HatInfoProperties()
	{
	}
	
	// enum hat type
	public EHatType m_eType;
	
	// reference to prefab instance
	public PrefabInstance m_pPrefParent;
}

[Serializable]
public class HatInfo : ButtonRelease
{
	#region PROPERTIES
	// enum hat type
	[HideInInspector] public EHatType m_eType;
	
	// text
	public Text m_pTxtHatName;

	// image
	public Image m_pImgHat;
	#endregion

	public void Init(EHatType t)
	{		
	}
	
	#region BUTTON_RELEASE
	/// <summary>
	/// Resets the animator to Normal, then clears the menu selection.
	/// </summary>
	protected override void OnEndAnimNormalReleased()
	{
		SetAnimatorTrigger(ETriggersAnim.Normal);
		
		MenuManager.Instance.UnselectObj();
	}
	#endregion
}
