using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace RALRIRA
{   
	/// <summary>
	///  Layer class (Communication with C++ DLLs) for use by the PMD96AL.
	/// </summary>
	public partial class DllLayer
	{	
		///<summary>
		/// Sets the device DLL interface object (from C++ library) for the layer
		///</summary>
		/// <param name="device">Accepted device</param>
		/// <param name="caller">Caller</param>
		public unsafe DllLayer (DllInterface.CALLABEX_DEVICE device, DllCaller caller) 
		{	
			this.acceptedDevice = device; // update the reference of the layer to this new object
			// The struct field is cleared before the device is copied into unmanaged memory, so
			// the library sees vt_enabled as 0 in that copy.
			this.acceptedDevice.vt_enabled = 0;
			this.dllCaller = caller;
			// reserves memory and copies from layer accepted device
			this.iptrAcceptedDevice = Marshal.AllocCoTaskMem(Marshal.SizeOf(this.acceptedDevice));
			// Copies the device struct into unmanaged memory that lasts as long as the layer;
			// every library call receives this pointer, never the managed struct. The final false
			// means the buffer held nothing to release before the copy.
			Marshal.StructureToPtr(this.acceptedDevice, this.iptrAcceptedDevice, false);
		}
		
		/// <summary>
		/// Reads a 4 byte unsigned integer from unmanaged memory.
		/// </summary>
		private static UInt32 ConvertPtrToUInt32(IntPtr iptr) {
			byte[] bytes = new byte[4];
			Marshal.Copy(iptr, bytes, 0, 4);
			// BitConverter uses the machine's byte order, so four bytes 01 00 00 00 read as 1 on a
			// little-endian machine.
			return BitConverter.ToUInt32(bytes, 0);
		}
		
		/// <summary>
		/// Reads a 1 byte boolean from unmanaged memory.
		/// </summary>
		private static bool ConvertPtrToBool(IntPtr iptr) {
			byte[] bytes = new byte[1];
			Marshal.Copy(iptr, bytes, 0, 1);
			// Any non-zero byte reads as true, for example 0x02 gives true.
			return BitConverter.ToBoolean(bytes, 0);
		}
		
		/// <summary>
		/// Cancels a running GetAvailableDevices thread and forgets its caller.
		/// </summary>
		public static void CancelGetAvailableDevices()
		{
			lock (lockGetAvailableDevices) {
				callerGetAvailableDevices = null;
				try {
					// Suspend throws when the thread has already ended or was never started; the
					// exception is swallowed, so cancelling always clears both the caller and the
					// thread reference.
					threadGetAvailableDevices.Suspend();
				}
				catch(Exception exception) {}
				threadGetAvailableDevices = null;
			}
		}
		/// <summary>
		/// Start the GetAvailableDevices thread.
		/// </summary>
		/// <param name="caller">Caller invoking, to make it possible to provide the response to that caller.
		/// </param>
		public static void GetAvailableDevices(DllCaller caller)
		{			
			lock (lockGetAvailableDevices) {
				// A search that is still running is suspended and dropped before a new one starts,
				// so only the newest caller receives a result.
				if (threadGetAvailableDevices != null)
				{
					try
					{
						threadGetAvailableDevices.Suspend();
					}catch(Exception exception){}
					threadGetAvailableDevices = null;
				}
				callerGetAvailableDevices = caller;
				threadGetAvailableDevices = new Thread(new ThreadStart(ExecuteGetAvailableDevices));
				threadGetAvailableDevices.Start();
			}
		}
		private static Thread threadGetAvailableDevices = null;
		private static DllCaller callerGetAvailableDevices = null;
		static object lockGetAvailableDevices = new object();
		
		/// <summary>
		/// Wraper method to the CALLABEX_QueryStatus function of the device library.
		/// </summary>
		public void QueryStatus(){
			Thread QSThread = new Thread(new ThreadStart(this.ExecuteQueryStatus));
			QSThread.Start();
		}
		
		/// <summary> Executed in a different thread!
		/// Assumes that allocated memory pointed to by this.iptrAcceptedDevice 
		/// is already supplyed with the valid CALLABEX_DEVICE structure
		/// This is ensured because the layer copies the accepted device structure 
		/// to this.iptrAcceptedDevice when it is created.
		/// </summary>
		private unsafe void ExecuteQueryStatus() {
			dllCaller.LogDebug("DllLayer: ExecuteQueryStatus");
			bool returnCode;
			IntPtr iptr_status;
			DllInterface.CALLABEX_STATUS status = new DllInterface.CALLABEX_STATUS(); // allocate memory
			// Must allocate memory before a call to methods that use pointers
			iptr_status = Marshal.AllocCoTaskMem(Marshal.SizeOf(status));
			
			
			returnCode = CALLABEX_QueryStatus(this.iptrAcceptedDevice.ToPointer(), iptr_status.ToPointer());	
			status = (DllInterface.CALLABEX_STATUS) Marshal.PtrToStructure(iptr_status, typeof(DllInterface.CALLABEX_STATUS));
			DllInterface.DeviceStatus receivedStatus = new DllInterface.DeviceStatus(status);
			Marshal.FreeCoTaskMem(iptr_status);
			this.dllCaller.RespQueryStatus(receivedStatus,returnCode);
		}
		/**********************************************************************************/
		
		/// <summary>
		/// Wraper method to the CALLABEX_QueryResult function of the device library.
		/// </summary>
		public void QueryResult(int wellId) {
			// Ids above 96 are dropped without any response to the caller; zero and other values
			// up to 96 pass through.
			if (wellId > 96) return;
			lock (lockQueryResult) {
				// Only a call from a thread other than the running query thread suspends it; a
				// call made from inside that thread just replaces the reference and starts a new
				// thread.
				if (threadQueryResult != null && Thread.CurrentThread != threadQueryResult) {
					try {
						threadQueryResult.Suspend();
					}
					catch (Exception exception) {}
					threadQueryResult = null;
				}
				// The well id lives in a static field shared by every DllLayer instance, so the
				// worker started next reads whatever value was stored last.
				wellIdQueryResult = (uint)wellId;
				threadQueryResult = new Thread(new ThreadStart(ExecuteQueryResult));
				threadQueryResult.Start();
			}
		}
		private static Thread threadQueryResult = null;
		private static uint wellIdQueryResult;
		static object lockQueryResult = new object();
		
		/// <summary>
		/// Wraper method to the CALLABEX_QueryPSoftwareVersion function of the device library.
		/// </summary>
		public static void QueryPSoftwareVersion(DllCaller dllCaller) {
			// The caller is kept in a static field, so a second call before the first worker runs
			// means both workers report to the second caller.
			PSVersionCaller = dllCaller;
			Thread QPSWThread = new Thread(new ThreadStart(ExecuteQueryPSoftwareVersion));
			QPSWThread.Start();
		}
		private static DllCaller PSVersionCaller;
		
		///<summary>
		/// Executed on a separate thread!
		///</summary>
		public static unsafe void ExecuteQueryPSoftwareVersion() {
		  	PSVersionCaller.LogDebug("DllLayer: calling CALLABEX_QueryPSoftwareVersion ");
			bool returnCode;
			// Each 4-byte buffer receives one version number, written by the library and read back
			// before both buffers are freed.
			IntPtr iptrMajor = Marshal.AllocCoTaskMem(4); 
			IntPtr iptrMinor = Marshal.AllocCoTaskMem(4); 
			returnCode = CALLABEX_QueryPSoftwareVersion(iptrMajor.ToPointer(), iptrMinor.ToPointer());
		  	UInt32 major = ConvertPtrToUInt32(iptrMajor);
		  	UInt32 minor = ConvertPtrToUInt32(iptrMinor);
		    Marshal.FreeCoTaskMem(iptrMajor);
		    Marshal.FreeCoTaskMem(iptrMinor);
		  	
		    PSVersionCaller.RespQueryPSoftwareVersion(returnCode, major, minor);
		}
		///<summary>
		/// CALLABEX_DEV_PRM parameterToSet and UInt32 valToSet, are already supplied as parameters of the function SetDeviceParameter
		///</summary>
		public void SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM parameter, UInt32 val) {
			dllCaller.LogDebug("DllLayer: SetDeviceParameter "+ parameter + " value" + val);
			lock (lockSetDeviceParameter) {
				// The worker reads parameterToSet and valToSet from static fields when it runs, so
				// a newer call can overwrite them before an older worker passes them to the
				// library.
				if (threadSetDeviceParameter != null && Thread.CurrentThread != threadSetDeviceParameter) {
					try {
						threadSetDeviceParameter.Suspend();
					}
					catch (Exception exception) {}
					threadSetDeviceParameter = null;
				}
				parameterToSet = parameter;
				valToSet = val;
				threadSetDeviceParameter = new Thread(new ThreadStart(ExecuteSetDeviceParameter));
				threadSetDeviceParameter.Start();
			}
		}
		private static Thread threadSetDeviceParameter = null;
		private static DllInterface.CALLABEX_DEV_PRM parameterToSet;
		private static UInt32 valToSet;
		static object lockSetDeviceParameter = new object();
		
		/// <summary> 
		/// Executed on a separate thread!
		/// See QueryStatus for more comments
		/// </summary>
		private unsafe void ExecuteSetDeviceParameter() {
			bool returnCode = true;
			dllCaller.LogDebug("DllLayer: ExecuteSetDeviceParameter");
			returnCode = CALLABEX_SetDeviceParameter(this.iptrAcceptedDevice.ToPointer(), (UInt32)parameterToSet, valToSet);		
			// Taking the same lock as SetDeviceParameter keeps the response from being reported
			// while a newer request is storing its parameter and starting its thread.
			lock (lockSetDeviceParameter) {
				dllCaller.RespSetDeviceParameter(returnCode, parameterToSet);
			}
		}
		/**********************************************************************************/
		
		/// <summary>
		/// Wrapper method to the CALLABEX_SetPulseParameter function of the device library.
		/// </summary>
		/// <param name="wellId">well the pulse parameters are set for</param>
		/// <param name="resultWell">well holding the pulse parameter values</param>
		/// <param name="overrideMeasure">true - the measure value is set to 0</param>
		public void SetPulseParameter(uint wellId, ResultWell resultWell, bool overrideMeasure) {
			lock (lockSetPulseParameter) {
				
				if (threadSetPulseParameter != null && Thread.CurrentThread != threadSetPulseParameter) {
					try {
						threadSetPulseParameter.Suspend();
					}
					catch (Exception exception) {}
					threadSetPulseParameter = null;
				}
				
				callabexPulseToSet.i2 = resultWell.PhysicalI2;
				callabexPulseToSet.kValue = resultWell.PhysicalKValue;
				// With overrideMeasure set, the device receives a measure of 0 whatever value the
				// well holds; every other pulse field is always copied from the well's physical
				// values.
				if (overrideMeasure)
					callabexPulseToSet.measure = 0;
				else
					callabexPulseToSet.measure = resultWell.PhysicalMeasure;
				callabexPulseToSet.t1 = resultWell.PhysicalT1;
				callabexPulseToSet.t1max = resultWell.PhysicalT1Max;
				callabexPulseToSet.t1pause = resultWell.PhysicalT1Pause;
				callabexPulseToSet.t2 = resultWell.PhysicalT2;
				callabexPulseToSet.t2lim = resultWell.PhysicalT2Lim;
				callabexPulseToSet.u1 = resultWell.PhysicalU1;
				
				setPulseParameterId = wellId;
				threadSetPulseParameter = new Thread(new ThreadStart(ExecuteSetPulseParameter));
				threadSetPulseParameter.Start();
			}
		}
		private static Thread threadSetPulseParameter = null;
		/// <summary>
		/// callabexPulseToSet is a static struct shared by all instances, and it is marshalled only when
		/// the worker runs, so the worker sends whatever values are stored at that moment.
		/// </summary>
		private static DllInterface.CALLABEX_PULSE callabexPulseToSet;
		private static UInt32 setPulseParameterId;
		static object lockSetPulseParameter = new object();
		
		/// <summary>
		/// Executed in a different thread!
		/// </summary>
		private unsafe void ExecuteSetPulseParameter() {
			
			bool returnCode = true;
			dllCaller.LogDebug("DllLayer: ExecuteSetPulseParameter wellId " + setPulseParameterId);
			IntPtr iptr_tmp = Marshal.AllocCoTaskMem(Marshal.SizeOf(callabexPulseToSet));
		    Marshal.StructureToPtr(callabexPulseToSet, iptr_tmp, false);
			// The library's return value is passed on to RespSetPulseParameter.
			returnCode = CALLABEX_SetPulseParameter(this.iptrAcceptedDevice.ToPointer(), setPulseParameterId, iptr_tmp.ToPointer());
			
			lock (lockSetPulseParameter)
				dllCaller.RespSetPulseParameter(returnCode, setPulseParameterId);
			// The unmanaged pulse copy is freed only after the response, so it stays valid during
			// the library call and the callback.
			Marshal.FreeCoTaskMem(iptr_tmp);
		}
		/**********************************************************************************/	
		///<summary>
		/// byte[] experimentIdToSet is already supplied as parameter of the function
		///</summary>
 
		public void SetExperimentId(byte[] experimentId) {
			lock (lockSetExperimentId) {
				if (threadSetExperimentId != null) {
					try {
						threadSetExperimentId.Suspend();
					}
					catch (Exception exception) {}
					threadSetExperimentId = null;
				}
				experimentIdToSet = experimentId;
				threadSetExperimentId = new Thread(new ThreadStart(ExecuteSetExperimentId));
				threadSetExperimentId.Start();
			}
		}
		private static Thread threadSetExperimentId = null;
		/// <summary>
		/// This field belongs to the instance, but the thread reference and the lock are static and
		/// shared by all instances.
		/// </summary>
		private byte[] experimentIdToSet;
		static object lockSetExperimentId = new object();
		
		/// <summary> 
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteSetExperimentId() {
			bool returnCode;
			if (experimentIdToSet == null) 
				dllCaller.LogDebug("DllLayer: ExecuteSetExperimentId - experimentId==null");
			else {
				string parameterString = "";
				for (int i=0; i<experimentIdToSet.Length; i++) {
					parameterString += experimentIdToSet[i] + "|";
				}
				dllCaller.LogDebug("DllLayer: ExecuteSetExperimentId - " + parameterString);
			}
			if (experimentIdToSet != null) {	
				// The buffer is always experimentIdLength bytes, but the copy uses the array
				// length, so the array must not be longer than experimentIdLength.
				IntPtr iptr_tmp = Marshal.AllocCoTaskMem(Utils.Constants.experimentIdLength);
				Marshal.Copy(experimentIdToSet, 0, iptr_tmp, experimentIdToSet.Length);
				returnCode = CALLABEX_SetExperimentId(this.iptrAcceptedDevice.ToPointer(), iptr_tmp.ToPointer());
				Marshal.FreeCoTaskMem(iptr_tmp);
			}
			else
				returnCode = CALLABEX_SetExperimentId(this.iptrAcceptedDevice.ToPointer(), null);
			
			// The response is reported once, under the lock.
			lock (lockSetExperimentId) {
				dllCaller.RespSetExperimentId(returnCode);
			}
		}
		
		/// <summary>
		/// expRef - is already supplied in the parameter of the function SetExperimentReference
		/// Start the SetExperimentReference thread
		/// </summary>
		public void SetExperimentReference(string expReference) {
			lock (lockSetExperimentReference) {
				if (threadSetExperimentReference != null) {
					try {
						threadSetExperimentReference.Suspend();
					}
					catch (Exception exception) {}
					threadSetExperimentReference = null;
				}
				experimentReference = expReference;
				threadSetExperimentReference = new Thread(new ThreadStart(ExecuteSetExperimentReference));
				threadSetExperimentReference.Start();
			}
		}
		private static Thread threadSetExperimentReference = null;
		private static string experimentReference;
		static object lockSetExperimentReference = new object();
		
		/// <summary> 
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteSetExperimentReference() {
			dllCaller.LogDebug("DllLayer: ExecuteSetExperimentReference " + experimentReference);
			bool returnCode;
			// StringToHGlobalAnsi allocates a null-terminated ANSI copy; characters outside the
			// ANSI code page can change, and the copy must be released with FreeHGlobal as shown
			// below.
			IntPtr iptr_tmp = Marshal.StringToHGlobalAnsi(experimentReference);
			returnCode = CALLABEX_SetExperimentReference(this.iptrAcceptedDevice.ToPointer(), iptr_tmp.ToPointer());
			lock (lockSetExperimentReference)
				dllCaller.RespSetExperimentReference(returnCode);
			Marshal.FreeHGlobal(iptr_tmp);
		}
		/**********************************************************************************/
		/// <summary>
		/// Start the GetDeviceParameter thread.
		/// </summary>
		/// <param name="parameter">Device parameter to get</param>
		public void GetDeviceParameter(DllInterface.CALLABEX_DEV_PRM parameter) {
			
			lock (lockGetDeviceParameter) {
				if (threadGetDeviceParameter != null) {
					try {
						threadGetDeviceParameter.Suspend();
					}
					catch(Exception exception) {}
					threadGetDeviceParameter = null;
				}
				parameterToGet = parameter;
				threadGetDeviceParameter = new Thread(new ThreadStart(ExecuteGetDeviceParameter));
				threadGetDeviceParameter.Start();
			}
		}
		private static Thread threadGetDeviceParameter = null;
		private static DllInterface.CALLABEX_DEV_PRM parameterToGet;
		static object lockGetDeviceParameter = new object();
		
		/// <summary> 
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteGetDeviceParameter() {
			bool returnCode = true;
			dllCaller.LogDebug("DllLayer: ExecuteGetDeviceParameter " + parameterToGet);
			UInt32 value;
			
			// The library writes a 4-byte value into this buffer; it is read back before the
			// response and freed last.
			IntPtr iptr = Marshal.AllocCoTaskMem(4); 
			
			returnCode = CALLABEX_GetDeviceParameter(this.iptrAcceptedDevice.ToPointer(), (UInt32)parameterToGet, (void*)iptr);
			value = ConvertPtrToUInt32(iptr);
			lock (lockGetDeviceParameter) {
				dllCaller.RespGetDeviceParameter(returnCode, parameterToGet, value);
			}
			Marshal.FreeCoTaskMem(iptr);
			
		}

		/**********************************************************************************/
		/// <summary>
		/// Wrapper method to the CALLABEX_QueryCompatibility function of the device library.
		/// </summary>
		public void QueryCompatibility() {
			Thread QCThread = new Thread(new ThreadStart(ExecuteQueryCompatibility));
			QCThread.Start();
		}
		
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteQueryCompatibility() {
		  	dllCaller.LogDebug("DllLayer: ExecuteQueryCompatibility");
			bool returnCode;
			// Holds the 4-byte result that the library writes; it is read back before the buffer
			// is freed.
			IntPtr iptr_result = Marshal.AllocCoTaskMem(4); 	
			returnCode = CALLABEX_QueryCompatibility(this.iptrAcceptedDevice.ToPointer(), (void*)iptr_result);
			UInt32 result = ConvertPtrToUInt32(iptr_result);
		    dllCaller.RespQueryCompatibility(returnCode, result);
		    Marshal.FreeCoTaskMem(iptr_result);
		}
		
		/**********************************************************************************/
		/// <summary>
		/// Wrapper method to the CALLABEX_DownloadSoftware function of the device library.
		/// </summary>
		public void UploadSoftware() {
			Thread UploadThread = new Thread(new ThreadStart(ExecuteUploadSoftware));
			UploadThread.Start();
		}
		
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteUploadSoftware(){
			dllCaller.LogDebug("DllLayer: ExecuteUploadSoftware");
			bool returnCode = CALLABEX_DownloadSoftware(this.iptrAcceptedDevice.ToPointer());
			this.dllCaller.RespUploadSoftware(returnCode);
		}
		/**********************************************************************************/
		
		/// <summary>
		/// Wraper method to the CALLABEX_DownloadPulseTable function of the device library.
		/// file - pulse parameters to upload to PMD device
		/// </summary>
		public void UploadPulseTable(string filename) {
			uploadTableFileName = filename;
			Thread UploadThread = new Thread(new ThreadStart(ExecuteUploadPulseTable));
			UploadThread.Start();
		}
		private static string uploadTableFileName;
		
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteUploadPulseTable() {
			dllCaller.LogDebug("DllLayer: UploadPulseTable");
			bool returnCode;
			IntPtr iptr_tmp = Marshal.StringToHGlobalAnsi(uploadTableFileName);
			returnCode = CALLABEX_DownloadPulseTable(this.iptrAcceptedDevice.ToPointer(), iptr_tmp.ToPointer());
			// The file name copy is freed as soon as the library call returns, before the
			// response.
			Marshal.FreeHGlobal(iptr_tmp);
			this.dllCaller.RespUploadPulseTable(returnCode);
		}
		/**********************************************************************************/
		
		/// <summary>
		/// Wraper method to the CALLABEX_GetExperimentId function of the device library.
		/// Start the GetExperimentId thread.
		/// </summary>
		public void GetExperimentId() {
			Thread GetExperimentIdThread = new Thread(new ThreadStart(ExecuteGetExperimentId));
			GetExperimentIdThread.Start();
		}
		
		/// <summary>
		/// Wraper method to the CALLABEX_ExistsResultPulseList function of the device library.
		/// Start the ExistsResultPulseList thread.
		/// </summary>
		public void ExistResultPulseList() {
			Thread ExistsResultPulseListThread = new Thread(new ThreadStart(ExecuteExistResultPulseList));
			ExistsResultPulseListThread.Start();
		}
		private unsafe void ExecuteExistResultPulseList() {
			dllCaller.LogDebug("DllLayer: ExecuteExistResultPulseList");
			bool returnCode, result;
			// The library writes a 1-byte flag here; any non-zero value reads as true.
			IntPtr iptr_result = Marshal.AllocCoTaskMem(1); 	
			returnCode = CALLABEX_ExistResultPulseList(this.iptrAcceptedDevice.ToPointer(), (void*) iptr_result);
			result = ConvertPtrToBool(iptr_result);
			dllCaller.RespExistResultPulseList(returnCode, result);
			Marshal.FreeCoTaskMem(iptr_result);
		}
		
		/**********************************************************************************/
		
		///<summary>
		/// Wrapper method of the CALLABEX_ClearPulseList function of the device library.
		/// Start the ClearPulseList thread
		/// </summary>
		public void ClearPulseList() {
			Thread ClearPulseListThread = new Thread(new ThreadStart(ExecuteClearPulseList));
			ClearPulseListThread.Start();
		}
		
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteClearPulseList() {
			dllCaller.LogDebug("DllLayer: ExecuteClearPulseList");
			bool returnCode;
			returnCode = CALLABEX_ClearPulseList(this.iptrAcceptedDevice.ToPointer());
			dllCaller.RespClearPulseList(returnCode);
		}
		/**********************************************************************************/
		
		/**********************************************************************************/
		///<summary>
		/// Wrapper method of the CALLABEX_ClearResultPulseList function of the device library.
		/// Start the ClearResultPulseList thread
		/// </summary>
		public void ClearResultPulseList() {
			Thread ClearResultPulseListThread = new Thread(new ThreadStart(ExecuteClearResultPulseList));
			ClearResultPulseListThread.Start();
		}
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteClearResultPulseList(){
			dllCaller.LogDebug("DllLayer: ExecuteClearResultPulseList");
			bool returnCode = CALLABEX_ClearResultPulseList(this.iptrAcceptedDevice.ToPointer());
			dllCaller.RespClearResultPulseList(returnCode);
		}
		/**********************************************************************************/
		///<summary>
		/// Wrapper method of the CALLABEX_ResumePulseProcess function of the device library.
		/// Start the ResumePulseProcess thread
		/// </summary>
		public void ResumePulseProcess() {
			Thread ResumePulseProcThread = new Thread(new ThreadStart(ExecuteResumePulseProcess));
			ResumePulseProcThread.Start();
		}
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteResumePulseProcess() {
			dllCaller.LogDebug("DllLayer: ExecuteResumePulseProcess");
			bool returnCode = CALLABEX_ResumePulseProcess(this.iptrAcceptedDevice.ToPointer());
			dllCaller.RespResumePulseProcess(returnCode);
		}
		
		///<summary>
		/// Wrapper method of the CALLABEX_StartPulseProcess function of the device library.
		/// Start the StartPulseProcess thread
		/// </summary>
		public void StartPulseProcess() {
			Thread StartPulseProcThread = new Thread(new ThreadStart(ExecuteStartPulseProcess));
			StartPulseProcThread.Start();
		}
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteStartPulseProcess() {
			dllCaller.LogDebug("DllLayer: ExecuteStartPulseProcess, before lock " + Utils.Functions.CurrentTimeForLog());
			bool returnCode;
			// The library call and its response run under the caller's device-status lock, so a
			// status callback that takes the same lock cannot run between starting the pulse run
			// and reporting that it started.
			lock (dllCaller.GetLockObjectDeviceStatusCallback()) {
				dllCaller.LogDebug("DllLayer: ExecuteStartPulseProcess, entered critical section " + Utils.Functions.CurrentTimeForLog());
				returnCode = CALLABEX_StartPulseProcess(this.iptrAcceptedDevice.ToPointer());
				dllCaller.RespStartPulseProcess(returnCode);
			}
			dllCaller.LogDebug("DllLayer: ExecuteStartPulseProcess, after lock " + Utils.Functions.CurrentTimeForLog());
		}
		
		///<summary>
		/// Wrapper method of the CALLABEX_StopPulseProcess function of the device library.
		/// Start the StopPulseProcess thread
		/// </summary>
		public void StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR stopReason) {
			// stopError is static and read later on the worker thread, so two quick stop calls can
			// both send the second reason.
			stopError = stopReason;
			Thread StopPulseProcessThread = new Thread(new ThreadStart(ExecuteStopPulseProcess));
			StopPulseProcessThread.Start();
		}
		private static DllInterface.CALLABEX_STOP_ERROR stopError;
		
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecuteStopPulseProcess() {
			dllCaller.LogDebug("DllLayer: ExecuteStopPulseProcess");
			bool returnCode = CALLABEX_StopPulseProcess(this.iptrAcceptedDevice.ToPointer(), (ushort) stopError);
			dllCaller.RespStopPulseProcess(returnCode);
		}
		
		///<summary>
		/// Wrapper method of the CALLABEX_PausePulseProcess function of the device library.
		/// Start the PausePulseProcess thread
		/// </summary>
		public void PausePulseProcess() {
			Thread PausePulseProcThread = new Thread(new ThreadStart(ExecutePausePulseProcess));
			PausePulseProcThread.Start();
		}
		///<summary>
		/// Executed on a separate thread!
		/// </summary>
		private unsafe void ExecutePausePulseProcess() {
			dllCaller.LogDebug("DllLayer: ExecutePausePulseProcess");
			bool returnCode = CALLABEX_PausePulseProcess(this.iptrAcceptedDevice.ToPointer());
			dllCaller.RespPausePulseProcess(returnCode);
		}
		// privates variables
		private readonly DllInterface.CALLABEX_DEVICE acceptedDevice; // device that the layer object deals with
		private readonly DllCaller dllCaller;
		private readonly IntPtr iptrAcceptedDevice;
		

		// C code wrapping:
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_GetAvailableDevices") ] 
		public static extern unsafe bool CALLABEX_GetAvailableDevices(void ***devices);
		
		
		
		/// <summary>
		/// Every import uses StdCall and returns bool, which by default marshals a 4-byte Win32
		/// BOOL where any non-zero value means true.
		/// </summary>
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_QueryStatus") ]
		public static extern unsafe bool CALLABEX_QueryStatus(void *device, void *status);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall , EntryPoint="CALLABEX_QueryPSoftwareVersion") ]
		public static extern unsafe bool CALLABEX_QueryPSoftwareVersion(void *major, void *minor);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall , EntryPoint="CALLABEX_SetDeviceParameter") ]
		public static extern unsafe bool CALLABEX_SetDeviceParameter(void *device, UInt32 prm, uint val);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_GetDeviceParameter") ]
		public static extern unsafe bool CALLABEX_GetDeviceParameter(void *device, UInt32 prm, void *val);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall , EntryPoint="CALLABEX_SetPulseParameter") ]
		public static extern unsafe bool CALLABEX_SetPulseParameter(void *device, uint wellId, void *pulse);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_SetExperimentReference") ]
		public static extern unsafe bool CALLABEX_SetExperimentReference(void *device, void *reference);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_StartPulseProcess") ]
		public static extern unsafe bool CALLABEX_StartPulseProcess(void *device);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_ResumePulseProcess") ]
		public static extern unsafe bool CALLABEX_ResumePulseProcess(void *device);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_StopPulseProcess") ]
		public static extern unsafe bool CALLABEX_StopPulseProcess(void *device, ushort stopError);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_PausePulseProcess") ]
		public static extern unsafe bool CALLABEX_PausePulseProcess(void *device);		
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_ClearResultPulseList") ]
		public static extern unsafe bool CALLABEX_ClearResultPulseList(void *device);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_ClearPulseList") ]
		public static extern unsafe bool CALLABEX_ClearPulseList(void *device);

		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_ExistResultPulseList") ]
		public static extern unsafe bool CALLABEX_ExistResultPulseList(void *device, void *exists);

		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_GetExperimentId") ]
		public static extern unsafe bool CALLABEX_GetExperimentId(void *device, void **exists);
		
		[DllImport("Psoftware.dll", CallingConvention = CallingConvention.StdCall, EntryPoint="CALLABEX_SetExperimentId") ]
		public static extern unsafe bool CALLABEX_SetExperimentId(void *device, void *experimentId);
		
		[DllImport("Psoftware.dll", EntryPoint = "CALLABEX_DownloadSoftware", CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe bool CALLABEX_DownloadSoftware(void* device);
		
		[DllImport("Psoftware.dll", EntryPoint = "CALLABEX_DownloadPulseTable", CallingConvention = CallingConvention.StdCall)] 
        public static extern unsafe bool CALLABEX_DownloadPulseTable(void *device, void *fileName);
        
        [DllImport("Psoftware.dll", EntryPoint = "CALLABEX_QueryCompatibility", CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe bool CALLABEX_QueryCompatibility(void *device, void *result);
		
		[DllImport("Psoftware.dll", EntryPoint = "CALLABEX_QueryResult", CallingConvention = CallingConvention.StdCall)]
		public static extern unsafe bool CALLABEX_QueryResult(void *device, uint wellId, void **result, void **param, void **pulse);
		
	}
}
