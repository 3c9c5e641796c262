/*
 * Keeps the acceleration-charge sensor settings for a channel as attributes and turns them into
 * driver parameters. The sensitivity value is tracked with two unit attributes: the units the user
 * selected, and the units the value is currently expressed in. QuerySensor, import and ResetSensor
 * set both unit attributes to the same value, because the value already matches them. UpdateSensor
 * converts the value only when the two differ, then aligns them. The SensorParameters property
 * snapshots the attributes on each read and feeds range queries, which CompositeSensorCapabilities
 * routes to the first member that lists the channel's source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationCharge.Internal
{
	using UnitsEnum = Units;

	internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities, AnalogInput.ISensorCapabilities
	{
		public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
			: base(sensorCapabilitiesList)
		{
		}

		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
		{
			// If several members list the same source, the first in list order answers. First
			// throws when no member lists it, and the cast requires that member to implement this
			// namespace's ISensorCapabilities rather than only AnalogInput's.
			return ((ISensorCapabilities)SensorCapabilitiesList.First((AnalogInput.ISensorCapabilities sc) => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
		}
	}
	internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
	{
		/// <summary>
		/// True when the selected units differ from the units the sensitivity value is in;
		/// UpdateSensor uses this to decide whether to convert.
		/// </summary>
		private bool SensorSensitivityUnitsChanged => !SensorSensitivityUnits.CurrentValue.Equals(PreviousSensorSensitivityUnits.CurrentValue);

		public IDoubleAttribute SensorSensitivity { get; }

		public IEnumAttribute<Units> SensorSensitivityUnits { get; }

		/// <summary>
		/// Never shown to the user. It records the units of the current SensorSensitivity value, so
		/// a units change is converted from the right starting point.
		/// </summary>
		public IEnumAttribute<Units> PreviousSensorSensitivityUnits { get; }

		/// <summary>
		/// A new object is built on each read from the attributes' current values, so later
		/// attribute changes do not alter an object already handed out.
		/// </summary>
		protected override ISensorParameters SensorParameters => new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, SensorSensitivity.CurrentValue, SensorSensitivityUnits.CurrentValue);

		public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
			: base(deviceCapabilities, uiInformation)
		{
			SensorParameters defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
			// Only the default unit is offered; ResetSensor rebuilds the choices with that same
			// single unit.
			Dictionary<Units, string> supportedSensitivityUnits = new Dictionary<Units, string>
			{
				{
					defaultSensorParameters.SensitivityUnits,
					UnitsFactory.CreateSensitivityUnits(defaultSensorParameters.SensitivityUnits, UnitsEnum.Gravity).FormattedUnits
				}
			};
			SensorSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationCharge.SensorSensitivity"), UnitsFactory.CreateSensitivityUnits(UnitsEnum.MilliVoltsPerGravity, UnitsEnum.Gravity), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
			SensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationCharge.SensorSensitivityUnits"), supportedSensitivityUnits, UnitsEnum.MilliVoltsPerGravity);
			PreviousSensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationCharge.PreviousSensorSensitivityUnits"), supportedSensitivityUnits, UnitsEnum.MilliVoltsPerGravity);
		}

		/// <summary>
		/// Each attribute is duplicated rather than shared. An attribute added to the class must
		/// also be duplicated here, or its get-only property stays null in the copy.
		/// </summary>
		private SensorConfiguration(SensorConfiguration clone)
			: base(clone)
		{
			SensorSensitivity = clone.SensorSensitivity.Duplicate();
			SensorSensitivityUnits = clone.SensorSensitivityUnits.Duplicate();
			PreviousSensorSensitivityUnits = clone.PreviousSensorSensitivityUnits.Duplicate();
		}

		/// <summary>
		/// No sensor attribute here changes which controls are shown, unlike the four-wire
		/// configuration, where ExcitationSource does.
		/// </summary>
		public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
		{
			return Enumerable.Empty<IAttribute>();
		}

		public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
		{
			return new ChannelParameters(name, enabled, source, terminalConfiguration, coupling);
		}

		public override AnalogInput.Internal.SensorConfiguration Duplicate()
		{
			return new SensorConfiguration(this);
		}

		/// <summary>
		/// PreviousSensorSensitivityUnits is listed with the two visible attributes, so the base
		/// class handles the units pair together.
		/// </summary>
		protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
		{
			return new List<IAttribute>
			{
				SensorSensitivity,
				SensorSensitivityUnits,
				PreviousSensorSensitivityUnits
			};
		}

		protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			return new List<IViewModelAttribute>
			{
				SensorSensitivity.CreateDoubleViewModelAttribute(instrument, parent, Strings.Sensitivity, NumericTextBoxInteractionModes.DecimalMaskedEdit),
				SensorSensitivityUnits.CreateEnumViewModelAttribute(instrument, parent, Strings.SensitivityUnits, EnumControlType.ComboBox)
			};
		}

		protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
		{
			driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
		}

		protected override void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
		{
			driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters);
			// Assumes the driver returns this namespace's SensorParameters for SensorType; any
			// other type throws InvalidCastException here.
			SensorParameters sensorParameters = (SensorParameters)baseSensorParameters;
			SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
			// The queried value and units arrive as a consistent pair, so no conversion is done
			// here, and Previous follows so the next update does not convert them again.
			SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
		}

		protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
		{
			lexicon.ExchangeConfiguration(container, lexicon.SensorSensitivity, SensorSensitivity, export);
			lexicon.ExchangeConfiguration(container, lexicon.SensorSensitivityUnits, SensorSensitivityUnits, export);
			// This runs only on import. The imported sensitivity is already in the imported units,
			// so Previous is aligned to stop the next UpdateSensor from converting it a second
			// time. Previous itself is never written to or read from the container.
			if (!export)
			{
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		/// <summary>
		/// Restores the default sensitivity and sets both unit attributes to the same default, so
		/// the next UpdateSensor sees no units change and leaves the value as it is.
		/// </summary>
		protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
		{
			SensorParameters defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
			SensorSensitivity.CurrentValue = defaultSensorParameters.Sensitivity;
			// Only the default sensitivity unit is offered, as in the constructor: the capabilities'
			// Units are the measurement units, and these capabilities list no sensitivity units.
			IEnumerable<Units> units = new[] { defaultSensorParameters.SensitivityUnits };
			Dictionary<Units, string> supportedSensitivityUnits = new Dictionary<Units, string>();
			foreach (Units item in units)
			{
				IUnits sensitivityUnits = UnitsFactory.CreateSensitivityUnits(item, UnitsEnum.Gravity);
				supportedSensitivityUnits.Add(item, sensitivityUnits.FormattedUnits);
			}
			SensorSensitivityUnits.UpdateSupportedEnumValuePairsAndValue(supportedSensitivityUnits, defaultSensorParameters.SensitivityUnits);
			PreviousSensorSensitivityUnits.UpdateSupportedEnumValuePairsAndValue(supportedSensitivityUnits, defaultSensorParameters.SensitivityUnits);
		}

		/// <summary>
		/// Conversion runs before Previous is updated, because it needs the old units as its
		/// source. For example, with Previous = MilliVoltsPerGravity and another unit selected, the
		/// value is converted from the first unit to the second with Gravity as the acceleration
		/// part. Previous then becomes the second unit, so a repeat call finds no change and does
		/// not convert again.
		/// </summary>
		protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
		{
			if (SensorSensitivityUnitsChanged)
			{
				SensorSensitivity.ConvertSensitivityUnits(UnitsEnum.Gravity, PreviousSensorSensitivityUnits.CurrentValue, SensorSensitivityUnits.CurrentValue, UnitConverterUtility.ConvertAccelerationUnits, false);
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
		{
			return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(base.DeviceCapabilities, channelParameters, SensorParameters);
		}

		protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
		{
			// The base class chooses which attribute and units to convert; this sensor supplies
			// the acceleration converter.
			doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertAccelerationUnits);
		}

		protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
		{
			// The adjusted range is the full maximum range of the capabilities active for the
			// channel's source; nothing is narrowed here.
			return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
		}
	}
}
