/*
 * Floating score label created through the interactive manager. Its text, colour, draw order and
 * display time depend on the score type. StepUpdate counts hideTimer down on real time, then hides
 * the label and marks it for destruction. Score and timer live in the shared record, so they
 * survive save and load.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractiveScore : InteractiveObject 
{
	int score
	{
		get { return m_pInteractiveObjectRMSData.m_nScore; }
		set { m_pInteractiveObjectRMSData.m_nScore = value; }
	}
	float hideTimer
	{
		get { return m_pInteractiveObjectRMSData.m_fHideTimer; }
		set { m_pInteractiveObjectRMSData.m_fHideTimer = value; }
	}
	
	//UI
	public Canvas pCanvas;
	public Text pText;
	
	public static void AddInteractiveScore( EInteractiveObjectType type, int nScore, Vector2 pPosition )
	{
		// Added with cell -1, so it is not attached to a map cell; a missing component is skipped.
		InteractiveScore pScore = LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject( type, -1 ).GetComponent<InteractiveScore>();
		if ( pScore )
		{
			pScore.SetProprieties( type, nScore, pPosition );
		}
	}
	
	/// <summary>
	/// SetProprieties resets hideTimer to the full display time, so the saved remaining time is
	/// read first and restored afterwards.
	/// </summary>
	public override void LoadFromSave( InteractiveObjectRMSData pInteractiveObjectRMSData )
	{
		base.LoadFromSave( pInteractiveObjectRMSData );
		
		float curerrentScoreHideTimer = hideTimer;
		
		SetProprieties( type, score, (Vector2)( m_pInteractiveObjectRMSData.POSITION ) );
		hideTimer = curerrentScoreHideTimer;
	}
	
	/// <summary>
	/// A hideTimer of -1 means no countdown until SetProprieties sets one.
	/// </summary>
	public override void Init( EInteractiveObjectType eInteractiveObjectType )
	{
		base.Init( eInteractiveObjectType );
			
		needUpdate = true;
		score = 0;
		hideTimer = -1;
	}
	/// <summary>
	/// In the default branch the text is emptied and hideTimer set to 0 without activating the
	/// canvas, so the next StepUpdate removes the object at once.
	/// </summary>
	public void SetProprieties( EInteractiveObjectType type, int nScore, Vector2 pPosition )
	{
		transform.position = new Vector3( pPosition.x, pPosition.y, 0.0f );
		
		EGamplayZOrderType drawZType = ( type == EInteractiveObjectType.INTERACTIVE_SCORE_FRUIT )? 
			EGamplayZOrderType.ZORDER_WORLD_SCORE_FRUIT : EGamplayZOrderType.ZORDER_WORLD_SCORE;
		pCanvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder( drawZType );
		
		switch ( type )
		{
		case EInteractiveObjectType.INTERACTIVE_SCORE_GHOST:
		{
			score = nScore;
			pText.text = "" + score;
			pText.color = Logics.GetGameplayDataManager().GetGhostsScoreColor();
		
			hideTimer = Logics.GetGameplayDataManager().GetGhostDyingScoreTimeToShow();
			pCanvas.gameObject.SetActive( true );
		}break;

		case EInteractiveObjectType.INTERACTIVE_SCORE_FRUIT:
		case EInteractiveObjectType.INTERACTIVE_SCORE_BONUS_FRUIT:
		case EInteractiveObjectType.INTERACTIVE_SCORE_MOVING_FRUIT:
		case EInteractiveObjectType.INTERACTIVE_SCORE_MOVING_BAD_FRUIT:
		{
			score = nScore;
			pText.text = "" + score;
			pText.color = Logics.GetGameplayDataManager().GetFruitsScoreColor();

			hideTimer = Logics.GetGameplayDataManager().GetFruitsScoreTimeToShow();
			pCanvas.gameObject.SetActive( true );
		}break;

		default:
		{
			pText.text = "";
			hideTimer = 0;
		}break;
		}
	}
	
	/// <summary>
	/// Example: hideTimer 1.0 with real step 0.4 goes to 0.6, then 0.2, then 0.2 &lt;= 0.4 hides
	/// and marks it; setting -1 stops further counting.
	/// </summary>
	public override void StepUpdate( float fStepDeltaTime, float fRealStepDeltaTime )
	{
		base.StepUpdate( fStepDeltaTime, fRealStepDeltaTime );
		
		if ( hideTimer >= 0 )
		{
			if ( hideTimer > fRealStepDeltaTime )
			{
				hideTimer -= fRealStepDeltaTime;
			}
			else
			{
				hideTimer = -1;
				pCanvas.gameObject.SetActive( false );
				markedToDestroy = true;
			}
		}
	}
};
