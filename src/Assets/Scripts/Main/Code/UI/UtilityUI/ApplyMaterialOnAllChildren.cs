/*
 * Sets one material on the Image and Text components of every descendant of this object, skipping
 * the object itself; nothing changes while no material is set, and the overload that takes a
 * parameter stores the material first.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class ApplyMaterialOnAllChildren : MonoBehaviour 
{
	public Material m_pMaterial;

	public void ApplyMaterial(Material m)
	{
		m_pMaterial = m;
		ApplyMaterial();
	}

	public void ApplyMaterial()
	{
		if(m_pMaterial==null)
		{
			return;
		}

		Transform[] arrChild = gameObject.transform.GetComponentsInChildren<Transform>();
		for(int i=0; i<arrChild.Length; i++)
		{
			if(arrChild[i].gameObject==gameObject)
			{
				continue;
			}

			Image imgTemp = arrChild[i].gameObject.GetComponent<Image>();
			if(imgTemp!=null)
			{
				imgTemp.material = m_pMaterial;
			}

			Text txtTemp = arrChild[i].gameObject.GetComponent<Text>();
			if(txtTemp!=null)
			{
				txtTemp.material = m_pMaterial;
			}
		}
	}
}
