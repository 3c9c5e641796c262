namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe
{
    /// <summary>
    /// ChannelParameters class.
    /// </summary>
    public class ChannelParameters : ChannelParametersWithExcitation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelParameters"/> class.
        /// </summary>
        /// <param name="name">The channel name.</param>
        /// <param name="enabled">The channel enabled status.</param>
        /// <param name="source">The channel source.</param>
        /// <param name="terminalConfiguration">The channel terminal configuration.</param>
        /// <param name="coupling">The channel coupling.</param>
        /// <param name="excitationSource">The excitation source.</param>
        /// <param name="excitationValue">The excitation value.</param>
        public ChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling, ExcitationSource excitationSource, double excitationValue)
            : base(name, enabled, source, terminalConfiguration, coupling, excitationSource)
        {
            // The excitation value is stored as given, with no check against the supported current
            // values.
            ExcitationValue = excitationValue;
        }

        /// <summary>
        /// Gets the current value of Iepe Excitation in Amps.
        /// </summary>
        public double ExcitationValue { get; private set; }
    }
}
