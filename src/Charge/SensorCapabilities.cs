using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Charge
{
    /// <summary>
    /// Represents information about the capabilities of an Analog Input channel that has a
    /// built-in <see cref="SensorType.Charge"/> sensor. Use this class
    /// to determine which properties of the sensor you can configure and what values you can set
    /// for the properties.
    /// </summary>
    /// <example>
    /// The following code illustrates obtaining the sensor capabilities object for a specific channel,
    /// and using it to get the maximum range for the sensor on the channel.
    /// <code>
    /// using (var device = Device.OpenDevice("cDAQ1Mod1"))
    /// using (var configuration = new Configuration())
    /// using (var session = SessionFactory.OpenSession(device, configuration))
    /// {
    ///     var sensorCapabilities = (AnalogInput.Charge.SensorCapabilities)device.GetSensorCapabilities(SensorType.Charge);
    ///     var sensorParameters = Charge.SensorCapabilities.DefaultSensorParameters;
    ///     var range = sensorCapabilities.GetMaximumRange(device, session.CurrentConfiguration.Channels[0], sensorParameters);
    /// }
    /// </code>
    /// </example>
    public sealed class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities, AnalogInput.ISensorCapabilities
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities"/>
        /// class with the specified sources and units.
        /// </summary>
        /// <param name="sources">The <see cref="IDeviceChannel.Sources"/> for the channel.</param>
        /// <param name="units">A collection of <see cref="Units"/> that the channel supports.</param>
        public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units)
            : base(sources, units)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a new instance of the default parameters for the charge sensor.
        /// </summary>
        public static SensorParameters DefaultSensorParameters
        {
            get
            {
                return new SensorParameters();
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the range over which the given channel can measure using charge given the specified parameters as input.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="channelParameters">The channel parameters.</param>
        /// <param name="sensorParameters">The parameters for the charge sensor.</param>
        /// <returns>The range over which the given channel can measure using charge given the specified parameters as input.</returns>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities,
                                      IChannelParameters channelParameters,
                                      ISensorParameters sensorParameters)
        {
            // Last() takes the final entry of the ranges the source reports, which is treated as
            // the widest range. An empty list throws InvalidOperationException, and a source whose
            // capabilities are not the charge interface fails the cast.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source))
                .RangesForSensor(channelParameters, sensorParameters)
                .Last();
        }
        #endregion
    }
}
