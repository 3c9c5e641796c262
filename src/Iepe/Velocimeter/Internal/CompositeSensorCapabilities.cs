using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Velocimeter.Internal
{
    /// <summary>
    /// Composite of multiple Velocimeter sensor capabilities.
    /// </summary>
    /// <remarks>
    /// A device screens sensor capabilities that might be disabled on a
    /// device, and returns this composite.
    /// </remarks>
    internal sealed class CompositeSensorCapabilities : Iepe.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeSensorCapabilities"/> class.
        /// </summary>
        /// <param name="sensorCapabilitiesList">The list of sensor capabilities forming this composite.</param>
        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList) : base(sensorCapabilitiesList)
        {
        }

        /// <summary>
        /// Gets or sets the sensor bandwidth.
        /// </summary>
        public double SensorBandwidth
        {
            // Reads and writes go to the first velocimeter member only, so a value set here does
            // not reach the other members.
            get => ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc is ISensorCapabilities)).SensorBandwidth;
            set => ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc is ISensorCapabilities)).SensorBandwidth = value;
        }

        /// <summary>
        /// Gets the sensor bandwidth.
        /// </summary>
        /// <param name="source">The source.</param>
        public double GetSensorBandwidth(string source) => ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSensorBandwidth(source);

        /// <summary>
        /// Gets the Max Range
        /// </summary>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters) => ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
    }
}
