/*
 * Builds a double range from a sensor's parameters after adjusting them to a linear scale
 * configuration.
 */
using System;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale.Linear.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    /// <summary>
    /// Scaling Utility Class
    /// </summary>
    internal static class ScalingUtility
    {
        public static Range<double> CreateScaledRange(ISensorParameters sensorParameters, ScaleConfiguration linearScaleConfiguration)
        {
            // This runs before the bounds are read, so the returned range reflects the parameters
            // after adjustment to the scale.
            sensorParameters.AdjustRange(linearScaleConfiguration);
            return Controls.Range.Create(sensorParameters.Minimum, sensorParameters.Maximum);
        }
    }
}
