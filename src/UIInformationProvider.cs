using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    /// <summary>
    /// Provides UI information associated with a specific sensor type
    /// </summary>
    public class UIInformationProvider
    {
        /// <summary>
        /// Gets the supported UI information associated with a specific sensor type
        /// </summary>
        public static IKeyedEnumValueInformation GetSupportedUIInformation(SensorType type)
        {
            // Delegates to the shared SensorManager instance; this class holds no state of its
            // own.
            return SensorManager.Instance.GetUIInformation(type);
        }
    }
}
