// value passed to the LogicEventManager listeners
public struct EventData
{
    /// <summary>
    /// Default instance with valueInt 0, for events that carry no value.
    /// </summary>
    public static readonly EventData EmptyEventData = new EventData();

    public int valueInt;
}
