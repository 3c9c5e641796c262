namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers
{
    /// <summary>
    /// The edge of a signal that fires an edge trigger.
    /// </summary>
    public enum TriggerEdge
    {
        Rising,
        Falling
    }

    /// <summary>
    /// Whether a window trigger fires when the signal enters or leaves the window.
    /// </summary>
    public enum TriggerWindowCondition
    {
        Entering,
        Leaving
    }
}
