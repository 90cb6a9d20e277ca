/*
 * Holds one logged analytics event: its type, its time stamp and its ordered parameter values,
 * tied to the declaration that names those parameters. The constructor stores the time stamp as
 * the first value, then each caller argument as a string Value. ToString pairs each value with the
 * declaration's name at the same index.
 */
using System.Collections.Generic;

public class AnalyticsEvent
{
    // transports an event declaration is sent to (AnalyticsEventDeclaration.m_usageFlags)
    public const int UseTransportFile = 1 << 0;
    public const int UseTransportMSA = 1 << 1;
    public const int UseTransportAdjust = 1 << 2;
    public const int UseTransportDeltaDNA = 1 << 3;
    public const int UseTransportFlurry = 1 << 4;
    /// <summary>
    /// Equals 31 (1 + 2 + 4 + 8 + 16), so every one of the five transport bits is set.
    /// </summary>
    public const int UseAll = UseTransportFile | UseTransportMSA | UseTransportAdjust | UseTransportDeltaDNA | UseTransportFlurry;

    public Statistics.EventOpType m_type;
    public long m_timestamp;
    public List<Value> m_params = new List<Value>();

    private AnalyticsEventDeclaration m_pDeclaration;

    public AnalyticsEventDeclaration Declaration
    {
        get { return m_pDeclaration; }
    }

    // the declaration's first parameter is always the time stamp, the callers pass the others
    public AnalyticsEvent(Statistics.EventOpType type, AnalyticsEventDeclaration pDeclaration, long timestamp, string[] args)
    {
        m_type = type;
        m_pDeclaration = pDeclaration;
        m_timestamp = timestamp;

        m_params.Add(new Value(timestamp));
        // Args must not be null; an empty array leaves only the time stamp in m_params.
        for (int i = 0; i < args.Length; ++i)
        {
            m_params.Add(new Value(args[i]));
        }
    }

    public override string ToString()
    {
        string sParams = string.Empty;
        for (int i = 0; i < m_params.Count; ++i)
        {
            // When there are more values than declared names, the extras print as "?". For
            // example, names [a, b] and three values give "Name(a=1, b=2, ?=3)".
            string sName = i < m_pDeclaration.m_paramNameList.Count ? m_pDeclaration.m_paramNameList[i] : "?";
            sParams += (i > 0 ? ", " : string.Empty) + sName + "=" + m_params[i].ToString();
        }

        return m_pDeclaration.m_name + "(" + sParams + ")";
    }
}
