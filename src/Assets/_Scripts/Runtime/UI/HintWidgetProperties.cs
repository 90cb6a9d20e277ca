/*
 * Inspector settings for one tutorial hint: its tutorial type, optional button and click event,
 * arrow settings, and its placement beside a reference object, with offsets in canvas units.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HintWidgetProperties
{
    [Header("------------------------------------------------------------------------------")]
    [Space]
    public ETutorialType m_eTutorialType;
    public bool m_bHasButton;
    public Button.ButtonClickedEvent m_pEvent;
    public HintArrowProperties m_pArrowPropreties;
    public GameObject m_pReferenceObject;
    public EPositionRelativeToReferenceObject m_ePosFromReferenceObj;
    public float m_fHorizontalOffset;
    public float m_fVerticalOffset;
}
