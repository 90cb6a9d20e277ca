/*
 * Countdown label for a timed level placed near the nest door. It reads the level manager's
 * timedLevelTimer every step, blinks red in the last seconds, and removes itself once Pacman
 * reaches the END state with the timer at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractiveTimer : InteractiveObject 
{
	public SpriteRenderer spriteBackground;
	
	//UI
	public Canvas pCanvas;
	public Text pText;
	
	/// <summary>
	/// Starting at -1 forces the first UpdateTimer call to write the text.
	/// </summary>
	public int			nOldTimer = -1;
	
	/// <summary>
	/// Returns null when there is no nest door; otherwise the timer is attached to the door's cell
	/// and shifted by (+0.5, -3.85) from its placed position.
	/// </summary>
	public static InteractiveObject AddInteractiveTimer()
	{
		InteractiveObject pNewObject = null;
		
		if ( LogicsManager.Instance.GetLogics().pInteractiveManager.nestDoor != null )
		{
			pNewObject = LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject( EInteractiveObjectType.TIMER, LogicsManager.Instance.GetLogics().pInteractiveManager.nestDoor.parentMapCellId );
			pNewObject.transform.position = new Vector3( pNewObject.transform.position.x + 0.5f, pNewObject.transform.position.y - 3.85f, pNewObject.transform.position.z );
		}
		
		return pNewObject;	
	}
	
	
	public override void Init( EInteractiveObjectType eInteractiveObjectType )
	{
		base.Init( eInteractiveObjectType );
			
		needUpdate = true;
		
		spriteBackground.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder( EGamplayZOrderType.ZORDER_WORLD_BACKGROUND_TIMER );
		pCanvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder( EGamplayZOrderType.ZORDER_WORLD_TEXT_TIMER );
		
		nOldTimer = -1;
		UpdateTimer();
		
		pCanvas.gameObject.SetActive( true );
	}
	
	public void UpdateTimer()
	{
		// The cast truncates, e.g. 9.7 shows as 9.
		int nNewTimer = (int)LogicsManager.Instance.GetLogics().pLevelManager.timedLevelTimer;
		//updating actual timer
		if ( nNewTimer != nOldTimer )
		{
			nOldTimer = nNewTimer;
			pText.text = "" + nNewTimer;
		}
		
		pText.color = Color.white;
		if ( nNewTimer <= 10 && LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType()
		    != PacManStatesManager.EStateTypes.END )
		{
			// Fractional part of the timer; e.g. 9.5 gives 0.5 and hides the text, so at 10
			// seconds and below the red text blinks out for about a fifth of each second, but not
			// once Pacman has reached END.
			float fSecondPart = LogicsManager.Instance.GetLogics().pLevelManager.timedLevelTimer - nNewTimer;
			if ( fSecondPart > 0.4f && fSecondPart < 0.6f )
			{
				pText.color = Color.clear;
			}
			else
			{
				pText.color = Color.red;
			}
		}
		
		// Clears the manager's reference to this timer before hiding and marking itself for
		// destruction.
		if ( LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() ==
		    PacManStatesManager.EStateTypes.END && LogicsManager.Instance.GetLogics().pLevelManager.timedLevelTimer <= 0 )
		{
			LogicsManager.Instance.GetLogics().pInteractiveManager.interactiveTimer = null;
			pCanvas.gameObject.SetActive( false );
			markedToDestroy = true;
		}
	}
	
	public override void StepUpdate( float fStepDeltaTime, float fRealStepDeltaTime )
	{
		base.StepUpdate( fStepDeltaTime, fRealStepDeltaTime );

		UpdateTimer();
	}
};
