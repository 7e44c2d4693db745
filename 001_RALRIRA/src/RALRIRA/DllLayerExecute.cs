using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace RALRIRA
{
	/// <summary>
	/// The thread procedures of DllLayer that read data back from the device library.
	/// </summary>
	public partial class DllLayer
	{
		/// <summary>
		/// Executed in a different thread! The library hands over a null-terminated table of
		/// CALLABEX_DEVICE pointers, which the caller frees.
		/// </summary>
		private static unsafe void ExecuteGetAvailableDevices()
		{
			void** table = null;
			bool returnCode = CALLABEX_GetAvailableDevices(&table);
			ArrayList devices = new ArrayList();
			if (returnCode && table != null)
			{
				for (int i = 0; table[i] != null; i++)
				{
					IntPtr iptrDevice = new IntPtr(table[i]);
					devices.Add(new DllInterface.Device((DllInterface.CALLABEX_DEVICE)Marshal.PtrToStructure(iptrDevice, typeof(DllInterface.CALLABEX_DEVICE))));
					Marshal.FreeCoTaskMem(iptrDevice);
				}
				Marshal.FreeCoTaskMem(new IntPtr(table));
			}
			lock (lockGetAvailableDevices) {
				if (callerGetAvailableDevices != null)
					callerGetAvailableDevices.RespGetAvailableDevices(devices, returnCode);
			}
		}

		/// <summary>
		/// Executed in a different thread! The library fills the result, parameter and pulse
		/// buffers given to it, or sets the result pointer to null when the device holds no
		/// experiment.
		/// </summary>
		private unsafe void ExecuteQueryResult()
		{
			uint wellId = wellIdQueryResult;
			dllCaller.LogDebug("DllLayer: ExecuteQueryResult wellId " + wellId);
			DllInterface.VT_PULSE pulse = new DllInterface.VT_PULSE();
			pulse.data1 = new byte[DllInterface.DllConstants.MAX_SAMPLE_LENGTH];
			pulse.data2 = new byte[DllInterface.DllConstants.MAX_SAMPLE_LENGTH];
			IntPtr iptrResult = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(DllInterface.CALLABEX_RESULT)));
			IntPtr iptrParameter = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(DllInterface.VT_PARAMETER)));
			IntPtr iptrPulse = Marshal.AllocCoTaskMem(Marshal.SizeOf(pulse));
			Marshal.StructureToPtr(new DllInterface.CALLABEX_RESULT(), iptrResult, false);
			Marshal.StructureToPtr(new DllInterface.VT_PARAMETER(), iptrParameter, false);
			Marshal.StructureToPtr(pulse, iptrPulse, false);
			void* result = iptrResult.ToPointer();
			void* parameter = iptrParameter.ToPointer();
			void* pulsePtr = iptrPulse.ToPointer();

			bool returnCode = CALLABEX_QueryResult(this.iptrAcceptedDevice.ToPointer(), wellId, &result, &parameter, &pulsePtr);
			DllInterface.Result received = null;
			if (returnCode && result != null)
				received = new DllInterface.Result(
					(DllInterface.CALLABEX_RESULT)Marshal.PtrToStructure(iptrResult, typeof(DllInterface.CALLABEX_RESULT)),
					(DllInterface.VT_PARAMETER)Marshal.PtrToStructure(iptrParameter, typeof(DllInterface.VT_PARAMETER)),
					(DllInterface.VT_PULSE)Marshal.PtrToStructure(iptrPulse, typeof(DllInterface.VT_PULSE)));
			Marshal.FreeCoTaskMem(iptrResult);
			Marshal.FreeCoTaskMem(iptrParameter);
			Marshal.FreeCoTaskMem(iptrPulse);
			lock (lockQueryResult)
				dllCaller.RespQueryResult(returnCode, received, wellId);
		}

		/// <summary>
		/// Executed in a different thread! The library copies the id into the buffer given to it,
		/// or sets the pointer to null when the device holds no experiment.
		/// </summary>
		private unsafe void ExecuteGetExperimentId()
		{
			dllCaller.LogDebug("DllLayer: ExecuteGetExperimentId");
			IntPtr iptrId = Marshal.AllocCoTaskMem(DllInterface.DllConstants.EXPERIMENT_ID_LEN);
			void* id = iptrId.ToPointer();
			bool returnCode = CALLABEX_GetExperimentId(this.iptrAcceptedDevice.ToPointer(), &id);
			byte[] experimentId = null;
			if (returnCode && id != null)
			{
				experimentId = new byte[Utils.Constants.experimentIdLength];
				Marshal.Copy(iptrId, experimentId, 0, experimentId.Length);
			}
			Marshal.FreeCoTaskMem(iptrId);
			dllCaller.RespGetExperimentId(returnCode, experimentId);
		}
	}
}
