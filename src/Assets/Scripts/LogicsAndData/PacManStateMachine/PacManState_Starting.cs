/*
 * Places pacman at his configured start tile and sub-position and forces the idle animation, then
 * holds him there; StepUpdate does nothing beyond the base checks. Swipes made meanwhile are
 * stored as pacman's cached input rather than acted on. Leaving the state sets the wanted
 * direction to the level's start direction, which the moving state can use when it starts.
 */
using UnityEngine;

public class PacManState_Starting : PacManState
{
	//==================================================================
	public PacManState_Starting()
	{
	}

	//==================================================================
	public override void Init(PacMan pacman, PacManStatesManager statesManager)
	{
		base.Init(pacman, statesManager);
	}

	//==================================================================
	public override bool StartState()
	{
		if (!base.StartState())
		{
			return false;
		}

		StageMazeData mazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		// The start row and column come from the stage maze data, and the sub-position type
		// selects the point within that tile where pacman is placed.
		int tileId = mazeData.GetTileIdx(mazeData.m_pPacman.m_nRowPosition, mazeData.m_pPacman.m_nColumnPosition);
		m_pacman.SetPosition(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[tileId].GetSubPosition(mazeData.m_pPacman.m_eTileSubpositionType));

		m_pacman.animManager.ForceAnimationNow(PacManAnimManager.EAnimStates.IDLE);

		return true;
	}

	//==================================================================
	public override bool StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		if (!base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime))
		{
			return false;
		}

		return true;
	}

	//==================================================================
	public override bool EndState()
	{
		if (!base.EndState())
		{
			return false;
		}

		m_pacman.SetWantedDirection(DirectionVector2.GetDirectionVector2_FromType(Logics.GetGameplayDataManager().GetStageMazeData().m_pPacman.m_eStartDirection));

		return true;
	}

	//==================================================================
	public override bool On_InputDone(GameplayInput.InputTypes inputType)
	{				
		if (!base.On_InputDone(inputType))
		{
			return false;
		}

		if (GameplayInput.IsInputSwipe(inputType))
		{
			// Only swipes are kept, and a later swipe overwrites an earlier one.
			m_pacman.SetCachedInput(inputType);
		}

		return true;
	}
}
