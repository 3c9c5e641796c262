/*
 * Linear scale settings kept in two unbounded double attributes, slope and y-intercept, which
 * default to 1 and 0. ScaleParameters reads them into a new value object or writes them back.
 * UpdateRange maps a range through the scale. The base class calls the protected hooks to reset,
 * list synchronized attributes, build view models and import or export the two values through the
 * lexicon.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Scale.Linear.Internal
{
	/// <summary>
	/// Linear scale that maps a reading x to x * Slope + YIntercept and exposes both values as
	/// editable, synchronized attributes.
	/// </summary>
	internal sealed class ScaleConfiguration
		: NationalInstruments.InstrumentFramework.AnalogInput.Scale.Internal.ScaleConfiguration
	{
		public const double DefaultSlope = 1.0;
		public const double DefaultYIntercept = 0.0;

		public ScaleConfiguration(IDeviceCapabilities deviceCapabilities)
			: base(ScaleType.Linear, Strings.LinearScale)
		{
			// Both attributes accept any value between negative and positive infinity, so a zero
			// slope is allowed; UpdateRange then collapses every range to the intercept alone.
			this.Slope = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.InitializationRequired, new HelpSource(this, "Slope"), UnitsFactory.CreateMetricUnits(Units.None), double.NegativeInfinity, double.PositiveInfinity, DefaultSlope);
			this.YIntercept = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.InitializationRequired, new HelpSource(this, "yIntercept"), UnitsFactory.CreateMetricUnits(Units.None), double.NegativeInfinity, double.PositiveInfinity, DefaultYIntercept);
		}

		/// <summary>
		/// This constructor is reached only through Duplicate. It sets the type and label from
		/// constants rather than reading them from the source.
		/// </summary>
		private ScaleConfiguration(ScaleConfiguration clone)
			: base(ScaleType.Linear, Strings.LinearScale)
		{
			this.Slope = clone.Slope.Duplicate();
			this.YIntercept = clone.YIntercept.Duplicate();
		}

		public IDoubleAttribute Slope { get; private set; }
		public IDoubleAttribute YIntercept { get; private set; }

		public override IScaleParameters ScaleParameters
		{
			get
			{
				// Each get builds a new object from the current values, so changing the returned
				// parameters does not alter this configuration.
				return new ScaleParameters(Slope.CurrentValue, YIntercept.CurrentValue);
			}
			set
			{
				// Parameters for any other scale type are ignored without an error, so the cast
				// below runs only for parameters that report the linear type.
				if (ScaleType != value.ScaleType)
				{
					return;
				}

				var castValue = (ScaleParameters)value;

				Slope.CurrentValue = castValue.Slope;
				YIntercept.CurrentValue = castValue.YIntercept;
			}
		}

		public ScaleConfiguration Duplicate()
		{
			return new ScaleConfiguration(this);
		}

		/// <summary>
		/// Both ends are mapped through the same scale; for example, with slope -2 and intercept 1,
		/// the range [0, 5] becomes [-9, 1].
		/// </summary>
		public override void UpdateRange(ref double minimum, ref double maximum)
		{
			// A negative slope swaps the ends, so the smaller scaled end becomes the minimum.
			double scaledMinimum = ApplyScale(minimum);
			double scaledMaximum = ApplyScale(maximum);
			minimum = Math.Min(scaledMinimum, scaledMaximum);
			maximum = Math.Max(scaledMinimum, scaledMaximum);
		}
		
		/// <summary>
		/// Restores the constructor defaults of slope 1 and intercept 0, which make the scale an
		/// identity map.
		/// </summary>
		protected override void ResetScale()
		{
			Slope.CurrentValue = DefaultSlope;
			YIntercept.CurrentValue = DefaultYIntercept;
		}

		protected override IEnumerable<IAttribute> CollectSynchronizedScaleAttributes()
		{
			return new List<IAttribute> { Slope, YIntercept };
		}

		protected override IEnumerable<IViewModelAttribute> CreateScaleViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			return new List<IViewModelAttribute>
			{
				Slope.CreateDoubleViewModelAttribute(instrument, parent, Strings.Slope, NumericTextBoxInteractionModes.TextInput),
				YIntercept.CreateDoubleViewModelAttribute(instrument, parent, Strings.YIntercept, NumericTextBoxInteractionModes.TextInput)
			};
		}

		protected override void ExchangeScaleConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
		{
			// Both values go through the same lexicon call, with export passed on unchanged.
			lexicon.ExchangeConfiguration(container, lexicon.Slope, Slope, export);
			lexicon.ExchangeConfiguration(container, lexicon.YIntercept, YIntercept, export);
		}

		private double ApplyScale(double data)
		{
			// For example, with slope 2 and intercept 3, a reading of 4 maps to 11.
			return (data * Slope.CurrentValue) + YIntercept.CurrentValue;
		}
	}
}
