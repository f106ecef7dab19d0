/*
 * Declares a second ANSI DEVMODE layout, with the printer fields spelled out, together with the
 * user32 calls that read and change the display mode and the flags and results they use. A caller
 * reads a mode into DEVMODE1, edits it, passes it to ChangeDisplaySettings with flags, and
 * compares the result to the DISP_CHANGE values.
 */
using System.Runtime.InteropServices;

namespace BelveNex.Plugins.SystemPlugin.Display
{
    /// <summary>
    /// DEVMODE as CResolution and RuntimeResolution fill it: the colour depth is set as a short,
    /// the low half of the Win32 DWORD.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DEVMODE1
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public short dmSpecVersion;
        public short dmDriverVersion;
        public short dmSize;
        public short dmDriverExtra;
        public int dmFields;
        /// <summary>
        /// The eight shorts from dmOrientation to dmPrintQuality fill the same 16 bytes that
        /// DEVMODE gives to position and display orientation.
        /// </summary>
        public short dmOrientation;
        public short dmPaperSize;
        public short dmPaperLength;
        public short dmPaperWidth;
        public short dmScale;
        public short dmCopies;
        public short dmDefaultSource;
        public short dmPrintQuality;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public short dmLogPixels;
        /// <summary>
        /// dmLogPixels ends at byte 104, so this short sits at 104 where Win32 puts the DWORD, and
        /// padding moves dmPelsWidth to 108 as in Win32, keeping every later field at its offset.
        /// </summary>
        public short dmBitsPerPel;
        public int dmPelsWidth;
        public int dmPelsHeight;
        public int dmDisplayFlags;
        public int dmDisplayFrequency;
        public int dmICMMethod;
        public int dmICMIntent;
        public int dmMediaType;
        public int dmDitherType;
        public int dmReserved1;
        public int dmReserved2;
        public int dmPanningWidth;
        public int dmPanningHeight;
    }

    /// <summary>
    /// The user32 calls and constants that read and change the display mode.
    /// </summary>
    public static class User_32
    {
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE1 devMode);

        /// <summary>
        /// Takes the edited mode by ref, with flags such as CDS_TEST to only check it or
        /// CDS_UPDATEREGISTRY to also store it, and returns one of the DISP_CHANGE codes.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int ChangeDisplaySettings(ref DEVMODE1 devMode, int flags);

        /// <summary>
        /// Passed as modeNum to EnumDisplaySettings to read the mode in use rather than one from
        /// the device's list.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1;
        public const int CDS_UPDATEREGISTRY = 0x01;
        public const int CDS_TEST = 0x02;
        public const int DISP_CHANGE_SUCCESSFUL = 0;
        /// <summary>
        /// The mode was accepted but takes effect only after the computer restarts.
        /// </summary>
        public const int DISP_CHANGE_RESTART = 1;
        public const int DISP_CHANGE_FAILED = -1;
    }
}
