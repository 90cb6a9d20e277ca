/*
 * Places and toggles a world-space "player one" text canvas. Show reads the configured maze tile
 * and tile subposition from the stage data, moves the object there at z 0, applies the world-UI
 * draw order and activates the canvas. Hide only deactivates the canvas, and Awake calls Hide so
 * the text starts invisible.
 */
using UnityEngine;

public class TextPlayerOne : MonoBehaviour {
    public Canvas canvas;

    private void Awake() {
        Hide();
    }

    public void Show() {
        StageMazeData stageData = Logics.GetGameplayDataManager().GetStageMazeData();
        int stageTileIdx = stageData.GetTileIdx(stageData.m_pTextPlayerOne.m_nRowPosition, stageData.m_pTextPlayerOne.m_nColumnPosition);
        Vector2 tileSubposition = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[stageTileIdx].GetSubPosition(stageData.m_pTextPlayerOne.m_eTileSubpositionType);
        transform.position = new Vector3(tileSubposition.x, tileSubposition.y, 0.0f);
        canvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_WORLD_UI);
        canvas.gameObject.SetActive(true);
    }

    public void Hide() {
        canvas.gameObject.SetActive(false);
    }
}
