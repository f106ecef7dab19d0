/*
 * Reports the current display mode one field at a time as strings, plus the first adapter
 * description from DisplayBase. Each getter builds a fresh DEVMODE and reads the current settings,
 * so every call reflects the mode in use at that moment, unlike the cached lists in DisplayBase.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq.Expressions;
using BelveNex.Plugins.SystemPlugin;

namespace BelveNex.Plugins.SystemPlugin.Display
{
    public class DisplayClient
    {
        public static string bit()
        {
            DEVMODE dm = NativeMethods.CreateDevmode();
            GetSettings(ref dm);
            return dm.dmBitsPerPel.ToString();
           
        }

        public static string Width()
        {
            DEVMODE dm = NativeMethods.CreateDevmode();
            GetSettings(ref dm);
            return dm.dmPelsWidth.ToString();
        }

        public static string Height()
        {
            DEVMODE dm = NativeMethods.CreateDevmode();
            GetSettings(ref dm);
            return dm.dmPelsHeight.ToString();
        }

        public static string Frequency()
        {
            DEVMODE dm = NativeMethods.CreateDevmode();
            GetSettings(ref dm);
            return dm.dmDisplayFrequency.ToString();
        }


        public static string Device()
        {
            // Runs a new adapter enumeration on every call; an empty result gives an empty string
            // instead of an exception.
            List<string> deviceNames = DisplayBase.DeviceName();
            if (deviceNames.Count > 0)
                return deviceNames[0];
            else
                return "";
        }

        public static int GetSettings(ref DEVMODE dm)
        {
            return GetSettings(ref dm, User_32.ENUM_CURRENT_SETTINGS);
        }

        public static int GetSettings(ref DEVMODE dm, int iModeNum)
        {
            return NativeMethods.EnumDisplaySettings(null, iModeNum, ref dm);
        }
    }
}
