/*
 * Switches the padding of chosen layout groups between a narrow and a wide value based on the
 * screen's height-to-width ratio, blending linearly between the two ratios. It also runs in the
 * editor. Awake, OnEnable and OnValidate only set a refresh flag and a frame delay. Update then
 * counts the delay down and calls RefreshLayout once, which writes the padding, marks each group
 * for rebuild and forces a canvas update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class MenuAspectRatioAdjustments : MonoBehaviour
{
    [System.Serializable]
    public class LayoutAspecRatioProp
    {
        public HorizontalOrVerticalLayoutGroup m_pLayoutGroup;
        public RectOffset m_pPaddingAspectNarrow;
        public RectOffset m_pPaddingAspectWide;
    }

    public List<LayoutAspecRatioProp> m_arrProps;

    /// <summary>
    /// Ratios are height over width: at 1.775 or more the narrow padding is used, and at 1.33 or
    /// less the wide padding.
    /// </summary>
    private const float ASPECT_NARROW = 1.775f;
    private const float ASPECT_WIDE = 1.33f;
    private const int NO_FRAMES_TO_WAIT = 1;

    private float m_fAspect = 1.77f;
    private bool m_bRefresh;
    private int m_nFramesToWait = NO_FRAMES_TO_WAIT;

    private void Awake()
    {
        m_bRefresh = true;
        m_nFramesToWait = NO_FRAMES_TO_WAIT;
    }

    private void OnEnable()
    {
        m_bRefresh = true;
        m_nFramesToWait = NO_FRAMES_TO_WAIT;
    }

    private void OnValidate()
    {
        m_bRefresh = true;
        m_nFramesToWait = NO_FRAMES_TO_WAIT;
    }

    private void RefreshLayout()
    {
        // Portrait 1080x1920 gives 1920/1080 ≈ 1.778, which picks the narrow values; any landscape
        // screen is below 1 and picks the wide values.
        m_fAspect = (1f * Screen.height) / Screen.width;

        if (m_arrProps != null)
        {
            for (int i = 0; i < m_arrProps.Count; ++i)
            {
                int left = (int)GetValueForCurrentAspectRatio(m_arrProps[i].m_pPaddingAspectNarrow.left, m_arrProps[i].m_pPaddingAspectWide.left);
                int right = (int)GetValueForCurrentAspectRatio(m_arrProps[i].m_pPaddingAspectNarrow.right, m_arrProps[i].m_pPaddingAspectWide.right);
                int top = (int)GetValueForCurrentAspectRatio(m_arrProps[i].m_pPaddingAspectNarrow.top, m_arrProps[i].m_pPaddingAspectWide.top);
                int bottom = (int)GetValueForCurrentAspectRatio(m_arrProps[i].m_pPaddingAspectNarrow.bottom, m_arrProps[i].m_pPaddingAspectWide.bottom);

                if (m_arrProps[i].m_pLayoutGroup != null)
                {
                    m_arrProps[i].m_pLayoutGroup.padding.left = left;
                    m_arrProps[i].m_pLayoutGroup.padding.right = right;
                    m_arrProps[i].m_pLayoutGroup.padding.top = top;
                    m_arrProps[i].m_pLayoutGroup.padding.bottom = bottom;

                    RectTransform rT = m_arrProps[i].m_pLayoutGroup.gameObject.GetComponent<RectTransform>();
                    LayoutRebuilder.MarkLayoutForRebuild(rT);
                }
            }
        }

        Canvas.ForceUpdateCanvases();
    }

    /// <summary>
    /// min is the narrow padding and max the wide one. In between, only the blended offset is
    /// truncated to int. For example, 2048/1536 ≈ 1.333 with min 10 and max 50 gives t ≈ 0.442,
    /// then 0.442*40/0.445 ≈ 39.7, truncated to 39, so the result is 49.
    /// </summary>
    private float GetValueForCurrentAspectRatio(float min, float max)
    {
        float retVal = 0f;

        if (m_fAspect >= ASPECT_NARROW)
        {
            retVal = min;
        }
        else if (m_fAspect <= ASPECT_WIDE)
        {
            retVal = max;
        }
        else
        {
            float diff = max - min;
            float t = ASPECT_NARROW - m_fAspect;

            retVal = min + ((int)((t * diff) / (ASPECT_NARROW - ASPECT_WIDE)));
        }

        return retVal;
    }

    /// <summary>
    /// With a delay of 1, the first Update only decrements to 0 and the second runs RefreshLayout,
    /// so the layout is redone one frame after the flag is set.
    /// </summary>
    private void Update()
    {
        if (m_bRefresh)
        {
            if (m_nFramesToWait <= 0)
            {
                RefreshLayout();
                m_bRefresh = false;
            }
            --m_nFramesToWait;
        }
    }
}
