/*
 * Sizes its own RectTransform to match its first child, at the end of the frame in which it is
 * enabled, then marks the layout for rebuild so parent layouts use the new size. It runs in edit
 * mode too. With no children nothing changes.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class MatchContentFitterChildSize : MonoBehaviour
{
	private void MatchChildSize()
	{
		if (transform.childCount == 0)
		{
			return;
		}

		Transform tFirstChild = transform.GetChild(0);
		RectTransform pChildRectTransform = tFirstChild.gameObject.GetComponent<RectTransform>();
		RectTransform pRectTransform = gameObject.GetComponent<RectTransform>();

		pRectTransform.sizeDelta = new Vector2(pChildRectTransform.rect.width, pChildRectTransform.rect.height);
		UnityEngine.UI.LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
	}
	
	private void OnEnable()
	{
		ForceRefreshLayout();
	}

	//--------------------------------------------------------------------------------------------------------------------
	/* Forces the ContentSize Fitter to regenerate its desired size. 
	 * This is usefull when the Tutorial hints need to change they position
	 */
	private void ForceRefreshLayout()
	{
		if(gameObject.activeSelf && gameObject.activeInHierarchy)
		{
			StartCoroutine(RefreshLayout());
		}
	}
	
	private IEnumerator RefreshLayout()
	{
		// Waiting until frame end lets the child's own layout finish before its rect is copied.
		yield return new WaitForEndOfFrame();
		MatchChildSize();
		
	}
}
