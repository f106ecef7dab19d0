/*
 * Declares an ANSI DEVMODE layout for display modes, the user32 EnumDisplaySettings import that
 * fills it, and a helper that prepares the struct. A caller builds the struct with CreateDevmode,
 * passes it by ref with a mode number, and reads the fields when the call returns nonzero.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNex.Plugins.SystemPlugin.Display
{
    /// <summary>
    /// A display mode as Win32 declares DEVMODE (ANSI), read by DisplayBase and DisplayClient.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DEVMODE
    {
        /// <summary>
        /// ByValTStr with SizeConst 32 places the name inline as a fixed 32-byte ANSI buffer;
        /// dmFormName is marshalled the same way.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public short dmSpecVersion;
        public short dmDriverVersion;
        public short dmSize;
        public short dmDriverExtra;
        public int dmFields;
        /// <summary>
        /// These four fields take the 16 bytes that the Win32 union gives to display position and
        /// orientation; DEVMODE1 spells the same bytes as eight printer shorts.
        /// </summary>
        public int dmPositionX;
        public int dmPositionY;
        public int dmDisplayOrientation;
        public int dmDisplayFixedOutput;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public short dmLogPixels;
        /// <summary>
        /// dmLogPixels ends at byte 104, so this int is aligned to offset 104 after two bytes of
        /// padding, which keeps the following fields at their Win32 offsets.
        /// </summary>
        public int dmBitsPerPel;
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

    public static class NativeMethods
    {
        /// <summary>
        /// Mode number -1 (ENUM_CURRENT_SETTINGS) reads the current mode; 0, 1, ... read the
        /// device's modes and give 0 past the last one.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern int EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        /// <summary>
        /// Both strings are set to 32 NUL characters to match their fixed buffers. dmSize is set to
        /// the marshalled size, which EnumDisplaySettings reads to know which layout it was given.
        /// </summary>
        public static DEVMODE CreateDevmode()
        {
            DEVMODE dm = new DEVMODE();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            // Marshal.SizeOf measures the unmanaged layout, including both 32-byte buffers, not
            // the managed struct.
            dm.dmSize = (short)Marshal.SizeOf(dm);
            return dm;
        }
    }
}
