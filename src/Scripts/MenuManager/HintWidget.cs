/*
 * Shows a tutorial hint bubble. Init looks up the settings entry for the tutorial type and fills
 * the title and description from localized keys, substituting placeholders such as $VARIATION$,
 * $X$, $TIMER$, $ITEM$ and $ITEMS$. It can also spawn an animation prefab, wire a button, and
 * choose an arrow with a horizontal percentage. Arrow placement is deferred by a coroutine to the
 * end of the frame, so the arrow's parent has its laid-out width first. OnEnable and
 * UpdatePosition trigger the same refresh. For the free-chest timer hint, Update rebuilds the
 * description every frame and raises a changed flag that the refresh clears.
 */
using System;
using UnityEngine.UI;
using ProductCode;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Serialized choice of which arrow to show and where to put it, as a percentage (0–100) of the
/// arrow parent's width.
/// </summary>
[Serializable]
public class HintArrowProperties 
{
	public EHintArrowType m_eArrowType;

	[Tooltip("percent from parent width")]
	[Range(0f, 100f)]
	public float m_fArrowHPosPercentFromParent = 0f;
}

/// <summary>
/// Pairs an arrow type with its scene object; Init picks the entry from m_arrArrows by matching
/// type.
/// </summary>
[Serializable]
public class HintArrowObject 
{
	public EHintArrowType m_eArrowType;
	public GameObject m_pArrowObj;
}

[ExecuteInEditMode]
public class HintWidget : MonoBehaviour 
{
	public List<HintArrowObject> m_arrArrows;
	/// <summary>
	/// Percentage of the arrow parent's width. For example, 50 on a 300-wide parent puts the arrow
	/// at x = 150.
	/// </summary>
	public float m_fArrowHorizontalPosition = 0f;

	public PrefabInstance m_pAnimation;
	public Text m_pTitleText;
	public Text m_pDescriptionText;
	public GameObject m_pButtonContainer;

	/// <summary>
	/// Stays null until Init receives arrow properties whose type matches an entry; while null,
	/// SetArrowPosition does nothing.
	/// </summary>
	private HintArrowObject m_pActiveArrow;

	private ETutorialType m_eTutorialType;

	/// <summary>
	/// Starts at -1; ComputeHintSize writes it to the LayoutElement's preferred width before
	/// capping that width to the rect width.
	/// </summary>
	private float m_fOriginalPreferredWidth = -1f;

	private Canvas m_pCanvas;

	/// <summary>
	/// Description localization key, kept so Update can re-fetch the raw template that still
	/// contains $TIMER$.
	/// </summary>
	string m_pDescriptionTxtToReplace;

	/// <summary>
	/// Set by Update for the timer hint and cleared when RefreshLayout finishes; read through
	/// HasChanged.
	/// </summary>
	private bool m_bHasChanged = false;

	bool m_bIsRaycaster = true;

	//---------------------------------------------------// 
	// UNITY
	//---------------------------------------------------// 

    void Awake() {
		m_pCanvas = GetComponent<Canvas>();
	}

	//---------------------------------------------------// 
	// PUBLIC
	//---------------------------------------------------// 

	public void Init(ETutorialType eType, bool bHasButton, Button.ButtonClickedEvent ev, HintArrowProperties pHintArrowPropr, int nParam1 = -1, bool isRaycaster = true) 
	{
		m_eTutorialType = eType;

		// Find returns the first matching entry or null. With null, an error is logged, but arrow
		// selection and the layout refresh still run.
		TutorialSettingsData pSettingsData = GlobalDataManager.Instance.tutorialSettingsDataList.Find(x => x.m_eType == eType);

		m_bIsRaycaster = isRaycaster;
		// The GraphicRaycaster is turned on or off so the hint can be made to let clicks pass
		// through.
		GraphicRaycaster graphicsRaycaster = gameObject.GetComponent<GraphicRaycaster>();
		if(graphicsRaycaster != null)
		{
			graphicsRaycaster.enabled = m_bIsRaycaster;
		}

		if (pSettingsData != null) 
		{
			if (pSettingsData.m_sTitleKey != null) {
				m_pTitleText.text = GlobalDataManager.TXT.GetString (pSettingsData.m_sTitleKey);
				m_pTitleText.enabled = true;

				// For gameplay tutorials, $VARIATION$ is filled from a key built from the enum
				// name. For example, PORTAL reads "TUTORIAL_TITLE_GAMEPLAY_VAR_PORTAL".
				switch (m_eTutorialType) {
					case ETutorialType.MOVING_FRUIT:
					case ETutorialType.MOVING_BAD_FRUIT:
					case ETutorialType.HIDING_PLACE:
					case ETutorialType.FIRE__STATIC_BLUE_GHOSTS:
					case ETutorialType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
					case ETutorialType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
					case ETutorialType.FIRE__MOVING_BLUE_GHOSTS:
					case ETutorialType.SPEED_BUMP:
					case ETutorialType.SPEED_HIGH:
					case ETutorialType.PORTAL:
					case ETutorialType.VORTEX:
					case ETutorialType.TIMED_LEVEL:
						var textTitleVar = GlobalDataManager.TXT.GetByString("TUTORIAL_TITLE_GAMEPLAY_VAR_" + m_eTutorialType.ToString()).str;
                    	m_pTitleText.text = m_pTitleText.text.Replace("$VARIATION$", textTitleVar);
						break;
				}

			}
			if (pSettingsData.m_pObjPref != null && m_pAnimation != null) {
				// The prefab is assigned before GetObject, so the PrefabInstance works from this
				// tutorial's prefab.
				m_pAnimation.prefab = pSettingsData.m_pObjPref;
				m_pAnimation.gameObject.SetActive (true);
				m_pAnimation.GetObject (false);
			}
			if (pSettingsData.m_sDescriptionKey != null) {
				m_pDescriptionTxtToReplace = pSettingsData.m_sDescriptionKey;
				m_pDescriptionText.text = GlobalDataManager.TXT.GetString (pSettingsData.m_sDescriptionKey);
				switch (m_eTutorialType) {
					case ETutorialType.MOVING_BAD_FRUIT:
						float fTimeInSeconds = GlobalDataManager.gameplayGlobalsData.m_fMovingBadFruitsEffectTime;
						int nTimeInSeconds = (int)fTimeInSeconds;
						// Whole-second values print without decimals and others with one decimal:
						// 5.0 shows as "5", 2.5 as "2.5". The same rule repeats in the cases
						// below.
						m_pDescriptionText.text = m_pDescriptionText.text.Replace ("$X$", (nTimeInSeconds == fTimeInSeconds) ? nTimeInSeconds.ToString () : fTimeInSeconds.ToString ("0.0"));
						break;
					case ETutorialType.FIRE__STATIC_BLUE_GHOSTS:
						float fTimeInSecondsBlue = GlobalDataManager.gameplayGlobalsData.m_fGhostBlueFromFireTime;
						int nTimeInSecondsBlue = (int)fTimeInSecondsBlue;
						m_pDescriptionText.text = m_pDescriptionText.text.Replace ("$X$", (nTimeInSecondsBlue == fTimeInSecondsBlue) ? nTimeInSecondsBlue.ToString () : fTimeInSecondsBlue.ToString ("0.0"));
						break;
					case ETutorialType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
						// With no Logics instance, the time comes from the per-stage constant
						// divided by 1000, so 3000 gives 3 and shows "3". Otherwise it comes from
						// the gameplay data manager.
						float fTimeInSecondsOnOff = (LogicsManager.Instance.GetLogics() == null) ? MazePerStageData.FIRE_OFF_TIMER () * 1f / 1000f : Logics.GetGameplayDataManager ().GetFireOffTime ();
						int nTimeInSecondsOnOff = (int)fTimeInSecondsOnOff;
						m_pDescriptionText.text = m_pDescriptionText.text.Replace ("$X$", (nTimeInSecondsOnOff == fTimeInSecondsOnOff) ? nTimeInSecondsOnOff.ToString () : fTimeInSecondsOnOff.ToString ("0.0"));
						break;
					case ETutorialType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
						float fTimeInSecondsOnOffKill = (LogicsManager.Instance.GetLogics() == null) ? MazePerStageData.FIRE_OFF_TIMER () * 1f / 1000f : Logics.GetGameplayDataManager ().GetFireOffTime ();
						int nTimeInSecondsOnOffKill = (int)fTimeInSecondsOnOffKill;
						m_pDescriptionText.text = m_pDescriptionText.text.Replace ("$X$", (nTimeInSecondsOnOffKill == fTimeInSecondsOnOffKill) ? nTimeInSecondsOnOffKill.ToString () : fTimeInSecondsOnOffKill.ToString ("0.0"));
						break;
					case ETutorialType.FIRE__MOVING_BLUE_GHOSTS:
						float fTimeInSecondsBlue1 = GlobalDataManager.gameplayGlobalsData.m_fGhostBlueFromFireTime;
						int nTimeInSecondsBlue1 = (int)fTimeInSecondsBlue1;
						m_pDescriptionText.text = m_pDescriptionText.text.Replace ("$X$", (nTimeInSecondsBlue1 == fTimeInSecondsBlue1) ? nTimeInSecondsBlue1.ToString () : fTimeInSecondsBlue1.ToString ("0.0"));
						break;
					case ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT:
						m_pDescriptionText.text = m_pDescriptionText.text.Replace ("$TIMER$", PlayerProgressManager.GetFreeChestTimer());
						break;
					case ETutorialType.SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT:
					case ETutorialType.SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT:
						string strText = "TO IMPLEMENT!";
						// nParam1 carries the world ID. The remaining count is the world's
						// required previous-world items minus those collected, e.g. 10 needed and
						// 7 collected shows "3". Item names come from the previous world, so world
						// 2 reads "WORLD_1_ITEM_NAME".
						int nWorldID = nParam1;
						strText = GlobalDataManager.TXT.GetString (pSettingsData.m_sDescriptionKey);
						int nUntilAllPieceCollected = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList [nWorldID].m_nNoPrevWorldItemsNeededToUnlock - SagaManager.Instance.GetPrevWorldItemsCollected (nWorldID);
						strText = strText.Replace ("$X$", nUntilAllPieceCollected.ToString());
						string sPrevItemName = GlobalDataManager.TXT.GetByString ("WORLD_" + (nWorldID - 1) + "_ITEM_NAME").str;
						strText = strText.Replace ("$ITEM$", sPrevItemName);
						string sPrevItemsName = GlobalDataManager.TXT.GetByString ("WORLD_" + (nWorldID - 1) + "_ITEMS_NAME").str;
						strText = strText.Replace ("$ITEMS$", sPrevItemsName);
						m_pDescriptionText.text = strText;
						break;
					case ETutorialType.SAGA_MAP_CHEST_LOCKED:
						// Here nParam1 is the chest ID, and the plural "ITEMS_NAME" string of that
						// same world replaces $ITEM$.
						int nChestID = nParam1;
						string sItemsName = GlobalDataManager.TXT.GetByString ("WORLD_" + nChestID + "_ITEMS_NAME").str;
						m_pDescriptionText.text = m_pDescriptionText.text.Replace("$ITEM$", sItemsName);
						break;
					case ETutorialType.SAGA_MAP_CHEST_UNLOCKED:
						break;
				}
				m_pDescriptionText.enabled = true;
			}

			if (bHasButton) 
			{
				// When bHasButton is false, the container is left in whatever state it already
				// had.
				m_pButtonContainer.SetActive (bHasButton);
				Button btn = m_pButtonContainer.GetComponentInChildren<Button>(true);
				if (btn != null) 
				{
					// Assigning onClick replaces the whole event, so listeners attached earlier
					// are dropped.
					btn.onClick = ev;
				}
			}
		} else 
		{
			Debug.LogError ("hint --- Set --- NULL");
		}

		if(pHintArrowPropr != null)
		{
			// Find yields null when no arrow has the requested type, and then no arrow is
			// positioned. Arrows shown earlier are not hidden here.
			m_pActiveArrow = m_arrArrows.Find(x=>x.m_eArrowType == pHintArrowPropr.m_eArrowType);
			m_fArrowHorizontalPosition = pHintArrowPropr.m_fArrowHPosPercentFromParent;
		}
		
		ForceRefreshLayout();
	}
	
	//---------------------------------------------------// 
	// UNITY
	//---------------------------------------------------// 

	void OnEnable()
	{
		// A coroutine cannot start on an inactive object, so re-enabling the widget repeats the
		// refresh that Init may have skipped.
		ForceRefreshLayout();
	}

	void Update()
    {
        // The raw template is re-fetched each frame because the previous replacement already
        // removed $TIMER$ from the displayed text.
        if (m_eTutorialType == ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT)
        {
            m_pDescriptionText.text = GlobalDataManager.TXT.GetString(m_pDescriptionTxtToReplace);
            m_pDescriptionText.text = m_pDescriptionText.text.Replace("$TIMER$", PlayerProgressManager.GetFreeChestTimer());
			m_bHasChanged = true;
		}
    }

	//---------------------------------------------------// 
	// PRIVATE
	//---------------------------------------------------// 

	void ForceRefreshLayout() {
		// Guards StartCoroutine, which cannot start on an object that is inactive in the
		// hierarchy.
		if (gameObject.activeSelf && gameObject.activeInHierarchy) {
			StartCoroutine (RefreshLayout ());
		}
	}

	IEnumerator RefreshLayout() 
	{
		// Waiting until the end of the frame lets layout settle, so the parent width read below is
		// current.
		yield return new WaitForEndOfFrame ();
		SetArrowPosition();
		m_bHasChanged = false;
	}

	void ComputeHintSize()
	{
		RectTransform pRectT = gameObject.GetComponent<RectTransform> ();
		LayoutElement pLayoutE = gameObject.GetComponent<LayoutElement> (); 

		if (pRectT != null && pLayoutE != null) {
			// Resets to the stored width and then caps it to the actual rect width. For example, a
			// stored 400 on a 300-wide rect becomes 300.
			if (pLayoutE.preferredWidth != pRectT.rect.width) 
			{
				pLayoutE.preferredWidth = m_fOriginalPreferredWidth; 

				if(pRectT.rect.width < m_fOriginalPreferredWidth)
				{
					pLayoutE.preferredWidth = pRectT.rect.width; 
				}

				LayoutRebuilder.ForceRebuildLayoutImmediate (pRectT);
			}
		}
	}

	void SetArrowPosition()
	{
		if(m_pActiveArrow != null)
		{
			Transform pTransform = m_pActiveArrow.m_pArrowObj.transform.parent;
			float fParentWidth = pTransform.gameObject.GetComponent<RectTransform>().rect.width;
			RectTransform pArrowRectT = m_pActiveArrow.m_pArrowObj.gameObject.GetComponent<RectTransform>();
			// Only x changes: parent width × percentage / 100. The arrow's vertical anchored
			// position is kept.
			Vector2 finalHorizontalPosition = new Vector2( fParentWidth * m_fArrowHorizontalPosition / 100, pArrowRectT.anchoredPosition.y);
			pArrowRectT.anchoredPosition = finalHorizontalPosition;
			m_pActiveArrow.m_pArrowObj.SetActive(true);
		}
	}

	//---------------------------------------------------// 
	// EXTERNAL
	//---------------------------------------------------// 
	public void UpdatePosition(float fNewPosition)
	{
		// Exact float comparison; passing the current value skips the refresh.
		if(m_fArrowHorizontalPosition != fNewPosition)
		{
			m_fArrowHorizontalPosition = fNewPosition;
			ForceRefreshLayout();
		}
	}

    public ETutorialType GetTutorialType()
    {
        return m_eTutorialType;
    }

	/// <summary>
	/// True gives this canvas its own sorting order of 20; false makes it follow the parent canvas
	/// order again.
	/// </summary>
	public void DrawOnTop(bool b)
	{
		if(m_pCanvas == null) { return; }

		if(b)
		{
			m_pCanvas.overrideSorting = true;
			m_pCanvas.sortingOrder = 20;
		}
		else
		{
			m_pCanvas.overrideSorting = false;
		}
	}

	public bool HasChanged()
	{
		return m_bHasChanged;
	}
}
