/*
 * Holds dynamic force sensor parameters and adds sensitivity units to the base values; the public
 * constructor takes all values and the internal one supplies the defaults.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.DynamicForce
{
    public class SensorParameters : NationalInstruments.InstrumentFramework.AnalogInput.Iepe.SensorParameters
    {
        public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits)
            : base(SensorType.DynamicForce, minimum, maximum, units, sensitivity)
        {
            SensitivityUnits = sensitivityUnits;
        }

        /// <summary>
        /// Defaults pair the 2.25 sensitivity with millivolts per newton.
        /// </summary>
        internal SensorParameters()
        : base(SensorType.DynamicForce, SensorCapabilities.DefaultSensorSensitivity)
        {
            SensitivityUnits = Units.MillivoltsPerNewton;
        }

        /// <summary>
        /// With a protected setter, only the constructors and subclasses can assign the units.
        /// </summary>
        public override Units SensitivityUnits { get; protected set; }
    }
}
