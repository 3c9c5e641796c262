/*
 * Pressure variant of the load-cell sensor configuration: construction and cloning pass straight
 * to the base class, and the only added behavior is supplying the pressure unit converter through
 * the overridden property.
 */
using JetBrains.Annotations;
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell.Pressure.Internal {
	internal sealed class  SensorConfiguration : LoadCell.Internal.SensorConfiguration{
		public SensorConfiguration([NotNull] IDeviceCapabilities deviceCapabilities, [NotNull] UIInformation uiInformation)
			: base(deviceCapabilities, uiInformation) {
		}

		private SensorConfiguration([NotNull] SensorConfiguration clone)
			: base(clone){
		}

		protected override UnitConverterDelegate UnitConverter => UnitConverterUtility.ConvertPressureUnits;

		/// <summary>
		/// Copies through the private constructor so the duplicate keeps this pressure-specific
		/// type and its converter.
		/// </summary>
		public override AnalogInput.Internal.SensorConfiguration Duplicate() => new SensorConfiguration(this);
	}
}
