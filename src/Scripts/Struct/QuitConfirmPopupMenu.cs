/*
 * A quit confirmation screen built on an InfoPopup, reused from its children (inactive ones
 * included) or instantiated from the prefab. Because it runs in edit mode, Awake fills in fixed
 * labels outside play mode so the popup can be edited, and localized texts in play. Yes quits the
 * application; No goes back.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class QuitConfirmPopupMenu : MenuScreen
{
	public InfoPopup m_pPrefInfoPopup;
	private InfoPopup m_pInfoPopup;
	
	protected override void Awake()
	{
		base.Awake();
		
		if (m_pInfoPopup == null)
		{
			m_pInfoPopup = GetComponentInChildren<InfoPopup>(true);
			if (m_pInfoPopup == null)
				m_pInfoPopup = GameObject.Instantiate(m_pPrefInfoPopup, this.transform);
			
			//init the menu
			string title= null;
			string sYes = null;
			string sNo = null;

			//view --> mise en place en dur pour pouvoir editer le popup
			if (!Application.isPlaying)
			{
				title = "QUIT_GAME_text";
				sYes = "YES";
				sNo = "NO";
			}
			else
			{
				title = GlobalDataManager.TXT.QUIT_GAME.str;
				sYes = GlobalDataManager.TXT.ABANDON_GAME_YES.str;
				sNo = GlobalDataManager.TXT.ABANDON_GAME_NO.str;
			}
			m_pInfoPopup.Init(null, title, new UnityEngine.Events.UnityAction(OnYesButton), sYes, new UnityEngine.Events.UnityAction(OnNoButton), sNo);
		}
	}
	
	public void OnNoButton()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		MenuManager.Instance.OnBack(true);
	}
	
	public void OnYesButton()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		
		Application.Quit();
	}
}
