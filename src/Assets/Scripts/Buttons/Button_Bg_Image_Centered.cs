/*
 * A ButtonRelease subclass whose Init fills a background image and a centered image and stores the
 * click events in the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Button_Bg_Image_Centered : ButtonRelease
{
    public Image m_pImgBg;
    public Image m_pImg;
    public Image m_pImgNotify;

    // Init button with this sprites and events
    public void Init(Sprite bg, Sprite img, Button.ButtonClickedEvent ev, Button.ButtonClickedEvent evDisabled)
    {
        // Either image may be unassigned, and its sprite is then skipped; the events and GRAY mode
        // are still set.
        if (m_pImgBg != null)
        {
            m_pImgBg.sprite = bg;
        }

        if (m_pImg != null)
        {
            m_pImg.sprite = img;
        }

        m_pOnClick = ev;
        m_pOnClickDisabled = evDisabled;
        m_eDisabledMode = EDisabledMode.GRAY;
    }
}
