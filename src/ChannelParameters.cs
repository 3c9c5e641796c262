namespace NationalInstruments.InstrumentFramework.AnalogInput
{
	/// <summary>
	/// Analog input channel parameters common for all sensor types.
	/// </summary>
	public class ChannelParameters : BaseChannelParameters, IChannelParameters
	{
		/// <summary>
		/// Initializes a new instance of <see cref="ChannelParameters"/> class.
		/// </summary>
		public ChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
			: base(name, enabled, source)
		{
			// Both values are set once here and are read-only afterwards; the setters are private,
			// so the channel settings cannot change after construction.
			TerminalConfiguration = terminalConfiguration;
			Coupling = coupling;
		}

		/// <summary>
		/// Terminal configuration.
		/// </summary>
		public TerminalConfiguration TerminalConfiguration { get; private set; }

		/// <summary>
		/// Coupling.
		/// </summary>
		public Coupling Coupling { get; private set; }
	}
}
