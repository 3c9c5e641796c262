/*
 * Turns the relative paths of PNG images packed in this assembly into frozen WPF bitmaps. Each
 * path constant has a matching static property that calls GetResource with it. GetResource builds
 * a resource URI from the path and the Images type, opens the resource stream, and decodes it into
 * a BitmapImage. It returns null when opening the stream throws an IOException. Nothing is cached,
 * so every property read loads and decodes the image again.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Resources
{
    public class Images
    {
		/// <summary>
		/// Each path is a compile-time constant, so it must match a resource file's relative path
		/// inside the assembly. Renaming an image file without changing its constant makes
		/// GetResource return null or fail.
		/// </summary>
		public const string analoginput_32x32Source = "resources/images/analoginput_32x32.png";
		public const string Rvdt_16x16Source = "resources/images/rvdt_16x16.png";
		public const string Charge_16x16Source = "resources/images/charge_16x16.png";
		public const string Force_16x16Source = "resources/images/force_16x16.png";
		public const string Velocimeter_16x16Source = "resources/images/velocimeter_16x16.png";
		public const string Lvdt_16x16Source = "resources/images/lvdt_16x16.png";
		public const string Current_16x16Source = "resources/images/current_16x16.png";
		public const string Accelerometer_16x16Source = "resources/images/accelerometer_16x16.png";
		public const string Torque_16x16Source = "resources/images/torque_16x16.png";
		public const string DynamicForce_16x16Source = "resources/images/dynamicforce_16x16.png";
		public const string analoginput_16x16Source = "resources/images/analoginput_16x16.png";
		public const string Voltage_16x16Source = "resources/images/voltage_16x16.png";
		public const string Microphone_16x16Source = "resources/images/microphone_16x16.png";
		public const string CustomVoltage_16x16Source = "resources/images/customvoltage_16x16.png";
		public const string BridgeStrainGage_16x16Source = "resources/images/bridgestraingage_16x16.png";
		public const string EddyCurrentProximityProbe_16x16Source = "resources/images/eddycurrentproximityprobe_16x16.png";
		public const string Pressure_16x16Source = "resources/images/pressure_16x16.png";
		public const string Rtd_16x16Source = "resources/images/rtd_16x16.png";
		public const string Thermocouple_16x16Source = "resources/images/thermocouple_16x16.png";
		public const string Resistance_16x16Source = "resources/images/resistance_16x16.png";
		public const string Thermistor_16x16Source = "resources/images/thermistor_16x16.png";
		
		/// <summary>
		/// The private constructor stops instances from being created; callers use only the static
		/// members.
		/// </summary>
		private Images()
        {
        }

        public static BitmapImage GetResource(string name)
        {
            // typeof(Images) is passed with the path, so the lookup is tied to this type rather
            // than to the running application's main assembly.
            Uri imageSourceUri = ResourceHelpers.MakeResourceUri(typeof(Images), name);
            System.Windows.Resources.StreamResourceInfo streamResourceInfo; 
            try 
            {   
                // An IOException is caught here, which lets a missing or unreadable resource come
                // back as null instead of an exception.
                streamResourceInfo = Application.GetResourceStream(imageSourceUri);
            } 
            catch (System.IO.IOException) 
            {
                // Callers of GetResource and of every property below must handle a null image.
                return null;
            }
            
            BitmapImage bitmapImage = new BitmapImage();
            // The StreamSource is set between BeginInit and EndInit, so the bitmap is built from
            // the stream only when EndInit runs.
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = streamResourceInfo.Stream;
            bitmapImage.EndInit();
            // Freeze makes the bitmap read-only, which in WPF lets the same instance be used from
            // threads other than the one that created it.
            bitmapImage.Freeze();
            return bitmapImage;
        }

				/// <summary>
				/// Each getter calls GetResource on every access, so two reads return two
				/// separately decoded bitmaps.
				/// </summary>
				public static BitmapImage analoginput_32x32 { get { return GetResource(analoginput_32x32Source); }}
		public static BitmapImage Rvdt_16x16 { get { return GetResource(Rvdt_16x16Source); }}
		public static BitmapImage Charge_16x16 { get { return GetResource(Charge_16x16Source); }}
		public static BitmapImage Force_16x16 { get { return GetResource(Force_16x16Source); }}
		public static BitmapImage Velocimeter_16x16 { get { return GetResource(Velocimeter_16x16Source); }}
		public static BitmapImage Lvdt_16x16 { get { return GetResource(Lvdt_16x16Source); }}
		public static BitmapImage Current_16x16 { get { return GetResource(Current_16x16Source); }}
		public static BitmapImage Accelerometer_16x16 { get { return GetResource(Accelerometer_16x16Source); }}
		public static BitmapImage Torque_16x16 { get { return GetResource(Torque_16x16Source); }}
		public static BitmapImage DynamicForce_16x16 { get { return GetResource(DynamicForce_16x16Source); }}
		public static BitmapImage analoginput_16x16 { get { return GetResource(analoginput_16x16Source); }}
		public static BitmapImage Voltage_16x16 { get { return GetResource(Voltage_16x16Source); }}
		public static BitmapImage Microphone_16x16 { get { return GetResource(Microphone_16x16Source); }}
		public static BitmapImage CustomVoltage_16x16 { get { return GetResource(CustomVoltage_16x16Source); }}
		public static BitmapImage BridgeStrainGage_16x16 { get { return GetResource(BridgeStrainGage_16x16Source); }}
		public static BitmapImage EddyCurrentProximityProbe_16x16 { get { return GetResource(EddyCurrentProximityProbe_16x16Source); }}
		public static BitmapImage Pressure_16x16 { get { return GetResource(Pressure_16x16Source); }}
		public static BitmapImage Rtd_16x16 { get { return GetResource(Rtd_16x16Source); }}
		public static BitmapImage Thermocouple_16x16 { get { return GetResource(Thermocouple_16x16Source); }}
		public static BitmapImage Resistance_16x16 { get { return GetResource(Resistance_16x16Source); }}
		public static BitmapImage Thermistor_16x16 { get { return GetResource(Thermistor_16x16Source); }}
			
    }
}
