/*
 * Serialized text value, editable in a 1–10 line text area; str returns it unchanged.
 */
using UnityEngine;

[System.Serializable]
public class TextEntity
{
    [TextAreaAttribute(1, 10)]
    [SerializeField]
    public string               m_sValue = "TO DO";
	public ETextEntityStatus 	m_eStatus;

    public string str
    {
        get
        {
            return m_sValue;
        }
    }
}
