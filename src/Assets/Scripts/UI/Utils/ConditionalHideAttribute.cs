using System;
using UnityEngine;

// Inspector only: hides (or disables) a field while the bool field m_sConditionalSourceField is false
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public string m_sConditionalSourceField = "";
    public bool m_bHideInInspector = false;

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        m_sConditionalSourceField = conditionalSourceField;
        m_bHideInInspector = hideInInspector;
    }
}
