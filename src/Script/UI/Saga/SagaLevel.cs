/*
 * Holds one map level's data (indices, color, roads, its map element and a Y value) and can raise
 * it above the other UI; DrawOnTop(true) gives its canvas its own sorting order and shows the
 * tutorial highlight, and DrawOnTop(false) undoes both.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class SagaLevel
{	
	[HideInInspector]
	public Canvas 	m_pCanvas;

	[HideInInspector]
	public Image   	m_pImgTutorialHighLight;

	[HideInInspector]
	public int		m_nIdx = -1;

	[HideInInspector]
	public int		m_nIdxToDisplay = -1;

	[HideInInspector]
	public Color 	m_pColor;

	[HideInInspector]
	public List<SagaMapRoad>		m_arrRoads;
	
	[HideInInspector]
	public SagaMapLevel  			m_pSagaMapLevel;

	[HideInInspector]
	public float					m_fY;
	
	
	public void DrawOnTop(bool b)
	{
		if(m_pCanvas == null)
			return;
		
		if(b==true)
		{
			m_pCanvas.overrideSorting = true;
			m_pCanvas.sortingOrder = 10;
	
			if(m_pImgTutorialHighLight){
				m_pImgTutorialHighLight.gameObject.SetActive(true);
			}			
		}
		else
		{
			// With overrideSorting off, the sortingOrder of 10 set above no longer applies, so it
			// need not be reset.
			m_pCanvas.overrideSorting = false;
			
			if(m_pImgTutorialHighLight){
				m_pImgTutorialHighLight.gameObject.SetActive(false);
			}			
		}		
	}	
};
