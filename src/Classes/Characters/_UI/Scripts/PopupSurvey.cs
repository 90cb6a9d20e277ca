/*
 * Survey popup: wires a close button found inside a prefab instance to OnClose. It shows the
 * survey reward amount from the economy data. When the out animation finishes, it goes back
 * through MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSurvey : Popup
{
    public PrefabInstance m_pBtnXPref = null;
    public Text m_pTxtAmount = null;

    protected override void Awake()
    {
        base.Awake();

        if (m_pBtnXPref != null)
        {
            GameObject pObjBtnX = m_pBtnXPref.GetObject(false);
            Button pBtn = null;

            if (pObjBtnX != null)
            {
                pBtn = pObjBtnX.GetComponentInChildren<Button>();
                // The first Button found in the instance's children starts the popup's out
                // animation.
                pBtn.onClick.AddListener(() => { OnClose(); });
            }
        }
    }


    public void Init()
    {
        // Passing null means GetParentScreen returns null for this popup.
        Init(null);

        // in base all'eco setto i valori
        if (m_pTxtAmount != null &&
            GlobalDataManager.economyData.m_pSurveyEntity != null)
        {
            // The amount is shown as "x" followed by the number, e.g. "x5".
            m_pTxtAmount.text = "x" + GlobalDataManager.economyData.m_pSurveyEntity.m_nReceivedItemAmount;
        }
    }

    protected override void OnPopupOutFinished()
    {
        base.OnPopupOutFinished();

        MenuManager.Instance.OnBack(true);
    }
}
