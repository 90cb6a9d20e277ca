/*
 * Owns pacman's five states (starting, moving, waiting, dying, end) in an array indexed by the
 * state enum, and forwards step updates and input only to the current state. SetCurrentState ends
 * the old state, records it as the previous one and starts the new one. A StartState may itself
 * request another switch, so the state after the call can differ from the one asked for. The
 * current and previous types and each state's own save data are gathered into one serializable
 * object for saving, and that object is swapped in on load.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Save data for the manager; the fields are hidden from the Unity inspector but are still
/// serialized.
/// </summary>
[Serializable]
public class PacManStatesManagerRMSData
{
	/// <summary>
	/// One entry per state, in enum order, filled by PrepareForSave.
	/// </summary>
	[HideInInspector]
	public PacManStateRMSData[] m_arrPacManStateRMSData;
	[HideInInspector]
	public PacManStatesManager.EStateTypes m_crtStateType = PacManStatesManager.EStateTypes.NULL;
	[HideInInspector]
	public PacManStatesManager.EStateTypes m_prevStateType = PacManStatesManager.EStateTypes.NULL;
}

public class PacManStatesManager
{
	//==================================================================
	public enum EStateTypes
	{
		/// <summary>
		/// NULL means no state is active and is never used as an array index; MAX is the number of
		/// real states and sizes m_states.
		/// </summary>
		NULL = -1,

		STARTING = 0,
		MOVING,
		WAITING,
		DYING,
		END,

		MAX
	}

	//==================================================================
	private PacMan				m_pacman = null;
	/// <summary>
	/// Replaced as a whole by LoadFromSave; the state type properties below read and write through
	/// it, so they follow the loaded object.
	/// </summary>
	[HideInInspector]
	private PacManStatesManagerRMSData m_pPacManStatesManagerRMSData = new PacManStatesManagerRMSData();

	public EStateTypes crtStateType
	{
		get { return m_pPacManStatesManagerRMSData.m_crtStateType;	}
		set { m_pPacManStatesManagerRMSData.m_crtStateType = value;	}
	}
	public EStateTypes prevStateType
	{
		get { return m_pPacManStatesManagerRMSData.m_prevStateType;	}
		set { m_pPacManStatesManagerRMSData.m_prevStateType = value;	}
	}

	public PacManState[] m_states = new PacManState[ (int)EStateTypes.MAX ];

	//==================================================================
	public void Init(PacMan pacman)
	{
		m_pacman = pacman;

		for ( int nStateIndex = 0; nStateIndex < m_states.Length; ++nStateIndex )
		{
			m_states[ nStateIndex ] = null;
		}

		m_states[ (int)EStateTypes.STARTING ]	= new PacManState_Starting();
		m_states[ (int)EStateTypes.MOVING ]		= new PacManState_Moving();
		m_states[ (int)EStateTypes.WAITING ]	= new PacManState_Waiting();
		m_states[ (int)EStateTypes.DYING ]		= new PacManState_Dying();
		m_states[ (int)EStateTypes.END ]		= new PacManState_End();

		// Init runs only after every slot is filled, so each state gets a manager whose states all
		// exist.
		for ( int nStateIndex = 0; nStateIndex < m_states.Length; ++nStateIndex )
		{
			m_states[ nStateIndex ].Init( m_pacman, this );
		}
	}

	//==================================================================
	public PacManStatesManagerRMSData PrepareForSave()
	{
		// Rebuilt on every save from each state's current save data; the object returned is the
		// manager's own live instance.
		m_pPacManStatesManagerRMSData.m_arrPacManStateRMSData = new PacManStateRMSData[ m_states.Length ];
		for ( int nState = 0; nState < m_states.Length; ++nState )
		{
			if ( m_states[nState] != null )
			{
				m_pPacManStatesManagerRMSData.m_arrPacManStateRMSData[ nState ] = m_states[ nState ].m_pPacManStateRMSData;
			}
			else
			{
				m_pPacManStatesManagerRMSData.m_arrPacManStateRMSData[ nState ] = null;
			}
		}

		return m_pPacManStatesManagerRMSData;
	}

	//==================================================================
	public void LoadFromSave( PacManStatesManagerRMSData pPacManStatesManagerRMSData )
	{
		// The loaded object becomes the live data, so the current and previous state types change
		// at once, without calling any StartState or EndState.
		m_pPacManStatesManagerRMSData = pPacManStatesManagerRMSData;
		
		if ( m_pPacManStatesManagerRMSData.m_arrPacManStateRMSData != null )
		{
			for ( int nState = 0; nState < m_states.Length; ++nState )
			{
				// A state keeps its current data where the loaded array has no entry; the array is
				// read in the same enum order it was saved in.
				if ( m_states[ nState ] != null && m_pPacManStatesManagerRMSData.m_arrPacManStateRMSData[ nState ] != null )
				{
					m_states[ nState ].m_pPacManStateRMSData = m_pPacManStatesManagerRMSData.m_arrPacManStateRMSData[ nState ];
				}
			}
		}
	}

	//==================================================================
	public void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		if ( crtStateType != EStateTypes.NULL )
		{
			// The state's return value is not used here.
			m_states[ (int)crtStateType ].StepUpdate( fStepDeltaTime, fRealStepDeltaTime );
		}
	}

	//==================================================================
	public void SetCurrentState(EStateTypes stateType, bool froceRestart = false)
	{
		EStateTypes stateToChangeTo = stateType;

		if ( !froceRestart )
		{
			// Asking for the current state again does nothing unless froceRestart is set, in which
			// case the state is ended and started again.
			if ( crtStateType == stateToChangeTo )
			{
				return;
			}
		}

		if ( crtStateType != EStateTypes.NULL )
		{
			m_states[ (int)crtStateType ].EndState();
		}
		// prevStateType is updated before StartState runs, so a starting state can read where it
		// came from. A NULL target ends the current state without starting another.
		prevStateType = crtStateType;
		crtStateType = stateToChangeTo;
		if ( crtStateType != EStateTypes.NULL )
		{
			m_states[ (int)crtStateType ].StartState();
		}
	}

	//==================================================================
	public EStateTypes GetCurrentStateType()
	{
		return crtStateType;
	}

	//==================================================================
	public EStateTypes GetPreviousStateType()
	{
		return prevStateType;
	}

	//==================================================================
	public void On_InputDone( GameplayInput.InputTypes inputType)
	{
		if ( crtStateType != EStateTypes.NULL )
		{
			m_states[ (int)crtStateType ].On_InputDone( inputType );
		}
	}
}
