using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Voltage
{
	/// <summary>
	/// Voltage sensor capabilities.
	/// </summary>
	public sealed class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities
	{
		/// <summary>
		/// The default excitation value.
		/// </summary>
		public const double DefaultExcitationValue = 0;
		private readonly IEnumerable<ExcitationSource> supportedExcitationSources;
		private readonly IEnumerable<double> supportedCurrentExcitationValues;
		private readonly bool supportsExcitationConfiguration;

		/// <summary>
		/// Initializes a new instance of <see cref="SensorCapabilities"/> class.
		/// </summary>
		public SensorCapabilities(IEnumerable<string> sources, IEnumerable<InstrumentFramework.Units> units, bool supportsExcitationConfiguration, IEnumerable<ExcitationSource> supportedExcitationSources, IEnumerable<double> supportedInternalCurrentExcitationValues)
			: base(sources, units)
		{
			// These capabilities are the same for every channel source; the source arguments of
			// the methods below are ignored.
			this.supportsExcitationConfiguration = supportsExcitationConfiguration;
			this.supportedExcitationSources = supportedExcitationSources;
			this.supportedCurrentExcitationValues = supportedInternalCurrentExcitationValues;
		}

		/// <summary>
		/// Gets the default sensor parameters.
		/// </summary>
		/// <value>The default sensor parameters.</value>
		public static SensorParameters DefaultSensorParameters
		{
			// Returns a new instance on every get, with an unbounded range, no units and
			// excitation 0.
			get { return new SensorParameters(); }
		}

		/// <summary>
		/// Gets the maximum range associated with the parameters.
		/// </summary>
		/// <param name="deviceCapabilities">Device capabilities.</param>
		/// <param name="channelParameters">Channel parameters.</param>
		/// <param name="sensorParameters">Sensor parameters.</param>
		/// <returns>Maximum range.</returns>
		public IRange GetMaximumRange
			(
			IDeviceCapabilities deviceCapabilities,
			IChannelParameters channelParameters,
			ISensorParameters sensorParameters
			)
		{
			// Takes the last range the source reports for this sensor as the maximum; an empty
			// range list makes Last throw.
			return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
		}

		/// <summary>
		/// Gets a list of supported excitation sources for the specified channel source.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>List of supported excitation sources.</returns>
		public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
		{
			return supportedExcitationSources;
		}

		/// <summary>
		/// Gets a list of supported internal current excitation values for the specified channel source.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>List of supported internal current excitation values.</returns>
		public IEnumerable<double> GetSupportedInternalExcitationValues(string source)
		{
			return supportedCurrentExcitationValues;
		}

		/// <summary>
		/// Returns true if the excitation configuration is supported for the specified channel source; otherwise returns false.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>True if the excitation configuration is supported; otherwise false</returns>
		public bool SupportsExcitationConfiguration(string source)
		{
			return supportsExcitationConfiguration;
		}

		/// <summary>
		/// Gets the default internal current excitation value for the specified channel source.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>Default internal current excitation value.</returns>
		public double GetDefaultInternalExcitationValue(string source)
		{
			// Skips the 0 entry so that a real value is the default: for values {0, 0.0001,
			// 0.0005} this gives 0.0001. If only 0 is listed, or the list is empty, it returns 0.
			return supportedCurrentExcitationValues.FirstOrDefault(excitationValue => excitationValue != DefaultExcitationValue);
		}
	}
}
