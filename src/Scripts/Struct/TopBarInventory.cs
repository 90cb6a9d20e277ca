/*
 * Lays out a bar of inventory buttons across its width and plays a transaction animation when one
 * of them drops. Awake builds a type-to-button map from the serialized list, initializes each
 * button in play mode with InventoryChangedCallback, and lays the bar out again on screen size
 * changes. The callback moves the animation object over the button, blocks touch and starts the
 * animation. The animation's end event, OnTransactionAnimEnded, reports the type to the registered
 * delegate and allows touch again. Padding and spacing are spread evenly, and the display can be
 * limited to one visible entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
public class TopBarInventory : MonoBehaviour
{
	public delegate void TopBarInventoryChangedDelegate(EEntityInventory eEntityInventory);
	protected TopBarInventoryChangedDelegate onTopBarInventoryChangedDelegate;

	public GameObject m_pTransactionAnimObj;
	private Animator m_pAnimator;

	private UnityAction<EventData> m_aScreenSizeChangedListener;

	public List<TopBarInventoryButtonPropr> m_arrTopBarButtons = new List<TopBarInventoryButtonPropr>();
	/// <summary>
	/// Filled once in Awake. Dictionary.Add throws if two list entries share a button type.
	/// </summary>
	private Dictionary<EEntityInventory, ButtonTopBarInventory> m_arrBtns = new Dictionary<EEntityInventory, ButtonTopBarInventory>();
	private EEntityInventory m_eCurrentTransactionEntity = EEntityInventory.NONE;

	private EEntityInventory m_eSingleEntityDisplayed = EEntityInventory.NONE;

	private void Awake()
	{
		// mettre a jour la liste des boutons config / datas
		if (m_arrTopBarButtons != null && m_arrTopBarButtons.Count > 0)
		{
			foreach (TopBarInventoryButtonPropr config in m_arrTopBarButtons)
			{
				// on instantie le bouton parent
				ButtonTopBarInventory btnParent = config.m_pObjParentBtn.GetObject(false).GetComponent<ButtonTopBarInventory>();

				m_arrBtns.Add(config.m_eButtonType, btnParent);
			}
		}

		// The Animator is looked up only when an animation object exists, and the callback skips
		// the animation without it.
		if (m_pTransactionAnimObj != null)
		{
			m_pAnimator = GetComponent<Animator>();
		}

		// init du top bar
		if (Application.isPlaying)
		{
			InitTopBarBtns();
		}
	
		// on force le Refresh layout quand la resolution de l'écran a changé
		m_aScreenSizeChangedListener = new UnityAction<EventData>(ForceRefreshLayout);
		LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.SCREEN_SIZE_CHANGED), m_aScreenSizeChangedListener);
	}

	private void InitTopBarBtns()
	{
		foreach (EEntityInventory key in m_arrBtns.Keys)
		{
			ButtonTopBarInventory parentBtn = null;
			m_arrBtns.TryGetValue(key, out parentBtn);
			
			if (parentBtn != null)
			{
				// on init le btn
				parentBtn.Init(key, InventoryChangedCallback);
			}
		}
	}
	
	private void InventoryChangedCallback(EEntityInventory eBtnEntityType, int nDiffAmount)
	{
		// Kept until the animation-end event hands it to the delegate.
		m_eCurrentTransactionEntity = eBtnEntityType;

		// declencher l'animation correspondante a l'EntityInventory
		if (m_pAnimator != null)
		{
			// recup le texte et changer sa valeur en fonction du diff amount
			Text pTxtDiffAmount = m_pTransactionAnimObj.GetComponentInChildren<Text>();
			if (pTxtDiffAmount != null)
			{
				pTxtDiffAmount.text  = nDiffAmount.ToString();
			}

			ButtonTopBarInventory parentBtn = null;
			m_arrBtns.TryGetValue(m_eCurrentTransactionEntity, out parentBtn);
			
			if (parentBtn == null)
				return;

			RectTransform pRectTransformBtn = parentBtn.gameObject.GetComponent<RectTransform>();
			RectTransform pRectTransformTransactionAnim = m_pTransactionAnimObj.gameObject.GetComponent<RectTransform>();

			Vector2 vecBtnPos = MenuUIUtils.GetPosition_inWorldSpace(parentBtn.gameObject);
			Vector2 vecAnimPos = MenuUIUtils.GetPosition_inWorldSpace(m_pTransactionAnimObj.gameObject);
			// Worked example: a button at x 100 with width 80, an animation width of 40 and a
			// scale factor of 1.5 give 100 + (120 - 60) / 2 = 130. This offsets the animation by
			// half the difference of their scaled widths.
			vecAnimPos.x = vecBtnPos.x + (pRectTransformBtn.rect.width* MenuManager.Instance.m_Canvas.scaleFactor- pRectTransformTransactionAnim.rect.width  * MenuManager.Instance.m_Canvas.scaleFactor)/2f;

			MenuUIUtils.SetPosition_inWorldSpace(m_pTransactionAnimObj, vecAnimPos);


			m_pAnimator.SetTrigger("StartAnim");
			// Touch stays blocked until OnTransactionAnimEnded calls AllowTouch.
			MenuManager.Instance.StopTouch();
		}
	}
	
	void OnEnable()
	{
		MenuManager.Instance.AllowTouch();
		ForceRefreshLayout(EventData.EmptyEventData);
	}

	void Update()
	{
		if (!Application.isPlaying)
		{
			ResetHLayout();
			ComputeElementsPosition();
		}
	}

	private void ForceRefreshLayout(EventData ev)
	{
		// Coroutines cannot start on an inactive object, so a hidden bar skips this and lays
		// itself out in OnEnable.
		if (gameObject.activeSelf && gameObject.activeInHierarchy)
		{
			// on attend la fin du clalcul du screen et du recalage servers
			StartCoroutine(PositionElements());
		}
	}

	IEnumerator PositionElements()
	{
		ResetHLayout();
		// Zeroing happens one frame-end before measuring, so the old margins are cleared before
		// ComputeElementsPosition reads the widths.
		yield return new WaitForEndOfFrame();

		ComputeElementsPosition();
	}

	private void ResetHLayout()
	{
		HorizontalLayoutGroup hLayout = gameObject.GetComponent<HorizontalLayoutGroup>();
		if (hLayout!= null)
		{
			RectOffset padding = new RectOffset(0, 0, 0, 0);
			hLayout.padding = padding;
			hLayout.spacing = 0f;
		}
		
	}
	
	private void ComputeElementsPosition()
	{
		// on parcourt les layout elements et on recupere leur sizeDelta
		int nTotalWidth = 0;
		int nTotalElements = 0;
		foreach (EEntityInventory key in m_arrBtns.Keys)
		{
			ButtonTopBarInventory parentBtn = null;
			m_arrBtns.TryGetValue(key, out parentBtn);
			if (parentBtn != null)
			{
				nTotalElements++;
				nTotalWidth += (int)((RectTransform)parentBtn.transform).rect.width;
			}
		}

		// Screen width 
		int nScreenWidth = (int)(((RectTransform)gameObject.transform).rect.width);

		// Calcul du space
		int nMargin = (nScreenWidth- nTotalWidth) / (nTotalElements + 1);

		// Postionnement HorizontalLayout
		HorizontalLayoutGroup hLayout = gameObject.GetComponent<HorizontalLayoutGroup>();
		// One margin is shared by both side paddings and the gaps between n buttons, which makes
		// n+1 slots. For example, a width of 600 with three 100-wide buttons gives (600-300)/4 =
		// 75, so 75+100+75+100+75+100+75 = 600. Widths are truncated to int, and the +1 keeps the
		// divisor from being zero.
		if (hLayout!= null)
		{
			RectOffset padding = new RectOffset(nMargin, nMargin, hLayout.padding.top, hLayout.padding.bottom);
			hLayout.padding = padding;
			hLayout.spacing = nMargin;
		}

		// faire apparaitre que l'element inventory spécifié si besoin
		if (m_eSingleEntityDisplayed != EEntityInventory.NONE)
		{
			// Single-entry mode makes the bar background transparent and deactivates every other
			// button. Nothing here turns them back on.
			Image imageBG = this.GetComponent<Image>();
			Color bgColor =imageBG.color;
			bgColor.a = 0;
			imageBG.color = bgColor;

			foreach (EEntityInventory key in m_arrBtns.Keys)
			{
				if (key != m_eSingleEntityDisplayed)
				{
					m_arrBtns[key].gameObject.SetActive(false);
				}
			}
		}


	}

	public void ShowOnlyOneInventoryItem(EEntityInventory eEntityInventory)
	{
		m_eSingleEntityDisplayed = eEntityInventory;
	}

	public void SetOnChangedCallback(TopBarInventoryChangedDelegate onChangeDelegate)
	{
		onTopBarInventoryChangedDelegate = onChangeDelegate;
	}

	/**************
	 * ANIM CALLBACK 
	***************/
	// ANIM AUTOMATIQUE
	public void OnTransactionAnimEnded()
	{
		// The stored type is cleared only when a delegate is set, but touch is allowed again
		// either way.
		if (onTopBarInventoryChangedDelegate != null)
		{
			onTopBarInventoryChangedDelegate(m_eCurrentTransactionEntity);

			m_eCurrentTransactionEntity = EEntityInventory.NONE;
		}
		MenuManager.Instance.AllowTouch();
	}
}
