using UnityEngine;

// The world-space UI layer laid over the maze
public class GameplayUI : MonoBehaviour
{
    public Canvas pCanvas;

    public void MyStart()
    {
        transform.position = LogicsManager.Instance.GetLogics().pStageMaze.GetMapCenterPos();
        pCanvas.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_WORLD_UI);
    }
}
