/*
 * Places the active RectTransform children on a grid centered on this object. Cells fill each row
 * from left to right up to m_nMaxColumns, a shorter last row is centered on its own, and the whole
 * block is centered vertically. Every cell gets centered anchors and pivot and the fixed cell
 * size. TryRefreshLayout lays the cells out immediately and again one frame later, but only while
 * the object is active and enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Lays the active children out in rows of at most m_nMaxColumns cells, each row centered in this object
public class LayoutGridCentered : MonoBehaviour
{
    public Vector2 m_pCellSize = new Vector2(100.0f, 100.0f);
    public Vector2 m_pSpacing = Vector2.zero;
    public int m_nMaxColumns = 3;

    public void TryRefreshLayout()
    {
        RefreshLayout();

        // children destroyed this frame are only gone at its end
        if (isActiveAndEnabled)
        {
            StartCoroutine(RefreshLayoutNextFrame());
        }
    }

    IEnumerator RefreshLayoutNextFrame()
    {
        yield return null;
        RefreshLayout();
    }

    void RefreshLayout()
    {
        List<RectTransform> arrCells = new List<RectTransform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            RectTransform pChild = transform.GetChild(i) as RectTransform;
            if (pChild != null && pChild.gameObject.activeSelf)
            {
                arrCells.Add(pChild);
            }
        }

        // A column limit below 1 is treated as 1; nRows is a ceiling division, so 7 cells in 3
        // columns give 3 rows.
        int nColumns = Mathf.Max(1, m_nMaxColumns);
        int nRows = (arrCells.Count + nColumns - 1) / nColumns;
        float fTotalHeight = nRows * m_pCellSize.y + Mathf.Max(0, nRows - 1) * m_pSpacing.y;

        for (int i = 0; i < arrCells.Count; ++i)
        {
            int nRow = i / nColumns;
            int nColumn = i % nColumns;
            int nCellsInRow = Mathf.Min(nColumns, arrCells.Count - nRow * nColumns);
            float fRowWidth = nCellsInRow * m_pCellSize.x + (nCellsInRow - 1) * m_pSpacing.x;

            RectTransform pCell = arrCells[i];
            pCell.anchorMin = new Vector2(0.5f, 0.5f);
            pCell.anchorMax = new Vector2(0.5f, 0.5f);
            pCell.pivot = new Vector2(0.5f, 0.5f);
            pCell.sizeDelta = m_pCellSize;
            // Example: cells of 100, spacing 10, two cells in the row: row width 210, so x is -55
            // and 55; with two rows the total height is 210, so row 0 sits at y 55 and row 1 at
            // -55.
            pCell.anchoredPosition = new Vector2(
                -0.5f * fRowWidth + (0.5f + nColumn) * m_pCellSize.x + nColumn * m_pSpacing.x,
                0.5f * fTotalHeight - (0.5f + nRow) * m_pCellSize.y - nRow * m_pSpacing.y);
        }
    }
}
