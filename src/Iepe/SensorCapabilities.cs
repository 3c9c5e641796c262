using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe
{
    /// <summary>
    /// SensorCapabilities Abstract Class.
    /// </summary>
    public abstract class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities
    {
        private readonly IEnumerable<ExcitationSource> supportedIepeExcitationSources;
        private readonly IEnumerable<double> supportedIepeExcitationCurrentValues;

        /// <summary>
        /// The sensor type.
        /// </summary>
        private readonly SensorType sensorType;

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
        /// </summary>
        /// <param name="sensorType">Sensor type.</param>
        /// <param name="sources">Supported sources.</param>
        /// <param name="units">Supported units.</param>
        protected SensorCapabilities(SensorType sensorType, IEnumerable<string> sources, IEnumerable<Units> units, IEnumerable<ExcitationSource> supportedIepeExcitationSources, IEnumerable<double> supportedIepeExcitationCurrentValues)
            : base(sources, units)
        {
            this.sensorType = sensorType;
            this.supportedIepeExcitationSources = supportedIepeExcitationSources;
            this.supportedIepeExcitationCurrentValues = supportedIepeExcitationCurrentValues;
        }

        /// <summary>
        /// Get the default IEPE excitation current value for the specified source.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <returns>Default current value.</returns>
        public double GetDefaultIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters) => GetMaximumIepeExcitationCurrentValue(deviceCapabilities, source, sensorParameters);

        /// <summary>
        /// Get the minimum IEPE excitation current value for the specified source.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <returns>Minimum current value.</returns>
        public double GetMinimumIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters) => ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(source)).GetDiscreteExcitationValuesForSensor(sensorParameters).FirstOrDefault();

        /// <summary>
        /// Get the maximum IEPE excitation current value for the specified source.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <returns>Maximum current value.</returns>
        public double GetMaximumIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters) => ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(source)).GetDiscreteExcitationValuesForSensor(sensorParameters).LastOrDefault();

        /// <summary>
        /// Gets the supported IEPE excitation sources for the specified source.
        /// </summary>
        /// <param name="source">Source.</param>
        public IEnumerable<ExcitationSource> GetSupportedIepeExcitationSources(string source) => supportedIepeExcitationSources;

        /// <summary>
        /// Gets the supported IEPE excitation current values for the specified source.
        /// </summary>
        /// <param name="source">Source.</param>
        public IEnumerable<double> GetSupportedIepeExcitationCurrentValues(string source) => supportedIepeExcitationCurrentValues;
    }
}
