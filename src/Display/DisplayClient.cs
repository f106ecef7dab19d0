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
            List<string> DN;
            DN = DisplayBase.DeviceName();
            if (DN.Count > 0)
                return DN[0];
            else
                return "";
        }

        public static int GetSettings(ref DEVMODE dm)
        {
            return GetSettings(ref dm, -1);
        }

        public static int GetSettings(ref DEVMODE dm, int iModeNum)
        {
            int ret = NativeMethods.EnumDisplaySettings(null, iModeNum, ref dm);
            return ret;
        }
    }
}
