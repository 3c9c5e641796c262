// Stand-in for the host application's framework (not the real framework): attributes that store
// and return their values, coercible ones kept inside their range or supported set.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework
{
    public enum TimestampFormat { DateTime, Time }

    public enum AttributeAccessBehavior { MonitorModeReadOnly, AlwaysReadOnly, ReadWrite }

    [Flags]
    public enum UpdateBehavior : long
    {
        None = 0, Default = 0, AllowNonrestartingSynchronousUpdates = 1, AlwaysUpdate = 1 << 1, ApplyOnBeginOrChange = 1 << 2,
        ApplyOnIdle = 1 << 3, Coerce = 1 << 4, CoerceValueWhenReferenced = 1 << 5, DoNotUpdateDevicePresence = 1 << 6,
        ForceConfigurationOfDriverFromScratch = 1 << 7, HardwareSpecific = 1 << 8, InitializationRequired = 1 << 9,
        InvalidateConfiguration = 1 << 10, LoadValueDuringConfigureOnly = 1 << 11, MarkOnValueChange = 1 << 12,
        ModifyNotAllowed = 1 << 13, NotSelfLiveUpdatable = 1 << 14, OnConfigurationUpdate = 1 << 15, OnTransitionToStoppedOnly = 1 << 16,
        OnUserAction = 1 << 17, ReconfigureChannel = 1 << 18, RefreshViewModel = 1 << 19, RunModeExternal = 1 << 20,
        SessionStartAndSessionRestart = 1 << 21, StartStop = 1 << 22, Synchronize = 1 << 23, SynchronizeViewModel = 1 << 24,
        UpdateDevicePresence = 1 << 25, UserInterface = 1 << 26
    }

    /// <summary>Where the help for an attribute is found.</summary>
    public interface IHelpSource
    {
        string Key { get; }
    }

    public class HelpSource : IHelpSource
    {
        public HelpSource(string key) { Key = key; }
        public HelpSource(object owner, string name) : this((owner?.GetType().Name ?? string.Empty) + "." + name) { }
        public string Key { get; }
    }

    public interface IAttribute
    {
        IHelpSource HelpSource { get; }
        UpdateBehavior UpdateBehavior { get; }
        AttributeAccessBehavior AccessBehavior { get; }
        bool Available { get; }
        bool Enabled { get; set; }
        object Value { get; set; }
        bool IsReadOnly { get; }
        void MarkAvailable();
        void MarkNotAvailable();
        void MarkReadOnly();
        void UpdateReadWriteAccess();
    }

    public interface IAttribute<T> : IAttribute
    {
        T CurrentValue { get; set; }
    }

    public interface IBooleanAttribute : IAttribute<bool> { IBooleanAttribute Duplicate(); }
    public interface IStringAttribute : IAttribute<string> { IStringAttribute Duplicate(); }
    public interface ITimestampAttribute : IAttribute<PrecisionDateTime> { ITimestampAttribute Duplicate(); }
    public interface IArrayAttribute<T> : IAttribute<T[]> { IArrayAttribute<T> Duplicate(); }

    public interface IDoubleAttribute : IAttribute<double>
    {
        double Minimum { get; }
        double Maximum { get; }
        IUnits Units { get; }
        double MetricValue { get; }
        ValueFormatter ValueFormatter { get; set; }
        void UpdateRange(double minimum, double maximum, IUnits units);
        void UpdateRangeAndValue(double value, double minimum, double maximum, IUnits units);
        IDoubleAttribute Duplicate();
    }

    public interface IIntegerAttribute : IAttribute<long>
    {
        long Minimum { get; }
        long Maximum { get; }
        IUnits Units { get; }
        void UpdateRangeAndValue(long value, long minimum, long maximum);
        IIntegerAttribute Duplicate();
    }

    public interface IEnumAttribute<T> : IAttribute<T>
    {
        IDictionary<T, IEnumValueInformation> SupportedEnumValueInformationPairs { get; }
        void UpdateSupportedEnumValuePairs(IDictionary<T, string> pairs);
        void UpdateSupportedEnumValuePairsAndValue(IDictionary<T, string> pairs, T value);
        void UpdateSupportedEnumValueInformationPairs(IDictionary<T, IEnumValueInformation> pairs);
        void UpdateSupportedEnumValueInformationPairsAndValue(IDictionary<T, IEnumValueInformation> pairs, T value);
        IEnumAttribute<T> Duplicate();
    }

    /// <summary>How one value of an enum attribute shows.</summary>
    public interface IEnumValueInformation
    {
        string ValueAsString { get; set; }
        bool Enabled { get; set; }
        bool Hidden { get; set; }
        object Icon { get; set; }
        int Group { get; set; }
    }

    public interface IKeyedEnumValueInformation : IEnumValueInformation
    {
        object Key { get; }
    }

    public class EnumValueInformation : IEnumValueInformation
    {
        public EnumValueInformation() { Enabled = true; }
        public EnumValueInformation(IEnumValueInformation other)
        {
            ValueAsString = other.ValueAsString;
            Enabled = other.Enabled;
            Hidden = other.Hidden;
            Icon = other.Icon;
            Group = other.Group;
        }
        public string ValueAsString { get; set; }
        public bool Enabled { get; set; }
        public bool Hidden { get; set; }
        public object Icon { get; set; }
        public int Group { get; set; }
        public override string ToString() => ValueAsString;
    }

    /// <summary>An attribute whose value a configuration file sets as the file holds it.</summary>
    internal interface ILoadableAttribute
    {
        void Load(object value);
    }

    /// <summary>A stored attribute value.</summary>
    public class Attribute<T> : IAttribute<T>, ILoadableAttribute
    {
        private T currentValue;

        public Attribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, T value)
        {
            AccessBehavior = accessBehavior;
            UpdateBehavior = updateBehavior;
            HelpSource = helpSource;
            currentValue = value;
            Available = true;
            Enabled = true;
            UpdateReadWriteAccess();
        }

        public IHelpSource HelpSource { get; }
        public UpdateBehavior UpdateBehavior { get; }
        public AttributeAccessBehavior AccessBehavior { get; }
        public bool Available { get; private set; }
        public bool Enabled { get; set; }
        public bool IsReadOnly { get; private set; }

        public T CurrentValue
        {
            get => currentValue;
            set
            {
                currentValue = Coerce(value);
            }
        }

        public object Value { get => CurrentValue; set => CurrentValue = (T)value; }

        public void MarkAvailable() => Available = true;
        public void MarkNotAvailable() => Available = false;

        /// <summary>The user may no longer edit the value; the plug-in still sets it.</summary>
        public void MarkReadOnly() => IsReadOnly = true;

        /// <summary>Gives the access back to the attribute's access behaviour.</summary>
        public void UpdateReadWriteAccess() => IsReadOnly = AccessBehavior == AttributeAccessBehavior.AlwaysReadOnly;

        protected virtual T Coerce(T value) => value;

        protected void SetWithoutCoercion(T value) => currentValue = value;

        /// <summary>Loading a file takes the value uncoerced: the plug-in reconciles it at the next configure.</summary>
        void ILoadableAttribute.Load(object value) => SetWithoutCoercion((T)value);

        protected TCopy CopyState<TCopy>(TCopy copy) where TCopy : Attribute<T>
        {
            copy.currentValue = currentValue;
            copy.Available = Available;
            copy.Enabled = Enabled;
            copy.IsReadOnly = IsReadOnly;
            return copy;
        }

        public override string ToString() => Convert.ToString(currentValue, System.Globalization.CultureInfo.InvariantCulture);
    }

    public class BooleanAttribute : Attribute<bool>, IBooleanAttribute, IBooleanViewModelAttributeFactory
    {
        public BooleanAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, bool value) : base(a, u, h, value) { }
        public IBooleanAttribute Duplicate() => CopyState(new BooleanAttribute(AccessBehavior, UpdateBehavior, HelpSource, CurrentValue));
        public IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent, string label, BooleanControlType controlType)
            => AttributeExtensions.CreateBooleanViewModelAttribute(this, instrument, parent, label, controlType);
    }

    public class StringAttribute : Attribute<string>, IStringAttribute
    {
        public StringAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, string value) : base(a, u, h, value) { }
        public IStringAttribute Duplicate() => CopyState(new StringAttribute(AccessBehavior, UpdateBehavior, HelpSource, CurrentValue));
    }

    public class TimestampAttribute : Attribute<PrecisionDateTime>, ITimestampAttribute
    {
        public TimestampAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, PrecisionDateTime value) : base(a, u, h, value) { }
        public ITimestampAttribute Duplicate() => CopyState(new TimestampAttribute(AccessBehavior, UpdateBehavior, HelpSource, CurrentValue));
    }

    public class ArrayAttribute<T> : Attribute<T[]>, IArrayAttribute<T>
    {
        public ArrayAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, T[] value) : base(a, u, h, value) { }
        public IArrayAttribute<T> Duplicate() => CopyState(new ArrayAttribute<T>(AccessBehavior, UpdateBehavior, HelpSource, (T[])CurrentValue.Clone()));
    }

    /// <summary>A double with a range and units; coercible ones keep the value inside the range.</summary>
    public class DoubleAttribute : Attribute<double>, IDoubleAttribute, IDoubleViewModelAttributeFactory
    {
        private readonly bool coercible;

        public DoubleAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IUnits units, double minimum, double maximum, double value, bool coercible)
            : base(a, u, h, value)
        {
            this.coercible = coercible;
            Units = units ?? UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.None);
            Minimum = minimum;
            Maximum = maximum;
            SetWithoutCoercion(Coerce(value));
            ValueFormatter = new ValueFormatter(DoubleFormattingMode.SignificantDigits, 6, true, () => Units);
        }

        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
        public IUnits Units { get; private set; }
        public double MetricValue => CurrentValue;
        public ValueFormatter ValueFormatter { get; set; }

        protected override double Coerce(double value)
        {
            if (!coercible || double.IsNaN(value))
                return value;
            return Math.Min(Math.Max(value, Minimum), Maximum);
        }

        public void UpdateRange(double minimum, double maximum, IUnits units)
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            CurrentValue = CurrentValue;
        }

        public void UpdateRangeAndValue(double value, double minimum, double maximum, IUnits units)
        {
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
            CurrentValue = value;
        }

        public IDoubleAttribute Duplicate()
            => CopyState(new DoubleAttribute(AccessBehavior, UpdateBehavior, HelpSource, Units, Minimum, Maximum, CurrentValue, coercible));

        IDoubleViewModelAttribute IDoubleViewModelAttributeFactory.CreateDoubleViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent, string label, NumericTextBoxInteractionModes modes)
            => this.CreateDoubleViewModelAttribute(instrument, parent, label, modes);
    }

    public class IntegerAttribute : Attribute<long>, IIntegerAttribute
    {
        public IntegerAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IUnits units, long minimum, long maximum, long value)
            : base(a, u, h, value)
        {
            Units = units;
            Minimum = minimum;
            Maximum = maximum;
            SetWithoutCoercion(Coerce(value));
        }

        public long Minimum { get; private set; }
        public long Maximum { get; private set; }
        public IUnits Units { get; }

        protected override long Coerce(long value) => Math.Min(Math.Max(value, Minimum), Maximum);

        public void UpdateRangeAndValue(long value, long minimum, long maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
            CurrentValue = value;
        }

        public IIntegerAttribute Duplicate() => CopyState(new IntegerAttribute(AccessBehavior, UpdateBehavior, HelpSource, Units, Minimum, Maximum, CurrentValue));
    }

    /// <summary>An enum attribute; a coercible one keeps its value among the supported ones.</summary>
    public class EnumAttribute<T> : Attribute<T>, IEnumAttribute<T>, IEnumViewModelAttributeFactory
    {
        private readonly bool coercible;

        public EnumAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IDictionary<T, IEnumValueInformation> pairs, T value, bool coercible)
            : base(a, u, h, value)
        {
            this.coercible = coercible;
            SupportedEnumValueInformationPairs = new Dictionary<T, IEnumValueInformation>(pairs);
            SetWithoutCoercion(Coerce(value));
        }

        public IDictionary<T, IEnumValueInformation> SupportedEnumValueInformationPairs { get; private set; }

        internal static IDictionary<T, IEnumValueInformation> ToInformation(IDictionary<T, string> pairs)
            => pairs.ToDictionary(p => p.Key, p => (IEnumValueInformation)new EnumValueInformation { ValueAsString = p.Value });

        protected override T Coerce(T value)
        {
            if (!coercible || SupportedEnumValueInformationPairs == null || SupportedEnumValueInformationPairs.Count == 0 || SupportedEnumValueInformationPairs.ContainsKey(value))
                return value;
            return SupportedEnumValueInformationPairs.Keys.First();
        }

        public void UpdateSupportedEnumValuePairs(IDictionary<T, string> pairs) => UpdateSupportedEnumValueInformationPairs(ToInformation(pairs));

        public void UpdateSupportedEnumValuePairsAndValue(IDictionary<T, string> pairs, T value) => UpdateSupportedEnumValueInformationPairsAndValue(ToInformation(pairs), value);

        public void UpdateSupportedEnumValueInformationPairs(IDictionary<T, IEnumValueInformation> pairs)
        {
            SupportedEnumValueInformationPairs = new Dictionary<T, IEnumValueInformation>(pairs);
            CurrentValue = Coerce(CurrentValue);
        }

        public void UpdateSupportedEnumValueInformationPairsAndValue(IDictionary<T, IEnumValueInformation> pairs, T value)
        {
            SupportedEnumValueInformationPairs = new Dictionary<T, IEnumValueInformation>(pairs);
            CurrentValue = value;
        }

        public IEnumAttribute<T> Duplicate()
            => CopyState(new EnumAttribute<T>(AccessBehavior, UpdateBehavior, HelpSource, SupportedEnumValueInformationPairs, CurrentValue, coercible));

        IEnumViewModelAttribute IEnumViewModelAttributeFactory.CreateEnumViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent, string label)
            => this.CreateEnumViewModelAttribute(instrument, parent, label);
    }

    /// <summary>Creates attributes.</summary>
    public static class AttributeFactory
    {
        private static UpdateBehavior Of(bool synchronize) => synchronize ? UpdateBehavior.Synchronize : UpdateBehavior.None;

        public static IBooleanAttribute CreateBooleanAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, bool value) => new BooleanAttribute(a, u, h, value);
        public static IStringAttribute CreateStringAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, string value) => new StringAttribute(a, u, h, value);
        public static ITimestampAttribute CreateTimestampAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, PrecisionDateTime value, TimestampFormat format = TimestampFormat.DateTime) => new TimestampAttribute(a, u, h, value);
        public static IArrayAttribute<T> CreateArrayAttribute<T>(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, T[] value) => new ArrayAttribute<T>(a, u, h, value);

        public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IUnits units, double value)
            => new DoubleAttribute(a, u, h, units, double.NegativeInfinity, double.PositiveInfinity, value, false);
        public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior a, bool synchronize, IHelpSource h, IUnits units, double value)
            => CreateDoubleAttribute(a, Of(synchronize), h, units, value);
        public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IUnits units, double minimum, double maximum, double value)
            => new DoubleAttribute(a, u, h, units, minimum, maximum, value, false);
        public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior a, bool synchronize, IHelpSource h, IUnits units, double minimum, double maximum, double value)
            => CreateDoubleAttribute(a, Of(synchronize), h, units, minimum, maximum, value);
        public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IUnits units, double minimum, double maximum, double value)
            => new DoubleAttribute(a, u, h, units, minimum, maximum, value, true);
        public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior a, bool synchronize, IHelpSource h, IUnits units, double minimum, double maximum, double value)
            => CreateDoubleCoercibleAttribute(a, Of(synchronize), h, units, minimum, maximum, value);
        /// <summary>A coercible double shown by the given formatter, in the formatter's units.</summary>
        public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, double minimum, double maximum, double value, ValueFormatter formatter)
            => new DoubleAttribute(a, u, h, formatter.Units, minimum, maximum, value, true) { ValueFormatter = formatter };

        public static IIntegerAttribute CreateIntegerAttribute(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IUnits units, long minimum, long maximum, long value)
            => new IntegerAttribute(a, u, h, units, minimum, maximum, value);
        public static IIntegerAttribute CreateIntegerAttribute(AttributeAccessBehavior a, bool synchronize, IHelpSource h, IUnits units, long minimum, long maximum, long value)
            => CreateIntegerAttribute(a, Of(synchronize), h, units, minimum, maximum, value);

        public static IEnumAttribute<T> CreateEnumAttribute<T>(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IDictionary<T, string> pairs, T value)
            => new EnumAttribute<T>(a, u, h, EnumAttribute<T>.ToInformation(pairs), value, false);
        public static IEnumAttribute<T> CreateEnumAttribute<T>(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IDictionary<T, IEnumValueInformation> pairs, T value)
            => new EnumAttribute<T>(a, u, h, pairs, value, false);
        public static IEnumAttribute<T> CreateEnumAttribute<T>(AttributeAccessBehavior a, bool synchronize, IHelpSource h, IDictionary<T, string> pairs, T value)
            => CreateEnumAttribute(a, Of(synchronize), h, pairs, value);
        public static IEnumAttribute<T> CreateEnumCoercibleAttribute<T>(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IDictionary<T, string> pairs, T value)
            => new EnumAttribute<T>(a, u, h, EnumAttribute<T>.ToInformation(pairs), value, true);
        public static IEnumAttribute<T> CreateEnumCoercibleAttribute<T>(AttributeAccessBehavior a, UpdateBehavior u, IHelpSource h, IDictionary<T, IEnumValueInformation> pairs, T value)
            => new EnumAttribute<T>(a, u, h, pairs, value, true);
        public static IEnumAttribute<T> CreateEnumCoercibleAttribute<T>(AttributeAccessBehavior a, bool synchronize, IHelpSource h, IDictionary<T, string> pairs, T value)
            => CreateEnumCoercibleAttribute(a, Of(synchronize), h, pairs, value);
    }
}
