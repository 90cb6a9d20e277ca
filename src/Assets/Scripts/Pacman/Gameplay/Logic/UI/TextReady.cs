/*
 * Drives the "ready" text through an Animator whose integer "state" parameter mirrors EStates.
 * ShowForLevelRoundStart positions the text and picks IDLE, or IDLE_PLAYER_ONE together with the
 * player-one text on the first round. Animation events then call OnAnimEventHidePlayerOne,
 * OnAnimEventEndIdle or OnAnimEventEndBlinking, which hide the text, end the game pause and tell
 * the level manager the round can start. m_readyToStartCalled stops the blink-end path from
 * calling OnReadyToStart a second time after the idle-end path has already called it.
 */
using UnityEngine;

public class TextReady : MonoBehaviour
{
	public enum EStates
	{
		HIDDEN = 0,
		IDLE,
		BLINK,
		IDLE_PLAYER_ONE
	}

	public Canvas pCanvas;
	public GameObject PrefabTextPlayerOne;
	[HideInInspector] public TextPlayerOne textPlayerOne;
	
	private Animator m_animator;
	private bool m_readyToStartCalled = false;
	private EStates m_crtState = EStates.HIDDEN;
	public EStates crtState
	{
		get
		{
			return m_crtState;
		}
	}

	private void Awake()
	{
		// The player-one text is created here under the Logics object, so it exists before any
		// Show or Hide below uses it.
		textPlayerOne = Instantiate(PrefabTextPlayerOne, LogicsManager.Instance.GetLogics().gameObject.transform).GetComponent<TextPlayerOne>();
		m_animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Writes the Animator parameter only when the state actually changes, and keeps m_crtState and
	/// the parameter equal.
	/// </summary>
	private void SetState(EStates state)
	{
		if(m_crtState != state)
		{
			m_crtState = state;
			m_animator.SetInteger("state", (int)m_crtState);
		}
	}

	public void ShowForLevelRoundStart(bool firstRound)
	{
		// Reset for each round start, so the first end-of-animation event of this round calls
		// OnReadyToStart.
		m_readyToStartCalled = false;

		StageMazeData stageData = Logics.GetGameplayDataManager().GetStageMazeData();
		int stageTileIdx = stageData.GetTileIdx(stageData.m_pTextReady.m_nRowPosition, stageData.m_pTextReady.m_nColumnPosition);
		Vector2 tileSubposition = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[stageTileIdx].GetSubPosition(stageData.m_pTextReady.m_eTileSubpositionType);
		transform.position = new Vector3(tileSubposition.x, tileSubposition.y, 0.0f);
		pCanvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_WORLD_UI);
		if(firstRound)
		{
			textPlayerOne.Show();
			SetState(EStates.IDLE_PLAYER_ONE);
		}
		else
		{
			SetState(EStates.IDLE);
		}
	}

	public void ShowAfterPause()
	{
		SetState(EStates.BLINK);
		// On a resume during the first round, before Pacman has been shown, the reveal that
		// OnAnimEventHidePlayerOne would do is done here. pacmanShowed keeps it from happening
		// twice.
		if(Logics.s_pRoundStaticRMSData.nRoundToStart == Logics.s_pRoundStaticRMSData.nFirstRound && !LogicsManager.Instance.GetLogics().pLevelManager.pacmanShowed)
		{
			ShowAfterPlayerOneText();
		}
	}

	public void OnAnimEventEndBlinking()
	{
		SetState(EStates.HIDDEN);
		LogicsManager.Instance.GetLogics().pLevelManager.EndGamePause();
		if(!m_readyToStartCalled)
		{
			m_readyToStartCalled = true;
			LogicsManager.Instance.GetLogics().pLevelManager.OnReadyToStart();
		}
		SpecificAudioManager.Instance.OnStartAftertextReady();
		
	}

	public void OnAnimEventEndIdle()
	{
		SetState(EStates.HIDDEN);
		LogicsManager.Instance.GetLogics().pLevelManager.EndGamePause();
		m_readyToStartCalled = true;
		LogicsManager.Instance.GetLogics().pLevelManager.OnReadyToStart();
		SpecificAudioManager.Instance.OnStartAftertextReady();
	}

	public void OnAnimEventHidePlayerOne()
	{
		textPlayerOne.Hide();
		SetState(EStates.IDLE);
		ShowAfterPlayerOneText();
	}

	public void Hide()
	{
		SetState(EStates.HIDDEN);
		textPlayerOne.Hide();
	}

	/// <summary>
	/// Shows the ghosts and Pacman, then calls RemoveLife, and records this in pacmanShowed so the
	/// first-round checks above skip it afterwards.
	/// </summary>
	private void ShowAfterPlayerOneText()
	{
		LogicsManager.Instance.GetLogics().pGhostsManager.ShowGhosts();
		LogicsManager.Instance.GetLogics().pPacman.SetVisibility(true);
		LogicsManager.Instance.GetLogics().pLevelManager.RemoveLife();
		LogicsManager.Instance.GetLogics().pLevelManager.pacmanShowed = true;
	}
}
