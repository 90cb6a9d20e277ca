/*
 * Paired teleport tiles. AddPortals creates two portals of the same type on two tiles and points
 * each one at the other's tile. When Pac-Man touches a portal while he is not already teleporting,
 * it gives him the target tile, the transit time and the ENTER state, and snaps him to the
 * portal's centre. The portal only sets these fields on Pac-Man.
 */
using UnityEngine;

public class Portal : InteractiveObject
{
    public SpriteRenderer spriteRenderer;

    //Data to serialize
    private int currentTargetTileIDX
    {
        get { return m_pInteractiveObjectRMSData.m_nCurrentTargetTileIDX; }
        set { m_pInteractiveObjectRMSData.m_nCurrentTargetTileIDX = value; }
    }

    //-----------------------------------
    // STATIC METHOD
    //-----------------------------------
    public static void AddPortals(int nTypeID, int nTileA, int nTileB)
    {
        // A negative tile index on either side means no pair is created.
        if (nTileA < 0 || nTileB < 0)
        {
            return;
        }

        EInteractiveObjectType eInteractiveObjectType = EInteractiveObjectType.NULL;
        // Only IDs 0, 1 and 2 map to a portal type; any other ID leaves NULL and adds nothing.
        switch (nTypeID)
        {
            case 0: eInteractiveObjectType = EInteractiveObjectType.PORTAL_1; break;
            case 1: eInteractiveObjectType = EInteractiveObjectType.PORTAL_2; break;
            case 2: eInteractiveObjectType = EInteractiveObjectType.PORTAL_3; break;
        }

        InteractiveObject pInteractiveObject;
        Portal pPortalA, pPortalB;
        if (eInteractiveObjectType != EInteractiveObjectType.NULL)
        {
            pInteractiveObject = LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject(eInteractiveObjectType, nTileA);
            pPortalA = pInteractiveObject.GetComponent<Portal>();

            pInteractiveObject = LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject(eInteractiveObjectType, nTileB);
            pPortalB = pInteractiveObject.GetComponent<Portal>();

            // The two portals are cross-linked: A leads to B's tile and B leads to A's.
            pPortalA.SetProps(nTileB);
            pPortalB.SetProps(nTileA);
        }
    }

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        currentTargetTileIDX = -1;
        spriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PORTAL);
    }

    public void SetProps(int nCurrentTargetTileIDX)
    {
        currentTargetTileIDX = nCurrentTargetTileIDX;
    }

    public override bool OnCollidedWithPacman()
    {
        // While Pac-Man is in any teleport state other than NONE, touching a portal, including the
        // one he arrives at, does nothing.
        if(LogicsManager.Instance.GetLogics().pPacman.eUsingPortalState == ETeleportState.NONE)
        {
            LogicsManager.Instance.GetLogics().pPacman.nPortalTargetTile = currentTargetTileIDX;
            LogicsManager.Instance.GetLogics().pPacman.fUsingPortalRemainingTime = Logics.GetGameplayDataManager().GetPacmanUsingPortalTotalTime();
            LogicsManager.Instance.GetLogics().pPacman.eUsingPortalState = ETeleportState.ENTER;
            LogicsManager.Instance.GetLogics().pPacman.SetPosition(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
            SpecificAudioManager.Instance.OnPacmaEnterPortal();
        }

        // Always returns false, and the portal is never flagged for removal, so it can be used
        // again.
        return false;
    }
}
