// A parameter value of an analytics event, kept with its own type (string, int, long, bool...).
public class Value
{
    private object m_pObject;

    public object Object
    {
        get { return m_pObject; }
    }

    public bool Bool
    {
        get { return (bool)m_pObject; }
    }

    public int Int
    {
        get { return (int)m_pObject; }
    }

    public Value(object pObject)
    {
        m_pObject = pObject;
    }

    public bool IsBoolean()
    {
        return m_pObject is bool;
    }

    public bool IsInt()
    {
        return m_pObject is int;
    }

    public override string ToString()
    {
        return m_pObject != null ? m_pObject.ToString() : string.Empty;
    }
}
