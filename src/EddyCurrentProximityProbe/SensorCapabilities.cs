using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using AI=NationalInstruments.InstrumentFramework.AnalogInput;

using PA=NationalInstruments.InstrumentFramework.Plugin.Attributes;

namespace NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe
{
	/// <summary>
	/// Contains the capabilities of a particular EPX sensor type for a serialized
	/// plugin.
	/// </summary>
	[PA.ExportElement(typeof(SensorCapabilities))]
	public sealed class SensorCapabilities : AI.SensorCapabilities, ISensorCapabilities, AI.ISensorCapabilities
	{
		/// <summary>
		/// The default sensor sensitivity for eddy current proximity probes.
		/// </summary>
		public const double DefaultSensorSensitivity = 100.0;

		/// <summary>
		/// Each new instance starts at this bandwidth; SensorBandwidth can be changed afterwards.
		/// </summary>
		private readonly double defaultSensorBandwidth = 4000.0;

		/// <summary>
		/// Initializes a new instance of the SensorCapabilities class.
		/// </summary>
		/// <param name="sources">An <see cref="IEnumerable"/> of the sources supported for this sensor.</param>
		/// <param name="units">A collection of units supported for this sensor.</param>
		public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units) : base(sources, units)
		{
			// One bandwidth applies to every source; GetSensorBandwidth ignores its argument.
			SensorBandwidth = defaultSensorBandwidth;
		}

		/// <summary>
		/// Gets SensorParameters with eddy current proximity probe defaults.
		/// </summary>
		public static SensorParameters DefaultSensorParameters => new SensorParameters();

		/// <inheritdoc />
		public double SensorBandwidth { get; set; }

		/// <inheritdoc />
		public double GetSensorBandwidth(string source)
		{
			// The source is not used; all sources share a single bandwidth.
			return SensorBandwidth;
		}

		/// <inheritdoc />
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
		{
			// The cast assumes the device returns source capabilities that can list ranges for a
			// sensor.
			var sourceCapabilities = (ISourceCapabilities) deviceCapabilities.CapabilitiesForSource(channelParameters.Source);
			// Ranges are taken as ordered, so the last is the largest; an empty list throws.
			return sourceCapabilities.RangesForSensor(channelParameters, sensorParameters).Last();
		}
	}
}
