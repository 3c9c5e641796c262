using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Current
{
    /// <summary>
    /// Sensor parameters for a current channel.
    /// </summary>
    public class SensorParameters : AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters" /> class.
        /// </summary>
        /// <param name="minimum">Minimum limit.</param>
        /// <param name="maximum">Maximum limit.</param>
        /// <param name="units">Units of the measurement.</param>
        /// <param name="shuntLocation">The location of the shunt resistor.</param>
        /// <param name="shuntValue">The value of the shunt resistor.</param>
        public SensorParameters(double minimum, double maximum, Units units, ShuntLocation shuntLocation, double shuntValue)
            : base(SensorType.Current, minimum, maximum, units)
        {
            // Both values are set once here and have private setters, so the object does not
            // change after construction.
            this.ShuntLocation = shuntLocation;
            this.ShuntValue = shuntValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters" /> class with the default values for this channel.
        /// </summary>
        internal SensorParameters() : base(SensorType.Current)
        {
            // By default the shunt is external with a value of 0, meaning no shunt value has been
            // given yet.
            ShuntLocation = ShuntLocation.External;
            ShuntValue = 0;
        }

        /// <summary>
        /// Gets the location of the shunt resistor.
        /// </summary>
        public ShuntLocation ShuntLocation { get; private set; }

        /// <summary>
        /// Gets the value of the shunt resistor.
        /// </summary>
        public double ShuntValue { get; private set; }
    }
}
