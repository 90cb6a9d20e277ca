/*
 * Fills a navigation bar from a list of per-button settings and sizes its buttons. Awake gathers
 * the distinct parent objects (zones) of the scene button containers. Init pairs each settings
 * entry with the container of the same ENavigationButton, activates it, initialises the
 * Button_Bg_Image_Centered from its PrefabInstance and fills in the optional label. It then gives
 * each zone a flexible width equal to its number of active children. OnEnable waits until the end
 * of the frame and then sets each button's preferred size to a square that fits its container.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene objects for one button type. The parent of m_pBtnContainer is the zone the button is
/// counted in.
/// </summary>
[Serializable]
public class NavigationButtonContainer
{
    public ENavigationButton m_eBtnType;
    public GameObject m_pBtnContainer;
    public GameObject m_pLabelZone;
    public GameObject m_pLabelTxt;
    public Image m_pLabelItemImg;
}

/// <summary>
/// Settings for one button. m_sLabelTxt is a text key looked up through GlobalDataManager.TXT, and
/// m_bLarger keeps the full fitted size instead of 80% of it.
/// </summary>
[Serializable]
public class NavigationButtonProperties
{
    public ENavigationButton m_eBtnType;
    public Sprite m_pSpriteBg;
    public Sprite m_pSpriteImg;
    public Button.ButtonClickedEvent m_pEvent;
    public Button.ButtonClickedEvent m_pEventDisabled;
    public bool m_bLarger;
    public bool m_bHasLabel;
    [ConditionalHide("m_bHasLabel", true)]
    public string m_sLabelTxt;
    [ConditionalHide("m_bHasLabel", true)]
    public Sprite m_pSpriteLabelItem;
}

[ExecuteInEditMode]
public class NavigationBar : MonoBehaviour
{
    public List<NavigationButtonContainer> m_arrNavigationBtnContainers;
    /// <summary>
    /// Kept from Init so ComputeElementsSizeAndPosition can size the same buttons later; null until
    /// Init runs.
    /// </summary>
    private List<NavigationButtonProperties> m_arrNavBtnsSettings;

    /// <summary>
    /// Filled once in Awake, so zones of containers added later are not counted.
    /// </summary>
    private List<GameObject> m_arrZones = new List<GameObject>();
    /// <summary>
    /// Button scripts found during the last Init, in settings order, skipping entries without a
    /// container or a PrefabInstance; cleared at the start of each Init.
    /// </summary>
    [HideInInspector]
    public List<Button_Bg_Image_Centered> m_arrButtons = new List<Button_Bg_Image_Centered>();


    private void Awake()
    {
        if (m_arrNavigationBtnContainers != null)
        {            
            foreach (NavigationButtonContainer nBtn in m_arrNavigationBtnContainers)
            {
                GameObject zone = nBtn.m_pBtnContainer.transform.parent.gameObject;
                // Several containers can share one parent, so a zone already in the list is
                // skipped and each zone is counted once.
                GameObject tmp = m_arrZones.Find(x => x.Equals(zone));
                if (tmp == null)
                {
                    m_arrZones.Add(zone);
                }
            }
        }
    }

    public void Init(List<NavigationButtonProperties> arrBtnsSettings)
    {
        m_arrButtons.Clear();
        m_arrNavBtnsSettings = arrBtnsSettings;

        if (m_arrNavBtnsSettings != null)
        {
            foreach (NavigationButtonProperties pBtnSettings in m_arrNavBtnsSettings)
            {
                Button_Bg_Image_Centered btnScript = null;
                // The first container with the same type is used. An entry with no match is
                // skipped entirely, since btnScript stays null.
                NavigationButtonContainer nbContainer = m_arrNavigationBtnContainers.Find(x => x.m_eBtnType == pBtnSettings.m_eBtnType);
                if (nbContainer != null)
                {
                    nbContainer.m_pBtnContainer.gameObject.SetActive(true);
                    PrefabInstance pref = nbContainer.m_pBtnContainer.gameObject.GetComponentInChildren<PrefabInstance>();
                    if (pref)
                    {
                        btnScript = pref.GetObject(false).GetComponent<Button_Bg_Image_Centered>();
                        m_arrButtons.Add(btnScript);
                    }

                    if (pBtnSettings.m_bHasLabel && nbContainer.m_pLabelZone != null)
                    {
                        //activate label zone and all its children
                        for (int i = 0, imax = nbContainer.m_pLabelZone.transform.childCount; i < imax; ++i)
                        {
                            nbContainer.m_pLabelZone.transform.GetChild(i).gameObject.SetActive(true);
                        }
                        nbContainer.m_pLabelTxt.gameObject.SetActive(pBtnSettings.m_sLabelTxt != null); //if no label, disable label gameobject
                        nbContainer.m_pLabelItemImg.gameObject.SetActive(pBtnSettings.m_pSpriteLabelItem != null); //if no sprite, disable image gameobject
                        if (pBtnSettings.m_sLabelTxt != null)
                        {
                            //Configure Label Zone
                            Text label = nbContainer.m_pLabelTxt.transform.GetComponentInChildren<Text>();
                            if (label != null)
                            {
                                // m_sLabelTxt is a key, and the localized text it maps to becomes
                                // the label.
                                label.text = GlobalDataManager.TXT.GetString(pBtnSettings.m_sLabelTxt);
                                //Replace uniquely to put correct price
                                label.text = label.text.Replace("$PRICE$", "1");
                            }
                        }

                        if(pBtnSettings.m_pSpriteLabelItem != null)
                        {
                            nbContainer.m_pLabelItemImg.sprite = pBtnSettings.m_pSpriteLabelItem;
                        }
                    }
                }

                if (btnScript)
                {
                    btnScript.Init(pBtnSettings.m_pSpriteBg, pBtnSettings.m_pSpriteImg, pBtnSettings.m_pEvent, pBtnSettings.m_pEventDisabled);
                }
            }

            // For example, a zone with two of its three child containers active gets flexibleWidth
            // 2, so under a layout group the zones share spare width in that ratio.
            foreach(GameObject zone in m_arrZones)
            {
                int allBtns = 0;
                for (int s = 0; s < zone.transform.childCount; s++)
                {
                    if (zone.transform.GetChild(s).gameObject.activeSelf)
                    {
                        ++allBtns;
                    }
                }
                LayoutElement le = zone.GetComponent<LayoutElement>();
                if (le != null)
                {
                    le.flexibleWidth = allBtns;
                }
            }
        }
    }

    /// <summary>
    /// Sizing runs through a coroutine because it reads rect sizes that the layout system sets.
    /// </summary>
    private void OnEnable()
    {
        ForceRefreshLayout(EventData.EmptyEventData);
    }

    private void Update()
    {
    }

    private void ComputeElementsSizeAndPosition()
    {
        if (m_arrNavBtnsSettings != null)
        {
            foreach (NavigationButtonProperties pBtnSettings in m_arrNavBtnsSettings)
            {
                NavigationButtonContainer nbContainer = m_arrNavigationBtnContainers.Find(x => x.m_eBtnType == pBtnSettings.m_eBtnType);
                if (nbContainer != null)
                {
                    PrefabInstance pref = nbContainer.m_pBtnContainer.gameObject.GetComponentInChildren<PrefabInstance>();
                    if (pref)
                    {
                        RectTransform parentRect = (RectTransform)nbContainer.m_pBtnContainer.transform;
                        RectTransform btnRect = (RectTransform)pref.transform;

                        // The height left for the button is the container height minus the heights
                        // of the prefab's siblings. For example, a container 200 tall and 120 wide
                        // with one 40-tall sibling gives maxH 160 and maxW 120, so the size is
                        // 120, or 96 when m_bLarger is false.
                        int numSiblings = pref.transform.parent.childCount;
                        float siblingsHeights = 0f;
                        for (int i = 0; i < numSiblings; ++i)
                        {
                            if (i != pref.transform.GetSiblingIndex())
                            {
                                RectTransform sibling = (RectTransform)pref.transform.parent.GetChild(i).transform;
                                siblingsHeights += sibling.rect.height;
                            }
                        }
                        float maxH = parentRect.rect.height - siblingsHeights;
                        float maxW = parentRect.rect.width;

                        LayoutElement le = pref.GetComponent<LayoutElement>();
                        float size = Math.Min(maxH, maxW);
                        if (!pBtnSettings.m_bLarger)
                        {
                            // Both arguments are equal, so this is simply 80% of the fitted size.
                            size = Math.Min(size * 0.8f, size * 0.8f);
                        }
                        le.preferredWidth = size;
                        le.preferredHeight = size;

                        // Marks the prefab's parent for rebuild so the new preferred sizes are
                        // applied.
                        LayoutRebuilder.MarkLayoutForRebuild(pref.transform.parent.transform as RectTransform);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waiting for the end of the frame lets the current frame's layout finish before the sizes are
    /// read.
    /// </summary>
    private IEnumerator RefreshLayout()
    {
        yield return new WaitForEndOfFrame();
        
        ComputeElementsSizeAndPosition();
    }

    /// <summary>
    /// The event argument is not read. StartCoroutine needs an object that is active in the
    /// hierarchy, which the check ensures.
    /// </summary>
    private void ForceRefreshLayout(EventData ev)
    {
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            StartCoroutine(RefreshLayout());
        }
    }
}
