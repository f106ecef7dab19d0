/*
 * Declares a type-equivalent COM event delegate whose single argument is marshalled as an
 * IDispatch interface pointer.
 */
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents2_PrintTemplateTeardownEventHandler")]
    public delegate void DWebBrowserEvents2_PrintTemplateTeardownEventHandler([MarshalAs(UnmanagedType.IDispatch)] [In] object pDisp);
}
