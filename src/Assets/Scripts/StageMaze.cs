/*
 * Builds and runs a stage's maze view from the gameplay data manager's StageMazeData. MyStart
 * computes a world rectangle with one unit per tile and its origin at the bottom-left, and creates
 * one StageMazeTile per cell. It then builds a quad-per-cell mesh textured with a recoloured copy
 * of a tile atlas, and fits the orthographic camera between the top and bottom UI bars. A hidden
 * clone of that mesh carries the blink colours, and StepUpdate alternates the two after
 * OnRoundEnded. The other methods map world positions to tile ids and row/column pairs (cells
 * outside the grid included), wrap positions through tunnels and test whether an object and Pacman
 * share or swap cells.
 */
using UnityEngine;

/// <summary>
/// MyStart must run before StepUpdate, the cell queries and the tunnel helpers, since they read the
/// rectangle, tile array and meshes it creates.
/// </summary>
public class StageMaze : MonoBehaviour 
{
	/// <summary>
	/// CreateMesh assigns this material to the map renderer and sets the tile atlas on it under
	/// _MainTex.
	/// </summary>
	public Material						materialMap;
	
	/// <summary>
	/// Static, so the recoloured atlases outlive a single StageMaze; CreateTilesTextures rebuilds
	/// them only when the stage data object differs from m_pStageMazeDataOld or this texture is
	/// null.
	/// </summary>
	private static Texture2D			m_pTilesNormalTexture = null;
	private GameObject					m_mapNormalMesh;
	
	private static Texture2D			m_pTilesBlinkTexture = null;
	private GameObject					m_mapBlinkMesh;
	
	/// <summary>
	/// True while the blink mesh is the visible one during the end-of-round sequence.
	/// </summary>
	private bool						m_blinkVisibilityToggle = false;
	/// <summary>
	/// Seconds left in the current blink phase; StepUpdate does nothing with the sequence while
	/// this is at or below zero, so the initial -1 means idle.
	/// </summary>
	private float						m_blinkTimer = -1.0f;
	/// <summary>
	/// Phase changes still to come; each expired timer uses one, and reaching zero ends the
	/// sequence.
	/// </summary>
	private int							m_blinkCount = -1;
	
	/// <summary>
	/// The stage data reference the static textures were last built from.
	/// </summary>
	private static StageMazeData		m_pStageMazeDataOld = null;
	
	/// <summary>
	/// Origin (0,0) and size width by height, so cell row 0 lies along the top edge at y = height.
	/// </summary>
	private Rect						m_pStageMazeRect = new Rect();
	
	/// <summary>
	/// Indexed by tile id and replaced wholesale by CreateStageMaze.
	/// </summary>
	[HideInInspector]
	public StageMazeTile[]				m_arrStageMazeTiles = new StageMazeTile[0];


	public Rect getStageMazeRect
	{
		get
		{
			return m_pStageMazeRect;
		}      
	}
	
	public void					MyStart()
	{
		// CreateStageMaze must come before SetCameraToViewMap, which sizes the view from the
		// rectangle it computes.
		CreateStageMaze();
		CreateMeshes()		;
		SetCameraToViewMap();
	}
	
	private void				CalculateStageMazeRectangle()
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		float fX = pStageMazeData.m_nWidth;
		float fY = pStageMazeData.m_nHeight;
		m_pStageMazeRect = new Rect(
			new Vector2(0.0f,0.0f),
			new Vector2(fX,fY));
	}
	
	private void OnDestroy()
	{
	}
	
	private void				CreateStageMaze()
	{
		CalculateStageMazeRectangle();
		
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		int nNbCells = (pStageMazeData.m_nWidth * pStageMazeData.m_nHeight);
		m_arrStageMazeTiles = new StageMazeTile[nNbCells];
		for(int nTileIdx = 0; nTileIdx < nNbCells; ++nTileIdx)
		{
			m_arrStageMazeTiles[nTileIdx] = new StageMazeTile();
			// Init derives the tile's world rectangle and centre from its id.
			m_arrStageMazeTiles[nTileIdx].Init(nTileIdx);
		}

		// Areas of the screen outside the map show as black.
		GlobalDataManager.Instance.m_pMainCamera.backgroundColor = Color.black;
	}

	private void				SetCameraToViewMap()
	{
		float flScreenH = Screen.height;
		float flScreenW = Screen.width;
		float flMapW = m_pStageMazeRect.width;
		float flMapH = m_pStageMazeRect.height;
		// The taller of the fruits and lives strips is reserved under the map and added to the map
		// height when fitting.
		float flBonusH = Mathf.Max(
			LogicsManager.Instance.GetLogics().pUIFruits.GetHeight(),
			LogicsManager.Instance.GetLogics().pUILifes.GetHeight());
		// Bar heights are in canvas units; multiplying by the canvas scale factor gives screen
		// pixels.
		float flTopH = (MenuManager.Instance.Get_GameScreenMenu().GetTopHeight() * MenuManager.Instance.m_Canvas.scaleFactor);
		float flBottomH = (MenuManager.Instance.Get_GameScreenMenu().GetBottomHeight() * MenuManager.Instance.m_Canvas.scaleFactor);
		
		float flAvaliableStageW = flScreenW;
		float flAvaliableStageH = flScreenH - (flTopH + flBottomH);
		
		// Pixels per world unit, the largest scale at which the map fits the width and the map
		// plus bonus strip fit between the bars. Example: screen 1000x2000, map 20x25, bonus 1,
		// top and bottom bars 200 px: min(1000/20, 1600/26) = 50.
		float flScale = Mathf.Min(flAvaliableStageW/flMapW, flAvaliableStageH/(flMapH + flBonusH));
		
		float flFinalMapW = flScale * flMapW;
		float flFinalMapH = flScale * flMapH;
		float flFinalBonusH = flScale * flBonusH;
		
		// Orthographic size is half the visible height in world units: 2000 / 50 / 2 = 20.
		GlobalDataManager.Instance.m_pMainCamera.orthographicSize = flScreenH / flScale * 0.5f;
		float flCamX = flFinalMapW / flScale * 0.5f;
		// Places the map's top edge just under the top bar. Continuing the example: finalMapH =
		// 1250, so camY = (1250 - (2000 - 1250 - 400)) / 50 / 2 = 9; the view spans y -11..29,
		// leaving 4 units (200 px) above the map top at y = 25.
		float flCamY = (flFinalMapH - (flScreenH - flFinalMapH - 2.0f * flTopH))/flScale * 0.5f;
		
		float flCamZ = GlobalDataManager.Instance.m_pMainCamera.transform.position.z;
		GlobalDataManager.Instance.m_pMainCamera.transform.position = new Vector3(flCamX, flCamY, flCamZ);
		
		// Side margins are half the unused width, converted back to canvas units; zero when the
		// map fills the width.
		MenuManager.Instance.Get_GameScreenMenu().SetStageXBorders((Mathf.Max(0.0f, ((flAvaliableStageW - flFinalMapW)) * 0.5f))/MenuManager.Instance.m_Canvas.scaleFactor);
		MenuManager.Instance.Get_GameScreenMenu().SetTopWidth(flFinalMapW/MenuManager.Instance.m_Canvas.scaleFactor);
		// The bottom bar takes all height left below the map and bonus strip: in the example (2000
		// - 200 - 1250 - 50) = 500 px before dividing by the scale factor.
		MenuManager.Instance.Get_GameScreenMenu().SetBottomHeight((flScreenH - flTopH - flFinalMapH - flFinalBonusH)/MenuManager.Instance.m_Canvas.scaleFactor);
	}
	
	private void OnScreenChangedOrientation()
	{
		SetCameraToViewMap();
	}
	
	public void					OnRoundEnded()
	{
		StartBlinking();
	}
	
	private void				StartBlinking()
	{
		LogicsManager.Instance.GetLogics().pInteractiveManager.OnHideNestDoor();
		m_blinkCount = 2 * Logics.GetGameplayDataManager().GetNbOfBlinksOnClearStage() + 1; //2 blinks = on-off-on; 3 blinks = on-off-on-off-on;
		// The first phase is the freeze delay; nothing visible changes until it expires.
		m_blinkTimer = Logics.GetGameplayDataManager().GetFreezeTimeAfterClearStageBeforeBlink();
		m_blinkVisibilityToggle = false;
	}
	
	public void					StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		// While a timed level still has time left, the blink countdown is paused.
		if(LogicsManager.Instance.GetLogics().pLevelManager.isATimedLevel && (LogicsManager.Instance.GetLogics().pLevelManager.timedLevelTimer > 0.0f))
		{
			return;
		}
		
		if(m_blinkTimer > 0.0f)
		{
			// Blink phases count real step time, not the gameplay step time.
			m_blinkTimer -= fRealStepDeltaTime;
			if(m_blinkTimer <= 0.0f)
			{
				// With 2 blinks the count is 5: expiries 1 to 4 show blink, normal, blink, normal,
				// and the 5th reports the end to the level manager.
				--m_blinkCount;
				if(m_blinkCount <= 0)
				{
					LogicsManager.Instance.GetLogics().pLevelManager.OnEndBlinkingIsFinished();
				}
				else
				{
					m_blinkVisibilityToggle = !m_blinkVisibilityToggle;
					
					if(m_blinkVisibilityToggle)
					{
						m_blinkTimer = Logics.GetGameplayDataManager().GetBlinkTimeOnClearStage();
					}
					else
					{
						m_blinkTimer = Logics.GetGameplayDataManager().GetBlinkPauseTimeOnClearStage();
					}

					// Exactly one of the two meshes is active after each toggle.
					m_mapNormalMesh.SetActive(!m_blinkVisibilityToggle);
					m_mapBlinkMesh.SetActive(m_blinkVisibilityToggle);
				}
			}
		}
	}
	
	public int					GetCellAtPosition(float x, float y)
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		int nColumn = Mathf.FloorToInt(x);
		int nLine = (pStageMazeData.m_nHeight - 1) - Mathf.FloorToInt(y);
		
		return pStageMazeData.GetTileIdx(nLine, nColumn);
	}
	
	public int					GetCellAtPosition(Vector2 position)
	{
		return GetCellAtPosition(position.x, position.y);
	}
	
	public int					GetCellAtPosition(Vector3 position)
	{
		return GetCellAtPosition(position.x, position.y);
	}
	
	public Vector3				GetMapCenterPos()
	{
		// Centre of the rectangle, e.g. (10, 12.5) for a 20x25 map.
		float fX = 0.5f * (m_pStageMazeRect.xMin + m_pStageMazeRect.xMax);
		float fY = 0.5f * (m_pStageMazeRect.yMin + m_pStageMazeRect.yMax);
		
		return new Vector3(fX, fY, 0.0f);
	}
	
	/// <summary>
	/// For a valid id returns the stored tile centre; for -1 it returns the centre of the unit cell
	/// containing pos, even outside the grid.
	/// </summary>
	public Vector2				GetAnyCellCenterPos(int cellId, Vector2 pos)
	{
		if(cellId != -1)
		{
			return m_arrStageMazeTiles[cellId].tileCenterPosition;
		}
		
		float flPX = 0.0f;
		float flPY = 0.0f;
		float flAbs = Mathf.Abs(m_pStageMazeRect.xMin - pos.x);
		int nAbsInt = Mathf.FloorToInt(flAbs);
		if(pos.x < m_pStageMazeRect.xMin)
		{
			// Left of the map, e.g. x = -1.3 with xMin 0: floor(1.3) = 1, giving -1.5, the centre
			// of the cell spanning -2..-1.
			flPX = m_pStageMazeRect.xMin - nAbsInt - 0.5f;
		}
		else
		{
			flPX = m_pStageMazeRect.xMin + nAbsInt + 0.5f;
		}
		
		// Vertical distance is measured down from the top edge to match row numbering: y = 26.2
		// with yMax 25 gives 26.5, and y = 3.7 gives 25 - 21 - 0.5 = 3.5.
		flAbs = Mathf.Abs(m_pStageMazeRect.yMax - pos.y);
		nAbsInt = Mathf.FloorToInt(flAbs);
		
		if(pos.y > m_pStageMazeRect.yMax)
		{
			flPY = m_pStageMazeRect.yMax + nAbsInt + 0.5f;
		}
		else
		{
			flPY = m_pStageMazeRect.yMax - nAbsInt - 0.5f;
		}
		
		return new Vector2(flPX, flPY);
	}
	
	/// <summary>
	/// Row counts down from the top edge and column right from the left edge; cells left of or
	/// above the map get negative indices, and cells right of or below it get indices past width or
	/// height.
	/// </summary>
	public void					GetAnyCellRowCol(Vector2 pos, ref int row, ref int col)
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		
		float flAbs = Mathf.Abs(m_pStageMazeRect.xMin - pos.x);
		col = Mathf.FloorToInt(flAbs);
		if(pos.x < m_pStageMazeRect.xMin)
		{
			// x = -0.3 gives column -1, x = -1.3 gives -2, so the nearest outside cell is -1, not
			// 0.
			col = -1 * (col + 1);
		}
		
		flAbs = Mathf.Abs(m_pStageMazeRect.yMax - pos.y);
		row = Mathf.FloorToInt(flAbs);
		if(pos.y > m_pStageMazeRect.yMax)
		{
			row = -1 * (row + 1);
		}
	}
	
	/// <summary>
	/// Only RGB is compared; alpha is ignored.
	/// </summary>
	private bool				AreColorsEqual(Color32 c1, Color32 c2)
	{
		if(c1.r == c2.r && c1.g == c2.g && c1.b == c2.b)
			return true;
		return false;
	}
	
	/// <summary>
	/// Recolours the original tile atlas pixel by pixel into a normal and a blink texture, using
	/// the stage's colour lists keyed by visual colour type.
	/// </summary>
	private void				CreateTilesTextures()
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		// Cache hit: same stage data object and textures already built.
		if(m_pStageMazeDataOld == pStageMazeData && m_pTilesNormalTexture != null)
		{
			return;
		}
		
		m_pStageMazeDataOld = pStageMazeData;
		
		Texture2D pTilesOriginalTexture = Logics.GetGameplayDataManager().GetTilesOriginalTexture();
		Color32[] arrTilesOriginalPixels32 = pTilesOriginalTexture.GetPixels32();
		Color32[] arrTilesNormalPixels32 = new Color32[arrTilesOriginalPixels32.Length];
		Color32[] arrTilesBlinkPixels32 = new Color32[arrTilesOriginalPixels32.Length];
		
		StageMazeColorData pColorData = null;
		// Fully transparent white, used for pixels with no matching colour association or no
		// colour for their type.
		Color32 pBlueEmptyColor32 = new Color32((byte) 255, (byte) 255, (byte) 255, (byte) 0);
		for(int i=0; i<arrTilesOriginalPixels32.Length; ++i)
		{
			// Maps the atlas pixel's RGB to a visual colour type, then looks up that type's colour
			// in the stage's normal and blink lists independently.
			StageMazeColorData pColorOriginalAssocData = Logics.GetGameplayDataManager().
															GetTileColorAssociationsList().Find(el => AreColorsEqual(el.m_pColor32, arrTilesOriginalPixels32[i]));
			if(pColorOriginalAssocData != null)
			{
				pColorData = pStageMazeData.m_arrNormalColorsList.Find(el => el.m_eVisualTileColorType == pColorOriginalAssocData.m_eVisualTileColorType);
				if(pColorData != null)
				{
					arrTilesNormalPixels32[i] = pColorData.m_pColor32;
				}
				else
				{
					arrTilesNormalPixels32[i] = pBlueEmptyColor32;
				}
				
				pColorData = pStageMazeData.m_arrBlinkColorsList.Find(el => el.m_eVisualTileColorType == pColorOriginalAssocData.m_eVisualTileColorType);
				if(pColorData != null)
				{
					arrTilesBlinkPixels32[i] = pColorData.m_pColor32;
				}
				else
				{
					arrTilesBlinkPixels32[i] = pBlueEmptyColor32;
				}
			}
			else
			{
				arrTilesNormalPixels32[i] = pBlueEmptyColor32;
				arrTilesBlinkPixels32[i] = pBlueEmptyColor32;
			}
		}
		
		// Both outputs have the atlas's dimensions so the per-cell UVs fit either texture.
		m_pTilesNormalTexture = new Texture2D(pTilesOriginalTexture.width, pTilesOriginalTexture.height);
		m_pTilesNormalTexture.SetPixels32(arrTilesNormalPixels32);
		m_pTilesNormalTexture.Apply();
		
		m_pTilesBlinkTexture = new Texture2D(pTilesOriginalTexture.width, pTilesOriginalTexture.height);
		m_pTilesBlinkTexture.SetPixels32(arrTilesBlinkPixels32);
		m_pTilesBlinkTexture.Apply();
		
		Utils.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The blink mesh is a copy of the normal one, so both share geometry and UVs and differ only
	/// in texture.
	/// </summary>
	private void				CreateMeshes()
	{
		CreateTilesTextures();
		
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		
		m_mapNormalMesh = CreateMesh(
			pStageMazeData.m_nHeight, 
			pStageMazeData.m_nWidth,
			m_pTilesNormalTexture, "MapMeshNormal");
		
		// The clone is parented to the Logics object, like the original created in CreateMesh.
		m_mapBlinkMesh = 
			Instantiate(
				m_mapNormalMesh, LogicsManager.Instance.GetLogics().gameObject.transform);
		
		// Reading renderer.material gives this renderer its own material copy, so the normal mesh
		// keeps its texture.
		m_mapBlinkMesh.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", m_pTilesBlinkTexture);
		m_mapBlinkMesh.name = "MapMeshBlink";
		m_mapBlinkMesh.SetActive(false);
	}
	
	/// <summary>
	/// Builds one quad per cell with 4 unshared vertices each, so every tile can carry its own UV
	/// rectangle from the atlas.
	/// </summary>
	private GameObject			CreateMesh(int nNbOfRows, int nNbOfColumns, Texture pTexture, string szMezhName)
	{
		int nIdxRow = 0;
		int nIdxCol = 0;
		
		System.Type[] tComponents = new System.Type[]{
			typeof( MeshFilter ), 
			typeof( MeshRenderer )};
		
		GameObject pNewMesh = new GameObject (szMezhName, tComponents);
		pNewMesh.transform.SetParent(LogicsManager.Instance.GetLogics().gameObject.transform);
		pNewMesh.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		pNewMesh.transform.localScale = Vector3.one;
		
		MeshFilter pMeshFilter = pNewMesh.GetComponent<MeshFilter>();
		MeshRenderer pMeshRenderer = pNewMesh.GetComponent<MeshRenderer>();
		Mesh pMesh = new Mesh();
		pMeshFilter.mesh = pMesh;
		
		//set the cell vertices and texture uvs
		int nNbCells = nNbOfRows * nNbOfColumns;
		// Vertices for tile index t sit at 4t..4t+3; with Unity's default 16-bit index format this
		// count must stay at or below 65535.
		int nNbOfVertices = nNbCells * 4;
		int nNbOfTriangles = (nNbCells * 2) * 3;//2 triangles per tile; 3 vertices per triangle
		Vector3 [] v3Vertices = new Vector3[nNbOfVertices];
		Vector2 [] v2UVs =  new Vector2[nNbOfVertices];
		int[] arrTriangles = new int[nNbOfTriangles];
		
		for(nIdxRow = 0; nIdxRow < nNbOfRows; ++nIdxRow)
		{
			for(nIdxCol = 0; nIdxCol < nNbOfColumns; ++nIdxCol)
			{
				SetVerticesForCell(nIdxRow, nIdxCol, nNbOfRows, nNbOfColumns, ref v3Vertices);
			}
		}
		
		for(nIdxRow = 0; nIdxRow < nNbOfRows; ++nIdxRow)
		{
			for(nIdxCol = 0; nIdxCol < nNbOfColumns; ++nIdxCol)
			{
				SetTriangleForCell(nIdxRow, nIdxCol, nNbOfColumns, ref arrTriangles);
			}
		}
		
		pMesh.vertices = v3Vertices;
		pMesh.triangles = arrTriangles;
		pMeshRenderer.material = materialMap;
		
		// Sets the atlas on the material just assigned to this renderer.
		pMeshRenderer.sharedMaterial.SetTexture("_MainTex", pTexture);
		
		for(int nTileIdx = 0; nTileIdx < nNbCells; ++nTileIdx)
		{
			SetTextureForTile(nTileIdx, ref v2UVs);
		}
		
		// UVs are assigned after vertices, and their array has the same length.
		pMesh.uv = v2UVs;
		
		return pNewMesh;
	}
	
	/// <summary>
	/// Tile rows run top-down while world y runs up: vertices span x col..col+1 and y (numRow - row
	/// - 1)..(numRow - row).
	/// </summary>
	private void				SetVerticesForCell(int row, int col, int numRow, int numCol, ref Vector3 [] vertices)
	{
		//tile indices
		int nCol = col;
		int nRow = row;
		
		//tile coordinates
		float flRow = numRow;
		float flCol = nCol;
		float flX = flCol;
		// Example: 25 rows, row 0: top y = 25, bottom y = 24, matching the tile centre y of 24.5
		// in StageMazeTile.
		float flY = flRow - (nRow);
		
		
		int nTileIdx = (nRow * numCol) + nCol;
		// 00 01
		// 10 11
		int nVertexIdx00 = (nTileIdx * 4) + 0;
		int nVertexIdx01 = (nTileIdx * 4) + 1;
		int nVertexIdx10 = (nTileIdx * 4) + 2;
		int nVertexIdx11 = (nTileIdx * 4) + 3;
		
		float flNewX = flX + 1.0f;
		float flNewY = flY - 1.0f;
		
		vertices[nVertexIdx00] = new Vector3(flX, flY, 0.0f);
		vertices[nVertexIdx01] = new Vector3(flNewX, flY, 0.0f);
		vertices[nVertexIdx10] = new Vector3(flX, flNewY, 0.0f);
		vertices[nVertexIdx11] = new Vector3(flNewX, flNewY, 0.0f);
	}
	
	/// <summary>
	/// Writes 6 indices for the tile at index 6t, splitting its quad along the top-right to
	/// bottom-left diagonal.
	/// </summary>
	private void				SetTriangleForCell(int row, int col, int numCol, ref int[] triangles)
	{
		//tile indices
		int nCol = col;
		int nRow = row;
		
		int nTileIdx = (nRow * numCol) + nCol;
		
		int nTriangleIdx1 = nTileIdx * 2;//2 triangles per cell
		int nTriangleIdx2 = nTriangleIdx1 + 1;
		
		// 00 01
		// 10 11
		int nVertexIdx00 = (nTileIdx * 4) + 0;
		int nVertexIdx01 = (nTileIdx * 4) + 1;
		int nVertexIdx10 = (nTileIdx * 4) + 2;
		int nVertexIdx11 = (nTileIdx * 4) + 3;
		
		//triangle 1
		int index = nTriangleIdx1 * 3;
		// Both triangles wind clockwise seen with x right and y up, which Unity treats as the
		// front face when viewed along +z.
		triangles[index + 0] = nVertexIdx00; 
		triangles[index + 1] = nVertexIdx01;
		triangles[index + 2] = nVertexIdx10;
		//triangle 2
		index = nTriangleIdx2 * 3;
		triangles[index + 0] = nVertexIdx01; 
		triangles[index + 1] = nVertexIdx11;
		triangles[index + 2] = nVertexIdx10;
	}
	
	private void				SetTextureForTile(int nTileIdx, ref Vector2 [] uv)
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		
		EVisualTileType eVisualTileType = pStageMazeData.m_arrTilesData[nTileIdx].m_eVisualTileType;
		
		TileAssociationData pTileAssocData = 
			Logics.GetGameplayDataManager().GetTileSpriteAssociationsList().Find(x => x.tileType == eVisualTileType);
		// If the visual type has no sprite association, the tile's four UVs stay at the array
		// default (0,0).
		if(pTileAssocData != null)
		{
		
			int nVertexIdx00 = (nTileIdx * 4) + 0;
			int nVertexIdx01 = (nTileIdx * 4) + 1;
			int nVertexIdx10 = (nTileIdx * 4) + 2;
			int nVertexIdx11 = (nTileIdx * 4) + 3;
			
			uv[nVertexIdx00] = pTileAssocData.uvTopLeft;
			uv[nVertexIdx01] = pTileAssocData.uvTopRight;
			uv[nVertexIdx10] = pTileAssocData.uvBottomLeft;
			uv[nVertexIdx11] = pTileAssocData.uvBottomRight;
		}
	}
	
	/// <summary>
	/// Wraps a position past one edge of the map to the opposite side, shifted so crossing the far
	/// end of one tunnel enters the far end of the other. Example: xMax 20, tunnel length 2, x =
	/// 22.5 gives temp 0.5 and x = 0 - 2 + 0.5 = -1.5.
	/// </summary>
	public Vector2				TunnerTeleport(ref Transform pTransform)
	{
		float flX = pTransform.position.x ;
		float flY = pTransform.position.y;
		
		if(flX > getStageMazeRect.xMax)
		{
			float temp = flX - getStageMazeRect.xMax - Logics.GetGameplayDataManager().GetTunnelLength();
			float posx = getStageMazeRect.xMin - Logics.GetGameplayDataManager().GetTunnelLength() + temp;
			
			return new Vector2(posx, flY );
		}
		
		if(flX < getStageMazeRect.xMin)
		{
			float temp = getStageMazeRect.xMin - Logics.GetGameplayDataManager().GetTunnelLength() - flX;
			float posx = getStageMazeRect.xMax + Logics.GetGameplayDataManager().GetTunnelLength() - temp;
			
			return new Vector2(posx, flY );
		}
		
		// Vertical wrapping is checked only when x is inside the horizontal range, so a corner
		// position moves along x alone.
		if(flY > getStageMazeRect.yMax )
		{
			float temp = flY - getStageMazeRect.yMax - Logics.GetGameplayDataManager().GetTunnelLength();
			float posy = getStageMazeRect.yMin - Logics.GetGameplayDataManager().GetTunnelLength() + temp;
			
			return new Vector2(flX, posy );
		}
		
		if(flY < getStageMazeRect.yMin  )
		{
			float temp = getStageMazeRect.yMin - Logics.GetGameplayDataManager().GetTunnelLength() - flY;
			float posy = getStageMazeRect.yMax + Logics.GetGameplayDataManager().GetTunnelLength() - temp;
			
			return new Vector2(flX, posy);
		}
		
		return new Vector2(flX, flY);
	}
	
	/// <summary>
	/// The towards-map test wins if both could pass.
	/// </summary>
	public ECanMoveToDirectionInTunnel	CanMoveToDirection_InTunnel(DirectionVector2 dir, ref Vector2 finalePos, ref Transform pTransform)
	{
		if(IsDirectionTowardsMap(dir, ref pTransform))
		{
			return ECanMoveToDirectionInTunnel.TowardsMap;
		}
		else if(IsDirectionAwayFromMap(dir, ref pTransform))
		{
			return ECanMoveToDirectionInTunnel.AwayFromMap;
		}
		
		return ECanMoveToDirectionInTunnel.FALSE;
	}
	
	private bool				IsDirectionTowardsMap(DirectionVector2 direction, ref Transform pTransform)
	{
		// Steps half the map size along the direction and tests whether that lands inside: width
		// 20, at x = -1 going +x reaches 9 (inside), going -x reaches -11 (outside).
		float flPosX = direction.x * 0.5f * getStageMazeRect.width;
		float flPosY = direction.y * 0.5f * getStageMazeRect.height;
			
		Vector2 posInMap = new Vector2(pTransform.position.x + flPosX, 
										pTransform.position.y + flPosY);
		if(getStageMazeRect.Contains(posInMap))
		{
			return true;
		}
		
		return false;
	}
	
	private bool				IsDirectionAwayFromMap(DirectionVector2 direction, ref Transform pTransform)
	{
		// Away from the map means the opposite direction points towards it.
		DirectionVector2 oppositeDir = -1 * direction;
		return IsDirectionTowardsMap(oppositeDir, ref pTransform);
	}
	
	public Vector2				CalculatePosInMapFromTunel(ref Transform pTransform)
	{
		float flRawPosX = pTransform.position.x;
		float flRawPosY = pTransform.position.y;
		
		// Pulling the point 0.01 inside the rectangle makes GetCellAtPosition return an edge cell,
		// e.g. x = -1.5 becomes column 0.
		flRawPosX = Mathf.Clamp(flRawPosX, getStageMazeRect.xMin + 0.01f, getStageMazeRect.xMax - 0.01f);
		flRawPosY = Mathf.Clamp(flRawPosY, getStageMazeRect.yMin + 0.01f, getStageMazeRect.yMax - 0.01f);
		
		int nTileId = GetCellAtPosition(flRawPosX, flRawPosY);
		
		return m_arrStageMazeTiles[nTileId].tileCenterPosition;
	}
	
	/// <summary>
	/// Only WALL tiles block movement.
	/// </summary>
	public bool					CanMoveToTile(int nTileId)
	{
		if(Logics.GetGameplayDataManager().GetStageMazeData().m_arrTilesData[nTileId].m_eTileType != StageMazeTileData.ETileType.WALL)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// With all four cell ids valid, a hit is sharing the current cell or swapping cells between
	/// steps; otherwise off-grid cells are resolved to row/column and the same two tests are
	/// repeated.
	/// </summary>
	public bool CheckCollisionWithPacman(int nObjCrtCellId, int nObjPreviousCellId, Vector2 pObjCrtPos, Vector2 pObjPreviousPos)
	{
		if(LogicsManager.Instance.GetLogics().pPacman.crtCellId != -1 && LogicsManager.Instance.GetLogics().pPacman.previousCellId != -1
			&& nObjCrtCellId != -1 && nObjPreviousCellId != -1)
		{
			// && binds tighter than ||, so the swap case needs both the current/previous match and
			// the previous/current match.
			if(LogicsManager.Instance.GetLogics().pPacman.crtCellId == nObjCrtCellId
				|| LogicsManager.Instance.GetLogics().pPacman.crtCellId == nObjPreviousCellId && LogicsManager.Instance.GetLogics().pPacman.previousCellId == nObjCrtCellId)
			{
				return true;
			}
			
			
			return false;
		}
		
		int pacRow = -1;
		int pacCol = -1;
		CalculateRowCol(LogicsManager.Instance.GetLogics().pPacman.crtCellId, 
						(Vector2) LogicsManager.Instance.GetLogics().pPacman.transform.position,
						ref pacRow, ref pacCol);
		
		int currentRow = -1;
		int currentCol = -1;
		CalculateRowCol(nObjCrtCellId, pObjCrtPos,
						ref currentRow, ref currentCol);
		
		if(AreCellsEqual(pacRow, pacCol, currentRow, currentCol))
		{
			return true;
		}
		
		int pacRowPrevious = -1;
		int pacColPrevious = -1;
		CalculateRowCol(LogicsManager.Instance.GetLogics().pPacman.previousCellId, 
						LogicsManager.Instance.GetLogics().pPacman.previousPosition,
						ref pacRowPrevious, ref pacColPrevious);
		
		int previousRow = -1;
		int previousCol = -1;
		CalculateRowCol(nObjPreviousCellId, pObjPreviousPos,
						ref previousRow, ref previousCol);
		
		// Swap case: Pacman now stands where the object was, and Pacman was where the object now
		// is.
		if(AreCellsEqual(pacRow, pacCol, previousRow, previousCol)
			&& AreCellsEqual(pacRowPrevious, pacColPrevious, currentRow, currentCol))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Valid ids use the stage data's row/column; -1 falls back to the position-based lookup on the
	/// Logics' stage maze, which can give negative rows or columns.
	/// </summary>
	private void CalculateRowCol(int cellId, Vector2 pos, ref int row, ref int col)
	{
		if(cellId != -1)
		{
			Logics.GetGameplayDataManager().GetStageMazeData().GetTileRowColumn(cellId, ref row, ref col);
		}
		else
		{
			LogicsManager.Instance.GetLogics().pStageMaze.
				GetAnyCellRowCol(pos, ref row, ref col);
		}
	}
	
	private bool AreCellsEqual(int row1, int col1, int row2, int col2)
	{
		if(row1 == row2 && col1 == col2)
			return true;
		return false;
	}
}
