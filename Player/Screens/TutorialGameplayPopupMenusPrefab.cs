// The in-game tutorial popup prefabs (MENU_POPUP_TUTORIAL_GAMEPLAY: the first level's hints; MENU_POPUP_TUTORIAL_GAMEPLAY_VARIATION:
// a level variation's first appearance): a hint with its OK button, one entry per tutorial the popup can show.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class TutorialGameplayPopupMenusPrefab
{
    public static MenuScreen BuildGameplay()
    {
        TutorialGameplayPopupMenu s = Ui.Screen<TutorialGameplayPopupMenu>(EMenuScreenType.MENU_POPUP_TUTORIAL_GAMEPLAY, true);
        Hints(s, ETutorialType.SAGA_LEVEL_1_V2_SWIPE_HINT, ETutorialType.SAGA_LEVEL_1_V2_LOSE_LIFE_HINT,
            ETutorialType.SAGA_LEVEL_1_V2_POWER_PELLET_HINT, ETutorialType.SAGA_LEVEL_1_V2_EAT_ALL_HINT);
        return s;
    }

    public static MenuScreen BuildVariation()
    {
        TutorialGameplayVariationPopupMenu s = Ui.Screen<TutorialGameplayVariationPopupMenu>(EMenuScreenType.MENU_POPUP_TUTORIAL_GAMEPLAY_VARIATION, true);
        List<ETutorialType> types = new List<ETutorialType>();
        for (ETutorialType t = ETutorialType.MOVING_FRUIT; t <= ETutorialType.TIMED_LEVEL; t++)
        {
            types.Add(t);
        }
        Hints(s, types.ToArray());
        return s;
    }

    static void Hints(MenuScreen s, params ETutorialType[] types)
    {
        Widgets.Shade(s);
        s.m_pPrefHint = Widgets.HintHolder(s.gameObject);
        foreach (ETutorialType t in types)
        {
            s.m_arrHintWidgetsProperties.Add(Widgets.Hint(t, null, s, "OnOkButtonClicked", EHintArrowType.NONE));
        }
    }
}
