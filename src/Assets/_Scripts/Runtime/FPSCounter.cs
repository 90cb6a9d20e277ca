/*
 * Counts frames against unscaled time, so a changed timeScale does not skew the rate; every
 * m_fRefreshInterval seconds it shows frames divided by time, rounded, then restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;

// Shows the frames per second, averaged over m_fRefreshInterval seconds, in UI_Text
public class FPSCounter : MonoBehaviour
{
    public Text UI_Text;
    public float m_fRefreshInterval = 0.5f;

    private int m_nFrames = 0;
    private float m_fTime = 0.0f;

    void Update()
    {
        ++m_nFrames;
        m_fTime += Time.unscaledDeltaTime;

        if (m_fTime >= m_fRefreshInterval)
        {
            if (UI_Text != null)
            {
                // Example: 31 frames in 0.5 seconds shows "FPS: 62".
                UI_Text.text = "FPS: " + Mathf.FloorToInt(m_nFrames / m_fTime + 0.5f);
            }
            m_nFrames = 0;
            m_fTime = 0.0f;
        }
    }
}
