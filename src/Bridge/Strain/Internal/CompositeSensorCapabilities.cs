using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain.Internal {
    /// <summary>
    /// Represents a composite of multiple/identical sensors.
    /// </summary>
    internal sealed class CompositeSensorCapabilities : Bridge.Internal.CompositeSensorCapabilities, ISensorCapabilities {

		/// <summary>
		/// Initializes a new instance of the CompositeSensorCapabilities class.
		/// </summary>
		/// <param name="sensorCapabilitiesList">The list of sensor capabilities.</param>
		public CompositeSensorCapabilities([NotNull] IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList) : base(sensorCapabilitiesList) {}

		/// <summary>
		/// Retrieves the maximum range supported by the device.
		/// </summary>
		/// <param name="deviceCapabilities">The device capabilities to use to query for the range.</param>
		/// <param name="channelParameters">The channel parameters to use to query for the range.</param>
		/// <param name="sensorParameters">The sensor parameters to use to query for the range.</param>
		/// <returns>The maximum range supported by by the device</returns>
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities,
			IChannelParameters channelParameters, ISensorParameters sensorParameters) =>
			((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source)))
				.GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);

		/// <summary>
		/// Retrieves the default gage resistance of the sensor. Gage resistance depends on the current source.
		/// </summary>
		/// <param name="source">The source for which to query the default gage resistance.</param>
		/// <returns>The default gage resistance on the current source.</returns>
		public double GetDefaultGageResistance(string source)
			=> ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultGageResistance(source);
	}
}
