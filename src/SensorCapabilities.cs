using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput
{
	/// <summary>
	/// Contains the common properties for all sensor types.
	/// </summary>
	public abstract class SensorCapabilities : ISensorCapabilities
	{
        /// <summary>
        /// Initializes a new instance of <see cref="SensorCapabilities"/> class.
        /// </summary>
        protected SensorCapabilities()
        {
            // Empty sequences rather than null, so callers can enumerate Sources and Units without
            // checks.
            Sources = Enumerable.Empty<string>();
            Units = Enumerable.Empty<Units>();
        }


        /// <summary>
        /// Initializes a new instance of <see cref="SensorCapabilities"/> class.
        /// </summary>
        protected SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units)
		{
			// The sequences are stored as given, with no copy or null check; a null argument
			// leaves the property null.
			Sources = sources;
			Units = units;
		}

		/// <summary>
		/// List of supported channel sources to which this sensor type can apply.
		/// </summary>
		public IEnumerable<string> Sources { get; private set; }

		/// <summary>
		/// List of supported measurement units for this sensor type.
		/// </summary>
		public IEnumerable<Units> Units { get; private set; }
    }
}
