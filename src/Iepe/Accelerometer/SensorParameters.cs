/*
 * Holds accelerometer sensor parameters and adds sensitivity units to the base values; the public
 * constructor takes explicit values and the internal one supplies the defaults.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Accelerometer
{
    public class SensorParameters : NationalInstruments.InstrumentFramework.AnalogInput.Iepe.SensorParameters
    {
        public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits)
            : base(SensorType.Accelerometer, minimum, maximum, units, sensitivity)
        {
            SensitivityUnits = sensitivityUnits;
        }
        /// <summary>
        /// Defaults pair the 100.0 sensitivity with millivolts per gravity.
        /// </summary>
        internal SensorParameters()
        : base(SensorType.Accelerometer, SensorCapabilities.DefaultSensorSensitivity)
        {
            SensitivityUnits = Units.MilliVoltsPerGravity;
        }

        /// <summary>
        /// With a protected setter, only the constructors and subclasses can assign the units.
        /// </summary>
        public override Units SensitivityUnits { get; protected set; }
    }
}
