/*
 * Drives the in-game heads-up overlay. For saga rounds it shows the score, goal and hat-charge
 * panels; for classic rounds it shows the score and high score; for both it shows the stage and
 * lays out the borders and pause button. OnEnable subscribes refresh handlers to the static
 * LevelManager and InteractiveManager events for the round's game type, and OnDisable removes the
 * same set. Update polls until the logics managers report they are initialized, caches the current
 * maze and calls RefreshUI once. After that, the events keep each widget current. Debug buttons
 * can win or lose a round or change lives directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScreenMenu : MenuScreen
{
	//--------------------------------
	[Header ("For Debug:")]
	[Space]

	public GameObject m_pDebugPanel = null;

	/// <summary>
	/// Mirrors PacMan.DEBUG_GODMODE: RefreshUI copies the flag into the toggle and OnGodModeToggle
	/// writes it back.
	/// </summary>
	public Toggle toggleGodmode;

	//--------------------------------

	//--------------------------------
	[Header ("--------------------------------")]
	[Space]
	[Header ("Top For Saga:")]
	public RectTransform m_TopPanelSaga;
	//--------------------------------
	[Header ("--------------------------------")]
	public GameObject m_PanelHat = null;

	/// <summary>
	/// Filled by RefreshSagaMazeHatImage and RefreshHatRecharge; the whole hat panel is hidden when
	/// no hat is selected.
	/// </summary>
	public Image m_ImgCurrentHat = null;
	public Slider m_HatSliderFill = null;
	public Text m_HatSliderText = null;

	//--------------------------------
	[Header ("--------------------------------")]
	public GameObject m_PanelGoal = null;

	/// <summary>
	/// Only the first saga objective drives these widgets; RefreshUI picks which of the tick and
	/// text are visible.
	/// </summary>
	public Image m_ImgObjective = null;
	public Text m_ObjText = null;
	public Image m_ImgGoalTick = null;
	/// <summary>
	/// RefreshSagaGameObjectiveScore compares the current tick sprite against this one by
	/// reference, so the goal-completed sound plays only on the change to a met goal.
	/// </summary>
	public Sprite m_pSpriteGoalOk = null;
	public Sprite m_pSpriteGoalFailed = null;

	//--------------------------------
	[Header ("--------------------------------")]
	public GameObject m_PanelScore = null;

	/// <summary>
	/// Saga-only score label, refreshed on each LevelManager score event.
	/// </summary>
	public Text m_ScoreText = null;

	//--------------------------------

	//--------------------------------
	[Header ("--------------------------------")]
	[Space]
	[Header ("Top For Classic:")]
	public RectTransform m_TopPanelClassic;

	/// <summary>
	/// Classic-only labels, written by RefreshClassicScore.
	/// </summary>
	public Text m_ClassicHighScoreText = null;
	public Text m_ClassicScoreText = null;
	//--------------------------------

	//--------------------------------
	[Header ("--------------------------------")]
	[Space]
	[Header ("From Bottom:")]
	public RectTransform m_BottomPanel = null;
	/// <summary>
	/// Fixed value returned by GetBottomHeight, whatever size SetBottomHeight later gives the
	/// bottom panel.
	/// </summary>
	private const float m_fBottomPanelMinHeight = 300;

	/// <summary>
	/// Shifted horizontally by SetStageXBorders to stay clear of the side borders.
	/// </summary>
	public RectTransform m_PauseButton = null;
	
	public Text m_StageText = null;

	/// <summary>
	/// Shown and hidden by ShowClassicTierChest and HideClassicTierChest, and resized to the
	/// playfield width by SetStageXBorders.
	/// </summary>
	public GameObject m_PanelClassicTierChest;
	//--------------------------------

	//--------------------------------
	[Header ("--------------------------------")]
	public RectTransform m_SwipeAnimation = null;
	//--------------------------------

	//--------------------------------
	[Header ("--------------------------------")]
	[Space]
	[Header ("From Left-Right backgrounds:")]
	public RectTransform m_LeftPanelBackground = null;
	/// <summary>
	/// Both side backgrounds get the border width as their x size in SetStageXBorders.
	/// </summary>
	public RectTransform m_RightPanelBackground = null;
	//--------------------------------

	private bool m_bInterfaceInitialized = false;

	/// <summary>
	/// Update sets the saga reference for saga rounds and the plain reference otherwise; RefreshUI
	/// does nothing while both are null.
	/// </summary>
	private SagaMazeEntity m_pCurrentSagaMazeRef;
	private GameMazeEntity m_pCurrentMazeRef;

	/// <summary>
	/// Hides the debug panel when the scene starts.
	/// </summary>
	void Start ()
	{
		m_bInterfaceInitialized = false;

		m_pDebugPanel.SetActive (false);
	}

	protected override void Update ()
	{
		base.Update ();

		//Here it will be invoked until Logics manager instatiates levelmanager
		if (!m_bInterfaceInitialized && LogicsManager.Instance.GetLogics ().AreManagersInitialized ())
		{
			// The saga branch casts the shared maze entity to SagaMazeEntity so the goal panel can
			// read its objective list.
			if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
			{
				m_pCurrentSagaMazeRef = (SagaMazeEntity)Logics.GetGameplayDataManager ().m_pGameMazeEntity;
			}
			else
			{
				m_pCurrentMazeRef = Logics.GetGameplayDataManager ().m_pGameMazeEntity;
			}

			RefreshUI ();

			// Set after RefreshUI so the polling stops; OnEnable clears the flag so each
			// activation refreshes the overlay once more.
			m_bInterfaceInitialized = true;
		}
	}

	//When the panel is closed, the delegates- removeded
	protected void OnDisable ()
	{
		//Reset the rotate, so it will be at default
		m_fOldRotate = -1;

		// Turns the fade background back on, since RefreshUI switches it off while the overlay is
		// live.
		if (MenuManager.Instance.m_BgForFade != null)
			MenuManager.Instance.m_BgForFade.SetActive (true);

		// Must mirror OnEnable for the same game type; otherwise these static events would keep
		// calling into this screen after it is hidden.
		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
		{
			LevelManager.OnGameObjectiveAction -= RefreshSagaGameObjectiveScore;
			LevelManager.OnScoreAction -= RefreshSagaScore;

			InteractiveManager.OnHatRefreshChargeAction -= RefreshHatRecharge;
		}
		else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
		{	
			LevelManager.OnScoreAction -= RefreshClassicScore;
		}

		LevelManager.OnRefreshStage -= RefreshStage;
		LevelManager.OnRefreshSwipeAnimation -= RefreshSwipeAnimation;

		// Deactivates the gameplay logics object while the overlay is hidden; RefreshUI activates
		// it again.
		if(LogicsManager.Instance && LogicsManager.Instance.GetLogics() != null)
			LogicsManager.Instance.GetLogics().gameObject.SetActive(false);
	}

	//When the panel is activated, the delegates are added
	private void OnEnable ()
	{	
		// Removes the loading overlay as soon as the game screen appears.
		MenuManager.Instance.RemoveLoading ();

		m_bInterfaceInitialized = false;

		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
		{
			// Saga panels start hidden and only appear when RefreshUI runs with the maze data
			// ready.
			m_PanelHat.SetActive (false);
			m_PanelGoal.SetActive (false);
			m_PanelScore.SetActive (false);

			LevelManager.OnGameObjectiveAction += RefreshSagaGameObjectiveScore;
			LevelManager.OnScoreAction += RefreshSagaScore;

			InteractiveManager.OnHatRefreshChargeAction += RefreshHatRecharge;
		}
		else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
		{
			LevelManager.OnScoreAction += RefreshClassicScore;
		}

		LevelManager.OnRefreshStage += RefreshStage;
		LevelManager.OnRefreshSwipeAnimation += RefreshSwipeAnimation;
	}	

	/// <summary>
	/// Rebuilds the whole overlay from the cached maze and the round data. It runs once per
	/// activation from Update, and HatPopupMenu also calls it after a hat unlock. It returns at
	/// once while no maze reference is cached.
	/// </summary>
	public void RefreshUI ()
	{
		//If we are on some special gameplay, that does not use OGMEM maze, return
		if (m_pCurrentSagaMazeRef == null && m_pCurrentMazeRef == null)
			return;

		// Keeps the debug toggle in step with the static god-mode flag.
		toggleGodmode.isOn = PacMan.DEBUG_GODMODE;

		//If we fade business is on, it is safe for us to deactivate it
		if (MenuManager.Instance.m_BgForFade != null)
			MenuManager.Instance.m_BgForFade.SetActive (false);

		//If the game used here is SAGA
		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
		{
			m_PanelScore.SetActive (true);
			m_PanelGoal.SetActive (true);

			//Refresh the Panel of the hat and score
			m_PanelHat.SetActive (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_NONE ? false : true);

			//update the two UI elements
			m_TopPanelSaga.gameObject.SetActive (true);
			// Only one top panel is visible at a time, chosen by game type.
			m_TopPanelClassic.gameObject.SetActive (false);

			//Also refresh the objective icon and the games objective
			m_ImgObjective.gameObject.SetActive (true);

			if (m_pCurrentSagaMazeRef != null)
			{
				// Score goals show the tick and the target text; the three don't-do goals show
				// only the tick; any other goal shows only the progress text.
				EGameGoalType tempType = m_pCurrentSagaMazeRef.m_arrGameObjectives [0].m_eType;

				if (tempType == EGameGoalType.GAME_OBJECTIVE_GET_X_SCORE)
				{
					m_ImgGoalTick.gameObject.SetActive (true);
					m_ObjText.gameObject.SetActive (true);
				}
				else if (tempType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOSTS ||
					tempType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS ||
					tempType == EGameGoalType.GAME_OBJECTIVE_DON_T_LOSE_ANY_LIVES)
				{
					m_ImgGoalTick.gameObject.SetActive (true);
					m_ObjText.gameObject.SetActive (false);
				}
				else
				{
					m_ImgGoalTick.gameObject.SetActive (false);
					m_ObjText.gameObject.SetActive (true);
				}
			}

			//Refresh the image, because on theory, the image of the objective can change during a saga maze
			RefreshSagaMazeImageObjective ();

			// These calls also run later on their own from events, so each reads the current round
			// data, not anything saved here.
			RefreshSagaGameObjectiveScore ();
			RefreshSagaScore ();
			RefreshSagaMazeHatImage ();

			//Do the recharge for the hat
			RefreshHatRecharge ();
		}
		//IF THE GAME is classic
		else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
		{	
			m_TopPanelClassic.gameObject.SetActive (true);
			m_TopPanelSaga.gameObject.SetActive (false);

			// Classic rounds show only the running score and the high score at the top.
			RefreshClassicScore ();
		}

		// Stage text and swipe hint apply to both game types.
		RefreshStage ();
		RefreshSwipeAnimation ();

		// Reactivates the logics object that OnDisable turned off.
		if (LogicsManager.Instance != null && LogicsManager.Instance.GetLogics () != null)
			LogicsManager.Instance.GetLogics ().gameObject.SetActive (true);
	}
	/// <summary>
	/// -1 means no angle applied yet; OnDisable resets it so the first refresh after reactivation
	/// always writes the rotation.
	/// </summary>
	private float m_fOldRotate = -1;
	/// <summary>
	/// Rotates the swipe hint about Z to Pac-Man's wanted direction: left 180, right 0, up 90, down
	/// 270. With no direction wanted, it keeps the last angle, or 180 if none is set.
	/// </summary>
	private void RefreshSwipeAnimation ()
	{
		// The 180 default also applies when the logics or Pac-Man are missing.
		float fPerformeZRotation = 180;

		if (LogicsManager.Instance != null &&
			LogicsManager.Instance.GetLogics () != null &&
			LogicsManager.Instance.GetLogics ().pPacman != null)
		{
			EDirectionVector2Type eType = DirectionVector2.GetDirectionType_FromVector2 (LogicsManager.Instance.GetLogics ().pPacman.wantedDirection);

			switch (eType)
			{
				case EDirectionVector2Type.ZERO:
					if (m_fOldRotate == -1)
						fPerformeZRotation = 180; //Go Left
					else
						fPerformeZRotation = m_fOldRotate;
					break;
				case EDirectionVector2Type.LEFT:
					fPerformeZRotation = 180; //Go Left
					break;
				case EDirectionVector2Type.RIGHT:
					fPerformeZRotation = 0; //Go Right
					break;
				case EDirectionVector2Type.UP:
					fPerformeZRotation = 90; //Go Up
					break;
				case EDirectionVector2Type.DOWN:
					fPerformeZRotation = 270; //Go Down
					break;
			}

		}

		//Only if we have a different rotation, we want to perform this
		if (m_fOldRotate != fPerformeZRotation)
		{
			// No real angle equals -1, so after a reset the first call always writes the
			// transform; later calls write it only when the angle changes.
			m_fOldRotate = fPerformeZRotation;
			m_SwipeAnimation.localRotation = Quaternion.Euler (0, 0, fPerformeZRotation);
		}
	}

	// called when a Stage ended (or when the level started)
	private void RefreshStage ()
	{
		// Fills the localized template, with $X$ as the zero-based nRoundToStart plus one and $Y$
		// as the stage count. For example, nRoundToStart 2 with 5 stages gives X=3 and Y=5.
		string stageText = GlobalDataManager.TXT.GAMEPLAY_STAGE.str;
		stageText = stageText.Replace ("$X$", (Logics.s_pRoundStaticRMSData.nRoundToStart + 1).ToString ());
		stageText = stageText.Replace ("$Y$", Logics.GetGameplayDataManager ().GetNumberOfStages ().ToString ());
		m_StageText.text = stageText;

	}

	// called when a score is added
	private void RefreshClassicScore ()
	{
		m_ClassicScoreText.text = "" + Logics.s_pRoundStaticRMSData.nTotalScore;

		// Shows the larger of the running score and the stored classic high score, so the high
		// score climbs live once passed. For example, a score of 1200 against a stored 1000 shows
		// 1200.
		m_ClassicHighScoreText.text = "" + Mathf.Max (Logics.s_pRoundStaticRMSData.nTotalScore, PlayerProgressManager.nClassicHighScore);
	}

	private void RefreshSagaScore ()
	{
		m_ScoreText.text = "" + Logics.s_pRoundStaticRMSData.nTotalScore;
	}

	private void RefreshSagaGameObjectiveScore ()
	{
		if (m_pCurrentSagaMazeRef == null)
			return;

		// The goal counts as met once progress reaches or passes the target.
		if (m_pCurrentSagaMazeRef.m_arrGameObjectives [0].GetProgress () >= m_pCurrentSagaMazeRef.m_arrGameObjectives [0].m_nTarget)
		{
			if (this.m_ImgGoalTick.sprite != this.m_pSpriteGoalOk)
				SpecificAudioManager.Instance.OnGoalCompleted ();

			m_ImgGoalTick.sprite = m_pSpriteGoalOk;
		}
		else
			m_ImgGoalTick.sprite = m_pSpriteGoalFailed;

		EGameGoalType tempType = m_pCurrentSagaMazeRef.m_arrGameObjectives [0].m_eType;

		if (tempType == EGameGoalType.GAME_OBJECTIVE_GET_X_SCORE)
		{
			// Score goals show only the target, and other goals show progress over target, such as
			// 3/5.
			m_ObjText.text = "" + m_pCurrentSagaMazeRef.m_arrGameObjectives [0].m_nTarget;
		}
		else
		{
			m_ObjText.text = "" + m_pCurrentSagaMazeRef.m_arrGameObjectives [0].GetProgress () + "/" + m_pCurrentSagaMazeRef.m_arrGameObjectives [0].m_nTarget;
		}
	}

	private void RefreshSagaMazeImageObjective ()
	{
		if (m_pCurrentSagaMazeRef == null)
			return;
		
		// Re-read on each refresh because the objective sprite can change during a saga maze.
		m_ImgObjective.sprite = GoalSpriteAssoc.GetSprite (m_pCurrentSagaMazeRef.m_arrGameObjectives [0]);
	}

	private void RefreshSagaMazeHatImage ()
	{
		// Looks up the in-game sprite for the selected hat in the global list; nothing to show
		// when no hat is selected.
		if (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_NONE)
			return;

		//MAKE THIS WHITE
		m_ImgCurrentHat.sprite = GlobalDataManager.Instance.hatSpriteIngameAssocList.Find (el => el.m_eType == Logics.s_pRoundStaticRMSData.eSelectedHatType).m_Sprite;
	}

	private void RefreshHatRecharge ()
	{
		//Refresh always the panel
		m_HatSliderFill.value = 0f;
		// Resets to empty first, so a hat type without level data shows 0/0.
		m_HatSliderText.text = "0/0";

		HatBaseLevelData hatProp = GlobalDataManager.hats.GetHatBaseLevelData (Logics.s_pRoundStaticRMSData.eSelectedHatType);

		if (hatProp)
		{
			// Shows progress toward the next charge as pellets eaten modulo pellets per charge.
			// For example, 23 pellets at 10 per charge gives 3/10 and a slider value of 0.3; the
			// 1f factors force float division.
			m_HatSliderFill.value = 1f * (Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % hatProp.m_nNumberOfPelletsToEatToCharge) / (1f * hatProp.m_nNumberOfPelletsToEatToCharge);
			m_HatSliderText.text = "" + Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % hatProp.m_nNumberOfPelletsToEatToCharge + "/" + hatProp.m_nNumberOfPelletsToEatToCharge;
		}
	}

	//------------------- BUTTON ACTION ---------------------
	public void OnPauseButton ()
	{
		// Pausing and hiding the ready text happen only when the logics exist, but the pause
		// screen is always requested: the saga pause for saga rounds and the classic pause
		// otherwise.
		SpecificAudioManager.Instance.OnButtonPress ();

		//I want to pause the game only if the gameobject exists (e.g. not on flow "Nickname")
		//Also the Factory is flagged as destroy- this means the scene is not ready- busy
		if (LogicsManager.Instance && LogicsManager.Instance.GetLogics () != null)
		{
			//First in queue is to pause the game ALWAYS
			LogicsManager.Instance.GetLogics ().pLevelManager.StartGamePause ();

			LogicsManager.Instance.GetLogics ().pLevelManager.textReady.Hide ();
			SpecificAudioManager.Instance.OnFromGameplayToMenu ();
		}

		//Second, we set what is after menu pause
		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
			MenuManager.Instance.SetNextScreen (EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE, true, true);
		else
			MenuManager.Instance.SetNextScreen (EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE, true, true);
	}
	
	public void OnGodModeToggle ()
	{
		// Debug toggle handler that writes the static god-mode flag directly.
		PacMan.DEBUG_GODMODE = toggleGodmode.isOn;
	}

	/// <summary>
	/// Debug win: for saga rounds, it raises the score above the first score-chest threshold before
	/// ending the round.
	/// </summary>
	public void OnWinButtonClick ()
	{
		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
		{
			int worldIndex = Logics.s_pRoundStaticRMSData.nWorldID;
			int gameIndex = Logics.s_pRoundStaticRMSData.nGameID;

			//Get the score chests- first from world or from levels
			ScoreChest[] arrScoreChestsLocal = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [worldIndex].m_arrLevels.m_arrSagaMazeEntityList [gameIndex].m_arrScoreChests;
			// Uses the level's own chests only if it has exactly Globals.NO_CHESTS_SCORE of them,
			// else the world's; with neither, the score is left unchanged.
			if (arrScoreChestsLocal == null || arrScoreChestsLocal.Length != Globals.NO_CHESTS_SCORE)
				arrScoreChestsLocal = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [worldIndex].m_arrScoreChests;

			if (arrScoreChestsLocal != null && arrScoreChestsLocal.Length == Globals.NO_CHESTS_SCORE)
			{
				// The threshold is the first chest's score scaled by the level's percentage. For
				// example, 1000 at 80 gives 800, and with a current score of 500 the top-up adds
				// 301, making 801.
				int scoreToGet = (int)(arrScoreChestsLocal [0].m_nScore * GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [worldIndex].m_arrLevels.m_arrSagaMazeEntityList [gameIndex].m_fScoreChestsPercent / 100);

				if (scoreToGet >= Logics.s_pRoundStaticRMSData.nTotalScore)
					LogicsManager.Instance.GetLogics ().pLevelManager.AddScore (scoreToGet - Logics.s_pRoundStaticRMSData.nTotalScore + 1);
			}
		}

		// Ends the round for every game type, topped up or not.
		LogicsManager.Instance.GetLogics ().pLevelManager.OnRoundEnded ();
	}

	public void OnLoseButtonClick ()
	{
		// Debug lose: kills Pac-Man through the normal death path.
		LogicsManager.Instance.GetLogics ().pPacman.KillMe ();
	}

	public void OnLifePlusButtonClick ()
	{
		LogicsManager.Instance.GetLogics ().pLevelManager.AddLifes (1);
	}

	public void OnLifeMinusButtonClick ()
	{
		// Removes a life only while at least one remains, so this button never drives the count
		// below zero.
		if (LogicsManager.Instance.GetLogics ().pLevelManager.GetCrtLifesNum () > 0)
			LogicsManager.Instance.GetLogics ().pLevelManager.RemoveLife ();
	}

	public void ShowClassicTierChest ()
	{
		if (m_PanelClassicTierChest != null)
			m_PanelClassicTierChest.SetActive (true);

	}

	public void HideClassicTierChest ()
	{
		if (m_PanelClassicTierChest != null)
			m_PanelClassicTierChest.SetActive (false);
	}

	//---------------
	//---------------

	//Called from imported patterns
	public float GetTopHeight ()
	{
		// Returns 0 for game types other than saga and classic.
		float fHeight = 0;

		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
			fHeight = m_TopPanelSaga.rect.height;
		else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
			fHeight = m_TopPanelClassic.rect.height;

		return fHeight;
	}

	public float GetBottomHeight ()
	{
		return m_fBottomPanelMinHeight;
	}

	public void SetStageXBorders (float fXBorders)
	{
		// Pulls the stage text's right edge in by the border width, at least 5 units: borders of
		// 40 give -40, and borders of 2 give -5.
		float fLimit = Mathf.Min (-5f, -fXBorders);

		m_StageText.rectTransform.offsetMax = new Vector2 (fLimit, m_StageText.rectTransform.offsetMax.y);
		// The pause button sits 25 units plus half the border from its anchor; for example, 40
		// gives 45.
		float fMargin = 25 + (fXBorders / 2);
		m_PauseButton.anchoredPosition = new Vector2 (fMargin, m_PauseButton.anchoredPosition.y);

		m_LeftPanelBackground.sizeDelta = new Vector2 (fXBorders, 0);
		m_RightPanelBackground.sizeDelta = new Vector2 (fXBorders, 0);

		RectTransform rt = m_PanelClassicTierChest.GetComponent<RectTransform> ();

		// The tier chest spans 1152 minus both borders; for example, 40 gives 1072.
		rt.sizeDelta = new Vector2 (1152f - 2 * fXBorders, rt.sizeDelta.y);
	}

	public void SetTopWidth (float fWidth)
	{
		// Only the width changes; the height is re-read from the active panel through
		// GetTopHeight.
		if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
			m_TopPanelSaga.sizeDelta = new Vector2 (fWidth, GetTopHeight ());
		else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
			m_TopPanelClassic.sizeDelta = new Vector2 (fWidth, GetTopHeight ());
	}

	public void SetBottomHeight (float fHeight)
	{
		// Sets only the y size delta; the x size delta is zero.
		m_BottomPanel.sizeDelta = new Vector2 (0, fHeight);
	}

	/// <summary>
	/// Dismissing the game screen pauses the game via OnPauseButton.
	/// </summary>
	public override void OnDismiss ()
	{
		//Pause the game
		OnPauseButton ();
	}
}
