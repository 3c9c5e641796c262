using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using AI=NationalInstruments.InstrumentFramework.AnalogInput;

using PA=NationalInstruments.InstrumentFramework.Plugin.Attributes;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement
{
	/// <summary>
	/// Contains the capabilities of a particular displacement sensor type for a serialized
	/// plugin.
	/// </summary>
	[PA.ExportElement(typeof (SensorCapabilities))]
	public sealed class SensorCapabilities : AI.SensorCapabilities, ISensorCapabilities
	{
		/// <summary>
		/// The default excitation voltage.
		/// </summary>
		public const double DefaultExcitationVoltage = 1.0;

		/// <summary>
		/// The default excitation frequency.
		/// </summary>
		public const double DefaultExcitationFrequency = 2500.0;

		/// <summary>
		/// Only LVDT and RVDT have entries; looking up any other sensor type throws
		/// KeyNotFoundException.
		/// </summary>
		internal static readonly IDictionary<SensorType, double> DefaultRatiometricSensitivityForSensorType = new Dictionary<SensorType, double>
		{
			{SensorType.Lvdt, 50.0},
			{SensorType.Rvdt, 50.0}
		};

		/// <summary>
		/// These lists are kept as they were passed in and not copied, so their order decides the
		/// defaults below.
		/// </summary>
		private readonly IEnumerable<ExcitationSource> supportedExcitationSources;
		private readonly IEnumerable<double> supportedExcitationVoltages;
		private readonly IEnumerable<ExcitationWireMode> supportedExcitationWireModes;

		/// <summary>
		/// Initializes a new instance of the SensorCapabilities class.
		/// </summary>
		/// <param name="sources">An <see cref="IEnumerable"/> of the sources supported for this sensor.</param>
		/// <param name="units">A collection of units supported for this sensor.</param>
		/// <param name="supportedExcitationSources">Excitation Sources supported by the device.</param>
		/// <param name="supportedExcitationVoltages">Excitation Voltages supported by the device.</param>
		/// <param name="supportedExcitationWireModes">Excitation Wire Modes supported by the device.</param>
		public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units, 
			IEnumerable<ExcitationSource> supportedExcitationSources,
			IEnumerable<double> supportedExcitationVoltages,
			IEnumerable<ExcitationWireMode> supportedExcitationWireModes) : base(sources, units)
		{
			this.supportedExcitationSources = supportedExcitationSources;
			this.supportedExcitationVoltages = supportedExcitationVoltages;
			this.supportedExcitationWireModes = supportedExcitationWireModes;
		}

		/// <summary>
		/// Gets default sensor sensitivity for the sensor type.
		/// </summary>
		/// <param name="sensorType">The sensortype for which the ratiometric sensitivity should be retrieved.</param>
		/// <returns>The default ratiometric sensitivity for the sensor type.</returns>
		public static double GetDefaultRatiometricSensitivity(SensorType sensorType)
		{
			// The indexer throws for a sensor type that is not in the table.
			return DefaultRatiometricSensitivityForSensorType[sensorType];
		}

		/// <summary>
		/// Gets SensorParameters with displacement sensor defaults for the specified sensor type.
		/// </summary>
		/// <param name="sensorType">The type of the sensor.</param>
		/// <returns>SensorParameters.</returns>
		public static SensorParameters GetDefaultSensorParameters(SensorType sensorType)
		{
			// Excitation voltage in this default is NaN; it is set elsewhere from the device's
			// supported voltages.
			return new SensorParameters(sensorType);
		}

		/// <inheritdoc />
		public ExcitationSource GetDefaultExcitationSource(string source)
		{
			// The first supported source is the default, so the list must not be empty; the source
			// argument is ignored.
			return supportedExcitationSources.First();
		}

		/// <inheritdoc />
		public double GetDefaultExcitationVoltage(string source)
		{
			// Without internal excitation the voltage comes from outside, so the fixed 1.0 V
			// default is returned.
			if (!supportedExcitationSources.Contains(ExcitationSource.Internal))
			{
				return DefaultExcitationVoltage;
			}

			// With internal excitation the last supported voltage is used, which is the largest if
			// the list is in ascending order; an empty list throws.
			return supportedExcitationVoltages.Last();
		}

		/// <inheritdoc />
		public double GetDefaultExcitationFrequency(string source)
		{
			return DefaultExcitationFrequency;
		}

		/// <inheritdoc />
		public ExcitationWireMode GetDefaultExcitationWireMode(string source)
		{
			// The first supported wire mode is the default; an empty list throws.
			return supportedExcitationWireModes.First();
		}

		/// <inheritdoc />
		public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
		{
			return supportedExcitationSources;
		}

		/// <inheritdoc />
		public IEnumerable<double> GetSupportedExcitationVoltages(string source)
		{
			return supportedExcitationVoltages;
		}

		/// <inheritdoc />
		public IEnumerable<ExcitationWireMode> GetSupportedExcitationWireModes(string source)
		{
			return supportedExcitationWireModes;
		}

		/// <inheritdoc />
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
		{
			// The cast assumes the device returns source capabilities that can list ranges for a
			// sensor.
			var sourceCapabilities = (ISourceCapabilities) deviceCapabilities.CapabilitiesForSource(channelParameters.Source);
			// The last range is taken as the widest; an empty result throws.
			return sourceCapabilities.RangesForSensor(channelParameters, sensorParameters).Last();
		}
	}
}
