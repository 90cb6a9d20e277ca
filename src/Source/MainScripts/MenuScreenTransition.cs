/*
 * Carries one requested menu screen change: a target screen type plus four flags, each stored
 * exactly as passed. The constructor takes back before keepStack, and withoutFade defaults to
 * false.
 */
using UnityEngine;

public class MenuScreenTransition
{
    public EMenuScreenType m_eScreen;
    public bool m_bKeepStack;
    public bool m_bHidePrev;
    public bool m_bBack;
    public bool m_bWithoutFade;

    public MenuScreenTransition(EMenuScreenType menuType, bool back, bool keepStack, bool hidePrev, bool withoutFade = false)
    {
        m_eScreen = menuType;
        m_bKeepStack = keepStack;
        m_bHidePrev = hidePrev;
        m_bBack = back;
        m_bWithoutFade = withoutFade;
    }
}
