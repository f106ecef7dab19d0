/*
 * Numeric codes for input kinds, keyboard flags and extra mouse buttons; the flag values are
 * single bits that can be OR-ed together.
 */
namespace BelveNex.Plugins.SystemPlugin.Core
{
    public enum InputType : uint
    {
        MOUSE = 0,
        KEYBOARD = 1,
        HARDWARE = 2
    }
    
    public enum KeyboardFlag : uint
    {
        EXTENDEDKEY = 0x0001,
        KEYUP = 0x0002,
        UNICODE = 0x0004,
        SCANCODE = 0x0008
    }
    
    public enum XButton : uint
    {
        XBUTTON1 = 0x0001,
        XBUTTON2 = 0x0002
    }
}
