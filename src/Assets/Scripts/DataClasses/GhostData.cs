/// <summary>
/// A ghost's maze position and subposition, its ID, and an enable flag that defaults to on.
/// </summary>
[System.Serializable]
public class GhostData : ObjectInMazePositionWithSubposition
{
    public bool m_bEnable = true;
    public EGhostID m_eGhostId;
}
