// Seen without a using in the trigger files, as the other trigger types are.
global using NationalInstruments.InstrumentFramework.AnalogInput.Advanced;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Advanced
{
    /// <summary>
    /// The kinds of trigger a start or reference trigger can be.
    /// </summary>
    public enum TriggerType
    {
        None,
        AnalogEdge,
        AnalogWindow,
        DigitalEdge,
        Time,
        Software
    }
}
