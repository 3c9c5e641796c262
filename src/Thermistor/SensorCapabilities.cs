namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermistor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents Thermistor Capabilities.
    /// </summary>
    public sealed class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// Default A, B and C coefficients used by the parameterless SensorParameters constructor.
        /// </summary>
        internal const double DefaultAValueConst = 0.001295361;
        internal const double DefaultBValueConst = 0.0002343159;
        internal const double DefaultCValueConst = 0.0000001018703;

        /// <summary>
        /// Default R1 value, used by the parameterless SensorParameters constructor.
        /// </summary>
        internal const double DefaultR1ValueConst = 5000;

        /// <summary>
        /// Default excitation: 0.00015 for current excitation and 2.5 for voltage excitation, as
        /// chosen by GetDefaultExcitationValue.
        /// </summary>
        internal const double DefaultIexExcitationValue = 0.00015;
        internal const double DefaultVexExcitationValue = 2.5;

        private readonly IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypes;
        private readonly IEnumerable<ExcitationSource> supportedIexExcitationSources;
        private readonly IEnumerable<ExcitationSource> supportedVexExcitationSources;
        private readonly IRange defaultRange;

        /// <summary>
        /// Initializes a new instance of SensorCapabilities class.
        /// </summary>
        public SensorCapabilities(
            IEnumerable<string> sources,
            IEnumerable<Units> units,
            IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypes,
            IEnumerable<ExcitationSource> supportedIexExcitationSources,
            IEnumerable<ExcitationSource> supportedVexExcitationSources,
            IRange defaultRange)
            : base(sources, units)
        {
            this.supportedResistanceConnectionTypes = supportedResistanceConnectionTypes;
            this.supportedIexExcitationSources = supportedIexExcitationSources;
            this.supportedVexExcitationSources = supportedVexExcitationSources;
            this.defaultRange = defaultRange;
        }

        /// <summary>
        /// Gets the default sensor parameters.
        /// </summary>
        public static SensorParameters DefaultSensorParameters
        {
            // Returns a new instance on every read, so callers cannot alter a shared default.
            get
            {
                return new SensorParameters();
            }
        }

        /// <summary>
        /// Gets the supported resistance connection types.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// The supported resistance connection types.
        /// </returns>
        public IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source)
        {
            // The source is ignored; every source reports the same connection types, and likewise
            // for the default range.
            return supportedResistanceConnectionTypes;
        }

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="currentThermistorExcitationType">Current Excitation Type.</param>
        /// <returns>
        /// supported excitation Sources.
        /// </returns>
        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source, ThermistorExcitationType currentThermistorExcitationType)
        {
            // Any excitation type other than Current returns the voltage sources.
            return currentThermistorExcitationType == ThermistorExcitationType.Current ? supportedIexExcitationSources : supportedVexExcitationSources;
        }

        /// <summary>
        /// Gets the default excitation value.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="thermistorExcitationType">Type of the excitation.</param>
        /// <returns>The default excitation value.</returns>
        public double GetDefaultExcitationValue(string source, ThermistorExcitationType thermistorExcitationType)
        {
            if (thermistorExcitationType == ThermistorExcitationType.Current)
            {
                return DefaultIexExcitationValue;
            }

            if (thermistorExcitationType == ThermistorExcitationType.Voltage)
            {
                return DefaultVexExcitationValue;
            }

            // Excitation types other than Current and Voltage have no default and throw.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the default range.
        /// </summary>
        /// <param name="source">the source.</param>
        /// <returns>
        /// The default range.
        /// </returns>
        public IRange GetDefaultRange(string source)
        {
            return defaultRange;
        }

        /// <summary>
        /// Gets the Maximum range.
        /// </summary>
        /// <param name="deviceCapabilities">Device Capabilities.</param>
        /// <param name="channelParameters">Channel Parameters.</param>
        /// <param name="sensorParameters">Sensor Parameters.</param>
        /// <returns>The range.</returns>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // Uses the last range the source reports for this channel and sensor; an empty range
            // list throws InvalidOperationException.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
        }
    }
}
