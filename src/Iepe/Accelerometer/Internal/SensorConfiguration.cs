using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.Resources;
using I = NationalInstruments.InstrumentFramework.AnalogInput.Iepe;
using Strings = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;
using FrameworkStrings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Accelerometer.Internal
{
	/// <summary>
	/// The accelerometer sensor configuration. Contains the following accelerometer sensor
	/// specific <see cref="IAttribute"/>s for the <see cref="SensorConfiguration"/>:
	/// <see cref="SensorSensitivity"/>, and <see cref="SensorSensitivityUnits"/>.
	/// Inherits all <see cref="IAttribute"/>s to the
	/// <see cref="NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Internal.SensorConfiguration"/>.
	/// </summary>
	internal sealed class SensorConfiguration : I.Internal.SensorConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SensorConfiguration"/> class.
		/// </summary>
		/// <param name="deviceCapabilities">The capabilities of the DAQmx AI device for
		/// which this is a per channel IEPE sensor configuration.</param>
		/// <param name="uiInformation">The user interface information for the sensor.</param>
		public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) :
			base(deviceCapabilities, uiInformation)
		{
			// these sensitivity attributes currently are read only as they are owned by the driver
			SensorSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Coerce, new HelpSource("AnalogInput.Iepe.Accelerometer.SensorSensitivity"), UnitsFactory.CreateSensitivityUnits(InstrumentFramework.Units.MilliVoltsPerGravity, InstrumentFramework.Units.Gravity), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
			// Only millivolts per gravity is offered, so the units list has a single entry and the
			// unit conversion step only runs if a loaded or queried value differs from it.
			var unitsMap = new Dictionary<Units, string>()
			{
				{InstrumentFramework.Units.MilliVoltsPerGravity, FrameworkStrings.MilliVoltsPerGravity}
			};
			// Current and previous units start equal, so the first update does not convert the
			// sensitivity.
			SensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Coerce, new HelpSource("AnalogInput.Iepe.Accelerometer.SensorSensitivityUnits"), unitsMap, InstrumentFramework.Units.MilliVoltsPerGravity);
			// This holds the units the sensitivity value is currently expressed in, so a later
			// units change knows what to convert from.
			PreviousSensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.Coerce, new HelpSource("AnalogInput.Iepe.Accelerometer.PreviousSensorSensitivityUnits"), unitsMap, InstrumentFramework.Units.MilliVoltsPerGravity);
		}

		/// <inheritdoc />
		private SensorConfiguration(SensorConfiguration clone) : base(clone)
		{
			// Each attribute is duplicated rather than shared, so changing the copy leaves the
			// source configuration untouched.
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
		public override AnalogInput.Internal.SensorConfiguration Duplicate()
		{
			return new SensorConfiguration(this);
		}

		/// <inheritdoc />
		protected override IEnumerable<IAttribute> CollectSynchronizedIepeSensorAttributes()
		{
			// Only sensitivity and its units are synchronized; the previous units are internal
			// bookkeeping and stay per instance.
			return new List<IAttribute>()
			{
				SensorSensitivity,
				SensorSensitivityUnits
			};
		}

		/// <inheritdoc />
		protected override IEnumerable<IViewModelAttribute> CreateIepeSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			// Sensitivity uses explicit update, so a value is committed only when the user
			// confirms it, not on every keystroke.
			return new List<IViewModelAttribute>()
			{
				SensorSensitivity.CreateDoubleViewModelAttribute(instrument, parent, Strings.Sensitivity, NumericTextBoxInteractionModes.OnExplicitUpdate),
				SensorSensitivityUnits.CreateEnumViewModelAttribute(instrument, parent, Strings.SensitivityUnits, EnumControlType.ComboBox)
			};
		}

		/// <inheritdoc />
		protected override void QueryIepeSensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters channelParameters, out ISensorParameters baseSensorParameters)
		{
			// The driver returns base parameters; the cast assumes the query for this SensorType
			// yields accelerometer SensorParameters and throws otherwise.
			driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);
			var sensorParameters = (SensorParameters) baseSensorParameters;
			// Previous units follow the queried ones, so the next update does not convert the
			// value it just read.
			SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
			SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
		}

		/// <inheritdoc />
		protected override void ExchangeIepeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
		{
			// Both names come from the shared lexicon, so saved files use the same keys on export
			// and import.
			lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivity, SensorSensitivity, export);
			lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivityUnits, SensorSensitivityUnits, export);

			// After an import the loaded value is already in the loaded units; syncing the
			// previous units stops the next update from converting it again.
			if (!export)
			{
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		/// <inheritdoc />
		protected override void ResetIepeSensor(I.ISensorCapabilities sensorCapabilities, string source)
		{
			// This reads the static defaults of the capabilities type, not the sensorCapabilities
			// argument.
			var sensorParameters = SensorCapabilities.DefaultSensorParameters;
			SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
			SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			// Previous units are reset too, so a reset never triggers a conversion on the next
			// update.
			PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
		}

		/// <inheritdoc />
		protected override void UpdateIepeSensor(I.ISensorCapabilities sensorCapabilities, string source)
		{
			// The conversion runs only once per units change; updating the previous units
			// afterwards keeps repeated updates from converting again.
			if (SensorSensitivityUnitsChanged)
			{
				// The sensitivity is expressed per gravity, so the acceleration converter rescales
				// its denominator from the old units to the new ones.
				SensorSensitivity.ConvertSensitivityUnits(InstrumentFramework.Units.Gravity, PreviousSensorSensitivityUnits.CurrentValue,
					SensorSensitivityUnits.CurrentValue, UnitConverterUtility.ConvertAccelerationUnits, false);
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		/// <inheritdoc />
		protected override IRange GetMaximumIepeRange(I.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
		{
			// The cast assumes the active capabilities are accelerometer capabilities; the current
			// sensitivity goes into the range lookup.
			return ((ISensorCapabilities) sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
		}

		/// <inheritdoc />
		protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
		{
			// Range and value attributes of an accelerometer are acceleration quantities, so the
			// acceleration converter is used.
			doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertAccelerationUnits);
		}

		/// <inheritdoc />
		protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
		{
			// The adjusted range is the largest range the active capabilities allow for the
			// channel's source.
			return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
		}
	}
}
