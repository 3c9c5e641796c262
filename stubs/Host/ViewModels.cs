// Stand-in for the host application's framework (not the real framework): view-model attributes
// and view models are plain objects that hold what they were given; a dynamic one reads its delegate on every get.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;

namespace NationalInstruments.Controls
{
    [Flags]
    public enum NumericTextBoxInteractionModes
    {
        None = 0, KeyboardEntryOnly = 1, DecimalIncrement = 2, OnExplicitUpdate = 4, TextInput = 8, ValueUpdateOnExit = 16, MaskedEdit = 32, SmartIncrementAndCommitOnPropertyChanged = 64, MaximumOnly = 128, DecimalMaskedEdit = 256, SingleEditingMode = 512, NoSelectionOnActivated = 1024
    }
}

namespace NationalInstruments.InstrumentFramework
{
    public enum EnumControlType { ComboBox, DropDown, DropDownList, DropdownComboBox, LockableComboBox }

    public enum StringControlType { TextBox, ComboBox }

    public interface IViewModelAttribute
    {
        string Label { get; }
        IAttribute Attribute { get; }
        IGroupViewModelAttribute Parent { get; }
        bool ShowInTable { get; set; }
        bool ShowInConfigurationPane { get; set; }
        bool ParticipatesInMultiselect { get; set; }
        bool LiveUpdate { get; set; }
        bool IsReadOnly { get; set; }
        double ColumnWeight { get; set; }
    }

    public interface IGroupViewModelAttribute : IViewModelAttribute
    {
        IEnumerable<IViewModelAttribute> Children { get; set; }
        bool IsExpanded { get; }
    }

    public interface IDoubleViewModelAttribute : IViewModelAttribute { }
    public interface IEnumViewModelAttribute : IViewModelAttribute { }
    public interface IStringViewModelAttribute : IViewModelAttribute { }
    public interface IBooleanViewModelAttribute : IViewModelAttribute { }
    public interface IPlotThicknessViewModelAttribute : IViewModelAttribute { }

    /// <summary>A view-model attribute: holds the attribute, its label and parent.</summary>
    public class ViewModelAttribute : IGroupViewModelAttribute, IDoubleViewModelAttribute, IEnumViewModelAttribute, IStringViewModelAttribute, IBooleanViewModelAttribute, IPlotThicknessViewModelAttribute
    {
        private readonly Func<IAttribute> attribute;

        public ViewModelAttribute(IInstrument instrument, IAttribute attribute, IGroupViewModelAttribute parent, string label)
            : this(instrument, () => attribute, parent, label)
        {
        }

        /// <summary>A view-model attribute that reads its attribute from the delegate on every get.</summary>
        public ViewModelAttribute(IInstrument instrument, Func<IAttribute> attribute, IGroupViewModelAttribute parent, string label)
        {
            Instrument = instrument;
            this.attribute = attribute;
            Parent = parent;
            Label = label;
        }

        public IInstrument Instrument { get; }
        public string Label { get; }
        public IAttribute Attribute => attribute();
        public IGroupViewModelAttribute Parent { get; }
        public bool ShowInTable { get; set; } = true;
        public bool ShowInConfigurationPane { get; set; } = true;
        public bool ParticipatesInMultiselect { get; set; } = true;
        public bool LiveUpdate { get; set; }
        public bool IsReadOnly { get; set; }
        public double ColumnWeight { get; set; } = 1;
        public IEnumerable<IViewModelAttribute> Children { get; set; } = Enumerable.Empty<IViewModelAttribute>();
        public bool IsExpanded { get; set; }
        public HelpSource HelpSource { get; set; }
        public object Options { get; set; }
    }

    public static class ViewModelAttributeFactory
    {
        public static IGroupViewModelAttribute CreateGroupViewModelAttribute(string label, bool isExpanded, bool isCollapsible, IGroupViewModelAttribute parent, HelpSource helpSource)
            => new ViewModelAttribute(null, (IAttribute)null, parent, label) { IsExpanded = isExpanded, HelpSource = helpSource };
    }

    public static class DynamicViewModelAttributeFactory
    {
        public static IDoubleViewModelAttribute CreateDynamicDoubleViewModelAttribute(IInstrument instrument, Func<IDoubleAttribute> attribute, IGroupViewModelAttribute parent, string label, bool showInTable, bool isReadOnly, NumericTextBoxInteractionModes modes)
            => new ViewModelAttribute(instrument, attribute, parent, label) { ShowInTable = showInTable, IsReadOnly = isReadOnly, Options = modes };
    }

    public interface IEnumViewModelAttributeFactory
    {
        IEnumViewModelAttribute CreateEnumViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent, string label);
    }

    public interface IDoubleViewModelAttributeFactory
    {
        IDoubleViewModelAttribute CreateDoubleViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent, string label, NumericTextBoxInteractionModes modes = NumericTextBoxInteractionModes.KeyboardEntryOnly);
    }

    /// <summary>Creates the view-model attributes of attributes.</summary>
    public static class ViewModelAttributeExtensions
    {
        private static ViewModelAttribute Create(IInstrument instrument, IAttribute attribute, IGroupViewModelAttribute parent, string label, bool isReadOnly, object options = null)
            => new ViewModelAttribute(instrument, attribute, parent, label) { IsReadOnly = isReadOnly, Options = options };

        public static IEnumViewModelAttribute CreateEnumViewModelAttribute<T>(this IEnumAttribute<T> attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, EnumControlType controlType = EnumControlType.ComboBox)
            => Create(instrument, attribute, parent, label, false, controlType);
        public static IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute<T>(this IEnumAttribute<T> attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => Create(instrument, attribute, parent, label, true);
        public static IDoubleViewModelAttribute CreateDoubleViewModelAttribute(this IDoubleAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, NumericTextBoxInteractionModes modes = NumericTextBoxInteractionModes.KeyboardEntryOnly)
            => Create(instrument, attribute, parent, label, false, modes);
        public static IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(this IDoubleAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => Create(instrument, attribute, parent, label, true);
        public static IDoubleViewModelAttribute CreateFastReadOnlyDoubleViewModelAttribute(this IDoubleAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => Create(instrument, attribute, parent, label, true);
        public static IDoubleViewModelAttribute CreateIntegerViewModelAttribute(this IIntegerAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, NumericTextBoxInteractionModes modes = NumericTextBoxInteractionModes.KeyboardEntryOnly)
            => Create(instrument, attribute, parent, label, false, modes);
        public static IStringViewModelAttribute CreateStringViewModelAttribute(this IStringAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, Func<string, bool> canApply = null)
            => Create(instrument, attribute, parent, label, false, canApply);
        public static IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(this IStringAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, StringControlType controlType = StringControlType.TextBox)
            => Create(instrument, attribute, parent, label, true, controlType);
        public static IBooleanViewModelAttribute CreateBooleanViewModelAttribute(this IBooleanAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => Create(instrument, attribute, parent, label, false);
        public static IViewModelAttribute CreateTimestampViewModelAttribute(this ITimestampAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => Create(instrument, attribute, parent, label, false);
        public static IPlotThicknessViewModelAttribute CreateReadOnlyPlotThicknessViewModelAttribute(this IDoubleAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => Create(instrument, attribute, parent, label, true);
    }

    public interface ISelectableItemViewModel
    {
        IChannel Channel { get; }
        IEnumerable<IViewModelAttribute> Attributes { get; }
    }

    public interface IChannelViewModel : ISelectableItemViewModel
    {
        bool IsPlotVisible { get; }
    }

    public interface ITableRowViewModel
    {
        IChannel Channel { get; }
        IEnumerable<IViewModelAttribute> Attributes { get; }
    }

    /// <summary>A channel's item in the list and graph views.</summary>
    public sealed class SelectableItemViewModel : IChannelViewModel
    {
        public SelectableItemViewModel(IChannel channel, IEnumerable<IViewModelAttribute> attributes, IBooleanViewModelAttribute plotVisible)
        {
            Channel = channel;
            Attributes = attributes.ToList();
            PlotVisible = plotVisible;
        }

        public IChannel Channel { get; }
        public IEnumerable<IViewModelAttribute> Attributes { get; }
        private IBooleanViewModelAttribute PlotVisible { get; }
        public bool IsPlotVisible => PlotVisible?.Attribute is IBooleanAttribute visible && visible.CurrentValue;
    }

    public static class SelectableItemViewModelFactory
    {
        public static ISelectableItemViewModel CreateSelectableItemViewModel(IChannel channel, IStringViewModelAttribute alias, IDoubleViewModelAttribute value, IEnumViewModelAttribute sensorType, IEnumViewModelAttribute source,
            IStringViewModelAttribute plotColor, IPlotThicknessViewModelAttribute plotThickness, IBooleanViewModelAttribute plotVisible, IDoubleViewModelAttribute minimum, IDoubleViewModelAttribute maximum)
            => new SelectableItemViewModel(channel, new IViewModelAttribute[] { alias, value, sensorType, source, plotColor, plotThickness, plotVisible, minimum, maximum }, plotVisible);
    }

    /// <summary>A channel's row in the table view.</summary>
    public sealed class TableRowViewModel : ITableRowViewModel
    {
        public TableRowViewModel(IChannel channel, IStringViewModelAttribute alias, IDoubleViewModelAttribute value, IEnumViewModelAttribute source, IEnumerable<IViewModelAttribute> columns, IStringViewModelAttribute color, IViewModelAttribute extra1, IViewModelAttribute extra2)
        {
            Channel = channel;
            Attributes = new IViewModelAttribute[] { alias, value, source, color }.Concat(columns).Where(a => a != null).ToList();
        }

        public IChannel Channel { get; }
        public IEnumerable<IViewModelAttribute> Attributes { get; }
    }
}
