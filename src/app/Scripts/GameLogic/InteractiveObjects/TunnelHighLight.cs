/*
 * A tutorial overlay for tunnels that shows three animated sprites while the level manager's
 * tunnel hint timer is positive and hides them otherwise. It starts hidden, updates every step,
 * and removes itself once the tunnel highlight tutorial entity is no longer active.
 */
using UnityEngine;

public class TunnelHighLight : InteractiveObject
{
    public SpriteRenderer spriteRendererA1;
    public SpriteRenderer spriteRendererA2;
    public SpriteRenderer spriteRendererA3;

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        // Required so that StepUpdate runs and can follow the hint timer.
        needUpdate = true;
        spriteRendererA1.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_TUNNELS_HIGHLIGHT);
        spriteRendererA2.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_TUNNELS_HIGHLIGHT);
        spriteRendererA3.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_TUNNELS_HIGHLIGHT);

        Show(false);
    }

    //-----------------------------------
    // PRIVATE MEMBER FUNCTIONS
    //-----------------------------------
    private void Show(bool bShow)
    {
        // Hiding sets a clear colour and disables the Animator, so the object stays in place but
        // draws nothing and stops animating.
        spriteRendererA1.color = bShow ? Color.white : Color.clear;
        spriteRendererA2.color = bShow ? Color.white : Color.clear;
        spriteRendererA3.color = bShow ? Color.white : Color.clear;
        Animator pAnimator = GetComponent<Animator>();
        pAnimator.enabled = bShow;
    }

    public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);

        if (!markedToDestroy)
        {
            // Once the tutorial entity is inactive, the highlight flags itself for removal;
            // nothing here shows it again afterwards.
            if (!PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_1_V2_TUNNELS_HIGHLIGHT))
            {
                this.markedToDestroy = true;
            }
            else
            {
                // The sprites are shown only while the timer is above 0, and the check repeats
                // every step.
                if (LogicsManager.Instance.GetLogics().pLevelManager.fTunnelHintDisplayTimer > 0)
                {
                    Show(true);
                }
                else
                {
                    Show(false);
                }
            }
        }
    }
}
