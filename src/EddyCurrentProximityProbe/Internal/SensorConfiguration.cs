/*
 * Holds the per-channel settings for an eddy current proximity probe: a sensitivity value, its
 * units, and a hidden record of the units that value is currently expressed in. The current
 * attribute values are packed into SensorParameters for range lookups and driver configuration.
 * Querying the driver, importing a saved configuration and resetting each set the value and both
 * units together, so nothing is converted afterwards. UpdateSensor compares the current and
 * previous units and rescales the value only when they differ, then records the new units so the
 * next update leaves the value alone.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.Resources;
using AI = NationalInstruments.InstrumentFramework.AnalogInput;
using Strings = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;
using FrameworkStrings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe.Internal
{
	/// <summary>
	/// The Eddy Current Prozimity Probe sensor configuration. Contains the following Eddy Current Prozimity Probe
	/// sensor specific <see cref="IAttribute"/>s for the <see cref="SensorConfiguration"/>:
	///  <see cref="SensorSensitivity"/> and <see cref="SensorSensitivityUnits"/>.
	/// Inherits all <see cref="IAttribute"/>s to the
	/// <see cref="NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration"/>.
	/// </summary>
	internal sealed class SensorConfiguration : AI.Internal.SensorConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SensorConfiguration"/> class.
		/// </summary>
		/// <param name="deviceCapabilities">The capabilities of the DAQmx AI device for
		/// which this is a per channel sensor configuration.</param>
		/// <param name="uiInformation">The user interface information for the sensor.</param>
		public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) :
			base(deviceCapabilities, uiInformation)
		{
			// The sensitivity units and the previous-units record share this map, so both can hold
			// the same three values.
			var unitsMap = new Dictionary<Units, string>
			{
				{InstrumentFramework.Units.MillivoltPerMil, FrameworkStrings.MillivoltPerMil},
				{InstrumentFramework.Units.MillivoltPerMillimeter, FrameworkStrings.MillivoltPerMillimeter},
				{InstrumentFramework.Units.MillivoltPerMicron, FrameworkStrings.MillivoltPerMicron}
			};
			// The bounds are negative and positive infinity, so the value is never limited by
			// range. It reads DefaultSensorSensitivity, declared at the bottom of the class; as a
			// static field it is set before any instance is built.
			SensorSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Coerce, new HelpSource(this, nameof(SensorSensitivity)), UnitsFactory.CreateSensitivityUnits(InstrumentFramework.Units.MillivoltPerMil, InstrumentFramework.Units.Gravity), double.NegativeInfinity, double.PositiveInfinity, DefaultSensorSensitivity);
			// The units start at MillivoltPerMil, the same as the previous-units record below, so
			// SensorSensitivityUnitsChanged starts out false.
			SensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Coerce, new HelpSource(this, nameof(SensorSensitivityUnits)), unitsMap, InstrumentFramework.Units.MillivoltPerMil);
			PreviousSensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Coerce, new HelpSource(this, nameof(PreviousSensorSensitivityUnits)), unitsMap, InstrumentFramework.Units.MillivoltPerMil);
		}
		
		/// <inheritdoc />
		private SensorConfiguration(SensorConfiguration clone) : base(clone)
		{
			// All three attributes are duplicated together, so the copy keeps the link between the
			// value and the units it is expressed in.
			SensorSensitivity = clone.SensorSensitivity.Duplicate();
			SensorSensitivityUnits = clone.SensorSensitivityUnits.Duplicate();
			PreviousSensorSensitivityUnits = clone.PreviousSensorSensitivityUnits.Duplicate();
		}
		
		/// <summary>
		/// Gets the sensor sensitivity <see cref="DoubleAttribute"/>.
		/// </summary>
		public IDoubleAttribute SensorSensitivity { get; }

		/// <summary>
		/// Gets the sensor sensitivity units <see cref="EnumAttribute"/>.
		/// </summary>
		public IEnumAttribute<Units> SensorSensitivityUnits { get; }

		/// <summary>
		/// Gets the previous sensor sensitivity units <see cref="EnumAttribute"/>.
		/// </summary>
		public IEnumAttribute<Units> PreviousSensorSensitivityUnits { get; }

		/// <summary>
		/// Returns <see langword="true"/> if the current sensor sensitivity units are different from the previous ones.
		/// </summary>
		public bool SensorSensitivityUnitsChanged => !SensorSensitivityUnits.CurrentValue.Equals(PreviousSensorSensitivityUnits.CurrentValue);

		/// <inheritdoc />
        protected override ISensorParameters SensorParameters => new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, SensorSensitivity.CurrentValue, SensorSensitivityUnits.CurrentValue);
		
		/// <inheritdoc />
		public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
		{
			// No attribute here triggers a layout change, so changing the units does not rebuild
			// the layout.
			return Enumerable.Empty<IAttribute>();
		}

		/// <inheritdoc />
		public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
		{
			// Only the base channel settings are used; the probe adds no channel-specific ones.
			return new ChannelParameters(name, enabled, source, terminalConfiguration, coupling);
		}
		
		/// <inheritdoc />
		public override AI.Internal.SensorConfiguration Duplicate()
		{
			return new SensorConfiguration(this);
		}

		/// <inheritdoc />
		protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
		{
			// Only the value and its units are synchronized; the previous-units record is internal
			// bookkeeping and stays per instance.
			return new List<IAttribute>()
			{
				SensorSensitivity,
				SensorSensitivityUnits
			};
		}

		/// <inheritdoc />
		protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			// The view shows the value and its units only; the previous-units record is never
			// shown.
			return new List<IViewModelAttribute>()
			{
				SensorSensitivity.CreateDoubleViewModelAttribute(instrument, parent, Strings.Sensitivity, NumericTextBoxInteractionModes.OnExplicitUpdate),
				SensorSensitivityUnits.CreateEnumViewModelAttribute(instrument, parent, Strings.SensitivityUnits, EnumControlType.ComboBox)
			};
		}

		/// <inheritdoc />
		protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
		{
			// The driver call gets the parameters unchanged, including the sensitivity and its
			// units.
			driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
		}

		/// <inheritdoc />
		protected override void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters channelParameters, out ISensorParameters baseSensorParameters)
		{
			// The driver fills both out parameters before the sensitivity attributes are updated
			// from them.
			driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);
			// This cast throws if the driver returns parameters of another sensor type.
			var sensorParameters = (SensorParameters) baseSensorParameters;
			SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
			SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			// The queried value is already in the queried units, so the next update must not
			// convert it again.
			PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
		}

		/// <inheritdoc />
		protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
		{
			// The saved configuration uses the same lexicon entries that the IEPE accelerometer
			// configuration uses for its sensitivity and units.
			lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivity, SensorSensitivity, export);
			lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivityUnits, SensorSensitivityUnits, export);

			// On import the value arrives already in the imported units, so the record must match
			// them, or the next update would convert the value a second time.
			if (!export)
			{
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		/// <inheritdoc />
		protected override void ResetSensor(AI.ISensorCapabilities sensorCapabilities, string source)
		{
			// Reset loads the capabilities defaults of 100 in MillivoltPerMillimeter, not the
			// constructor's 200 in MillivoltPerMil.
			var sensorParameters = SensorCapabilities.DefaultSensorParameters;
			SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
			SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			// Setting the previous units to the reset units keeps the next update from rescaling
			// the default value.
			PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
		}

		/// <inheritdoc />
        protected override void UpdateSensor(AI.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
		{
			var eddyProbeCapabilities = (ISensorCapabilities) sensorCapabilities;
			// This is true only after the user picks different units; query, import and reset all
			// leave it false.
			if (SensorSensitivityUnitsChanged)
			{
                // The value is rescaled from the previous units to the new ones with the distance
                // converter. For example, 200 mV/mil becomes about 7874 mV/mm, because one mil is
                // 0.0254 mm.
                SensorSensitivity.ConvertSensitivityUnits(InstrumentFramework.Units.Gravity, PreviousSensorSensitivityUnits.CurrentValue,
                    SensorSensitivityUnits.CurrentValue, UnitConverterUtility.ConvertDistanceUnits, false);
				// Recording the new units here stops a second update from converting the value
				// again.
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		/// <inheritdoc />
		protected override IRange GetMaximumRange(AI.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
		{
			// Each read of SensorParameters builds a new object from the current attributes, so
			// the range reflects the latest sensitivity and units.
			return ((ISensorCapabilities) sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
		}

		/// <inheritdoc />
		protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
		{
			// Minimum, maximum and other unit-bearing values are converted with the distance
			// converter, the same one used for the sensitivity.
			doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertDistanceUnits);
		}

		/// <inheritdoc />
		protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
		{
			// The adjusted range is simply the maximum range that the active capabilities report
			// for the channel's source.
			return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
		}

        /// <summary>
        /// This is the value used at construction; reset takes its default from SensorCapabilities
        /// instead.
        /// </summary>
        private static readonly double DefaultSensorSensitivity = 200.0;
	}
}
