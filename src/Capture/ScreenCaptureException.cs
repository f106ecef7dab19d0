/*
 * Exception subclass with a message-only constructor and a message-plus-inner constructor, adding
 * no fields or behaviour.
 */
using System;

namespace BelveNex.Plugins.SystemPlugin.Capture
{
     public class ScreenCaptureException : Exception
        {
        public ScreenCaptureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ScreenCaptureException(string message) : base(message){}
    }
}
