/*
 * Builds and drives a vertically scrolling saga map. On first enable it instantiates the world
 * prefabs into one scroll content, scales them to the screen width and stacks them bottom to top.
 * On every enable it compares the saved last-clicked level record with current progress to decide
 * which reveal steps to play. UpdateAnimState and SetState form a state machine that scrolls to
 * the last played level, a gate, a newly unlocked level or an epic chest. RefreshUI runs whenever
 * the state changes and locks or unlocks scrolling and the back button. At ALL_DONE it tries the
 * tutorial hints and the survey popup, and after a short frame delay it starts refreshing levels
 * as they scroll into view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SagaMenu : MenuScreen {
	public Toggle		m_pToggle;
	private Canvas		m_Canvas			= null;	// This is the main UI canvas

	/// <summary>
	/// Scroll view whose verticalNormalizedPosition the auto-scroll drives; RefreshUI turns its
	/// vertical scrolling off while the animation runs and back on at ALL_DONE.
	/// </summary>
	public ScrollRect	m_pScrollRect		= null;
	public RectTransform m_Content			= null;
	
	public RectTransform m_EditWorlds		= null;
	public RectTransform m_ImageWorldsTOP	= null;
	/// <summary>
	/// Prefabs, one per world and in world order; index i is matched with entry i of the world list
	/// data. The live copies go into m_arrInstWorld_UI.
	/// </summary>
	public List<World_UI> m_arrWorld_UI		= null;
	public RectTransform m_ImageWorldsBOTTOM	= null;
	public GameObject	m_pPanelGray		= null;
	public Button		m_pPanelGrayButton	= null;
	public GameObject	m_pPanelTutorial	= null;

	/// <summary>
	/// Content width in canvas units; InitWorlds recomputes it as the first world image's width
	/// times m_fScaleFactor.
	/// </summary>
	private float		m_fContentWidth = 1152f;
	private float		m_fContentHeight	= 0f;
	/// <summary>
	/// Ratio that makes the world images span the screen width; it is applied as localScale to
	/// every instantiated piece and to the heights summed for the content.
	/// </summary>
	private float		m_fScaleFactor		= 1f;

	private Button_Bg_Image_Centered m_pBtnBack	= null;

	private bool m_bInitialized	= false;

	/// <summary>
	/// Instantiated worlds, indexed by world number. It stays null until InitWorlds succeeds, and
	/// RefreshUI and UpdateUI do nothing while it is null.
	/// </summary>
	private List<World_UI> m_arrInstWorld_UI = null;

	[HideInInspector] public bool m_bFirstScroll					= true;

	/// <summary>
	/// Current step of the map reveal sequence; the Old copy below lets Update and OnEnable notice
	/// a change and run RefreshUI once per change.
	/// </summary>
	[HideInInspector] public ESagaMenuAnimState m_eSagaMenuAnimState			= ESagaMenuAnimState.NONE;
	[HideInInspector] public ESagaMenuAnimState m_eSagaMenuAnimOldState			= ESagaMenuAnimState.NONE;
	/// <summary>
	/// Snapshot of the saved last-clicked record taken on enable; the New copy holds the same
	/// indices with current progress, and comparing the two sets the four m_bIsNew flags.
	/// </summary>
	[HideInInspector] public SagaLastClickedLevelStateRMSData m_pSagaLastClickedLevelOldState	= new SagaLastClickedLevelStateRMSData();
	[HideInInspector] public SagaLastClickedLevelStateRMSData m_pSagaLastClickedLevelNewState	= new SagaLastClickedLevelStateRMSData();
	
	[HideInInspector] public bool m_bIsNewLevelUnlocked			= false;
	[HideInInspector] public bool m_bIsNewLevelGoalCompleted	= false;
	[HideInInspector] public bool m_bIsNewGateUnlocked			= false;
	[HideInInspector] public bool m_bIsNewEpicChestUnlocked		= false;

	/// <summary>
	/// Levels are refreshed by visibility only once both conditions hold:
	/// NO_FRAMES_TO_WAIT_BEFORE_HIDING_LEVELS frames have passed since enable, and RefreshUI has
	/// reached ALL_DONE. The Default flag makes that first automatic pass happen just once per
	/// enable.
	/// </summary>
	private bool m_bCanHideLevels_FramesPassed		= false;
	private bool m_bCanHideLevels_AutoScrollEnded	= false;
	private bool m_bHideObjectsOutsideScreen_Default	= false;

	private int m_nNoFrames							= 0;
	private const int NO_FRAMES_TO_WAIT_BEFORE_HIDING_LEVELS	= 5;

	/// <summary>
	/// Set when the chest-unlock step finds the chest UNLOCKED; TryToShowEpicChestUnlockHint
	/// consumes it at ALL_DONE.
	/// </summary>
	[HideInInspector] public bool m_bShowEpicChestUnlockHint	= false;

	private UnityEngine.Events.UnityAction<EventData> m_aFreeChestUpdateListener = null;

	/// <summary>
	/// True only between showing the home button hint and the next back press, so the tutorial
	/// statistic is closed exactly once.
	/// </summary>
	private bool m_bIsTutorialHomeButtonHintActive	= false;

	private void Start() {
		// The unlock-all toggle starts hidden; when it is on, RefreshUI jumps the sequence
		// straight to ALL_DONE.
		m_pToggle.gameObject.SetActive( false );
	}

	protected override void Awake() {
		base.Awake();

		// Finds the back button among the navigation bar buttons by the method name of its first
		// persistent click listener; if several match, the last one wins.
		for( int i = 0; i < m_pNavigationBar.m_arrButtons.Count; i++ ) {
			string strMethodName = m_pNavigationBar.m_arrButtons[ i ].m_pOnClick.GetPersistentMethodName( 0 );
			if( strMethodName == "OnBackButton" ) {
				m_pBtnBack = m_pNavigationBar.m_arrButtons[ i ];
			}
		}

		// The home button hint widget points at the back button found above, so the hint is placed
		// over it.
		HintWidgetProperties pHintWidgetProperties = m_arrHintWidgetsProperties.Find( x => x.m_eTutorialType == ETutorialType.SAGA_MAP_HOME_BUTTON_HINT );
		if( pHintWidgetProperties != null ) {
			pHintWidgetProperties.m_pReferenceObject	= m_pBtnBack.gameObject;
		}

		// The delegate is kept in a field so the same instance is passed to the event manager when
		// subscribing for free chest updates.
		m_aFreeChestUpdateListener = new UnityEngine.Events.UnityAction<EventData>( RefreshFreeChestEvent );
		LogicEventManager.StartListening( LogicEventManager.GetEventName( ELogicEventType.FREE_CHEST_UPDATE ), m_aFreeChestUpdateListener );
	}

	protected override void Update() {
		base.Update();

		// The animation step runs before the per-frame world update and before the change check.
		// Transitions made inside SetState chains during this call are seen here only as their
		// final state, so RefreshUI runs once for that final state.
		UpdateAnimState( Time.deltaTime );
		UpdateUI();

		if( m_eSagaMenuAnimOldState != m_eSagaMenuAnimState ) {
			m_eSagaMenuAnimOldState = m_eSagaMenuAnimState;

			RefreshUI();
		}

		// Counts down from NO_FRAMES_TO_WAIT_BEFORE_HIDING_LEVELS set in OnEnable; with 5, the
		// flag turns true on the fifth Update after enabling.
		if( m_nNoFrames > 0 ) {
			m_nNoFrames -= 1;
			if( m_nNoFrames == 0 ) {
				m_bCanHideLevels_FramesPassed = true;
			}
		}

		// First visibility pass after enable; later passes come from OnScroll.
		if( !m_bHideObjectsOutsideScreen_Default && m_bCanHideLevels_FramesPassed && m_bCanHideLevels_AutoScrollEnded ) {
			HideObjectsOutsideScreen();

			m_bHideObjectsOutsideScreen_Default	= true;
		}
	}

	/// <summary>
	/// Shows the back button's notification dot only when the free chest is both available and
	/// unlocked. It is also called directly from RefreshUI with empty event data.
	/// </summary>
	private void RefreshFreeChestEvent( EventData ev ) {
		if( m_pBtnBack == null ) {
			return;
		}

		if( PlayerProgressManager.IsFreeChestAvailable() && PlayerProgressManager.IsFreeChestUnlocked() ) {
			m_pBtnBack.m_pImgNotify.gameObject.SetActive( true );
		} else {
			m_pBtnBack.m_pImgNotify.gameObject.SetActive( false );
		}
	}

	public void OnToggleUnlockAll() {
		RefreshUI();
	}

	public void RefreshUI() {
		if( m_arrInstWorld_UI == null ) {
			return;
		}

		// Every refresh first clears the gray overlay, its click catcher and the tutorial panel;
		// the steps below turn back on only what the current state needs.
		RefreshFreeChestEvent( EventData.EmptyEventData );

		if( m_pPanelGray != null ) {
			m_pPanelGray.SetActive( false );
		}
		if( m_pPanelGrayButton != null ) {
			m_pPanelGrayButton.interactable = false;
		}
		if( m_pPanelTutorial != null ) {
			m_pPanelTutorial.SetActive( false );
		}

		if( m_pToggle.isOn ) {
			m_eSagaMenuAnimState	= ESagaMenuAnimState.ALL_DONE;
		}

		// Each world redraws itself from this menu's state and flags.
		for( int i = 0; i < m_arrInstWorld_UI.Count; i++ ) {
			m_arrInstWorld_UI[ i ].RefreshUI( this );
		}

		// During the epic chest steps the gray overlay is shown and the chest of the last played
		// world is drawn above it.
		if( m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__EPIC_CHEST_UNLOCK ||
			m_eSagaMenuAnimState == ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_UNLOCK ||
			m_eSagaMenuAnimState == ESagaMenuAnimState.SHOW__EPIC_CHEST_COMPLETED_POPUP ||
			m_eSagaMenuAnimState == ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_COMPLETED_POPUP ) {

			if( m_pPanelGray != null ) {
				m_pPanelGray.SetActive( true );
			}

			m_arrInstWorld_UI[ m_pSagaLastClickedLevelOldState.m_nWorldIdx ].m_pSagaMapEpicChest.DrawOnTop( true );
		}

		// At ALL_DONE the map becomes scrollable, the back button appears and the hints are tried
		// in order. The level 2 and home button hints each call HideAllTutorialHints before
		// showing, so a later hint that fires replaces an earlier one.
		if( m_eSagaMenuAnimState == ESagaMenuAnimState.ALL_DONE ) {

			m_bCanHideLevels_AutoScrollEnded = true;
			m_pScrollRect.vertical	= true;

			m_pBtnBack.gameObject.SetActive( true );
			m_pBtnBack.DrawOnTop( false );

			TryToShowTutorialLevel1OpenHint();
			TryToShowTutorialLevel2OpenHint();
			TryToShowTutorialHomeButtonHint();
			TryToShowSagaGateLastLevelClearedAndNotEnoughPizzaHint();
			TryToShowEpicChestUnlockHint();
			TryToShowSurveyPopup();

		} else {

			// While any step is still running, manual scrolling and the back button are disabled
			// so the reveal cannot be interrupted.
			m_pScrollRect.vertical	= false;

			m_pBtnBack.gameObject.SetActive( false );
			m_pBtnBack.DrawOnTop( false );
		}
	}

	public void UpdateUI() {
		if( m_arrInstWorld_UI == null ) {
			return;
		}

		for( int i = 0; i < m_arrInstWorld_UI.Count; i++ ) {
			m_arrInstWorld_UI[ i ].UpdateUI( this );
		}
	}

	/// <summary>
	/// Resets the visibility gating, builds the worlds if needed, then takes the progress snapshot.
	/// The snapshot must come after InitWorlds because IsNewGateUnlocked counts the instantiated
	/// worlds.
	/// </summary>
	void OnEnable() {

		m_nNoFrames = NO_FRAMES_TO_WAIT_BEFORE_HIDING_LEVELS;
		m_bCanHideLevels_FramesPassed	= false;
		m_bCanHideLevels_AutoScrollEnded	= false;
		m_bHideObjectsOutsideScreen_Default	= false;

		HideAllTutorialHints();
		InitWorlds();
		InitLastClickedLevelState();
		// Starting at START resolves synchronously through SetState into the first scroll state,
		// and on a first scroll possibly further.
		SetState( ESagaMenuAnimState.START );

		// START resets the old state to NONE, so this check always sees a change and refreshes the
		// UI even when the menu reopens ending in the same state as before.
		if( m_eSagaMenuAnimOldState != m_eSagaMenuAnimState ) {
			m_eSagaMenuAnimOldState = m_eSagaMenuAnimState;

			RefreshUI();
		}

		ShowAllObjects();
	}

	/// <summary>
	/// Copies the persisted last-clicked record into the Old snapshot and then clears the persisted
	/// record, so the same progress is not replayed on the next enable.
	/// </summary>
	private void InitLastClickedLevelState() {
		m_pSagaLastClickedLevelOldState.Reset();
		m_pSagaLastClickedLevelOldState.m_nWorldIdx					= SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nWorldIdx;
		m_pSagaLastClickedLevelOldState.m_nLevelIdx					= SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLevelIdx;
		m_pSagaLastClickedLevelOldState.m_nNoSagaMazeObjectiveCompleted	= SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nNoSagaMazeObjectiveCompleted;
		m_pSagaLastClickedLevelOldState.m_nLastUnlockedWordIdx		= SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedWordIdx;
		m_pSagaLastClickedLevelOldState.m_nLastWordIdxWithLevelsUnlocked	= SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastWordIdxWithLevelsUnlocked;
		m_pSagaLastClickedLevelOldState.m_nLastUnlockedLevelId		= SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.m_nLastUnlockedLevelId;

		SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.Reset();

		// New
		m_pSagaLastClickedLevelNewState.Reset();
		// If the recorded world and level have no maze data, the Old snapshot is reset instead of
		// being paired with a New objective count.
		SagaMazeRMSData pRMSData	= SagaManager.GetSagaMazeRMS( m_pSagaLastClickedLevelOldState.m_nWorldIdx, m_pSagaLastClickedLevelOldState.m_nLevelIdx );
		if( pRMSData == null ) {
			m_pSagaLastClickedLevelOldState.Reset();
		} else {
			m_pSagaLastClickedLevelNewState.m_nWorldIdx					= m_pSagaLastClickedLevelOldState.m_nWorldIdx;
			m_pSagaLastClickedLevelNewState.m_nLevelIdx					= m_pSagaLastClickedLevelOldState.m_nLevelIdx;
			m_pSagaLastClickedLevelNewState.m_nNoSagaMazeObjectiveCompleted	= SagaManager.Instance.GetNoSagaMazeObjectiveCompleted( m_pSagaLastClickedLevelOldState.m_nWorldIdx, m_pSagaLastClickedLevelOldState.m_nLevelIdx );
		}
		// The last world with an unlocked level starts as the last unlocked world and may be
		// stepped back one world just below.
		m_pSagaLastClickedLevelNewState.m_nLastUnlockedWordIdx		= SagaManager.Instance.GetLastUnlockedWordIndex();
		m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked	= m_pSagaLastClickedLevelNewState.m_nLastUnlockedWordIdx;
		m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId		= SagaManager.Instance.GetLastUnlockedLevelId( m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked );

		// Handles a newly unlocked world that has no unlocked level yet. Example: world 3 is
		// unlocked but GetLastUnlockedLevelId(3) returns -1, so world 2 and its last unlocked
		// level are used. World 0 is never stepped back.
		if( m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId == -1 && m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked > 0 ) {
			m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked	-= 1;
			m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId		= SagaManager.Instance.GetLastUnlockedLevelId( m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked );
		}
		
		// The flags are computed once per enable, after both snapshots are filled; the state
		// machine then only reads them.
		m_bIsNewLevelGoalCompleted		= IsNewLevelGoalCompleted();
		m_bIsNewGateUnlocked			= IsNewGateUnlocked();
		m_bIsNewLevelUnlocked			= IsNewLevelUnlocked();
		m_bIsNewEpicChestUnlocked		= IsNewEpicChestUnlocked();

		SagaManager.sagaManagerRMSData.m_pSagaLastClickedLevelStateRMSData.Reset();
	}

	/// <summary>
	/// One-time layout. It returns early without setting m_bInitialized when world data or prefabs
	/// are missing, so a later enable tries again.
	/// </summary>
	private void InitWorlds() {
		if( m_bInitialized ) {
			return;
		}
		m_Canvas		= MenuManager.Instance.m_Canvas;

		m_EditWorlds.gameObject.SetActive( false );

		if( GlobalDataManager.Instance.pWorldListData == null ) {
			Debug.Log( "WORLD LIST DATA NULL" );
			return;
		}

		if( m_arrWorld_UI == null || m_arrWorld_UI.Count <= 0 ) {
			Debug.Log( "WORLD UI LIST NOT SET" );
			return;
		}
		m_bInitialized	= true;

		m_fContentWidth			= 1152f;
		m_fContentHeight		= 0f;
		m_fScaleFactor			= 1f;

		float fOldWidth	= m_arrWorld_UI[ 0 ].m_Image.rect.width;
		float fCurScale = m_Canvas.scaleFactor;
		// Scale so the first world image fills the screen. Example: image width 1152, canvas
		// scaleFactor 0.5 and Screen.width 1080 give 1080 / 576 = 1.875, so the content is 2160
		// canvas units wide, which is 1080 pixels.
		m_fScaleFactor	= Screen.width / ( fOldWidth * fCurScale );
		m_fContentWidth	= fOldWidth * m_fScaleFactor;

		m_Content.sizeDelta		= new Vector2 ( m_fContentWidth , 0f );

		m_arrInstWorld_UI	= new List<World_UI>();

		// Display numbers run across worlds: if world 0 initializes 20 levels, world 1's first
		// level gets 21.
		int nLevel	= 1;

		RectTransform pImageTop	= Instantiate( m_ImageWorldsTOP , m_Content.transform );
		pImageTop.gameObject.SetActive( true );
		FitModifyingSize( pImageTop.gameObject );

		RectTransform pImageBOTTOM	= Instantiate( m_ImageWorldsBOTTOM , m_Content.transform );
		pImageBOTTOM.gameObject.SetActive( true );
		FitModifyingSize( pImageBOTTOM.gameObject );

		for( int i = 0; i < m_arrWorld_UI.Count; i++ ) {

			SagaMazeEntity[] sagaMazeEntityList
				= GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[ i ].m_arrLevels.m_arrSagaMazeEntityList;
			int nNoLevels = sagaMazeEntityList.Length;

			World_UI pWorld	= Instantiate( m_arrWorld_UI[ i ] , m_Content.transform );
			pWorld.m_nIdx		= i;
			m_arrInstWorld_UI.Add( pWorld );

			pWorld.m_Image.gameObject.SetActive( true );

			// Content height is the sum of the scaled prefab image heights of all worlds; the top
			// and bottom images are not included.
			m_fContentHeight	+= m_fScaleFactor * m_arrWorld_UI[ i ].m_Image.rect.height;

			pWorld.InitEpicChest();
			pWorld.InitGate();

			for( int j = 0; j < pWorld.m_arrLevels.Count; j++ ) {

				// Stops at the first level slot that has no data entry; the remaining slots of
				// that world are left uninitialized and numbering continues in the next world.
				if( j >= nNoLevels ) {
					Debug.Log( "World: " + i + " level data not set from index " + j );
					break;
				}

				pWorld.InitSagaLevel( j, nLevel );
				nLevel ++;
			}
			FitModifyingSize( pWorld.gameObject );
		}
		m_Content.sizeDelta		= new Vector2 ( m_fContentWidth , m_fContentHeight );

		// The bottom image sits just below y = 0, offset by its own scaled height, under the first
		// world.
		pImageBOTTOM.localPosition	= new Vector3( pImageBOTTOM.localPosition.x , -m_fScaleFactor * pImageBOTTOM.rect.height ,
			pImageBOTTOM.localPosition.z );

		float fPosY	= 0f;
		// Worlds are stacked upward from y = 0, each placed at the running height, and the top
		// image ends up above the last world.
		for( int i = 0; i < m_arrInstWorld_UI.Count; i++ ) {
			fPosY	+= m_arrInstWorld_UI[ i ].SetWorldYAndGetWorldHeight( fPosY , m_fScaleFactor );
		}
		pImageTop.localPosition	= new Vector3( pImageTop.localPosition.x , fPosY , pImageTop.localPosition.z );

		// The level 2 hint widget points at the highlight of the second level of the first world,
		// which assumes that world has at least two levels.
		HintWidgetProperties pHintWidgetProperties = m_arrHintWidgetsProperties.Find( x => x.m_eTutorialType == ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT );
		if( pHintWidgetProperties != null ) {
			pHintWidgetProperties.m_pReferenceObject	= m_arrInstWorld_UI[ 0 ].m_arrSagaLevels[ 1 ].m_pImgTutorialHighLight.gameObject;
		}
	}

	/// <summary>
	/// Uniform x and y scale; z stays 1.
	/// </summary>
	private void FitModifyingSize( GameObject pGameObject ) {
		if( pGameObject != null ) {
			pGameObject.GetComponent<Transform>().localScale	= new Vector3( m_fScaleFactor , m_fScaleFactor ,1f );
		}
	}

	/// <summary>
	/// True when the last played level now has more completed objectives than when it was clicked.
	/// Both indices must be non-negative, so a reset or invalid snapshot never counts.
	/// </summary>
	public bool IsNewLevelGoalCompleted() {

		bool bNewLevelGoalCompleted = false;
		if( m_pSagaLastClickedLevelOldState.m_nWorldIdx >= 0 && m_pSagaLastClickedLevelOldState.m_nLevelIdx >= 0
			&& m_pSagaLastClickedLevelOldState.m_nNoSagaMazeObjectiveCompleted < m_pSagaLastClickedLevelNewState.m_nNoSagaMazeObjectiveCompleted ) {

			bNewLevelGoalCompleted = true;
		}

		return bNewLevelGoalCompleted;
	}

	/// <summary>
	/// True when the world after the last played one exists, is unlocked, and the items collected
	/// from earlier worlds exactly equal the number it needs. Example: with 10 needed, a count of
	/// 10 passes, but 11 does not.
	/// </summary>
	public bool IsNewGateUnlocked() {
		
		bool bNewGateUnlocked	= false;
		if( m_pSagaLastClickedLevelOldState.m_nWorldIdx >= 0 && m_pSagaLastClickedLevelOldState.m_nLevelIdx >= 0 &&
			//	The last unlocked world has a gate
			m_arrInstWorld_UI.Count > m_pSagaLastClickedLevelOldState.m_nWorldIdx + 1 && 

			//  The last unlocked world is unlocked
			SagaManager.Instance.IsWorldUnlocked( m_pSagaLastClickedLevelOldState.m_nWorldIdx + 1 ) &&

			//  We have the required number of items from the previous worlds
			SagaManager.Instance.GetPrevWorldItemsCollected( m_pSagaLastClickedLevelOldState.m_nWorldIdx + 1 ) ==
			GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[ m_pSagaLastClickedLevelOldState.m_nWorldIdx + 1 ].m_nNoPrevWorldItemsNeededToUnlock ) {

			bNewGateUnlocked	= true;
		}

		return bNewGateUnlocked;
	}

	/// <summary>
	/// True when either the last world with unlocked levels or its last unlocked level id differs
	/// between the Old and New snapshots.
	/// </summary>
	public bool IsNewLevelUnlocked() {

		bool bNewLevelUnlocked	= false;
		if( m_pSagaLastClickedLevelOldState.m_nWorldIdx >= 0 && m_pSagaLastClickedLevelOldState.m_nLevelIdx >= 0 ) {

			if( m_pSagaLastClickedLevelOldState.m_nLastWordIdxWithLevelsUnlocked != m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked
				||
				m_pSagaLastClickedLevelOldState.m_nLastUnlockedLevelId != m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId ) {

				bNewLevelUnlocked	= true;
			}
		}

		return bNewLevelUnlocked;
	}

	/// <summary>
	/// Looks only at the current chest state of the last played world; any chest in the UNLOCKED
	/// state counts, without comparing to the Old snapshot.
	/// </summary>
	public bool IsNewEpicChestUnlocked() {

		bool bNewEpicChestUnlocked	= false;
		if( m_pSagaLastClickedLevelOldState.m_nWorldIdx >= 0 && m_pSagaLastClickedLevelOldState.m_nLevelIdx >= 0
			&& PlayerProgressManager.GetEpicChestState( m_pSagaLastClickedLevelOldState.m_nWorldIdx ) == EEpicChestState.UNLOCKED ) {

			bNewEpicChestUnlocked	= true;
		}

		return bNewEpicChestUnlocked;
	}

	/// <summary>
	/// Target as a vertical normalized scroll position in the range 0 to 1; the step is the change
	/// applied per frame.
	/// </summary>
	private float	m_fAutoScrollTarget	= 0f;
	private float	m_fAutoScrollStep	= 0f;

	private void SetScrollTarget( float fY , bool bForceAutoScroll ) {
		bForceAutoScroll = false;

		// Converts a y position, measured up from the bottom of the stacked worlds, into a
		// normalized position that roughly centres it in the viewport. Example: y 1000, content
		// height 4000 and viewport 800 give 0.25 + (200 - 400) / 4000 = 0.2. Results outside 0 to
		// 1 are clamped.
		m_fAutoScrollTarget		= ( fY ) / m_fContentHeight + ( fY / m_fContentHeight * m_pScrollRect.viewport.rect.height - m_pScrollRect.viewport.rect.height / 2f ) / m_fContentHeight;
		if( m_fAutoScrollTarget > 1f ) {
			m_fAutoScrollTarget	= 1f;
		} else if( m_fAutoScrollTarget < 0f ) {
			m_fAutoScrollTarget	= 0f;
		}

		if( bForceAutoScroll ) {
			Canvas.ForceUpdateCanvases();
			m_pScrollRect.verticalNormalizedPosition	= m_fAutoScrollTarget;
			Canvas.ForceUpdateCanvases();
			m_fAutoScrollStep	= 0f;
		} else {
			// One tenth of the remaining distance, fixed at the start, so the target is reached in
			// about ten frames. Example: from 0.8 to 0.2 the step is -0.06.
			m_fAutoScrollStep	= ( m_fAutoScrollTarget - m_pScrollRect.verticalNormalizedPosition ) / 10f;

			const float fEPSILON	= 0.000001f;
			if( m_fAutoScrollStep > -fEPSILON && m_fAutoScrollStep < fEPSILON ) {
				m_fAutoScrollStep = 0f;
			}
		}

		// The first scroll after START uses no step, so the map jumps straight to the last played
		// or current level instead of sliding.
		if( m_bFirstScroll ) {
			m_bFirstScroll	= false;
			m_fAutoScrollStep	= 0f;
		}
	}

	/// <summary>
	/// Moves one step toward the target and reports whether the target has been reached. With a
	/// zero step it jumps to the target at once.
	/// </summary>
	private bool UpdateAutoScroll( float fDeltaTime ) {
		bool bIsParkPosition	= false;

		Canvas.ForceUpdateCanvases();
		float fNewPos			= m_pScrollRect.verticalNormalizedPosition;
		
		if( m_fAutoScrollStep == 0f ) {
			fNewPos		= m_fAutoScrollTarget;
		} else {
			// SetState calls this with zero delta time right after choosing a target, so no
			// movement happens on that immediate call and the first step waits for Update.
			if( fDeltaTime != 0f ) { // fix for step = 0
				fNewPos		+= m_fAutoScrollStep;
			}

			// Clamps overshoot in the direction of travel so the position never passes the target.
			if( m_fAutoScrollStep > 0f ) {
				if( fNewPos > m_fAutoScrollTarget ) {
					fNewPos		= m_fAutoScrollTarget;
				}
			} else {
				if( fNewPos < m_fAutoScrollTarget ) {
					fNewPos		= m_fAutoScrollTarget;
				}
			}

		}

		m_pScrollRect.verticalNormalizedPosition	= fNewPos;
		Canvas.ForceUpdateCanvases();

		if( fNewPos == m_fAutoScrollTarget || m_fAutoScrollStep == 0f ) {
			bIsParkPosition = true;
		}

		return bIsParkPosition;
	}

	//  Update - ul care executa animatia
	private void UpdateAnimState( float fDeltaTime ) {
		// Scrolling states advance only when UpdateAutoScroll reports the target reached. Show
		// states without logic here change only through SetState or by writing the public state
		// field, and ALL_DONE stays put.
		bool bIsParkPosition = true;

		switch( m_eSagaMenuAnimState ) {
			case ESagaMenuAnimState.START:
				// Re-arms the instant first scroll and clears the chest hint for this reveal
				// sequence.
				m_bFirstScroll	= true;
				m_bShowEpicChestUnlockHint	= false;
				m_eSagaMenuAnimOldState		= ESagaMenuAnimState.NONE;

				// With a valid last played level the sequence starts there; otherwise it goes
				// straight to the current level.
				if( m_pSagaLastClickedLevelOldState.m_nWorldIdx >= 0 && m_pSagaLastClickedLevelOldState.m_nLevelIdx >= 0 ) {
					SetState(ESagaMenuAnimState.SCROLL_TO__THE_LAST_PLAYED_LEVEL, true );
				} else {
					SetState(ESagaMenuAnimState.SCROLL_TO__CURRENT_LEVEL, true );
				}
				break;
			case ESagaMenuAnimState.SCROLL_TO__THE_LAST_PLAYED_LEVEL:
				bIsParkPosition = UpdateAutoScroll( fDeltaTime );
				if( bIsParkPosition ) {
					// Priority after reaching the last played level: completed goal first, then
					// new level, otherwise finish.
					if( m_bIsNewLevelGoalCompleted )	SetState( ESagaMenuAnimState.SHOW__LEVEL_COMPLETE_GOAL , false );
					else if( m_bIsNewLevelUnlocked )	SetState(ESagaMenuAnimState.SCROLL_TO__CURRENT_LEVEL, false );
					else SetState( ESagaMenuAnimState.ALL_DONE , false );
				}
				break;
			case ESagaMenuAnimState.SHOW__LEVEL_COMPLETE_GOAL:
				//Выполняется Анимация Превращения серой звездочки в красную и пицца
				//По идее можно добавить Эффекты...
				//Message: DONE__SHOW__LEVEL_COMPLETE_GOAL
				break;
			case ESagaMenuAnimState.DONE__SHOW__LEVEL_COMPLETE_GOAL:
				//Фиксация состояния - Закончена стадия с ачивкой
				//Смотрим на другие состояния для перехода в другой режим
				if( m_bIsNewGateUnlocked )
					SetState( ESagaMenuAnimState.SCROLL_TO__SHOW__GATE_UNLOCK , false );
				else if( m_bIsNewLevelUnlocked )
					SetState(ESagaMenuAnimState.SCROLL_TO__CURRENT_LEVEL, false );
				else if( m_bIsNewEpicChestUnlocked )
					SetState(ESagaMenuAnimState.SCROLL_TO__SHOW__EPIC_CHEST_UNLOCK, false );
				else {
					SetState( ESagaMenuAnimState.ALL_DONE , false );
				}
				break;
			case ESagaMenuAnimState.SCROLL_TO__SHOW__GATE_UNLOCK:
				//Автоматический Скроллим по направлению gate
				bIsParkPosition = UpdateAutoScroll( fDeltaTime );
				if( bIsParkPosition ) {
					SetState( ESagaMenuAnimState.SHOW__GATE_UNLOCK , false );
				}
				break;
			case ESagaMenuAnimState.SHOW__GATE_UNLOCK:
				//Делается показ Анимации Открытия Gate – с Кутетой и Частиками на заднем план
				//Message: DONE__SHOW__GATE_UNLOCK
				break;
			case ESagaMenuAnimState.DONE__SHOW__GATE_UNLOCK:
				//Фиксация состояния - Закончена стадия с Gate
				//Смотрим на другие состояния для перехода в другой режим
				if( m_bIsNewLevelUnlocked )
					SetState(ESagaMenuAnimState.SCROLL_TO__CURRENT_LEVEL, false );
				else if( m_bIsNewEpicChestUnlocked )
					SetState(ESagaMenuAnimState.SCROLL_TO__SHOW__EPIC_CHEST_UNLOCK, false );
				else {
					SetState( ESagaMenuAnimState.ALL_DONE , false );
				}
				break;
			case ESagaMenuAnimState.SCROLL_TO__CURRENT_LEVEL:
				//Автоматический Скроллим до уровня который был unlocked
				//Если Старый Уровень = 0, (текущему), значить показываем (текущий) - птичку
				//Есть Новый Уровень - показываем Показываем (current) - звездочку
				bIsParkPosition = UpdateAutoScroll( fDeltaTime );
				if( bIsParkPosition ) {
					if( m_bIsNewLevelUnlocked ) {
						SetState( ESagaMenuAnimState.SHOW__UNLOCK_ROAD , false );
					} else {
						SetState(ESagaMenuAnimState.ALL_DONE, false );
					}
				}
				break;
			case ESagaMenuAnimState.SHOW__UNLOCK_ROAD:
				//Показываем какой то наводящий эффект смысла с дорожкой
				break;
			case ESagaMenuAnimState.DONE__SHOW__UNLOCK_ROAD:
				SetState( ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED , false );
				break;
			case ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED:
				//Старый - птиц превращаться в украшение
				//Message -> DONE__SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED
				break;
			case ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__CURRENT_TO_COMPLETED:
				//Двигаемся дальше
				SetState( ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT , false );

				break;
			case ESagaMenuAnimState.SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT:
				//Новый - полумесяц превращаем в птичку
				//Если пройден все уровни в мире тогда показываем сразу конечный синий(заблокированный) флаг, т.е анимация не нужно
				//Message -> DONE__SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT
				break;
			case ESagaMenuAnimState.DONE__SHOW__UNLOCK_LEVEL__LOCKED_TO_CURRENT:
				//Двигаемся дальше
				if( m_bIsNewEpicChestUnlocked ) {
					SetState( ESagaMenuAnimState.SCROLL_TO__SHOW__EPIC_CHEST_UNLOCK , false );
				} else {
					SetState( ESagaMenuAnimState.ALL_DONE , false );
				}
				break;
			case ESagaMenuAnimState.SCROLL_TO__SHOW__EPIC_CHEST_UNLOCK:
				//Direct to Chest Unlock
				bIsParkPosition = UpdateAutoScroll( fDeltaTime );
				if( bIsParkPosition ) {
					SetState( ESagaMenuAnimState.SHOW__EPIC_CHEST_UNLOCK , false );
				}
				break;
			case ESagaMenuAnimState.SHOW__EPIC_CHEST_UNLOCK:
				//Show Anim Chest Unlock
				//Message -> DONE__SHOW__EPIC_CHEST_UNLOCK
				break;
			case ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_UNLOCK:
				//Necessary to open chest
				if( PlayerProgressManager.GetEpicChestState( m_pSagaLastClickedLevelOldState.m_nWorldIdx ) == EEpicChestState.UNLOCKED ) {
					m_bShowEpicChestUnlockHint	= true;

					SetState( ESagaMenuAnimState.SHOW__EPIC_CHEST_COMPLETED_POPUP , false );
				} else {
					SetState( ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_COMPLETED_POPUP , false );
				}
				break;
			case ESagaMenuAnimState.SHOW__EPIC_CHEST_COMPLETED_POPUP:
				// Runs as soon as the state is entered through SetState. A chest that is OPENED
				// goes through the done step, and any other state ends the sequence.
				if( PlayerProgressManager.GetEpicChestState( m_pSagaLastClickedLevelOldState.m_nWorldIdx ) == EEpicChestState.OPENED ) {
					SetState( ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_COMPLETED_POPUP , false );
				} else {
					SetState( ESagaMenuAnimState.ALL_DONE , false );
				}
				break;
			case ESagaMenuAnimState.DONE__SHOW__EPIC_CHEST_COMPLETED_POPUP:
				SetState( ESagaMenuAnimState.ALL_DONE , false );
				break;
			case ESagaMenuAnimState.ALL_DONE:
				break;
		}
	}

	/// <summary>
	/// Sets the state, computes the scroll target for scrolling states, then runs that state's
	/// logic immediately. This makes calls re-entrant: a state that completes at once, such as a
	/// first scroll with a zero step, chains into the next state inside this same call.
	/// </summary>
	public void SetState( ESagaMenuAnimState eSagaMenuAnimState , bool bForceAutoScroll = false ) {
		m_eSagaMenuAnimState	= eSagaMenuAnimState;

		switch( m_eSagaMenuAnimState ) {
			case ESagaMenuAnimState.SCROLL_TO__THE_LAST_PLAYED_LEVEL: {
				// Targets the level recorded as last clicked in the Old snapshot.
				float fSelectedLevelY		= m_arrInstWorld_UI[ m_pSagaLastClickedLevelOldState.m_nWorldIdx ].m_arrSagaLevels[ m_pSagaLastClickedLevelOldState.m_nLevelIdx ].m_fY;

				SetScrollTarget( fSelectedLevelY , bForceAutoScroll );
				break;
			}

			case ESagaMenuAnimState.SCROLL_TO__SHOW__GATE_UNLOCK: {
				// The gate belongs to the last unlocked world of the New snapshot.
				float fSelectedGateY	= m_arrInstWorld_UI[ m_pSagaLastClickedLevelNewState.m_nLastUnlockedWordIdx ].m_fGateY;
				SetScrollTarget( fSelectedGateY , bForceAutoScroll );
				break;
			}

			case ESagaMenuAnimState.SCROLL_TO__CURRENT_LEVEL:
				// With a new unlock the target is the midpoint of the old and new last unlocked
				// levels, so both can be in view. Example: y 1200 and 1500 give 1350.
				if( m_bIsNewLevelUnlocked ) {
					float fOldSelectedLevelY	= m_arrInstWorld_UI[ m_pSagaLastClickedLevelOldState.m_nLastWordIdxWithLevelsUnlocked ].m_arrSagaLevels[ m_pSagaLastClickedLevelOldState.m_nLastUnlockedLevelId ].m_fY;
					float fNewSelectedLevelY	= m_arrInstWorld_UI[ m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked ].m_arrSagaLevels[ m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId ].m_fY;
					float fSelectedLevelY		= ( fOldSelectedLevelY + fNewSelectedLevelY ) / 2f;

					SetScrollTarget( fSelectedLevelY , bForceAutoScroll );
				} else {
					float fNewSelectedLevelY	= m_arrInstWorld_UI[ m_pSagaLastClickedLevelNewState.m_nLastWordIdxWithLevelsUnlocked ].m_arrSagaLevels[ m_pSagaLastClickedLevelNewState.m_nLastUnlockedLevelId ].m_fY;

					SetScrollTarget( fNewSelectedLevelY , bForceAutoScroll );
				}
				break;

			case ESagaMenuAnimState.SCROLL_TO__SHOW__EPIC_CHEST_UNLOCK: {
				float fSelectedChestY	= m_arrInstWorld_UI[ m_pSagaLastClickedLevelOldState.m_nWorldIdx ].m_fEpicChestY;
				SetScrollTarget( fSelectedChestY , bForceAutoScroll );
				break;
			}
		}

		// Passing zero delta time lets UpdateAutoScroll settle a zero-step scroll without moving a
		// stepped one.
		UpdateAnimState( 0f ); // call it for start pos
	}

	/// <summary>
	/// Back works only while IsTutorialEntityActive returns false for the home button hint.
	/// </summary>
	public void OnBackButton() {
		if( !PlayerProgressManager.IsTutorialEntityActive( ETutorialType.SAGA_MAP_HOME_BUTTON_HINT ) ) {
			Statistics.OnEventSagaHomeButton();

			if( m_bIsTutorialHomeButtonHintActive ) {
				m_bIsTutorialHomeButtonHintActive = false;

				Statistics.OnEventTutorial( ETutorialType.SAGA_MAP_HOME_BUTTON_HINT , false );
			}

			MenuManager.Instance.OnBack( false );
		}
	}

	/// <summary>
	/// Runs on every ALL_DONE refresh while the first level is not completed, with no tutorial
	/// entity check. It hides back, shows the overlay, lifts that level above it and locks
	/// scrolling.
	/// </summary>
	public void TryToShowTutorialLevel1OpenHint() {
		if( !SagaManager.Instance.IsMazeCompleted( 0 , 0 ) ) {
			m_pBtnBack.gameObject.SetActive( false );
			if( m_pPanelGray != null ) {
				m_pPanelGray.SetActive( true );
			}

			m_arrInstWorld_UI[ 0 ].m_arrSagaLevels[ 0 ].DrawOnTop( true );
			m_pScrollRect.vertical	= false;
		}
	}

	public void TryToShowTutorialLevel2OpenHint() {
		// Only while the level 2 hint entity is active and the first level is done. Once the
		// second level is also done, the hint is marked displayed instead of shown.
		if( !PlayerProgressManager.IsTutorialEntityActive( ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT ) ) {
			return;
		}

		if( !SagaManager.Instance.IsMazeCompleted( 0 , 0 ) ) {
			return;
		}

		if( !SagaManager.Instance.IsMazeCompleted( 0 , 1 ) ) {

			HideAllTutorialHints();

			m_pBtnBack.gameObject.SetActive( false );

			Statistics.OnEventTutorial( ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT , true );

			if( m_pPanelGray != null ) {
				m_pPanelGray.SetActive( true );
			}

			m_arrInstWorld_UI[ 0 ].m_arrSagaLevels[ 1 ].DrawOnTop( true );
			m_pScrollRect.vertical	= false;

			ActivateHint( ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT , true );

		} else {
			PlayerProgressManager.DoTutorialEntityDisplayed( ETutorialType.SAGA_MAP_LEVEL_2_OPEN_HINT );
		}
	}

	public void TryToShowTutorialHomeButtonHint() {
		if( !PlayerProgressManager.IsTutorialEntityActive( ETutorialType.SAGA_MAP_HOME_BUTTON_HINT ) ) {
			return;
		}

		// Shown once the third level of the first world is unlocked; it is marked displayed at the
		// moment it is shown.
		if( SagaManager.Instance.IsMazeUnlocked( 0, 2 ) ) {

			HideAllTutorialHints();

			Statistics.OnEventTutorial( ETutorialType.SAGA_MAP_HOME_BUTTON_HINT , true );

			m_bIsTutorialHomeButtonHintActive = true;

			if( m_pPanelGray != null ) {
				m_pPanelGray.SetActive( true );
			}

			m_pBtnBack.DrawOnTop( true );

			PlayerProgressManager.DoTutorialEntityDisplayed( ETutorialType.SAGA_MAP_HOME_BUTTON_HINT );
			ActivateHint( ETutorialType.SAGA_MAP_HOME_BUTTON_HINT , true );
		}
	}

	public void TryToShowSagaGateLastLevelClearedAndNotEnoughPizzaHint() {
		if( PlayerProgressManager.IsTutorialEntityActive( ETutorialType.SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT ) ) {
			// The popup is given the world after the last unlocked one.
			TutorialSagaGatePopupMenu.Show( ETutorialType.SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT , SagaManager.Instance.GetLastUnlockedWordIndex() + 1 );

			PlayerProgressManager.DoTutorialEntityDisplayed( ETutorialType.SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT );
		}
	}

	public void TryToShowEpicChestUnlockHint() {
		// One-shot: the flag is cleared before showing, so later refreshes at ALL_DONE do not show
		// the hint again.
		if( m_bShowEpicChestUnlockHint ) {
			m_bShowEpicChestUnlockHint	= false;

			if( m_pPanelGray != null ) {
				m_pPanelGray.SetActive( true );
			}

			m_pScrollRect.vertical	= false;

			m_arrInstWorld_UI[ m_pSagaLastClickedLevelOldState.m_nWorldIdx ].m_pSagaMapEpicChest.DrawOnTop( true );

			ActivateHint( ETutorialType.SAGA_MAP_CHEST_UNLOCKED , true , m_pSagaLastClickedLevelOldState.m_nWorldIdx );

			// When the chest tutorial entity is still active it is only marked displayed.
			// Otherwise the overlay becomes tappable, and OnPanelGrayButtonClick then dismisses
			// the hint.
			if( PlayerProgressManager.IsTutorialEntityActive( ETutorialType.SAGA_MAP_CHEST_UNLOCKED ) ) {
				PlayerProgressManager.DoTutorialEntityDisplayed( ETutorialType.SAGA_MAP_CHEST_UNLOCKED );
			} else {
				if( m_pPanelGrayButton != null ) {
					m_pPanelGrayButton.interactable		= true;
				}
			}

			ActivateHint( ETutorialType.SAGA_MAP_CHEST_UNLOCKED , true , m_pSagaLastClickedLevelOldState.m_nWorldIdx , false );
		}
	}

	/// <summary>
	/// Undoes what TryToShowEpicChestUnlockHint set up: hints, overlay, overlay click and the
	/// scroll lock.
	/// </summary>
	public void HideEpicChestUnlockHint() {
		HideAllTutorialHints();

		if( m_pPanelGray != null ) {
			m_pPanelGray.SetActive( false );
		}
		if( m_pPanelGrayButton != null ) {
			m_pPanelGrayButton.interactable	= false;
		}

		m_pScrollRect.vertical	= true;
	}

	public void OnPanelGrayButtonClick() {

		// The overlay tap dismisses only the chest hint context, which needs a new chest unlock
		// and a valid last played world.
		if( m_bIsNewEpicChestUnlocked && m_pSagaLastClickedLevelOldState.m_nWorldIdx >= 0 ) {
			HideEpicChestUnlockHint();
		}
	}

	public void OnScroll() {
		HideObjectsOutsideScreen();
	}

	/// <summary>
	/// Does nothing until the post-enable gating has passed. It then refreshes to CURRENT_STATE
	/// only those levels whose CheckInScreen result is true while IsInScreen, read just before, was
	/// false.
	/// </summary>
	private void HideObjectsOutsideScreen() {
		if( !m_bCanHideLevels_AutoScrollEnded || !m_bCanHideLevels_FramesPassed ) {
			return;
		}

		for( int i = 0; i < m_arrInstWorld_UI.Count; i++ ) {
			for( int j = 0; j < m_arrInstWorld_UI[ i ].m_arrSagaLevels.Count; j++ ) {
				SagaMapLevel pSagaMapLevel	= m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pSagaMapLevel;
				bool bIsInsceenWasDefault	= pSagaMapLevel.IsInScreen();

				bool bIsInscreen			= m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pSagaMapLevel.CheckInScreen();

				if( bIsInscreen && bIsInsceenWasDefault != bIsInscreen ) {
					m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pSagaMapLevel.SetState( ESagaWorldLevelState.CURRENT_STATE , m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pColor , m_arrInstWorld_UI[ i ].m_pUnLockedTextsToColor ,
						m_arrInstWorld_UI[ i ].m_nIdx , m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_nIdx , m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_nIdxToDisplay );
				}
			}
		}
	}

	/// <summary>
	/// Makes every level's elements visible on enable and refreshes to CURRENT_STATE only the
	/// levels whose IsInScreen was false.
	/// </summary>
	private void ShowAllObjects() {
		for( int i = 0; i < m_arrInstWorld_UI.Count; i++ ) {
			for( int j = 0; j < m_arrInstWorld_UI[ i ].m_arrSagaLevels.Count; j++ ) {
				SagaMapLevel pSagaMapLevel	= m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pSagaMapLevel;
				bool bIsInsceenWasDefault	= pSagaMapLevel.IsInScreen();

				m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pSagaMapLevel.SetElementsVisible( true );

				if( !bIsInsceenWasDefault ) {
					m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pSagaMapLevel.SetState( ESagaWorldLevelState.CURRENT_STATE , m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_pColor , m_arrInstWorld_UI[ i ].m_pUnLockedTextsToColor ,
						m_arrInstWorld_UI[ i ].m_nIdx , m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_nIdx , m_arrInstWorld_UI[ i ].m_arrSagaLevels[ j ].m_nIdxToDisplay );
				}
			}
		}
	}

	public override void OnDismiss() {

		// A dismiss acts as a back press only while the back button is shown, so it is ignored
		// during the reveal and the tutorials that hide it.
		if( m_pBtnBack != null && m_pBtnBack.gameObject.activeSelf ) {
			OnBackButton();
		}
	}

	public void TryToShowSurveyPopup() {
		// The forced flag is cleared before switching screens, so the survey request is opened
		// once per forcing and never after the reward was received.
		if( PlayerProgressManager.bForceShowSurveyPopup && !PlayerProgressManager.bSurveyRewardReceived ) {
			PlayerProgressManager.bForceShowSurveyPopup	= false;

			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SURVEY_POPUP);

			MenuManager.Instance.Get_SurveyPopupMenu().SelectSurveyPopup(SurveyPopupMenu.ESurveyPopupType.SURVEY_REQUEST);
		}
	}
}
