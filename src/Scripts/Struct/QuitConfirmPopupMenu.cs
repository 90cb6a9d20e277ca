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
			string acc1 = null;
			string acc2 = null;

			//view --> mise en place en dur pour pouvoir editer le popup
			if (!Application.isPlaying)
			{
				title = "QUIT_GAME_text";
				acc1 = "YES";
				acc2 = "NO";
			}
			else
			{
				title = GlobalDataManager.TXT.QUIT_GAME.str;
				acc1 = GlobalDataManager.TXT.ABANDON_GAME_YES.str;
				acc2 = GlobalDataManager.TXT.ABANDON_GAME_NO.str;
			}
			m_pInfoPopup.Init(null, title, new UnityEngine.Events.UnityAction(OnYesButton), acc1, new UnityEngine.Events.UnityAction(OnNoButton), acc2);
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
