/*
 * Exports the initialize-envoy factory for analog input models. All of its behavior comes from the
 * shared base class.
 */
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.InstrumentFramework.AnalogInput.SourceModel
{
    [ExportEnvoyServiceFactory(typeof(IInitializeEnvoy))]
    [BindsToModelDefinitionType("NationalInstruments.InstrumentFramework.AnalogInput")]
    public sealed class TaskInitializeEnvoyFactory : BaseTaskInitializeEnvoyFactory
    {
    }
}
