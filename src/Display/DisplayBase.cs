/*
 * The static lists are filled once, when the type is initialized, each by its own full walk of the
 * mode table through GetSettings. The GetAll methods only stream those stored snapshots, so later
 * mode changes are not seen. Heights and widths keep every 32-bit mode in enumeration order, so
 * equal indexes in the two lists describe one mode. Bit depths and frequencies cover all modes
 * with repeats removed, and DeviceName walks the adapters with EnumDisplayDevices instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Management;

namespace BelveNex.Plugins.SystemPlugin.Display
{
    /// <summary>
    /// Contains methods for listing the display modes and display devices of the machine.
    /// </summary>
    public class DisplayBase
    {
        /// <summary>
        /// Field initializers run in declaration order during type initialization, so the first use
        /// of the class pays for four mode enumerations and one adapter enumeration.
        /// </summary>
        public static List<string> myHeight = GetHeight();
        public static List<string> myWidth = GetWidth();
        public static List<string> myBit = GetBit();
        public static List<string> myFreq = GetFreq();
        public static List<string> mydeviceName = DeviceName();

        [Flags()]
        private enum DisplayDeviceStateFlags : int
        {
            /// <summary>The device is part of the desktop.</summary>
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            PrimaryDevice = 0x4,
            /// <summary>Represents a pseudo device used to mirror application drawing for remoting or other purposes.</summary>
            MirroringDriver = 0x8,
            /// <summary>The device is VGA compatible.</summary>
            VGACompatible = 0x16,
            /// <summary>The device is removable; it cannot be the primary display.</summary>
            Removable = 0x20,
            /// <summary>The device has more display modes than its output devices support.</summary>
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            Disconnect = 0x2000000
        }

        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        public static IEnumerable<string> GetAllHeight()
        {
            foreach (string item in DisplayBase.myHeight)
            {
                yield return item;
            }
        }

        public static IEnumerable<string> GetAllWidth()
        {
            foreach (string item in DisplayBase.myWidth)
            {
                yield return item;
            }
        }

        public static IEnumerable<string> GetAllBit()
        {
            foreach (string item in DisplayBase.myBit)
            {
                yield return item;
            }
        }

        public static IEnumerable<string> GetAllFrequency()
        {
            foreach (string item in DisplayBase.myFreq)
            {
                yield return item;
            }
        }

        public static IEnumerable<string> GetAllDevice()
        {
            foreach (string item in DisplayBase.mydeviceName)
            {
                yield return item;
            }
        }


        /// <summary>
        /// Asks for mode 0, 1, 2 and so on until GetSettings returns 0 and keeps the height of each
        /// 32-bit mode; nothing is deduplicated, which keeps the list aligned with GetWidth.
        /// </summary>
        public static List<string> GetHeight()
        {
            List<string> myHeight = new List<string>();
            DEVMODE dm = NativeMethods.CreateDevmode();
            int i = 0;
            int ret = 1;
            while (ret != 0)
            {
                ret = GetSettings(ref dm, i++);
                // The depth is compared as text, so only a value that prints exactly as 32 passes;
                // a 16 or 24 bit mode is skipped.
                if (ret != 0 && dm.dmBitsPerPel.ToString().Equals("32"))
                {
                    myHeight.Add(dm.dmPelsHeight.ToString());
                }

            }
            return myHeight;
        }

        public static List<string> GetWidth()
        {
            List<string> myWidth = new List<string>();
            DEVMODE dm = NativeMethods.CreateDevmode();
            int i = 0;
            int ret = 1;
            while (ret != 0)
            {
                ret = GetSettings(ref dm, i++);
                if (ret != 0 && dm.dmBitsPerPel.ToString().Equals("32"))
                {
                    myWidth.Add(dm.dmPelsWidth.ToString());
                }
            }

            return myWidth;
        }

        /// <summary>
        /// Collects the depth of every mode whatever its size, then removes repeats with Distinct,
        /// which keeps first-seen order; for example, modes of 32, 16 and 32 give 32 and 16.
        /// </summary>
        public static List<string> GetBit()
        {
            List<string> myBit = new List<string>();

            DEVMODE dm = NativeMethods.CreateDevmode();
            int i = 0;
            int ret = 1;
            while (ret != 0)
            {
                ret = GetSettings(ref dm, i++);
                myBit.Add(dm.dmBitsPerPel.ToString());
            }

            return myBit.Distinct().ToList();
        }

        /// <summary>
        /// Works like GetBit on the refresh rate, so a frequency appears once even when many
        /// resolutions share it.
        /// </summary>
        public static List<string> GetFreq()
        {
            List<string> myFreq = new List<string>();
            DEVMODE dm = NativeMethods.CreateDevmode();
            int i = 0;
            int ret = 1;
            while (ret != 0)
            {
                ret = GetSettings(ref dm, i++);
                myFreq.Add(dm.dmDisplayFrequency.ToString());
            }

            return myFreq.Distinct().ToList();
        }

        /// <summary>
        /// Reads adapters by index until EnumDisplayDevices returns false and stores name and
        /// description side by side. It then returns, without repeats, the descriptions whose name
        /// passes the character check below.
        /// </summary>
        public static List<string> DeviceName()
        {
            List<string> deviceStringList = new List<string>();
            List<string> deviceNameList = new List<string>();
            List<string> deviceName = new List<string>();

            DISPLAY_DEVICE d = new DISPLAY_DEVICE();
            d.cb = Marshal.SizeOf(d);

            try
            {
                for (uint id = 0;
                    EnumDisplayDevices(null, id, ref d, 0);
                    ++id)
                {
                    deviceStringList.Add(d.DeviceString.ToString());
                    deviceNameList.Add(d.DeviceName.ToString());
                    // cb is set again after each call because the API reads it to learn the
                    // structure size.
                    d.cb = Marshal.SizeOf(d);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the walk but keeps the entries read so far, which are still
                // filtered and returned.
                Console.WriteLine(string.Format("{0}",
                    ex.ToString()));
            }

            for (int id = 0; id < deviceNameList.Count; id++)
            {
                // Drops an adapter when the twelfth character of its name is V; the description
                // list is read with the same id because both lists were filled together.
                if (!deviceNameList[id].Substring(0, 12).EndsWith("V"))
                {
                    deviceName.Add(deviceStringList[id]);
                }
            }

            return deviceName.Distinct().ToList();

        }


        /// <summary>
        /// Gives the number of 32-bit modes found when the type was initialized.
        /// </summary>
        public static int TotalWidth()
        {
            return myWidth.Count;
        }

        /// <summary>
        /// Passing ENUM_CURRENT_SETTINGS instead of a mode index reads the mode in use now.
        /// </summary>
        public static int GetSettings(ref DEVMODE dm)
        {
            return GetSettings(ref dm, User_32.ENUM_CURRENT_SETTINGS);
        }

        /// <summary>
        /// Returns nonzero when the requested mode exists; the null device name selects the display
        /// device the calling thread runs on.
        /// </summary>
        public static int GetSettings(ref DEVMODE dm, int iModeNum)
        {
            return NativeMethods.EnumDisplaySettings(null, iModeNum, ref dm);
        }

        /// <summary>
        /// The ByValTStr sizes fix each string buffer at its native length, so the marshaled size
        /// stored in cb matches what EnumDisplayDevices expects.
        /// </summary>
        public struct DISPLAY_DEVICE
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            [MarshalAs(UnmanagedType.U4)]
            public int StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }
    }
}
