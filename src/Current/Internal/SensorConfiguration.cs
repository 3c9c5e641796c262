/*
 * Holds the current sensor's per-channel configuration and adds a shunt location and a shunt
 * resistance value to the common sensor attributes. Both are packed into a new SensorParameters on
 * each read, sent to the driver in ConfigureSensor and read back in QuerySensor. The supported
 * shunt locations and the default shunt value come from the sensor capabilities for each source.
 * UpdateSensor keeps the location valid for the source and makes the value read-only for an
 * internal shunt. ResetSensor restores both defaults.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Current.Internal
{
    internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
    {
        #region Constructors
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // The location attribute starts with both locations offered;
            // UpdateShuntLocationAttribute later narrows them to the ones the source supports.
            ShuntLocation = CreateShuntLocationAttribute(deviceCapabilities);
            // Shunt value is in ohms and must be at least 1E-07, with no upper limit; it starts at
            // that same minimum, so a real value comes from ResetSensor or from the device.
            ShuntValue = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SessionStartAndSessionRestart,
                new HelpSource(this, "ShuntValue"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Ohms),
                1E-07,
                Double.PositiveInfinity,
                1E-07);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// External and Internal are offered until the capabilities narrow the list, and External
        /// is the starting value.
        /// </summary>
        IEnumAttribute<ShuntLocation> CreateShuntLocationAttribute(IDeviceCapabilities deviceCapabilities)
        {
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SessionStartAndSessionRestart,
                new HelpSource(this, "ShuntLocation"),
                new Dictionary<ShuntLocation, string>
                {
                    {AnalogInput.ShuntLocation.External, Strings.External},
                    {AnalogInput.ShuntLocation.Internal, Strings.Internal},
                },
                AnalogInput.ShuntLocation.External);
        }

        /// <summary>
        /// Replaces the offered locations with those the capabilities support for the source. It
        /// keeps the requested value if it is supported and otherwise falls back to the source
        /// default. For example, requesting External on a source that supports only Internal
        /// selects that source's default instead.
        /// </summary>
        void UpdateShuntLocationAttribute(ISensorCapabilities sensorCapabilities, string source, ShuntLocation value)
        {
            ShuntLocation defaultValue;
            var supportedValues = sensorCapabilities.GetSupportedShuntLocations(DeviceCapabilities, source, out defaultValue);
            var currentValue = supportedValues.Contains(value) ? value : defaultValue;
            ShuntLocation.UpdateSupportedValues(supportedValues, EnumValueInformationFormatter, currentValue);
        }

        /// <summary>
        /// Only the default is used from this first capabilities call. Passing it to the update
        /// queries the capabilities again and also resets the offered list.
        /// </summary>
        void ResetShuntLocationAttribute(ISensorCapabilities sensorCapabilities, string source)
        {
            ShuntLocation defaultValue;
            sensorCapabilities.GetSupportedShuntLocations(DeviceCapabilities, source, out defaultValue);

            UpdateShuntLocationAttribute(sensorCapabilities, source, defaultValue);
        }

        #endregion

        #region Properties

        public IEnumAttribute<ShuntLocation> ShuntLocation { get; }

        public IDoubleAttribute ShuntValue { get; }

        protected override ISensorParameters SensorParameters
        {
            get
            {
                // Built fresh on each read from the current attribute values, including the shunt
                // location and value.
                return new SensorParameters(
                    Minimum.CurrentValue,
                    Maximum.CurrentValue,
                    Units.CurrentValue,
                    ShuntLocation.CurrentValue,
                    ShuntValue.CurrentValue);
            }
        }

        #endregion

        #region ISensorConfiguration Members

        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // Changing the shunt location is reported as a layout change, because UpdateSensor
            // switches the shunt value between read-only and editable depending on it.
            return new List<IAttribute>
            {
                ShuntLocation
            };
        }

        public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            return new AnalogInput.ChannelParameters(name, enabled, source, terminalConfiguration, coupling);
        }

        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // Both shunt attributes are returned for synchronization, location first.
            return new List<IAttribute>
            {
                ShuntLocation,
                ShuntValue
            };
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Copy constructor behind Duplicate. The shunt attributes are copied through their own
        /// Duplicate calls instead of sharing references.
        /// </summary>
        SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            ShuntLocation = clone.ShuntLocation.Duplicate();
            ShuntValue = clone.ShuntValue.Duplicate();
        }

        #endregion

        #region AnalogInput.Internal.SensorConfiguration Members

        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // Shows the location as a combo box and the shunt value as a numeric box in
            // MaximumOnly interaction mode.
            return new List<IViewModelAttribute>
            {
                ShuntLocation
                    .CreateEnumViewModelAttribute(
                        instrument,
                        parent,
                        Strings.ShuntLocation,
                        EnumControlType.ComboBox),
                ShuntValue
                    .CreateDoubleViewModelAttribute(
                        instrument,
                        parent,
                        Strings.ShuntValue,
                        NationalInstruments.Controls.NumericTextBoxInteractionModes.MaximumOnly)
            };
        }

        protected override void ConfigureSensor(IDriverOperations driverOperations,
                                                IChannelParameters channelParameters,
                                                ISensorParameters sensorParameters,
                                                IUpdateInformation updateInformation)
        {
            // No scale parameters are passed here; the shunt settings travel inside the sensor
            // parameters.
            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        protected override void QuerySensor(string sensorName, IDriverOperations driverOperations,
                                            out IChannelParameters channelParameters,
                                            out ISensorParameters baseSensorParameters)
        {
            // The cast assumes the driver returns current sensor parameters and throws otherwise.
            // The shunt values are copied into the attributes without being checked against the
            // locations the source supports.
            driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);
            var sensorParameters = (SensorParameters)baseSensorParameters;
            ShuntLocation.CurrentValue = sensorParameters.ShuntLocation;
            ShuntValue.CurrentValue = sensorParameters.ShuntValue;
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon,
                                                            JContainer container,
                                                            bool export)
        {
            // Location is exchanged before value, in both directions.
            lexicon.ExchangeConfiguration(container, lexicon.ShuntLocation, ShuntLocation, export);
            lexicon.ExchangeConfiguration(container, lexicon.ShuntValue, ShuntValue, export);
        }

        protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // The cast throws if the capabilities object is not the current sensor interface.
            var castSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            // Location is reset before the value. The read-only state of the value stays as it was
            // until UpdateSensor runs.
            ResetShuntLocationAttribute(castSensorCapabilities, source);
            ShuntValue.CurrentValue = castSensorCapabilities.GetDefaultShuntValue(DeviceCapabilities, source);
        }

        protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities,
                                             IChannelParameters channelParameters,
                                             IEnumerable<IChannel> activeChannels)
        {
            var castSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            // Validating the location first ensures the internal-shunt check below sees a location
            // the source supports.
            UpdateShuntLocationAttribute(castSensorCapabilities, channelParameters.Source, ShuntLocation.CurrentValue);
            // The device knows its internal shunt, so with an internal shunt the value follows the
            // source default and is read-only; the user supplies the value of an external shunt.
            if (ShuntLocation.CurrentValue == AnalogInput.ShuntLocation.Internal)
            {
                ShuntValue.CurrentValue = castSensorCapabilities.GetDefaultShuntValue(DeviceCapabilities, channelParameters.Source);
                ShuntValue.MarkReadOnly();
                return;
            }

            // The external location gives control back to the attribute's normal access rules and
            // undoes an earlier MarkReadOnly.
            ShuntValue.UpdateReadWriteAccess();
        }

        protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // Asks the current sensor capabilities for the range, using shunt settings from the
            // current attributes.
            return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // Updating Units does not change any of the current Double Attribute properties i.e. Value, Min, Max, etc.
            // Thereby no action needs to be taken in this method.
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Returns the current Range adjusted by gain and other attributes which will contribute to GetStoredOffsetAndGainAdjust.
            // The Range returned by the sensor matches the Range of DAQmx.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }
        #endregion
    }
}
