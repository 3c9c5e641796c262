// Stand-in for the host application's framework (not the real framework): the document type,
// envoys, soft front panel, resources and view-model base the plug-in registers with the host.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.InstrumentFramework;

namespace NationalInstruments.Core
{
    /// <summary>A nine-grid image description.</summary>
    public sealed class NineGridData
    {
        public Uri Source { get; private set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>The nine-grid at the resource URI; null when there is none.</summary>
        public static NineGridData FromUri(Uri uri)
        {
            try
            {
                var info = Application.GetResourceStream(uri);
                if (info == null)
                    return null;
                info.Stream.Dispose();
                return new NineGridData { Source = uri };
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }
    }

    public static class RenderData
    {
        /// <summary>Renders a nine-grid to an image of the given size; here, a blank image of that size.</summary>
        public static ImageSource NineGridToImage(NineGridData data, Size size)
        {
            if (data == null)
                return null;
            var drawing = new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(size)));
            var image = new DrawingImage(drawing);
            image.Freeze();
            return image;
        }
    }

    public static class ResourceHelpers
    {
        /// <summary>The pack URI of a resource in the assembly of the type.</summary>
        public static Uri MakeResourceUri(Type type, string path)
            => new Uri("pack://application:,,,/" + type.Assembly.GetName().Name + ";component/" + path, UriKind.Absolute);
    }

    public enum CodeReadiness { Release, Development }

}

namespace NationalInstruments.Composition
{
    /// <summary>The host's container of services.</summary>
    public interface ICompositionHost
    {
        T GetSharedExportedValue<T>();
    }
}

namespace NationalInstruments.InstrumentFramework
{
    public static class CommonSuppressReasons
    {
        public const string CodeGenClass = "Generated code";
        public const string VMDependencyInjectionPattern = "View-model dependency injection";
    }

    /// <summary>How a sensor type, unit or function is shown: name, label, icon, group.</summary>
    public class UIInformation<T> : IKeyedEnumValueInformation, IComparable<UIInformation<T>>, IComparable
    {
        public UIInformation(T function, int group, ImageSource icon, string localizedFunctionLabel, string localizedFunctionName, bool isDefault = false)
        {
            Function = function;
            Group = group;
            Icon = icon;
            LocalizedFunctionLabel = localizedFunctionLabel;
            LocalizedFunctionName = localizedFunctionName;
            IsDefault = isDefault;
            ValueAsString = localizedFunctionName;
            Enabled = true;
        }

        public T Function { get; }
        public int Group { get; }
        public ImageSource Icon { get; }
        public string LocalizedFunctionLabel { get; }
        public string LocalizedFunctionName { get; }
        public bool IsDefault { get; }
        public object Key => Function;
        object IEnumValueInformation.Icon { get => Icon; set { } }
        int IEnumValueInformation.Group { get => Group; set { } }
        public string ValueAsString { get; set; }
        public bool Enabled { get; set; }
        public bool Hidden { get; set; }

        /// <summary>By group, then by name.</summary>
        public int CompareTo(UIInformation<T> other)
        {
            int byGroup = Group.CompareTo(other.Group);
            return byGroup != 0 ? byGroup : string.Compare(LocalizedFunctionName, other.LocalizedFunctionName, StringComparison.CurrentCulture);
        }

        public int CompareTo(object obj) => CompareTo((UIInformation<T>)obj);
    }

    public interface IInstrumentView
    {
    }

    public interface IInstrumentViewModel
    {
        IInstrument Instrument { get; }
        bool CanCapture { get; }
        bool SupportsCapture { get; }
        IEnumerable<IData> CaptureData { get; }
        IInstrumentView CreateVisualizationView();
        void OnChangeAttributes(IInstrument instrument, IReadOnlyCollection<IAttribute> attributes);
    }

    /// <summary>The view model of an instrument: its channels' items and the layout they cause.</summary>
    public abstract class BaseInstrumentViewModel : IInstrumentViewModel
    {
        protected BaseInstrumentViewModel(IInstrument instrument, Composition.ICompositionHost host)
        {
            Instrument = instrument;
            Host = host;
        }

        public IInstrument Instrument { get; }
        public Composition.ICompositionHost Host { get; }
        public IDataStore DataStore => Instrument.DataStore;
        public bool LayoutChanged { get; private set; }

        public IEnumerable<ISelectableItemViewModel> SelectableItems
            => Instrument.Memento.HardwareChannels.Select(c => c.CreateSelectableItemViewModel(Instrument)).ToList();

        public abstract IEnumerable<IData> CaptureData { get; }
        public abstract bool CanCapture { get; }
        public abstract bool SupportsCapture { get; }
        public abstract IInstrumentView CreateVisualizationView();
        protected abstract IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>Notes whether any changed attribute changes the layout.</summary>
        public virtual void OnChangeAttributes(IInstrument instrument, IReadOnlyCollection<IAttribute> attributes)
            => LayoutChanged = GetAttributesCausingLayoutChange().Intersect(attributes).Any();
    }

    public static class Features
    {
        public static FeatureToggle UseSystemDesignerDesignDevicesInPanels { get; } = new FeatureToggle();
    }

    /// <summary>A feature toggle; all are off.</summary>
    public sealed class FeatureToggle
    {
        public bool IsToggled => false;
    }
}

namespace NationalInstruments.Shell
{
    public enum UserAddableState { Addable, NotAddable }
}

namespace NationalInstruments.SourceModel.Envoys
{
    public interface IInitializeEnvoy
    {
    }

    /// <summary>Exports an envoy service factory for a service type.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportEnvoyServiceFactoryAttribute : ExportAttribute
    {
        public ExportEnvoyServiceFactoryAttribute(Type serviceType) : base(typeof(EnvoyServiceFactory)) => ServiceType = serviceType;
        public Type ServiceType { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BindsToModelDefinitionTypeAttribute : Attribute
    {
        public BindsToModelDefinitionTypeAttribute(string modelDefinitionType) => ModelDefinitionType = modelDefinitionType;
        public string ModelDefinitionType { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvidedInterfaceAttribute : Attribute
    {
        public ProvidedInterfaceAttribute(Type interfaceType) => InterfaceType = interfaceType;
        public Type InterfaceType { get; }
    }

    public abstract class EnvoyServiceFactory
    {
    }
}

namespace NationalInstruments.ProjectExplorer
{
    public interface IProjectItemInfo
    {
    }

    public interface IProjectItemProvideContextMenuItems
    {
    }
}

namespace NationalInstruments.SoftFrontPanel.Design
{
    public interface ISoftFrontPanel
    {
        string ModelDefinitionType { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.Document.SourceModel
{
    using NationalInstruments.Core;
    using NationalInstruments.Shell;
    using NationalInstruments.SourceModel.Envoys;

    /// <summary>Registers a document type and its file type with the host.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportDocumentAndFileTypeAttribute : ExportAttribute
    {
        public ExportDocumentAndFileTypeAttribute(string name, Type nameResourceType, string nameResourceKey, Type descriptionResourceType, string descriptionResourceKey,
            Type fileExtensionNameResourceType, string fileExtensionNameResourceKey, string relativeImportanceName, string fileExtension, string defaultFileName, bool isDefault,
            string nameFormat, double relativeImportance, string groupName, bool canCreate, bool canOpen, string openCommand, string smallImage, string largeImage, string nineGridImage,
            bool showInNew, UserAddableState userAddableState, bool isProjectItem, bool canSave, string smallFileImage, string largeFileImage, bool canRename, bool isHidden,
            CodeReadiness codeReadiness, string helpKeyword, CodeReadiness fileCodeReadiness, bool canDuplicate, bool isTemplate)
            : base(typeof(BaseTaskDocumentType))
        {
            Name = name;
            FileExtension = fileExtension;
            NameResourceType = nameResourceType;
            NameResourceKey = nameResourceKey;
            SmallImage = smallImage;
        }

        public string Name { get; }
        public string FileExtension { get; }
        public Type NameResourceType { get; }
        public string NameResourceKey { get; }
        public string SmallImage { get; }
    }

    /// <summary>The document type of an instrument's task files.</summary>
    public abstract class BaseTaskDocumentType
    {
    }

    /// <summary>Creates the envoy that initializes a task document.</summary>
    public abstract class BaseTaskInitializeEnvoyFactory : EnvoyServiceFactory, IInitializeEnvoy
    {
    }

    /// <summary>Creates the project item information of a task document.</summary>
    public abstract class BaseTaskProjectItemInfoFactory : EnvoyServiceFactory, NationalInstruments.ProjectExplorer.IProjectItemInfo
    {
    }

    /// <summary>The soft front panel of an instrument, found by its model definition type.</summary>
    public abstract class BaseSoftFrontPanel : NationalInstruments.SoftFrontPanel.Design.ISoftFrontPanel
    {
        protected BaseSoftFrontPanel(string modelDefinitionType) => ModelDefinitionType = modelDefinitionType;
        public string ModelDefinitionType { get; }
    }
}
