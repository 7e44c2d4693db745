using System;
using System.Runtime.InteropServices;

namespace RALRIRA
{
	/// <summary>
	/// The device DLL's callbacks. They run on the DLL's threads and the DLL frees what it passes
	/// once they return, so each one copies its arguments and posts them to the window, where
	/// WndProc hands them to the ServiceCallback methods.
	/// </summary>
	public partial class MainForm
	{
		#region CALBACKS_DLL
		public static unsafe void CallbackSTATUS_CALLBACK(void* device, void* status)
		{
			if(compatibilityFailed || loggingOut)
				return;
			PostMessage(handle, MSG_DEVICE_STATUS_CHANGED, CopyStruct(device, typeof(DllInterface.CALLABEX_DEVICE)), CopyStruct(status, typeof(DllInterface.CALLABEX_STATUS)));
		}

		public static unsafe void CallbackRESULT_CALLBACK(void* device, byte well, void* result)
		{
			if(compatibilityFailed || loggingOut)
				return;
			PostMessage(handle, MSG_RESULT_CALLBACK, CopyStruct(device, typeof(DllInterface.CALLABEX_DEVICE)), CopyStruct(result, typeof(DllInterface.CALLABEX_RESULT)));
		}

		/// <summary>
		/// The message is ANSI text of the given length, not null-terminated; it is posted as a
		/// null-terminated UTF-16 copy.
		/// </summary>
		public static unsafe void CallbackTEXTMSG_CALLBACK(void* device, void* message, int length)
		{
			if(compatibilityFailed || loggingOut)
				return;
			IntPtr text = Marshal.StringToHGlobalUni(Marshal.PtrToStringAnsi(new IntPtr(message), length));
			PostMessage(handle, MSG_TEXTMSG_CALLBACK, CopyStruct(device, typeof(DllInterface.CALLABEX_DEVICE)), text.ToPointer());
		}

		public static unsafe void CallbackPROGRESS_CALLBACK(void* device, int progress, void* text, int textLength)
		{
			if(compatibilityFailed || loggingOut)
				return;
			IntPtr copy = Marshal.StringToHGlobalUni(Marshal.PtrToStringAnsi(new IntPtr(text), textLength));
			PostMessage(handle, MSG_PROGRESS_CALLBACK, (void*)progress, copy.ToPointer());
		}

		private static unsafe void* CopyStruct(void* source, Type type)
		{
			int size = Marshal.SizeOf(type);
			byte[] bytes = new byte[size];
			Marshal.Copy(new IntPtr(source), bytes, 0, size);
			IntPtr copy = Marshal.AllocCoTaskMem(size);
			Marshal.Copy(bytes, 0, copy, size);
			return copy.ToPointer();
		}
		#endregion
	}
}
