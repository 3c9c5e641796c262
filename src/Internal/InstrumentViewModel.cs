/*
 * Supplies the analog input instrument's data and state to visualization, with no dedicated view.
 * Capture is enabled only after an attribute change event, which follows a read.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
	// <summary>
	// Responsible for providing data for visualization.
	// </summary>
	internal sealed class InstrumentViewModel : BaseInstrumentViewModel
	{
		#region Fields

		/// <summary>
		/// Starts false, so capture is unavailable until OnChangeAttributes has run once.
		/// </summary>
		private bool canCapture;

		#endregion // Fields

		#region Constructor

		public InstrumentViewModel(IInstrument instrument, Composition.ICompositionHost host)
			: base(instrument, host)
		{
		}

		#endregion // Constructor

		#region Public Properties

		/// <summary>
		/// Null while there is no data store.
		/// </summary>
		public override IEnumerable<IData> CaptureData => DataStore?.GetDataItems();

		/// <summary>
		/// All of these must hold: an attribute event has been seen, the instrument allows capture,
		/// at least one plot is visible, and the graph is not hidden.
		/// </summary>
		public override bool CanCapture => canCapture && ((IDataRecorder)Instrument).CanCapture && SelectableItems.Any(channel => ((IChannelViewModel)channel).IsPlotVisible) && !InstrumentMemento.DisplaySettings.HideGraph.CurrentValue;

		public override bool SupportsCapture => true;

		private InstrumentMemento InstrumentMemento => (InstrumentMemento)Instrument.Memento;

		#endregion // Public Properties

		#region Base Overrides

		public override IInstrumentView CreateVisualizationView() => null;

		public override void OnChangeAttributes(IInstrument instrument, IReadOnlyCollection<IAttribute> attributes)
		{
			base.OnChangeAttributes(instrument, attributes);

			// Enable Capture after we receive an attribute event, which occurs after a read.
			canCapture = true;
		}

		protected override IEnumerable<IAttribute> GetAttributesCausingLayoutChange() => InstrumentMemento.GetAttributesCausingLayoutChange();

		#endregion // Base Overrides
	}
}
