using UnityEngine;

// "GAME OVER" over the maze, where READY! is shown; at the end of its animation the level moves on
// (continue popup or results)
public class TextGameOver : MonoBehaviour
{
    public enum EStates
    {
        HIDDEN = 0,
        IDLE
    }

    public Canvas pCanvas;

    private Animator m_animator;
    private EStates m_crtState = EStates.HIDDEN;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
        pCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// The animator is only written on a real change, so repeated calls do not restart the
    /// animation.
    /// </summary>
    private void SetState(EStates state)
    {
        if (m_crtState != state)
        {
            m_crtState = state;
            // The animator's "state" integer takes the enum values: HIDDEN is 0 and IDLE is 1.
            m_animator.SetInteger("state", (int)m_crtState);
        }
    }

    // Called every step once a timed level runs out, and again by the death animation: only the first call counts
    public void Show()
    {
        if (m_crtState != EStates.HIDDEN)
        {
            return;
        }

        StageMazeData stageData = Logics.GetGameplayDataManager().GetStageMazeData();
        // Placed on the READY text's tile and subposition, so both texts show in the same spot.
        int stageTileIdx = stageData.GetTileIdx(stageData.m_pTextReady.m_nRowPosition, stageData.m_pTextReady.m_nColumnPosition);
        Vector2 tileSubposition = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[stageTileIdx].GetSubPosition(stageData.m_pTextReady.m_eTileSubpositionType);
        transform.position = new Vector3(tileSubposition.x, tileSubposition.y, 0.0f);
        // Drawn in the world UI layer so it sits above the maze.
        pCanvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_WORLD_UI);
        pCanvas.gameObject.SetActive(true);

        SetState(EStates.IDLE);
    }

    public void Hide()
    {
        // Back to HIDDEN, so a later Show works again.
        SetState(EStates.HIDDEN);
        pCanvas.gameObject.SetActive(false);
    }

    // Animation event at the end of IDLE (also called directly to skip the wait when resuming a finished game)
    public void OnAnimEventEndIdle()
    {
        LogicsManager.Instance.GetLogics().pLevelManager.OnGameOverFinishedTimeToShow();
    }
}
