using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple
{
    /// <summary>
    /// Represents the configuration parameters specific to a Thermocouple sensor.
    /// </summary>
    public class SensorParameters : NationalInstruments.InstrumentFramework.AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="minimum">
        /// The minimum value of the input range.
        /// You must specify a value in the supported input range of the sensor.
        /// </param>
        /// <param name="maximum">
        /// The maximum value of the input range.
        /// You must specify a value in the input range supported by the sensor.
        /// </param>
        /// <param name="units">
        /// Units are currently restricted to metric measurements values of which specify
        /// the engineering units in which the data is converted when acquired.
        /// Refer to the physical device's documentation for supported unit conversions.
        /// Specifying units unsupported by the device results in an exception being thrown.
        /// </param>
        /// <param name="thermocoupleType">
        /// The type of thermocouple.
        /// You must set this value to a thermocouple type supported by the individual channel.
        /// </param>
        /// <param name="cjcSource">
        /// The cold junction compensation source to use for thermocouple measurements,
        /// which can either be the built-in CJC or a constant temperature value entered by the user.
        /// </param>
        /// <param name="cjcConstantTemperature">
        /// The cold junction compensation constant temperature.
        /// This value is required when the CJC source is set to <see cref="CjcSource.ConstantValue"/>.
        /// </param>
        /// <param name="cjcSensorSource">
        /// The cold junction compensation sensor source name.
        /// If not null or <see cref="String.Empty"/>, an external temperature sensor connected to the
        /// specified device playing the CJC role will be used.
        /// If null or null or <see cref="String.Empty"/>, the internal CJC of the called device playing the CJC role will be used.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Null is valid. Perf.")]
        public SensorParameters(double minimum, double maximum, Units units, ThermocoupleType thermocoupleType, CjcSource cjcSource, double cjcConstantTemperature, string cjcSensorSource)
            : base(AnalogInput.SensorType.Thermocouple, minimum, maximum, units)
        {
            // The values are stored without checking them against the sensor's capabilities; the
            // caller has to supply supported values.
            this.ThermocoupleType = thermocoupleType;
            this.CjcSource = cjcSource;
            this.CjcConstantTemperature = cjcConstantTemperature;
            this.CjcSensorSource = cjcSensorSource;
        }

        /// <summary>
        /// Defaults used by DefaultSensorParameters. It leaves the range and units to the base
        /// class.
        /// </summary>
        internal SensorParameters()
            : base(AnalogInput.SensorType.Thermocouple)
        {
            this.ThermocoupleType = ThermocoupleType.J;
            this.CjcSource = CjcSource.BuiltIn;
            // NaN marks the constant temperature as unset; it only matters when the CJC source is
            // ConstantValue. DefaultCjcConstantTemperature is not used here.
            this.CjcConstantTemperature = double.NaN;
            // An empty string selects the internal CJC of the device, as described for the public
            // constructor.
            this.CjcSensorSource = String.Empty;
        }

        /// <summary>
        /// Gets the type of thermocouple.
        /// You must set this value to a thermocouple type supported by the individual channel.
        /// </summary>
        public ThermocoupleType ThermocoupleType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the cold junction compensation source to use for thermocouple measurements,
        /// which can either be the built-in CJC or a constant temperature value entered by the user.
        /// </summary>
        public CjcSource CjcSource
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the cold junction compensation constant temperature.
        /// This value is required when the CJC source is set to <see cref="CjcSource.ConstantValue"/>.
        /// </summary>
        public double CjcConstantTemperature
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the cold junction compensation sensor source name.
        /// If not null or <see cref="String.Empty"/>, an external temperature sensor connected to the
        /// specified device playing the CJC role will be used.
        /// If null or null or <see cref="String.Empty"/>, the internal CJC of the called device playing the CJC role will be used.
        /// </summary>
        public string CjcSensorSource
        {
            get;
            private set;
        }
    }
}
