namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    /// <summary>
    /// Abstraction of the AI channel parameters.
    /// </summary>
    public interface IChannelParameters : InstrumentFramework.IChannelParameters
    {
        #region Properties
        /// <summary>
        /// Gets the value of the AI TerminalConfiguration.
        /// </summary>
        TerminalConfiguration TerminalConfiguration { get; }

        /// <summary>
        /// Gets the value of the AI Coupling.
        /// </summary>
        Coupling Coupling { get; }
        #endregion
    }
}
