/*
 * Fits the first child's RectTransform inside this object's rect, either by setting a uniform
 * localScale on that child or by resizing and repositioning every descendant. The factor always
 * comes from the first child's rect. Update waits two frames after the first enable before the
 * initial layout, and later layouts run whenever this rect's dimensions change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FitChild : MonoBehaviour 
{
	public bool 				m_bExpandOnWidth = false;
	public bool 				m_bExpandOnHeight = false;
	public bool 				m_bApplyScalingFactor = true;

	private bool				m_bRefresh = false;
	private bool				m_bInitialized = false;
	
	/// <summary>
	/// Frames to wait before the first layout; since m_bInitialized is never reset, this delayed
	/// refresh happens only once per component.
	/// </summary>
	private int					m_nFrames = 2;
	
	void OnEnable()
	{
		m_bRefresh = true;
	}
	
	void Update()
	{
		if(!m_bInitialized && m_bRefresh)
		{
			m_nFrames--;
			
			if(m_nFrames <= 0)
			{
				RefreshLayout();
				m_bInitialized = true;
				m_bRefresh = false;
			}
		}
	}
	
	public void RefreshLayout()
	{
		if (m_bApplyScalingFactor) 
		{
			FitUsingScalingFactor ();
		} else 
		{
			FitModifyingSize ();
		}
	}

	private void FitUsingScalingFactor()
	{
		RectTransform parentRt = gameObject.GetComponent<RectTransform>();
		if (gameObject.transform.childCount == 0)
		{
			return;
		}
		RectTransform childRt = gameObject.transform.GetChild( 0 ).GetComponent<RectTransform>();

		if (childRt.rect.width == 0 || childRt.rect.height == 0)
		{
			return;
		}

		// Example: a 200x100 parent and a 100x100 child give scaleX 2 and scaleY 1; the default
		// takes the minimum, 1, so the child fits, while expanding on both axes takes the maximum,
		// 2, so it fills.
		float fScaleX = 1.0f * parentRt.rect.width / childRt.rect.width;
		float fScaleY = 1.0f * parentRt.rect.height / childRt.rect.height;
		float fScale = 1.0f;

		if (m_bExpandOnWidth && m_bExpandOnHeight)
		{
			fScale = Mathf.Max (fScaleX, fScaleY);
		}
		else if (m_bExpandOnWidth)
		{
			fScale = fScaleX;
		}
		else if (m_bExpandOnHeight)
		{
			fScale = fScaleY;
		}
		else
		{
			fScale = Mathf.Min (fScaleX, fScaleY);
		}

		if (fScale <= 0)
		{
			return;
		}

		childRt.localScale = new Vector2 (fScale, fScale);
	}

	private void FitModifyingSize()
	{
		RectTransform parentRt = gameObject.GetComponent<RectTransform>();
		if (gameObject.transform.childCount == 0)
		{
			return;
		}
		GameObject childGo = gameObject.transform.GetChild (0).gameObject;
		RectTransform childRt = childGo.GetComponent<RectTransform>();

		if (childRt.rect.width == 0 || childRt.rect.height == 0)
		{
			return;
		}
		
		float fScaleX = 1.0f * parentRt.rect.width / childRt.rect.width;
		float fScaleY = 1.0f * parentRt.rect.height / childRt.rect.height;
		// Uses the fit factor and applies it to every descendant rather than only the first child,
		// scaling each one's sizeDelta and local position.
		float fScale = Mathf.Min (fScaleX, fScaleY);;
		
		if (fScale <= 0)
		{
			return;
		}

		Transform[] arrChild = gameObject.transform.GetComponentsInChildren<Transform>();
		for (int i=0; i<arrChild.Length; i++)
		{
			if(arrChild[i].gameObject==gameObject)
			{
				continue;
			}
			
			RectTransform rt = arrChild[i].gameObject.GetComponent<RectTransform>();
			if(rt==null)
			{
				continue;
			}

			ScaleAndReposition(rt, fScale);
		}
	}

	private void ScaleAndReposition(RectTransform rt, float scale)
	{
		float w = rt.rect.width;
		float h = rt.rect.height;

		rt.sizeDelta = scale * rt.sizeDelta;

		Vector3 pos = rt.localPosition;
		pos.x = pos.x * scale;
		pos.y = pos.y * scale;
		rt.localPosition = pos;
	}
	
	void OnRectTransformDimensionsChange()
	{
		RefreshLayout ();
	}
}
