using System;
using System.Runtime.InteropServices;

namespace emu
{
    public partial struct DllLayerEmulator
    {
        #region DllInterface callback bindings
        #region Callback
        /// <summary>
        /// These methods are actually declared in the DLL, though we only want to bind them to our library
        /// so we must declare them as DllImport
        /// </summary> 
        [DllImport("Psoftware.dll")]
        public static extern void CALLABEX_CONNECTION_STATUS_CALLBACK();
        /// <summary>
        /// These entries live in the native library. The emulator calls them to push status,
        /// result, text and progress notifications back through the DLL's own reporting path.
        /// </summary>
        [DllImport("Psoftware.dll")]
        public static extern unsafe void CALLABEX_STATUS_CALLBACK(void *device, void *status);
        [DllImport("Psoftware.dll")]
        public static extern unsafe void CALLABEX_RESULT_CALLBACK(void *device, byte well, void *result);
        /// <summary>
        /// The well is a single byte, which matches the 96-well range.
        /// </summary>
        [DllImport("Psoftware.dll")]
        public static extern unsafe void CALLABEX_TEXTMSG_CALLBACK(void *device, void *message, Int32 length);
        /// <summary>
        /// The text length goes with the message pointer because the native side does not depend on
        /// a terminator. The lengths are signed 32-bit values.
        /// </summary>
        [DllImport("Psoftware.dll")]
        public static extern unsafe void CALLABEX_PROGRESS_CALLBACK(void *device,Int32 progress, void *message,Int32 textLength);
        #endregion
        #endregion
    }
}
