using NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Lvdt.Internal
{
    /// <summary>
    /// SensorConfiguration class for configuring a LVDT sensor.
    /// </summary>
    internal sealed class SensorConfiguration : Displacement.Internal.SensorConfiguration
    {
        /// <summary>
        /// Enumerable of supported Units Enums and their mapping to the ratiometric version of that units.
        /// </summary>
        private static readonly IDictionary<Units, Units> RatiometricUnitsConverter = new Dictionary<Units, Units>()
        {
            { InstrumentFramework.Units.Millimeters, InstrumentFramework.Units.MillimetersPerVolt },
            { InstrumentFramework.Units.Inches, InstrumentFramework.Units.InchesPerVolt }
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration" /> class.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="uiInformation">UI information about the sensor.</param>
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) : base(deviceCapabilities, uiInformation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration" /> class.
        /// </summary>
        /// <param name="clone">Clone to initialize with.</param>
        private SensorConfiguration(SensorConfiguration clone) : base(clone)
        {
        }

        /// <summary>
        /// Gets a function which kestrel can use to convert between displacement units when the current units are changed.
        /// </summary>
        protected override UnitConverterDelegate UnitConverter
        {
            get
            {
                // A new delegate is built on every read; callers that compare delegates by
                // reference will see a different instance each time.
                return new UnitConverterDelegate(UnitConverterUtility.ConvertDistanceUnits);
            }
        }

        /// <summary>
        /// Duplicates this instance.
        /// </summary>
        /// <returns>Duplicate of this instance.</returns>
        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            // The private copy constructor duplicates every attribute through the base chain, so
            // the copy shares no attribute objects with this instance.
            return new SensorConfiguration(this);
        }

        /// <summary>
        /// Gets the analog input ratiometric units for the specified units in the current configuration context.
        /// </summary>
        /// <param name="sensorUnits">Sensor value units.</param>
        /// <returns>Digitizer ratiometric units of the configured sensor.</returns>
        protected override Units RatiometricUnits(Units sensorUnits)
        {
            // Only Millimeters and Inches have a ratiometric mapping; any other units throw
            // KeyNotFoundException here, so adding a units choice to the sensor also needs an
            // entry in the map.
            return RatiometricUnitsConverter[sensorUnits];
        }

        /// <summary>
        /// Gets the IRange supported by a specific sensor in the current configuration context and excitation context.
        /// </summary>
        /// <param name="channelParameters">Channel Parameters.</param>
        /// <returns>Minimum and Maximum Limits, and resolution.</returns>
        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // The range is always the maximum for the active capabilities of the channel's source,
            // so the adjusted range equals the maximum range for this sensor.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }
    }
}
