namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    using NationalInstruments.InstrumentFramework.AnalogInput.Scale;

    /// <summary>
    /// This class is an interface of the sensor parameters.
    /// </summary>
    public interface ISensorParameters
    {
        /// <summary>
        /// Gets the sensor type.
        /// </summary>
        SensorType SensorType { get; }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        double Minimum { get; }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        double Maximum { get; }

        /// <summary>
        /// Gets the sensor units.
        /// </summary>
        Units Units { get; }

        /// <summary>
        /// Adjusts the sensor range.
        /// <para>
        /// When sensor uses custom units, need to apply ScaleConfiguration to adjust sensor's range.
        /// </para>
        /// </summary>
        /// <param name="adjustment">The adjustment to apply.</param>
        void AdjustRange(double adjustment);

        /// <summary>
        /// Adjusts the sensor range. 
        /// When sensor uses custom units, need to apply ScaleConfiguration to adjust sensor's range.
        /// </summary>
        /// <param name="scaleConfiguration">The scale configuration to apply.</param>
        void AdjustRange(IScaleConfiguration scaleConfiguration);
    }
}
