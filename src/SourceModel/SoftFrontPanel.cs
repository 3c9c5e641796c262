/*
 * Exports, through MEF as ISoftFrontPanel, a soft front panel tied to the analog input model
 * definition identifier. All of its behavior comes from the base class.
 */
using System.ComponentModel.Composition;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.SoftFrontPanel.Design;

namespace NationalInstruments.InstrumentFramework.AnalogInput.SourceModel
{
    [Export(typeof(ISoftFrontPanel))]
    public sealed class SoftFrontPanel : BaseSoftFrontPanel
    {
        public SoftFrontPanel() :
            base("NationalInstruments.InstrumentFramework.AnalogInput")
        {
        }
    }
}
