/*
 * Switches the current display to a requested width, height, color depth and refresh rate while
 * the object is constructed, and reports problems in message boxes. It reads the current mode into
 * a DEVMODE1 and overwrites the four requested fields. It then asks Windows to test the result
 * and, unless the test reports failure, applies it with a registry update.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BelveNex.Plugins.SystemPlugin.Display
{
    public class CResolution
    {
        public CResolution(int Width, int Height, int bits, int freq)
        {
            Screen PrimaryScreen = Screen.PrimaryScreen;
            DEVMODE1 dm = new DEVMODE1();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            // The two name strings get 32 characters and dmSize gets the marshaled size before the
            // read, so the native call sees a correctly sized structure.
            dm.dmSize = (short)Marshal.SizeOf(dm);
            // Starting from the current mode keeps every field except the four set below; if that
            // mode cannot be read, the constructor returns without changing anything or showing a
            // message.
            if (0 != User_32.EnumDisplaySettings(null, User_32.ENUM_CURRENT_SETTINGS, ref dm))
            {
                dm.dmPelsWidth = Width;
                dm.dmPelsHeight = Height;
                dm.dmBitsPerPel = (short)bits;
                dm.dmDisplayFrequency = freq;
                int iRet = User_32.ChangeDisplaySettings(ref dm, User_32.CDS_TEST);
                if (iRet == User_32.DISP_CHANGE_FAILED)
                {
                    MessageBox.Show("Unable to process your request");
                    MessageBox.Show("Description: Unable To Process Your Request. Sorry For This Inconvenience.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Only a DISP_CHANGE_FAILED test result stops before this call; any other test
                    // result still goes on to apply the mode.
                    iRet = User_32.ChangeDisplaySettings(ref dm, User_32.CDS_UPDATEREGISTRY);
                    switch (iRet)
                    {
                        case User_32.DISP_CHANGE_SUCCESSFUL:
                            {
                                break;
                            }
                        // A result asking for a restart is not counted as failure: the user is
                        // told to reboot, while any result other than success or restart gets the
                        // failure message.
                        case User_32.DISP_CHANGE_RESTART:
                            {
                                MessageBox.Show("Description: You Need To Reboot For The Change To Happen.\n If You Feel Any Problem After Rebooting Your Machine\nThen Try To Change Resolution In Safe Mode.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                break;
                            }
                        default:
                            {
                                MessageBox.Show("Description: Failed To Change The Resolution.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                break;
                            }
                    }
                }
            }
        }
    }
}
