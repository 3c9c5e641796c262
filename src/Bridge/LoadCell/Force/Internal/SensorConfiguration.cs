/*
 * Force load-cell configuration that differs from the shared load-cell base only in its unit
 * converter. Duplicate copies through the private clone constructor, so a copy keeps this concrete
 * type.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell.Force.Internal
{   
    internal sealed class SensorConfiguration : LoadCell.Internal.SensorConfiguration
    {
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) : base(deviceCapabilities, uiInformation)
        {
        }

        private SensorConfiguration(SensorConfiguration clone) : base(clone)
        {
        }

        /// <summary>
        /// The base class uses this converter when the units change, both to rescale the
        /// sensitivity and to convert other double attributes.
        /// </summary>
        protected override UnitConverterDelegate UnitConverter { get { return UnitConverterUtility.ConvertForceUnits; } }

        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }
    }
}
