/*
 * Holds one maze cell's world geometry and the interactive objects currently on it. Init turns a
 * tile id into a unit rectangle whose row 0 is at the top and a centre point, which GetSubPosition
 * offsets to reach corners and edge midpoints. Objects are added and removed as they enter and
 * leave; when Pacman or a ghost enters, the tile fires collision callbacks on eligible contents.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageMazeTile
{
	/// <summary>
	/// Index into the stage data's tile arrays; stays -1 until Init runs.
	/// </summary>
	private int							m_nTileId = -1;
	
	private Vector2						m_tileCenterPosition = Vector2.zero;
	public Vector2						tileCenterPosition
	{
		get
		{
			return m_tileCenterPosition;
		}      
	}
	
	private Rect						m_tileRect = new Rect();
	public Rect							tileRect
	{
		get
		{
			return m_tileRect;
		}      
	}
	
	/// <summary>
	/// Holds at most one object per type, because AddContent rejects a second object of a type
	/// already present.
	/// </summary>
	private List<InteractiveObject>		m_contentsList = new List<InteractiveObject>();
	
	public void							Init(int nTileId)
	{
		m_nTileId = nTileId;
		
		SetPositionAndScale();
	}
	
	private void						SetPositionAndScale()
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		int nLine = 0;
		int nColumn = 0;
		pStageMazeData.GetTileRowColumn(m_nTileId, ref nLine, ref nColumn);
		
		float flPositionX = nColumn;
		float flPositionY = pStageMazeData.m_nHeight - 1 - nLine;
		
		Vector3 vPosition = new Vector3(flPositionX, flPositionY, 0.0f);
		
		Vector3 vCenterPosition = vPosition + new Vector3(0.5f, 0.5f, 0.0f);
		m_tileCenterPosition = new Vector2(vCenterPosition.x, vCenterPosition.y);
				
		m_tileRect = new Rect(new Vector2(flPositionX, flPositionY), new Vector2(1.0f, 1.0f));
	}
	
	public void							AddContent(InteractiveObject intObject)
	{
		if(HasContentOfType(intObject.type))
		{
			return;
		}
		
		m_contentsList.Add(intObject);
	}
	
	public void							RemoveContent(InteractiveObject intObject)
	{
		m_contentsList.Remove(intObject);
	}
	
	public bool							HasContentOfType(EInteractiveObjectType intObjectType)
	{
		return m_contentsList.Find(x => x.type == intObjectType) != null ? true : false;
	}
	
	/// <summary>
	/// Reads the stage's initial layout for this tile, not the current contents.
	/// </summary>
	public bool							HasStartContentOfType(EInteractiveObjectType intObjectType)
	{
		List<EInteractiveObjectType> arrTilesInteractiveObjects = Logics.GetGameplayDataManager().GetStageMazeData().m_arrTilesData[m_nTileId].m_arrInteractiveObjects;
		int nNbInteractiveObjects = arrTilesInteractiveObjects.Count;
		for(int nIntObjIdx = 0; nIntObjIdx < nNbInteractiveObjects; ++nIntObjIdx)
		{
			if(arrTilesInteractiveObjects[nIntObjIdx] == intObjectType)
			{
				return true;
			}
		}
		return false;
	}
	
	public void							OnPacmanEnteredMe()
	{
		// Iterating from the end keeps the loop valid if a callback removes the current entry from
		// this list.
		for(int i=m_contentsList.Count - 1; i >= 0; --i)
		{
			if(m_contentsList[i].markedToDestroy == false && m_contentsList[i].collideWithPacman.m_bCanCollide && m_contentsList[i].collidedWithPacMan == false
				&& m_contentsList[i].collideWithPacman.m_bHasDynamicCollision == false)
			{
				if(LogicsManager.Instance.GetLogics().pPacman.CanEat(m_contentsList[i].type))
				{
					m_contentsList[i].OnCollidedWithPacman();
				}
			}
			else if(m_contentsList[i].markedToDestroy == false)
			{
				// Portals trigger even when the general conditions fail, e.g. after a previous
				// collision, as long as they are not marked for destruction.
				if(m_contentsList[i].type == EInteractiveObjectType.PORTAL_1
					|| m_contentsList[i].type == EInteractiveObjectType.PORTAL_2
					|| m_contentsList[i].type == EInteractiveObjectType.PORTAL_3)
				{
					m_contentsList[i].OnCollidedWithPacman();
				}
			}
		}
	}
	
	public void							OnGhostEnteredMe(Ghost pGhost)
	{
		for(int i=m_contentsList.Count - 1; i >= 0; --i)
		{
			if(m_contentsList[i].markedToDestroy == false && m_contentsList[i].collideWithGhosts.m_bCanCollide && m_contentsList[i].eCollidedWithGhost == EGhostID.NULL
				 && m_contentsList[i].collideWithGhosts.m_bHasDynamicCollision == false)
			{
				m_contentsList[i].OnCollidedWithGhost(pGhost);
			}
			else if(m_contentsList[i].markedToDestroy == false)
			{
				// A vortex reacts to every entering ghost, unless it is marked for destruction.
				if(m_contentsList[i].type == EInteractiveObjectType.VORTEX)
				{
					m_contentsList[i].OnCollidedWithGhost(pGhost);
				}
			}
		}
	}
	
	public void							OnMovingInteractiveObjectEnteredMe(InteractiveObject pInteractiveObject)
	{
	}
	
	/// <summary>
	/// Offsets of half a unit reach the tile's corners and edge midpoints; unknown values return
	/// the centre.
	/// </summary>
	public Vector2						GetSubPosition(ETileSubpositionType subposType)
	{
		switch(subposType)
		{
			case ETileSubpositionType.TOP_LEFT:
				return new Vector2(m_tileCenterPosition.x - 0.5f, m_tileCenterPosition.y + 0.5f);
			case ETileSubpositionType.TOP_RIGHT:
				return new Vector2(m_tileCenterPosition.x + 0.5f, m_tileCenterPosition.y + 0.5f);
			case ETileSubpositionType.BOTTOM_LEFT:
				return new Vector2(m_tileCenterPosition.x - 0.5f, m_tileCenterPosition.y - 0.5f);
			case ETileSubpositionType.BOTTOM_RIGHT:
				return new Vector2(m_tileCenterPosition.x + 0.5f, m_tileCenterPosition.y - 0.5f);
			case ETileSubpositionType.CENTER_TOP:
				return new Vector2(m_tileCenterPosition.x, m_tileCenterPosition.y + 0.5f);
			case ETileSubpositionType.CENTER_BOTTOM:
				return new Vector2(m_tileCenterPosition.x, m_tileCenterPosition.y - 0.5f);
			case ETileSubpositionType.CENTER_LEFT:
				return new Vector2(m_tileCenterPosition.x - 0.5f, m_tileCenterPosition.y);
			case ETileSubpositionType.CENTER_RIGHT:
				return new Vector2(m_tileCenterPosition.x + 0.5f, m_tileCenterPosition.y);
			case ETileSubpositionType.CENTER:
				return m_tileCenterPosition;
		}
		return m_tileCenterPosition;
	}
}
