namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an abstraction of the analog input sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities
    {
        /// <summary>
        /// Gets the supported sources for the sensor capability.
        /// </summary>
        IEnumerable<string> Sources { get; }

        /// <summary>
        /// Gets the supported units.
        /// </summary>
        IEnumerable<Units> Units { get; }
    }
}
