namespace NationalInstruments.InstrumentFramework.AnalogInput
{
	/// <summary>
	/// Analog input channel parameters with excitation configuration.
	/// </summary>
	public class ChannelParametersWithExcitation : ChannelParameters
	{
		/// <summary>
		/// Initializes a new instance of <see cref="ChannelParametersWithExcitation"/> class.
		/// </summary>
		public ChannelParametersWithExcitation(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling, ExcitationSource excitationSource)
			: base(name, enabled, source, terminalConfiguration, coupling)
		{
			// Only the excitation source is stored here; name, source, terminal configuration and
			// coupling are already set by the base constructor.
			ExcitationSource = excitationSource;
		}

		/// <summary>
		/// ExcitationSource.
		/// </summary>
		public ExcitationSource ExcitationSource { get; private set; }
	}
}
