using NationalInstruments;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Strings = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;

[assembly: PluginVersion(ExternalBuild.ExtendedVersion, FileVersion = ExternalBuild.ExtendedVersion)]

namespace NationalInstruments.InstrumentFramework.AnalogInput
{
	/// <summary>
	/// Factory class used to create analog input instrument.
	/// </summary>
	[ExportInstrumentFactory(UnlocalizedInstrumentName)]
	public sealed class InstrumentFactory : IInstrumentFactory
	{
		/// <summary>
		/// The non-localized name of the instrument.
		/// </summary>
		public const string UnlocalizedInstrumentName = "NationalInstruments.InstrumentFramework.AnalogInput";
		/// <summary>
		/// The relative importance of the instrument type with respect to the other instrument factories.
		/// </summary>
		public const double RelativeImportance = 0.21;

		/// <summary>
		/// Gets the user friendly name of the instrument.
		/// </summary>
		/// <value>The name of the instrument.</value>
		public string Name
		{
			// Names and descriptions come from localized resources; UnlocalizedInstrumentName is
			// the stable identifier used for export.
			get { return Strings.AnalogInput; }
		}

		/// <summary>
		/// Gets the description of the instrument.
		/// </summary>
		/// <value>The description of the instrument.</value>
		public string Description
		{
			get { return Strings.SensorMeasurementDescription; }
		}

        /// <summary>
        /// Gets the signal type of the instrument.
        /// </summary>
        /// <value>The signal type of the instrument.</value>
        public string SignalType
        {
            get { return Strings.AnalogInputDescription; }
        }

        /// <summary>
        /// Gets the image representing this instrument in the new task dropdown.
        /// </summary>
        /// <value>The icon dropdown.</value>
        public ImageSource IconDropdown
        {
            // Each icon renders a new image on every get, at the size given; the Size must match
            // the asset's nominal size, for example 255 by 100 for the large icon.
            get { return RenderData.NineGridToImage(NineGridImages.analoginput_dropdown_16x16, new Size(16, 16)); }
        }

        /// <summary>
        /// Gets the small image representing this instrument in most views.
        /// </summary>
        /// <value>The small icon.</value>
        public ImageSource IconSmall
        {
            get { return RenderData.NineGridToImage(NineGridImages.analoginput_16x16, new Size(16, 16)); }
        }

        /// <summary>
        /// Gets the medium image representing this instrument in most views.
        /// </summary>
        /// <value>The icon medium.</value>
        public ImageSource IconMedium
        {
            get { return RenderData.NineGridToImage(NineGridImages.analoginput_24x24, new Size(24, 24)); }
        }

        /// <summary>
        /// Gets the large image representing this instrument in larger views, such as the getting started view.
        /// </summary>
        /// <value>The large icon.</value>
        public ImageSource IconLarge
        {
            get { return RenderData.NineGridToImage(NineGridImages.analoginput_255x100, new Size(255, 100)); }
        }

		/// <summary>
		/// Gets a value indicating whether the instrument has input channels.
		/// </summary>
		/// <value><see langword="true" /> if the instrument has input channels; <see langword="false" /> otherwise.</value>
		public bool HasInputChannels
		{
			// This instrument only acquires, so input channels are always reported and output
			// channels never are.
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether the instrument has output channels.
		/// </summary>
		/// <value><see langword="true" /> if the instrument has output channels; <see langword="false" /> otherwise.</value>
		public bool HasOutputChannels
		{
			get { return false; }
		}

        /// <summary>
        /// The weight of the instrument type relative to the other instrument types.
        /// </summary>
        /// <value>The relative importance.</value>
        public double Weight { get { return RelativeImportance; } }

		/// <summary>
		/// Gets the supported panels presentations.
		/// </summary>
		/// <value>The supported panels presentations.</value>
		public IEnumerable<InstrumentPanelsPresentation> SupportedPanelsPresentations
		{
			// No panels presentations are offered; callers get an empty sequence, never null.
			get { return Enumerable.Empty<InstrumentPanelsPresentation>(); }
		}

		/// <exclude />
		public bool SupportsChannelExpansion
		{
			get { return true; }
		}
        /// <summary>
        /// Gets a value indicating whether usage logging is enabled.
        /// </summary>
        /// <value><see langword="true"/> if this instance supports usage logging; otherwise, <see langword="false"/>.</value>
        public bool EnableUsageLogger
        {
            get
            {
                return true;
            }
        }

        /// <exclude />
        public IInstrument CreateInstrument(InstrumentConstructorParameters parameters)
		{
			// Each call builds a new instrument; the factory itself keeps no state.
			return new Internal.Instrument(parameters);
		}
	}
}
