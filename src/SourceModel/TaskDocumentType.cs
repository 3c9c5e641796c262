/*
 * Registers the analog input task document type. Its export attribute names the model definition
 * and takes the display names from resource strings. It claims the .task file extension and
 * supplies the pack URIs for the 16, 32 and 40 pixel icons. It passes
 * InstrumentFactory.RelativeImportance, and fills the remaining switches with fixed values. The
 * class body adds only a name key on top of the shared base type.
 */
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.InstrumentFramework.AnalogInput.SourceModel
{
    // The first argument is the same identifier given to the soft front panel and to the envoy
    // factories' BindsToModelDefinitionType attributes, so changing it here means changing it
    // everywhere.
    [ExportDocumentAndFileType(
            "NationalInstruments.InstrumentFramework.AnalogInput",
            typeof(Resources.Strings),
            "AnalogInput",
            typeof(Resources.Strings),
            "AnalogInput",
            typeof(Document.Resources.Strings),
            "FileExtensionName",
            "AnalogInput",
            ".task",
            null,
            false,
            "{1}",
            InstrumentFactory.RelativeImportance,
            "",
            true,
            true,
            "openDocument {0}",
            "pack://application:,,,/NationalInstruments.InstrumentFramework.AnalogInput.Plugin;component/resources/images/analoginput_16x16.png",
            "pack://application:,,,/NationalInstruments.InstrumentFramework.AnalogInput.Plugin;component/resources/images/analoginput_32x32.png",
            "pack://application:,,,/NationalInstruments.InstrumentFramework.AnalogInput.Plugin;component/resources/ninegridimages/analoginput_40x40.xml",
            true,
            default(UserAddableState),
            true,
            true,
            "pack://application:,,,/NationalInstruments.InstrumentFramework.AnalogInput.Plugin;component/resources/images/analoginput_16x16.png",
            "pack://application:,,,/NationalInstruments.InstrumentFramework.AnalogInput.Plugin;component/resources/images/analoginput_32x32.png",
            true,
            false,
            default(CodeReadiness),
            null,
            default(CodeReadiness),
            true,
            false
        )]
    public sealed class TaskDocumentType : BaseTaskDocumentType
    {
        // Matches the "AnalogInput" resource key passed to the export attribute for the display
        // name.
        const string NameResourceKey = "AnalogInput";
    }
}
