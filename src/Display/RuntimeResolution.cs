/*
 * Changes the display mode in the same steps as CResolution, but reports problems by throwing
 * ActivityException with the InvalidDisplay error instead of showing message boxes. The current
 * mode is read, the four requested fields are replaced, and the mode is tested and then applied
 * with a registry update.
 */
using System;
using System.Windows.Forms;
using BelveNex.Plugins.SystemPlugin.Display;
using System.Runtime.InteropServices;
namespace BelveNex.Plugins.SystemPlugin.Display
{
    public class RuntimeResolution
    {
        public RuntimeResolution(int Width, int Height, int bits, int freq)
        {
            Screen PrimaryScreen = Screen.PrimaryScreen;
            DEVMODE1 dm = new DEVMODE1();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            dm.dmSize = (short)Marshal.SizeOf(dm);
            // When the current mode cannot be read, the constructor returns without throwing or
            // changing anything.
            if (0 != User_32.EnumDisplaySettings(null, User_32.ENUM_CURRENT_SETTINGS, ref dm))
            {
                dm.dmPelsWidth = Width;
                dm.dmPelsHeight = Height;
                dm.dmBitsPerPel = (short)bits;
                dm.dmDisplayFrequency = freq;
                int iRet = User_32.ChangeDisplaySettings(ref dm, User_32.CDS_TEST);
                // Only a DISP_CHANGE_FAILED test result stops before the real call; other test
                // results still go on to apply.
                if (iRet == User_32.DISP_CHANGE_FAILED)
                {
                    throw new ActivityException(BelveNex.Plugins.SystemPlugin.Actions.DisplayError.InvalidDisplay, BelveNex.Resources.Plugins.SystemPlugin.R.Failttochange);
                }
                else
                {
                    iRet = User_32.ChangeDisplaySettings(ref dm, User_32.CDS_UPDATEREGISTRY);
                    switch (iRet)
                    {
                        case User_32.DISP_CHANGE_SUCCESSFUL:
                            {
                                break;
                            }
                        // A result asking for a restart throws the same error as any other
                        // unsuccessful result, so the constructor completes normally only on
                        // DISP_CHANGE_SUCCESSFUL.
                        case User_32.DISP_CHANGE_RESTART:
                            {
                                throw new ActivityException(BelveNex.Plugins.SystemPlugin.Actions.DisplayError.InvalidDisplay, BelveNex.Resources.Plugins.SystemPlugin.R.Failttochange);
                            }
                        default:
                            {
                                throw new ActivityException(BelveNex.Plugins.SystemPlugin.Actions.DisplayError.InvalidDisplay, BelveNex.Resources.Plugins.SystemPlugin.R.Failttochange);
                            }
                    }
                }
            }
        }
    }
}
