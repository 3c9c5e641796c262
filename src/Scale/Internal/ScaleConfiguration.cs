/*
 * Abstract base for a scale's settings. Each public member of IScaleConfiguration forwards to a
 * protected abstract hook that a concrete scale implements, so subclasses supply attributes, view
 * models, reset values and import or export logic. The base holds only the scale type and label,
 * both fixed when it is constructed.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Scale.Internal
{
	internal abstract class ScaleConfiguration
		: IScaleConfiguration

	{
		private readonly ScaleType scaleType;

		public abstract IScaleParameters ScaleParameters { get; set; }

		public abstract void UpdateRange(ref double minimum, ref double maximum);
		protected abstract void ResetScale();

		protected abstract IEnumerable<IViewModelAttribute> CreateScaleViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);
		protected abstract IEnumerable<IAttribute> CollectSynchronizedScaleAttributes();
		protected abstract void ExchangeScaleConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export);

		protected ScaleConfiguration(Scale.ScaleType scaleType, string label)
		{
			Label = label;
			this.scaleType = scaleType;
		}

		public string Label { get; private set; }
		public Scale.ScaleType ScaleType
		{
			get
			{
				return scaleType;
			}
		}

		public IEnumerable<IAttribute> CollectSynchronizedAttributes()
		{
			// The subclass's enumerable is copied into a new list, so callers get a materialized
			// list rather than the hook's own sequence.
			var list = new List<IAttribute>();
			list.AddRange(CollectSynchronizedScaleAttributes());
			return list;
		}

		public IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			var list = new List<IViewModelAttribute>();
			list.AddRange(CreateScaleViewModelAttributes(instrument, parent));
			return list;
		}

		public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
		{
			// This cast throws InvalidCastException for any other IConfigurationLexicon
			// implementation. The subclass hook needs the concrete ConfigurationLexicon's members.
			var canonicalLexicon = (ConfigurationLexicon)lexicon;

			ExchangeScaleConfiguration(canonicalLexicon, container, export);
		}

		public void Reset()
		{
			ResetScale();
		}
	}
}
