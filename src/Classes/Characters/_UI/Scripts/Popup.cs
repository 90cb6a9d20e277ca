/*
 * Base for animated popups: plays an "in" trigger when enabled and an "out" trigger on OnClose.
 * Trigger hashes are computed once in Awake from the enum names. Subclasses override Awake,
 * calling the base first, and may override the two empty finish hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public enum ETriggersAnim
    {
        OnPopupIn       = 0,
        OnPopupOut      = 1,
        Count,
    }

    /// <summary>
    /// Indexed by ETriggersAnim. The hashes come from the enum names, so the animator triggers must
    /// be named OnPopupIn and OnPopupOut.
    /// </summary>
    protected int[] m_arrTriggersAnimator = new int[(int)ETriggersAnim.Count];

    MenuScreen m_pParent = null;
    private Animator m_pAnimator = null;


    protected virtual void Awake()
    {
        m_pAnimator = GetComponent<Animator>();
        for (int i = 0; i < (int)ETriggersAnim.Count; ++i)
        {
            m_arrTriggersAnimator[i] = Animator.StringToHash(((ETriggersAnim)i).ToString());
        }
    }


    public void Init(MenuScreen pParent)
    {
        m_pParent = pParent;
    }

    public MenuScreen GetParentScreen()
    {
        return m_pParent;
    }
    

    /// <summary>
    /// When there is no Animator, or it is not active and enabled, the trigger is dropped, not
    /// queued.
    /// </summary>
    public void SetAnimatorTrigger(ETriggersAnim trig)
    {
        if (m_pAnimator == null)
        {
            return;

        }
        if (!m_pAnimator.isActiveAndEnabled)
        {
            return;
        }
        m_pAnimator.SetTrigger(m_arrTriggersAnimator[(int)trig]);
    }

    void OnEnable()
    {
        gameObject.SetActive(true);

        SetAnimatorTrigger(ETriggersAnim.OnPopupIn);
    }

    public void OnClose()
    {
        SetAnimatorTrigger(ETriggersAnim.OnPopupOut);
    }


    /// <summary>
    /// Empty hooks for subclasses; PopupSurvey overrides the out hook.
    /// </summary>
    protected virtual void OnPopupInFinished()
    { }

    protected virtual void OnPopupOutFinished()
    { }
}
