/*
 * Help screen that builds one drop-down button per property entry in Awake and can rebuild its own
 * layout on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HelpDropDownMenu : MenuScreen
{
    public List<ButtonDropDownProperties> m_arrPropertiesBtnsDropDown;
    private RectTransform m_pRectTransform;
    private List<ButtonDropDown> m_arrBtnsDropDown = new List<ButtonDropDown>();

    protected override void Awake()
    {
        base.Awake();

        m_pRectTransform = gameObject.GetComponent<RectTransform>();

        for (int i = 0; i < m_arrPropertiesBtnsDropDown.Count; ++i)
        {
            // Entries whose prefab object has no ButtonDropDown are skipped, so m_arrBtnsDropDown
            // can be shorter than the property list.
            ButtonDropDown btnDropDown = m_arrPropertiesBtnsDropDown[i].m_pPrefParent.GetObject().GetComponent<ButtonDropDown>();

            if (btnDropDown != null)
            {
                btnDropDown.Init(m_arrPropertiesBtnsDropDown[i]);
                m_arrBtnsDropDown.Add(btnDropDown);
            }
        }
    }

    public void OnExitButtonClicked()
    {
        MenuManager.Instance.OnBack(false);
    }

    public void ForceRefreshLayout()
    {
        // Runs the layout pass on this screen's RectTransform right away instead of waiting for
        // the end of the frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_pRectTransform);
    }
}
