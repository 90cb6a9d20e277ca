/*
 * Describes one event type: its name is the enum value's text, followed by a copy of its parameter
 * names and its transport bit flags.
 */
using System.Collections.Generic;

public class AnalyticsEventDeclaration
{
    public string m_name;
    public List<string> m_paramNameList;
    public int m_usageFlags;

    public AnalyticsEventDeclaration(Statistics.EventOpType type, int usageFlags, string[] paramNames)
    {
        m_name = type.ToString();
        m_paramNameList = new List<string>(paramNames);
        m_usageFlags = usageFlags;
    }
}
