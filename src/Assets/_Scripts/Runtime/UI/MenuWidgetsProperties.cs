/*
 * Converts between a UI element's top-left corner in world space and its transform position, used
 * to place tutorial hints beside other elements. The file also holds serializable inspector
 * bundles for button and toggle widgets, and an empty MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIUtils 
{
    public static Vector2 GetPosition_inWorldSpace(GameObject pObject)
    {
        // Return anchored position in world space
        float x = 0.0f;
        // A null object gives (0, 0).
        float y = 0.0f;
        if (pObject != null)
        {
            float fScaleFactor = 1.0f;
            Vector3 tmpPos = pObject.transform.position;
            RectTransform rtrObject = pObject.GetComponent<RectTransform>();
            Vector2 pivot = rtrObject.pivot;
            // Moves from the pivot to the top-left corner using lossyScale. Example: position
            // (300, 400), rect 200×100, pivot (0.5, 0.5), scale 1 gives (200, 450).
            x = tmpPos.x - rtrObject.rect.width * fScaleFactor * pivot.x * pObject.transform.lossyScale.x;
            y = tmpPos.y + rtrObject.rect.height * fScaleFactor * (1.0f - pivot.y) * pObject.transform.lossyScale.y;
        }
        return (new Vector2(x, y));
    }

    //--------------------------------------------------------------------------------------------------------------------
    public static void SetPosition_inWorldSpace(GameObject pObject, Vector2 vPos)
    {
        // Does the reverse, placing the pivot so the top-left lands at vPos, with sizes scaled by
        // the canvas scale factor; it needs MenuManager.Instance. Example: (200, 450), scale 1,
        // same rect gives (300, 400).
        if (pObject != null)
        {			
            float fScaleFactor = MenuManager.Instance.m_Canvas.scaleFactor;
            RectTransform rtrObject = pObject.GetComponent<RectTransform>();
            Vector2 pivot = rtrObject.pivot;
            float x = vPos.x + rtrObject.rect.width * fScaleFactor * pivot.x;
            float y = vPos.y - rtrObject.rect.height * fScaleFactor * (1.0f - pivot.y);
            Vector3 vNewPos = new Vector3(x, y);
            pObject.transform.position = vNewPos;
        }
    }
}

//--------------------------------------------------------------------------------------------------------------------
[System.Serializable]
public class Properties_Button_Bg_Image_Centered_Properties
{
    /// <summary>
    /// Settings for one button: background and centered image sprites, plus events for the enabled
    /// and disabled states.
    /// </summary>
    public PrefabInstance m_pPrefParent;    
    public Sprite m_pSpriteBg;
    public Sprite m_pSpriteImg; 
    public Button.ButtonClickedEvent m_pEvent;
    public Button.ButtonClickedEvent m_pEventDisabled;    
}

//--------------------------------------------------------------------------------------------------------------------
[System.Serializable]
public class Properties_Toggle_Bg_Image_Centered : Properties_Button_Bg_Image_Centered_Properties
{
    /// <summary>
    /// Toggles add separate sprites for the off state alongside the inherited ones.
    /// </summary>
    public Sprite m_pSpriteBgOff;
    public Sprite m_pSpriteImgOff;
}

//--------------------------------------------------------------------------------------------------------------------
//--------------------------------------------------------------------------------------------------------------------
//--------------------------------------------------------------------------------------------------------------------
public class MenuWidgetsProperties : MonoBehaviour 
{
}
