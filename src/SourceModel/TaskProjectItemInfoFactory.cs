using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.ProjectExplorer;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.InstrumentFramework.AnalogInput.SourceModel
{
    /// <summary>
    /// Project item info factory for analog input task.
    /// </summary>
    [ExportEnvoyServiceFactory(typeof(IProjectItemInfo))]
    [ProvidedInterface(typeof(IProjectItemProvideContextMenuItems))]
    [BindsToModelDefinitionType("NationalInstruments.InstrumentFramework.AnalogInput")]
    public sealed class TaskProjectItemInfoFactory : BaseTaskProjectItemInfoFactory
    {
    }
}
