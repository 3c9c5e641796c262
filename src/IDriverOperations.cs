namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    using System;
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.AnalogInput.Scale;
    using NationalInstruments.InstrumentFramework.AnalogInput.Triggers;
    using NationalInstruments.InstrumentFramework.Timing;

    /// <summary>
    /// Abstraction of the analog input driver operations.
    /// </summary>
    public interface IDriverOperations : InstrumentFramework.IDriverOperations, Timing.IDriverOperations
    {
        /// <summary>
        /// Gets the available sensors.
        /// </summary>
        IEnumerable<string> AvailableSensors { get; }

        /// <summary>
        /// Gets the Start Trigger Operations
        /// </summary>
        ITriggerOperations StartTriggerOperations { get; }

        /// <summary>
        /// Gets the Reference Trigger Operations
        /// </summary>
        ITriggerOperations ReferenceTriggerOperations { get; }

        /// <summary>
        /// Queries the specified sensor.
        /// </summary>
        /// <param name="sensor">The sensor to query.</param>
        /// <param name="enabled">If the sensor is enabled or not.</param>
        /// <param name="sensorType">The measurement type.</param>
        void QuerySensor(string sensor, out bool enabled, out SensorType sensorType);

        /// <summary>
        /// Configures the specified sensor.
        /// </summary>
        /// <param name="channelParameters">The channel parameters to configure.</param>
        /// <param name="sensorParameters">The sensor parameters to configure.</param>
        /// <param name="updateInformation">The measurement control update information.</param>
        void ConfigureSensor(IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation);

        /// <summary>
        /// Configures the specified sensor.
        /// </summary>
        /// <param name="channelParameters">The channel parameters to configure.</param>
        /// <param name="sensorParameters">The sensor parameters to configure.</param>
        /// <param name="scaleParameters">The scale parameters to configure.</param>
        /// <param name="updateInformation">The measurement control update information.</param>
        void ConfigureSensor(IChannelParameters channelParameters, ISensorParameters sensorParameters, IScaleParameters scaleParameters, IUpdateInformation updateInformation);

        /// <summary>
        /// Queries the specified sensor.
        /// </summary>
        /// <param name="sensorName">The sensor to query.</param>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="channelParameters">Returns the queried channel parameters.</param>
        /// <param name="sensorParameters">Returns the queried sensor parameters.</param>
        void QuerySensor(string sensorName, SensorType sensorType, out IChannelParameters channelParameters, out ISensorParameters sensorParameters);

        /// <summary>
        /// Queries the specified sensor.
        /// </summary>
        /// <param name="sensorName">The sensor to query.</param>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="channelParameters">Returns the queried channel parameters.</param>
        /// <param name="sensorParameters">Returns the queried sensor parameters.</param>
        /// <param name="scaleParameters">Returns the queried scale parameters.</param>
        void QuerySensor(string sensorName, SensorType sensorType, out IChannelParameters channelParameters, out ISensorParameters sensorParameters, out IScaleParameters scaleParameters);

        /// <summary>
        /// By default, the driver does an offset calibration to remove any offset in the conditioning circuitry. This method performs a NULL offset calibration to be able to reference measurement without an offset calibration.
        /// </summary>
        /// <param name="sensor">The channel sensor to offset.</param>
        /// <param name="initialVoltage">The measured initial voltage </param>
        void PerformNullOffsetCalibration(string sensor, out double initialVoltage);

        /// <summary>
        /// Performs a shunt calibration on the specified sensor channel.
        /// </summary>
        /// <param name="sensor">The channel sensors to perform shunt calibration.</param>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="shuntCalibrationResistance">Calibration resistance for bridge.</param>
        /// <param name="shuntElementLocation">The Bridge shunt element location.</param>
        /// <param name="gainAdjustment">The measured gain adjustment.</param>
        void PerformShuntCalibration(string sensor, SensorType sensorType, double shuntCalibrationResistance, ShuntElementLocation shuntElementLocation, out double gainAdjustment);

        /// <summary>
        /// Configures the range on the channel.
        /// </summary>
        /// <param name="channelParameters">The channel parameters to configure.</param>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        void ConfigureSensorRange(IChannelParameters channelParameters, double minimum, double maximum);

        /// <summary>
        /// Gets information about how long the entire read will take. Does not check if there are enough channels, or any invalid parameters, since that will already have been done
        /// to have reached this point.
        /// </summary>
        /// <param name="timingOperations">The timing operations instance that reflects actual timing characteristics of the task.</param>
        /// <param name="sampleCount">The number of samples to read for each channel.</param>
        /// <param name="sensors">Returns the sensors in the task.</param>
        /// <param name="startTimes">Returns the start times for each returned sensor array.</param>
        /// <param name="sampleIntervalsInSeconds">Returns the sample intervals in seconds for each returned sensor array.</param>
        /// <param name="samples">Returns all samples per sensor.</param>
        void Read(ITimingOperations timingOperations, long sampleCount, out string[] sensors, out DateTime[] startTimes, out double[] sampleIntervalsInSeconds, out double[][] samples);
    }
}
