/*
 * Each frame, Escape, which Unity also reports for the Android back button, dismisses the top
 * screen. This needs no running transition and a MenuManager on the same GameObject whose
 * object-selection panel is hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuInputController : MonoBehaviour 
{    
	void Update()
	{
		// Input - back
		MenuScreen pCurrentMenuScreen = MenuManager.Instance.GetScreen(MenuManager.Instance.GetCurrentScreenType());

		GameObject pPanelStopTouch = null;
		MenuManager pMenuManager = gameObject.GetComponent<MenuManager>();
		if(pMenuManager)
		{
			pPanelStopTouch = pMenuManager.m_pPanelStopTouchObjectSelected;
		}

		if (pCurrentMenuScreen != null && Input.GetKeyDown(KeyCode.Escape) && MenuManager.Instance.m_NextTrans == null && pPanelStopTouch && !pPanelStopTouch.gameObject.activeSelf)
		{
			pCurrentMenuScreen.OnDismiss();
		}
	}
}
