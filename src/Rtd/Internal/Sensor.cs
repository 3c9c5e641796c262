using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Rtd.Internal
{
    /// <summary>
    /// Passes each query to the first wrapped capabilities object whose Sources contains the given
    /// source.
    /// </summary>
    internal sealed class CompositeSensorCapabilities
        : AnalogInput.Internal.CompositeSensorCapabilities,
        ISensorCapabilities
    {
        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        { }

        public IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source)
        {
            // First throws InvalidOperationException when no wrapped capabilities list the source,
            // and the cast throws when the match is not RTD capabilities; the other forwarding
            // methods below behave the same way.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedResistanceConnectionTypes(source);
        }

        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationSources(source);
        }

        public IEnumerable<RtdType> GetSupportedRtdTypes(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedRtdTypes(source);
        }

        public IEnumerable<double> GetSupportedInternalExcitationValues(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedInternalExcitationValues(source);
        }

        public IRange GetDefaultRange(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultRange(source);
        }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // For the maximum range, the owner is found from channelParameters.Source rather than
            // from a separate source argument.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}

namespace NationalInstruments.InstrumentFramework.AnalogInput.Rtd
{
    /// <summary>
    /// The SensorCapabilities class enables you to query the source(s) in a task for its capabilities.
    /// </summary>
    /// <seealso cref="IDeviceCapabilities">IDeviceCapabilities</seealso>
    /// <seealso cref="ISourceCapabilities">ISourceCapabilities</seealso>
    /// <seealso cref="ISensorCapabilities">ISensorCapabilities</seealso>
    public sealed class SensorCapabilities
        : AnalogInput.SensorCapabilities,
        ISensorCapabilities
    {
        public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units,
            IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypes,
            IEnumerable<ExcitationSource> supportedExcitationSources,
            IEnumerable<RtdType> supportedRtdTypes,
            IEnumerable<double> supportedInternalCurrentExcitationValues,
            IRange defaultRange)
            : base(sources, units)
        {
            // The sequences are stored as passed, without copying, so later changes to them show
            // through the getters.
            this.supportedResistanceConnectionTypes = supportedResistanceConnectionTypes;
            this.supportedExcitationSources = supportedExcitationSources;
            this.supportedRtdTypes = supportedRtdTypes;
            supportedCurrentExcitationValues = supportedInternalCurrentExcitationValues;

            this.defaultRange = defaultRange;
        }

        /// <summary>
        /// Gets the default excitation value of 0.0025.
        /// </summary>
        public const double DefaultExcitationValue = 0.0025;

        /// <summary>
        /// Gets the default resistance temperature detector type of Pt3750.
        /// </summary>
        public const RtdType DefaultRtdTypeValue = RtdType.Pt3750;

        /// <summary>
        /// Gets the default reference resistance (R0) value of 100 Ohm.
        /// </summary>
        public const double DefaultR0Value = 100.0;

        /// <summary>
        /// Gets the default Callendar-Van Dusen standard coefficient value A of 0.00381.
        /// </summary>
        public const double DefaultAValue = 0.00381;

        /// <summary>
        /// Gets the default Callendar-Van Dusen standard coefficient value B of -5.87e-7.
        /// </summary>
        public const double DefaultBValue = -0.000000587;

        /// <summary>
        /// Gets the default Callendar-Van Dusen standard coefficient value C of -4.4e-12.
        /// </summary>
        public const double DefaultCValue = -0.0000000000044;

        private readonly IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypes;
        private readonly IEnumerable<ExcitationSource> supportedExcitationSources;
        private readonly IEnumerable<RtdType> supportedRtdTypes;
        private readonly IEnumerable<double> supportedCurrentExcitationValues;
        private readonly IRange defaultRange;

        /// <summary>
        /// Gets SensorParameters set to the default values for <see cref="SensorCapabilities">SensorCapabilities</see>.
        /// </summary>
        /// <remarks>
        /// This property allows you to quickly initialize <see cref="SensorParameters">SensorParameters</see> to default
        /// values.
        /// </remarks>
        public static SensorParameters DefaultSensorParameters
        {
            // Each access builds a new instance, so callers can never affect one another through a
            // shared default.
            get { return new SensorParameters(); }
        }

        /// <summary>
        /// Queries the source in a task to determine if the source supports resistance connection types.
        /// </summary>
        /// <param name="source">The source to query.</param>
        /// <returns>An IEnumerable of ResistanceConnectionType values that specifies the supported resistance connection types.</returns>
        public IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source)
        {
            // The source argument is ignored; every source in this object reports the same list.
            // The getters below behave the same way.
            return supportedResistanceConnectionTypes;
        }

        /// <summary>
        /// Queries the source in a task to determine if the source supports excitation sources.
        /// </summary>
        /// <param name="source">The source to query.</param>
        /// <returns>An IEnumerable of ExcitationSource values that specifies the supported excitation sources.</returns>
        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            return supportedExcitationSources;
        }

        /// <summary>
        /// Queries the source in a task to determine if the source supports RTD types.
        /// </summary>
        /// <param name="source">The source to query.</param>
        /// <returns>An IEnumerable of RtdType values that specifies the supported RTD types.</returns>
        public IEnumerable<RtdType> GetSupportedRtdTypes(string source)
        {
            return supportedRtdTypes;
        }

        /// <summary>
        /// Queries the source in a task to determine if the source supports excitation values.
        /// </summary>
        /// <param name="source">The source to query.</param>
        /// <returns>An IEnumerable of double (float64) values that specifies the supported temperature excitation values.</returns>
        public IEnumerable<double> GetSupportedInternalExcitationValues(string source)
        {
            return supportedCurrentExcitationValues;
        }

        /// <summary>
        /// Queries the hardware for a source and returns the default range.
        /// </summary>
        /// <param name="source">The source to query.</param>
        /// <returns>The default range.</returns>
        public IRange GetDefaultRange(string source)
        {
            return defaultRange;
        }

        /// <summary>
        /// Queries the hardware for a source and returns the maximum range.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities object.</param>
        /// <param name="channelParameters">The channel parameter object.</param>
        /// <param name="sensorParameters">The sensor parameters object.</param>
        /// <returns>The maximum range.</returns>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // This takes the last range reported for the sensor as the maximum, so it relies on
            // the source listing its ranges in ascending order. Last throws
            // InvalidOperationException when no ranges are returned.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
        }
    }

    /// <summary>
    /// The SensorParameters class allows you to specify the characteristics of a resistance temperature detector sensor.
    /// </summary>
    public class SensorParameters : AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a <see cref="SensorParameters">SensorParameters</see> object with the specified values.
        /// </summary>
        /// <param name="minimum">The lowest expected temperature value in the configured units that you will be measuring with your task.</param>
        /// <param name="maximum">The highest expected temperature value in the configured units that you will be measuring with your task.</param>
        /// <param name="units">The units of temperature value.</param>
        /// <param name="resistanceConnectionType">The resistance connection configuration used for the sensor.</param>
        /// <param name="excitationValue">The excitation (in amperes) to pass through the RTD leads.</param>
        /// <param name="rtdType">The RTD type.</param>
        /// <param name="r0">The resistance of the element at 0 degrees Celsius.</param>
        /// <param name="a">The Callendar-Van Dusen constant A.</param>
        /// <param name="b">The Callendar-Van Dusen constant B.</param>
        /// <param name="c">The Callendar-Van Dusen constant C.</param>
        public SensorParameters(double minimum, double maximum, Units units, ResistanceConnectionType resistanceConnectionType, double excitationValue, RtdType rtdType, double r0, double a, double b, double c)
            : base(SensorType.Rtd, minimum, maximum, units)
        {
            ResistanceConnection = resistanceConnectionType;
            ExcitationValue = excitationValue;
            RtdType = rtdType;
            R0 = r0;
            A = a;
            B = b;
            C = c;
        }

        /// <summary>
        /// Default RTD parameters: two-wire connection and the constants declared on
        /// SensorCapabilities. The range and units come from the base constructor.
        /// </summary>
        internal SensorParameters()
            : base(SensorType.Rtd)
        {
            ResistanceConnection = ResistanceConnectionType.TwoWire;
            ExcitationValue = Rtd.SensorCapabilities.DefaultExcitationValue;
            RtdType = Rtd.SensorCapabilities.DefaultRtdTypeValue;
            R0 = SensorCapabilities.DefaultR0Value;
            A = SensorCapabilities.DefaultAValue;
            B = SensorCapabilities.DefaultBValue;
            C = SensorCapabilities.DefaultCValue;
        }

        /// <summary>
        /// Gets the RTD resistance configuration.
        /// </summary>
        /// <remarks>
        /// Some source module hardware supports only 2 and 4 wire configurations, while other source module
        /// hardware supports only a 3 and 4 wire configuration. Refer to the RTD module documentation, for specific
        /// hardware module information. For maximum accuracy, use the most appropriate resistance configuration for
        /// your sensor.
        /// </remarks>
        public ResistanceConnectionType ResistanceConnection { get; private set; }

        /// <summary>
        /// Gets the excitation value in amperes.
        /// </summary>
        public double ExcitationValue { get; private set; }

        /// <summary>
        /// Gets the RTD type.
        /// </summary>
        public RtdType RtdType { get; private set; }

        /// <summary>
        /// Gets the resistance of the element at 0 degrees Celsius.
        /// </summary>
        public double R0 { get; private set; }

        /// <summary>
        /// Gets the Callendar-Van Dusen standard coefficient value A.
        /// </summary>
        public double A { get; private set; }

        /// <summary>
        /// Gets the Callendar-Van Dusen standard coefficient value B.
        /// </summary>
        public double B { get; private set; }

        /// <summary>
        /// Gets the Callendar-Van Dusen standard coefficient value C.
        /// </summary>
        public double C { get; private set; }
    }
}
