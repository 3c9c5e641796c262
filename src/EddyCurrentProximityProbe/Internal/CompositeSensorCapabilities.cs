using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using System.Collections.Generic;
using System.Linq;

using AI=NationalInstruments.InstrumentFramework.AnalogInput;

namespace NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe.Internal
{
	/// <summary>
	/// Class CompositeSensorCapabilities.
	/// </summary>
	internal sealed class CompositeSensorCapabilities : AI.Internal.CompositeSensorCapabilities, ISensorCapabilities
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CompositeSensorCapabilities"/> class.
		/// </summary>
		/// <param name="sensorCapabilitiesList">The sensor capabilities list.</param>
		public CompositeSensorCapabilities(IEnumerable<AI.ISensorCapabilities> sensorCapabilitiesList) :
			base(sensorCapabilitiesList)
		{
		}

		/// <summary>
		/// Gets the sensor bandwidth of the first sensor that has a sensor bandwidth. All sensors in the container
		/// should have the same sensor bandwidth.
		/// </summary>
		public double SensorBandwidth
		{
			// The first entry that is eddy current capabilities is used; if none is, First throws.
			// Assigning a value changes only that entry.
			get { return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc is ISensorCapabilities)).SensorBandwidth; }
			set { ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc is ISensorCapabilities)).SensorBandwidth = value; }
		}

		/// <summary>
		/// Gets sensor bandwidth of the first sensor that applies to the specified source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns>The SensorBandwidth for the specified source.</returns>
		public double GetSensorBandwidth(string source)
		{
			// The first entry listing the source wins when several do; if none lists it, First
			// throws.
			return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(source)))
				.GetSensorBandwidth(source);
		}

		/// <inheritdoc />
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
		{
			// Same source lookup as for bandwidth, so both calls resolve to the same entry for a
			// given source.
			return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source)))
				.GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
		}
	}
}
