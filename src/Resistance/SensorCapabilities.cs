/*
 * Describes what a device offers for resistance measurement. The constructor stores fixed lists of
 * connection types, excitation sources and internal current excitation values, and the per-source
 * getters return those same lists whatever source is named. The default connection type and the
 * default excitation source are the first entries of those lists. The maximum range comes from the
 * device's per-source capabilities, as the last range they report for the given channel and sensor
 * parameters. DefaultSensorParameters supplies a fresh two-wire set with 0.001 excitation.
 */
using System.Collections.Generic;
using Linq = System.Linq.Enumerable;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Resistance
{
    /// <summary>
    /// Provides sensor-specific capabilities of a device.
    /// </summary>
    public sealed class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// Specifies the default excitation value for the Resistance sensor type.
        /// </summary>
        public const double DefaultExcitationValue = 0.001;

        /// <summary>
        /// The three sequences are kept as passed in and are not copied, so a lazily evaluated
        /// sequence is enumerated again on every getter or First call.
        /// </summary>
        private readonly IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypes;
        private readonly IEnumerable<ExcitationSource> supportedExcitationSources;
        private readonly IEnumerable<double> supportedCurrentExcitationValues;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
        /// </summary>
        public SensorCapabilities(
            IEnumerable<string> sources,
            IEnumerable<Units> units,
            IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypes,
            IEnumerable<ExcitationSource> supportedExcitationSources,
            IEnumerable<double> supportedInternalCurrentExcitationValues)
            : base(sources, units)
        {
            this.supportedResistanceConnectionTypes = supportedResistanceConnectionTypes;
            this.supportedExcitationSources = supportedExcitationSources;
            this.supportedCurrentExcitationValues = supportedInternalCurrentExcitationValues;
        }

        /// <summary>
        /// Gets the default <see cref="SensorParameters"/> for the device.
        /// </summary>
        public static SensorParameters DefaultSensorParameters
        {
            // Builds a new instance on every read through the internal constructor, so callers
            // never share one default object.
            get => new SensorParameters();
        }

        /// <inheritdoc/>
        public IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source)
        {
            return supportedResistanceConnectionTypes;
        }

        /// <inheritdoc/>
        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            return supportedExcitationSources;
        }

        /// <inheritdoc/>
        public ResistanceConnectionType GetDefaultResistanceConnectionType(string source)
        {
            // Takes the first supported type, so the order of the list sets the default; an empty
            // list makes First throw InvalidOperationException.
            return Linq.First(GetSupportedResistanceConnectionTypes(source));
        }

        /// <inheritdoc/>
        public ExcitationSource GetDefaultExcitationSource(string source)
        {
            // The first supported source is the default, e.g. a list of {Internal, None} yields
            // Internal.
            return Linq.First(GetSupportedExcitationSources(source));
        }

        /// <inheritdoc/>
        public IEnumerable<double> GetSupportedInternalExcitationValues(string source)
        {
            return supportedCurrentExcitationValues;
        }

        /// <inheritdoc/>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // Throws InvalidCastException if the source's capabilities are not
            // ISourceCapabilities, and InvalidOperationException if RangesForSensor yields
            // nothing.
            return Linq.Last(((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters));
        }
    }
}
