/*
 * Holds pacman still, facing his last direction, until input arrives. A swipe sets the wanted
 * direction and switches to MOVING at once, and a cached input found on a step also switches to
 * MOVING. The moving state then decides whether that direction can be taken, or switches back
 * here.
 */
using UnityEngine;

public class PacManState_Waiting : PacManState
{
	//==================================================================
	public PacManState_Waiting()
	{
	}

	//==================================================================
	public override bool StartState()
	{
		if (!base.StartState())
		{
			return false;
		}

		m_pacman.animManager.SetNextAnimState_ForStaticDirection(m_pacman.crtDirection);
		SpecificAudioManager.Instance.OnPacManStoppedMoving();
		
		return true;
	}

	//==================================================================
	public override bool StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		bool waitPacman = true;
		if (!base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime))
		{
			waitPacman = false;
		}
		else
		{
			// The moving state works out whether the cached input can actually be followed.
			if (m_pacman.cachedInput != GameplayInput.InputTypes.NULL)
			{
				m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.MOVING);
				waitPacman = false;
			}

			m_pacman.CheckMagicianHatLogic();
		}

		return waitPacman;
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
			// If MOVING cannot find a target it switches straight back here, with the wanted
			// direction cleared by its EndState.
			m_pacman.SetWantedDirection(m_pacman.GetDirectionFromInput(inputType));
			m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.MOVING);
		}

		return true;
	}
}
