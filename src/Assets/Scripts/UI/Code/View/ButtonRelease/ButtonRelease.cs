/*
 * Implements a button whose click fires only after its release animation step, and only if the
 * pointer was released over the same object. Pointer down moves the Animator from Normal to
 * NormalPressed. Pointer up raycasts to check where the release landed and moves to
 * NormalReleased. OnEndAnimNormalReleased then invokes the enabled or disabled click event and
 * returns to Normal. EState decides whether presses are ignored, routed to m_pOnClickDisabled, or
 * treated as normal clicks, and it also decides whether the children get the gray material.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[DisallowMultipleComponent]
public class ButtonRelease : MonoBehaviour,
IPointerDownHandler, 
IPointerUpHandler
{
	public enum EDisabledMode
	{
		NONE,
		GRAY,
	}
	
	public enum EState
	{
		ENABLED,
		DISABLED_INTERACTABLE,
		DISABLED,
	}
	
	public enum ETriggersAnim
	{
		Normal,
		NormalPressed,
		NormalReleased,
		
		Count
	}

	// public
	[HideInInspector]
	public Button.ButtonClickedEvent				m_pOnClick;
	[HideInInspector]
	public Button.ButtonClickedEvent				m_pOnClickDisabled;

	// private
	protected ButtonRelease.EState					m_eState = EState.ENABLED;
	
	protected ButtonRelease.EDisabledMode			m_eDisabledMode = EDisabledMode.NONE;

	protected Canvas 								m_pCanvas = null;

	protected ETriggersAnim							m_eCurrentTrigger = ETriggersAnim.Normal;
	
	protected Animator								m_pAnimator = null;

	protected ApplyMaterialOnAllChildren			m_pApplyMaterialOnChildren = null;

	private bool									m_bSameButtonReleased = false;

	protected bool									m_bInteractable = true;
	/// <summary>
	/// Trigger hashes indexed by ETriggersAnim and filled in Awake from the enum names, so the
	/// Animator's trigger names must match those names.
	/// </summary>
	protected int[]									m_arrTriggersAnimator = new int[(int)ETriggersAnim.Count];

	// functions

	protected virtual void Awake()
	{
		m_pCanvas = GetComponent<Canvas> ();

		m_pAnimator = GetComponent<Animator>();

		m_pApplyMaterialOnChildren = GetComponent<ApplyMaterialOnAllChildren>();

		for (int i = 0; i < (int)ETriggersAnim.Count; ++i) 
		{
			m_arrTriggersAnimator[i] = Animator.StringToHash (((ETriggersAnim)i).ToString());
		}
	}
	
	protected virtual void OnEnable()
	{
		SetInteractable(m_eState);
		SetAnimatorTrigger(ETriggersAnim.Normal);
	}

	public void SetAnimatorTrigger(ETriggersAnim trig)
	{
		if (m_pAnimator == null)
			return;

		// Without an active Animator, m_eCurrentTrigger is not updated, so pointer down leaves it
		// at Normal and pointer up never reaches the release raycast.
		if (!m_pAnimator.isActiveAndEnabled)
			return;

		// All triggers are reset first so that one left pending from an earlier state cannot fire
		// after the new one.
		for (int i = 0; i < m_arrTriggersAnimator.Length; ++i)
		{
			m_pAnimator.ResetTrigger(m_arrTriggersAnimator[i]);
		}

		m_eCurrentTrigger = trig;
		m_pAnimator.SetTrigger(m_arrTriggersAnimator[(int)trig]);
	}

	public virtual void SetInteractable(EState s)
	{
		m_eState = s;

		if(m_pApplyMaterialOnChildren!=null)
		{
			// Gray is applied only for non-enabled states in GRAY mode; m_eDisabledMode starts as
			// NONE and this class does not change it.
			if(m_eState!=EState.ENABLED && m_eDisabledMode==EDisabledMode.GRAY)
			{
				m_pApplyMaterialOnChildren.ApplyMaterial(GlobalDataManager.Instance.m_pMaterialUIGray);
			}
			else
			{
				m_pApplyMaterialOnChildren.ApplyMaterial(GlobalDataManager.Instance.m_pMaterialUIDefault);
			}
		}
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		if (m_eState == EState.DISABLED) 
		{
			return;
		}

		switch (m_eCurrentTrigger)
		{
		case ETriggersAnim.Normal: SetAnimatorTrigger(ETriggersAnim.NormalPressed); break;
		default: break;
		}
	}
	
	public virtual void OnPointerUp(PointerEventData eventData)
	{
		if (m_eState == EState.DISABLED) 
		{
			return;
		}

		switch (m_eCurrentTrigger)
		{
		case ETriggersAnim.NormalPressed:
		{
			//Do raycast.
			System.Collections.Generic.List<RaycastResult> raycastResults = new System.Collections.Generic.List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, raycastResults);
			m_bSameButtonReleased = false;
			foreach (RaycastResult result in raycastResults) 
			{
				if (result.gameObject == gameObject)
				{
					m_bSameButtonReleased = true;
					break;
				}
			}
			SetAnimatorTrigger(ETriggersAnim.NormalReleased); 
		}
		break;
		default: break;
		}

		// Runs on every pointer up that is not ignored, even when no press was registered.
		MenuManager.Instance.SelectObj(this.gameObject);
	}
	
	//Normal Anims
	private void OnEndAnimNormalPressed()
	{

	}

	protected virtual void OnEndAnimNormalReleased()
	{
		if (m_bSameButtonReleased) 
		{
			switch (m_eState)
			{
			case EState.ENABLED:
			{
				if (m_pOnClick!=null)
				{
					m_pOnClick.Invoke();
				}
				SpecificAudioManager.Instance.OnButtonPress();
			}
			break;

			case EState.DISABLED_INTERACTABLE:
			{
				if (m_pOnClickDisabled!=null)
				{
					m_pOnClickDisabled.Invoke();
				}
			}
			break;

			default: break;
			}
		}
		MenuManager.Instance.UnselectObj ();
		SetAnimatorTrigger(ETriggersAnim.Normal);
	}
	
	public virtual void DrawOnTop(bool b)
	{
		if(m_pCanvas==null){
			return;
		}
		if(b){
			m_pCanvas.overrideSorting = true;
			// Overriding the sorting with order 10 draws this canvas above sibling canvases that
			// use lower orders.
			m_pCanvas.sortingOrder = 10;
		}else{
			m_pCanvas.overrideSorting = false;
		}
	}

}
