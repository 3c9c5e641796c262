using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Voltage.Internal
{
	/// <summary>
	/// Voltage sensor capabilities that combine the capabilities of two other voltage based sensors. This class is not intended for individual use or consumption and is an implementation detail.
	/// </summary>
	internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
	{
		/// <summary>
		/// Initializes a new instance of <see cref="CompositeSensorCapabilities"/> class.
		/// </summary>
		public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
			: base(sensorCapabilitiesList)
		{
		}

		/// <summary>
		/// Gets the maximum range associated with the parameters.
		/// </summary>
		/// <param name="deviceCapabilities">Device capabilities.</param>
		/// <param name="channelParameters">Channel parameters.</param>
		/// <param name="sensorParameters">Sensor parameters.</param>
		/// <returns>Maximum range.</returns>
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
		{
			// The first member whose Sources contains the channel source answers; order decides
			// overlaps, and if no member matches, First throws InvalidOperationException.
			return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
		}

		/// <summary>
		/// Gets a list of supported excitation sources for the specified channel source.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>List of supported excitation sources.</returns>
		public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
		{
			// The same lookup is used in each method below: the first member listing the source is
			// cast to the voltage capabilities interface, and the cast fails if that member is of
			// another kind.
			return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationSources(source);
		}

		/// <summary>
		/// Gets a list of supported internal current excitation values for the specified channel source.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>List of supported internal current excitation values.</returns>
		public IEnumerable<double> GetSupportedInternalExcitationValues(string source)
		{
			return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedInternalExcitationValues(source);
		}

		/// <summary>
		/// Gets the default internal current excitation value for the specified channel source.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>Default internal current excitation value.</returns>
		public double GetDefaultInternalExcitationValue(string source)
		{
			// The default comes from whichever member owns the source, so different sources can
			// have different defaults.
			return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultInternalExcitationValue(source);
		}

		/// <summary>
		/// Returns true if the excitation configuration is supported for the specified channel source; otherwise returns false.
		/// </summary>
		/// <param name="source">The channel source.</param>
		/// <returns>True if the excitation configuration is supported; otherwise false</returns>
		public bool SupportsExcitationConfiguration(string source)
		{
			return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).SupportsExcitationConfiguration(source);
		}
	}
}
