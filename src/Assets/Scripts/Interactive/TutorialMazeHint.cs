/*
 * Shows a tutorial hint above the maze, with text that depends on the round being started, and
 * takes it down once every pellet in the level has been eaten. Init places and fills the canvas,
 * then StepUpdate polls the level manager's pellet counters each step until they meet.
 */
using UnityEngine;

using UnityEngine.UI;

public class TutorialMazeHint : InteractiveObject
{
  public Canvas   pCanvas;
  public Text     pSingleText;
  public Text     pTextWithImage;
  public GameObject   pPanelText;
  public GameObject   pPanelIconAndTextText;

  public override void Init( EInteractiveObjectType eInteractiveObjectType )
  {
    base.Init( eInteractiveObjectType );
    needUpdate = true;

    StageMazeData StageMazeData   = Logics.GetGameplayDataManager().GetStageMazeData();

    // The hint is centred across the maze width and set 2.5 units below the maze height, so a
    // height of 31 gives y = 28.5.
    transform.position   = new Vector3( StageMazeData.m_nWidth/2, StageMazeData.m_nHeight-2.5f, 0 );

    pCanvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder( EGamplayZOrderType.ZORDER_WORLD_TEXT_TUTORIAL_EAT_ALL );
    pCanvas.gameObject.SetActive( true );


    // Rounds 0 and 1 use the plain text panel and round 2 the icon-and-text panel; any other round
    // leaves the texts and panels as they already were.
    switch ( Logics.s_pRoundStaticRMSData.nRoundToStart )
    {
      case 0:
        pSingleText.text = GlobalDataManager.TXT.TUTORIAL_SAGA_LEVEL_1_V2_STAGE0_HINT.str;
        pPanelText.SetActive( true );
        pPanelIconAndTextText.SetActive( false );
        break;
      case 1:
        pSingleText.text = GlobalDataManager.TXT.TUTORIAL_SAGA_LEVEL_1_V2_STAGE1_HINT.str;
        pPanelText.SetActive( true );
        pPanelIconAndTextText.SetActive( false );
        break;
      case 2:
        pTextWithImage.text = GlobalDataManager.TXT.TUTORIAL_SAGA_LEVEL_1_V2_STAGE2_HINT.str;
        pPanelText.SetActive( false );
        pPanelIconAndTextText.SetActive( true );
        break;
      
    }
  }

  public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
  {
    base.StepUpdate( fStepDeltaTime, fRealStepDeltaTime );

    // The hint is removed only once all pellets have been eaten
    if ( !markedToDestroy && LogicsManager.Instance.GetLogics().pLevelManager.crtNumOfPelletsEaten >= LogicsManager.Instance.GetLogics().pLevelManager.totalNumOfPelletsToEat )
    {
      pCanvas.gameObject.SetActive( false );
      markedToDestroy = true;
    }
  }


}
