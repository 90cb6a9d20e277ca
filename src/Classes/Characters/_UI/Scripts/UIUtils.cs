using UnityEngine;

public static class UIUtils
{
    // Jumps the animator's current state to its end; Animator.Play fires none of the events it jumps over.
    // With bSendSkippedEvents those events, up to the end, are sent to pOwner's object as the animation would have done
    public static void AnimatorEndCurrentAnimation(Animator pAnimator, MonoBehaviour pOwner, bool bSendSkippedEvents)
    {
        if (pAnimator == null || !pAnimator.isActiveAndEnabled)
        {
            return;
        }

        // Both infos are read before Play, so fTime below gives where the animation was before the
        // jump.
        AnimatorStateInfo pStateInfo = pAnimator.GetCurrentAnimatorStateInfo(0);
        AnimatorClipInfo[] arrClipInfo = pAnimator.GetCurrentAnimatorClipInfo(0);

        pAnimator.Play(pStateInfo.shortNameHash, 0, 1.0f);

        if (bSendSkippedEvents && pOwner != null && arrClipInfo.Length > 0 && pStateInfo.normalizedTime < 1.0f)
        {
            AnimationClip pClip = arrClipInfo[0].clip;
            float fTime = pStateInfo.normalizedTime * pClip.length;
            foreach (AnimationEvent pEvent in pClip.events)
            {
                // Worked example: for a 2 s clip at normalizedTime 0.25, fTime is 0.5; events
                // after 0.5 s are sent and the rest are not. At fTime 0 every event is sent.
                if (pEvent.time > fTime || fTime <= 0.0f)
                {
                    pOwner.SendMessage(pEvent.functionName);
                }
            }
        }
    }
}
