namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an abstraction of the analog input source capabilities.
    /// </summary>
    public interface ISourceCapabilities : InstrumentFramework.ISourceCapabilities
    {
        /// <summary>
        /// Gets the supported terminal configurations for the source.
        /// </summary>
        IEnumerable<TerminalConfiguration> SupportedTerminalConfigurations { get; }

        /// <summary>
        /// Gets the ranges of the source for the sensor.
        /// </summary>
        IEnumerable<IRange> RangesForSensor(IChannelParameters channelParameters, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the default coupling for the source.
        /// </summary>
        Coupling DefaultCouplingForSensor(IChannelParameters channelParameters, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the supported couplings for the source.
        /// </summary>
        IEnumerable<Coupling> SupportedCouplingsForSensor(IChannelParameters channelParameters, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the discrete excitation values of the source for the sensor.
        /// </summary>
        IEnumerable<double> GetDiscreteExcitationValuesForSensor(ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the default shunt of the source.
        /// </summary>
        double GetDefaultShuntValue(ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the supported shunt locations given the connection type.
        /// </summary>
        IEnumerable<ShuntLocation> GetSupportedShuntLocations(ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the shunt calibration resistance of the source.
        /// </summary>
        IEnumerable<double> GetShuntCalibrationResistancesForSensor(ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the shunt sources of the source.
        /// </summary>
        IEnumerable<ShuntCalibrationSource> GetShuntCalibrationSourcesForSensor(ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the supported current excitation sources.
        /// </summary>
        IEnumerable<ExcitationSource> GetSupportedCurrentExcitationSourcesForSensor(ISensorParameters sensorParameters);
    }
}
