/*
 * Loads nine-grid image descriptions, stored as XML resources in this assembly, as NineGridData
 * objects. Each path constant has a static property that passes it to GetResource. GetResource
 * parses the resource with NineGridData.FromUri, passes a null result straight back, and otherwise
 * sets stretch alignment on both axes. A new object is parsed on every property read.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Resources
{
    public class NineGridImages
    {
		public const string analoginput_40x40Source = "resources/ninegridimages/analoginput_40x40.xml";
		public const string analoginput_16x16Source = "resources/ninegridimages/analoginput_16x16.xml";
		public const string analoginput_255x100Source = "resources/ninegridimages/analoginput_255x100.xml";
		public const string analoginput_dropdown_16x16Source = "resources/ninegridimages/analoginput_dropdown_16x16.xml";
		public const string analoginput_24x24Source = "resources/ninegridimages/analoginput_24x24.xml";
		
		private NineGridImages()
        {
        }
        
        public static NineGridData GetResource(string name)
        {
            Uri imageSourceUri = ResourceHelpers.MakeResourceUri(typeof(NineGridImages), name);
            NineGridData data = NineGridData.FromUri(imageSourceUri);
            // This check comes before the alignment assignments, which would throw on a null
            // result.
            if (data == null)
            {
                return null;
            }
            
            // These assignments overwrite any alignment already on the parsed object, so every
            // returned instance stretches on both axes.
            data.HorizontalAlignment = HorizontalAlignment.Stretch;
            data.VerticalAlignment = VerticalAlignment.Stretch;
            
            return data;
        }
        
		  		/// <summary>
		  		/// Each getter parses the XML again on every access; nothing is cached.
		  		/// </summary>
		  		public static NineGridData analoginput_40x40 { get { return GetResource(analoginput_40x40Source); }}
		public static NineGridData analoginput_16x16 { get { return GetResource(analoginput_16x16Source); }}
		public static NineGridData analoginput_255x100 { get { return GetResource(analoginput_255x100Source); }}
		public static NineGridData analoginput_dropdown_16x16 { get { return GetResource(analoginput_dropdown_16x16Source); }}
		public static NineGridData analoginput_24x24 { get { return GetResource(analoginput_24x24Source); }}
			
    }
}
