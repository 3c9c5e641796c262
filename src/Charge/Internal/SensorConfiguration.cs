/*
 * Holds the charge sensor's per-channel configuration and adds an optional linear scale to the
 * common sensor attributes. A boolean ScaleEnabled attribute controls the scale. A separate
 * scale-type attribute exists for reading and writing the stored configuration, and
 * ExchangeSensorConfiguration translates between the two. ConfigureSensor sends the scale
 * parameters to the driver; when the scale is enabled, it first adjusts the range using that
 * scale. QuerySensor reads the parameters back into the same linear scale configuration. Duplicate
 * copies every attribute and the scale configuration.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale.Linear.Internal;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Charge.Internal
{
    internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration, IScalable
    {
        #region Private Fields

        /// <summary>
        /// Owns the linear scale settings. Scale parameters, view attributes, synchronized
        /// attributes, reset and configuration exchange are all delegated to it.
        /// </summary>
        private readonly ScaleConfiguration linearScaleConfiguration;
        /// <summary>
        /// Kept in step with ScaleEnabled during configuration exchange and reset. It offers None
        /// and Linear and is not among the synchronized attributes.
        /// </summary>
        private readonly IEnumAttribute<Scale.ScaleType> activeScaleType;

        #endregion

        #region Constructors

        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            linearScaleConfiguration = new ScaleConfiguration(deviceCapabilities);
            // The scale starts disabled; it is turned on through the toggle built in
            // CreateSensorViewModelAttributes.
            ScaleEnabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                                                                   UpdateBehavior.SessionStartAndSessionRestart,
                                                                   new HelpSource(this, "LinearScaleEnabled"),
                                                                   false);  
            // Its initial value is Linear even though ScaleEnabled starts false. The two agree
            // only after an export, import or reset sets one from the other.
            activeScaleType = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                                                                   UpdateBehavior.SessionStartAndSessionRestart,
                                                                   new HelpSource(this, "ActiveScaleType"),
                                                                   new Dictionary<Scale.ScaleType, string>
                                                                   {
                                                                       {Scale.ScaleType.None, Strings.None},
                                                                       {Scale.ScaleType.Linear, Strings.Linear}
                                                                   },
                                                                   Scale.ScaleType.Linear);            
        }
        #endregion

        /// <summary>
        /// Scale Enable attribute.
        /// </summary>
        public IBooleanAttribute ScaleEnabled { get; }

        /// <summary>
        /// Explicit IScalable implementation that forwards to the linear scale configuration, so
        /// reads and writes reach the same settings that ConfigureSensor sends.
        /// </summary>
        IScaleParameters IScalable.ScaleParameters
        {
            get { return linearScaleConfiguration.ScaleParameters; }
            set { linearScaleConfiguration.ScaleParameters = value; }
        }

        protected override ISensorParameters SensorParameters
        {
            get
            {
                // A new parameters object is built on every read from the current minimum, maximum
                // and units. It therefore reflects later attribute changes, but edits made to a
                // returned object are not kept.
                return new SensorParameters(Minimum.CurrentValue,
                                            Maximum.CurrentValue,
                                            Units.CurrentValue);
            }
        }

        #region Private Methods

        /// <summary>
        /// Copy constructor behind Duplicate. Each attribute and the scale configuration are copied
        /// through their own Duplicate calls instead of sharing references with the source.
        /// </summary>
        SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            linearScaleConfiguration = clone.linearScaleConfiguration.Duplicate();
            ScaleEnabled = clone.ScaleEnabled.Duplicate();
            activeScaleType = clone.activeScaleType.Duplicate();
        }
        #endregion

        #region ISensorConfiguration Members

        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // No charge attribute is reported as changing the layout, so every call returns an
            // empty list.
            return new List<IAttribute>();
        }

        public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            return new AnalogInput.ChannelParameters(name, enabled, source, terminalConfiguration, coupling);
        }

        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        /// <summary>
        /// Computes the scaled range from the current sensor parameters and the linear scale
        /// settings.
        /// </summary>
        public Controls.Range<double> CreateScaledRange()
        {
            return ScalingUtility.CreateScaledRange(SensorParameters, linearScaleConfiguration);
        }
        #endregion

        #region AnalogInput.Internal.SensorConfiguration Members

        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // ScaleEnabled comes first, followed by the linear scale's own attributes. The
            // scale-type mirror is left out because it is derived from ScaleEnabled at exchange
            // time.
            var synchronizedAttributes = new List<IAttribute>
            {
                ScaleEnabled
            };
            synchronizedAttributes.AddRange(linearScaleConfiguration.CollectSynchronizedAttributes());
            return synchronizedAttributes;
        }

        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();

            // All scale controls sit in one Linear Scale group, hidden from the table view. The
            // group holds the enable toggle followed by the scale's own attributes.
            var groupAttribute = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.LinearScale,
                                                                                         false,
                                                                                         false,
                                                                                         null,
                                                                                         new HelpSource(this, "LinearScaleConfigurationGroup"));
            var scaleAttributes = new List<IViewModelAttribute>
            {
                ScaleEnabled.CreateBooleanViewModelAttribute(instrument, parent, Strings.EnableScale, BooleanControlType.ToggleSwitch)
            };

            scaleAttributes.AddRange(linearScaleConfiguration.CreateViewModelAttributes(instrument, parent));
            groupAttribute.Children = scaleAttributes;
            groupAttribute.ShowInTable = false;

            viewModelAttributes.Add(groupAttribute);
            return viewModelAttributes;
        }

        protected override void ConfigureSensor(IDriverOperations driverOperations,
                                                IChannelParameters channelParameters,
                                                ISensorParameters sensorParameters,
                                                IUpdateInformation updateInformation)
        {
            // The scale's Enabled flag is overwritten from ScaleEnabled just before configuring.
            // The attribute, not the stored parameters, therefore decides whether scaling applies.
            var scaleParameters = linearScaleConfiguration.ScaleParameters;
            scaleParameters.Enabled = ScaleEnabled.CurrentValue;
            if (scaleParameters.Enabled)
            {
                // The range is adjusted only when the scale is enabled. The adjustment happens
                // before the driver call, so the driver receives the adjusted sensor parameters.
                sensorParameters.AdjustRange(linearScaleConfiguration);
            }

            driverOperations.ConfigureSensor(channelParameters, sensorParameters, scaleParameters, updateInformation);
        }

        protected override void QuerySensor(string sensorName, IDriverOperations driverOperations,
                                            out IChannelParameters baseChannelParameters,
                                            out ISensorParameters baseSensorParameters)
        {
            IScaleParameters scaleParameters;
            // The driver fills in the channel, sensor and scale parameters. The scale parameters
            // replace the linear configuration, and their Enabled flag sets ScaleEnabled.
            driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters, out scaleParameters);
            linearScaleConfiguration.ScaleParameters = scaleParameters;
            ScaleEnabled.CurrentValue = scaleParameters.Enabled;
        }

        /// <summary>
        /// Exchanges configuration so the ScaleEnabled and ActiveScaleType attributes are in sync.
        /// </summary>
        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon,
                                                            JContainer container,
                                                            bool export)
        {
            if (export)
            {
                // On export, the mirror is set from ScaleEnabled before it is written. For
                // example, ScaleEnabled true writes Linear and false writes None.
                activeScaleType.CurrentValue = ScaleEnabled.CurrentValue ? Scale.ScaleType.Linear : Scale.ScaleType.None;
                lexicon.ExchangeConfiguration(container, lexicon.ActiveScaleType, activeScaleType, export);
            }
            else
            {
                // On import, the mirror is read first and ScaleEnabled is derived from it. Any
                // stored value other than Linear, including None, leaves the scale disabled.
                lexicon.ExchangeConfiguration(container, lexicon.ActiveScaleType, activeScaleType, export);
                ScaleEnabled.CurrentValue = activeScaleType.CurrentValue == Scale.ScaleType.Linear;
            }
            // The scale settings themselves are exchanged after the enable state, in both
            // directions.
            linearScaleConfiguration.ExchangeConfiguration(lexicon, container, export);
        }

        protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // Reset disables the scale and sets the mirror to None so both agree, then restores
            // the scale settings. The capabilities and source are not consulted.
            ScaleEnabled.CurrentValue = false;
            activeScaleType.CurrentValue = Scale.ScaleType.None;
            linearScaleConfiguration.Reset();
        }

        /// <summary>
        /// Nothing in this configuration depends on the source or the active channels, so updates
        /// do nothing.
        /// </summary>
        protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities,
                                             IChannelParameters channelParameters,
                                             IEnumerable<IChannel> activeChannels) { }

        protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // The cast to the charge capabilities interface throws for any other capabilities
            // type. The range is then requested using the current sensor parameters.
            return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertChargeUnits);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Uses the maximum range of the capabilities active for the channel's source as the
            // adjusted range.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }
        #endregion
    }
}
