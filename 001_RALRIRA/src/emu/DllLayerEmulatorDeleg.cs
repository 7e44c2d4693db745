/*
 * Lets native code in Psoftware.dll call into managed code and routes every such call to a single
 * DataExport object. Each device operation has a delegate type, an imported SetCallback function
 * that hands a delegate to the DLL, a static field that holds the delegate, and a static Callback
 * method that forwards its arguments to dataExport and returns its bool unchanged.
 * SetDataExportReference must run before the DLL invokes any callback, because every handler
 * dereferences the shared static dataExport field. RegisterCallbacks does the binding, and the
 * static fields keep the delegates reachable by the garbage collector while the DLL may hold their
 * function pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace emu
{
    public partial struct DllLayerEmulator
    {
        /// <summary>
        /// With no marshaling attribute, the bool return of these delegates reaches native code as
        /// a 4-byte Win32 BOOL, so the DLL sees nonzero for true and zero for false.
        /// </summary>
        public unsafe delegate bool CallBackDelegateClearPulseList(void* device);
        public unsafe delegate bool CallBackDelegateClearResultPulseList(void* device);
        /// <summary>
        /// Three levels of indirection let the handler store a void** into a variable owned by the
        /// native caller.
        /// </summary>
        public unsafe delegate bool CallBackDelegateDevices(void*** devices);
        public unsafe delegate bool CallBackDelegateDownloadPulseTable(void* device, void* filename);
        public unsafe delegate bool CallBackDelegateDownloadSoftware(void* device);
        /// <summary>
        /// Boolean* is a raw pointer to a 1-byte managed bool, so the native side reads or writes
        /// exactly one byte here with no marshaling.
        /// </summary>
        public unsafe delegate bool CallBackDelegateExistResultPulseList(void* device, Boolean* exists);
        /// <summary>
        /// The parameter is chosen by the CALLABEX_DEV_PRM enum and the value always travels as an
        /// unsigned 32-bit integer, so every device parameter has to fit in that range.
        /// </summary>
        public unsafe delegate bool CallBackDelegateGetDeviceParameter(void* device, DllInterface.CALLABEX_DEV_PRM prm, UInt32* val);
        /// <summary>
        /// The handler writes a pointer back through id rather than filling a buffer supplied by
        /// the caller.
        /// </summary>
        public unsafe delegate bool CallBackDelegateGetExperimentId(void* device, void** id);
        /// <summary>
        /// The handler writes both values through the pointers, so each byte is limited to the
        /// range 0 to 255.
        /// </summary>
        public unsafe delegate bool CallBackDelegateLastProcessedWell(void* device, byte* lastWell, byte* lastFinished);
        public unsafe delegate bool CallBackDelegatePausePulseProcess(void* device);
        public unsafe delegate bool CallBackDelegateQueryCompatibility(void* device, UInt32* compatibility);
        /// <summary>
        /// The well is selected by a single byte, and result, vt_parameter and vt_pulse are all
        /// out-pointers that the handler can set for the caller.
        /// </summary>
        public unsafe delegate bool CallBackDelegateQueryResult(void* device, byte well, void** result, void** vt_parameter, void** vt_pulse);
        public unsafe delegate bool CallBackDelegateQueryStatus(void* device, void* status);
        public unsafe delegate bool CallBackDelegateResumePulseProcess(void* device);
        /// <summary>
        /// Unlike the getter, the value is passed by value, so it is subject to the same unsigned
        /// 32-bit limit without any pointer indirection.
        /// </summary>
        public unsafe delegate bool CallBackDelegateSetDeviceParameter(void* device, DllInterface.CALLABEX_DEV_PRM prm, UInt32 val);
        public unsafe delegate bool CallBackDelegateSetExperimentId(void* device, void* id);
        public unsafe delegate bool CallBackDelegateSetExperimentReference(void* device, void* reference);
        public unsafe delegate bool CallBackDelegateSetPulseParameter(void* device, byte well, void* pulse);
        public unsafe delegate bool CallBackDelegateStartPulseProcess(void* device);
        public unsafe delegate bool CallBackDelegateStopPulseProcess(void* device);

        #region Monitoring section
        /// <summary>
        /// This field is shared by every callback and stays null until SetDataExportReference
        /// assigns it; a callback arriving earlier throws a NullReferenceException inside a call
        /// that came from native code.
        /// </summary>
        public static DataExport dataExport;
        #endregion

        #region DllInterface callback bindings

        #region DeclarationCallbackStaticClass
        /// <summary>
        /// Declaration to register callback functions into the DLL.
        /// </summary>
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackProvideAvailableDevices(CallBackDelegateDevices deleg);
        /// <summary>
        /// Each setter receives a delegate, and the marshaler converts it into a native function
        /// pointer for the DLL; the DLL can call that pointer only while the delegate object is
        /// still alive.
        /// </summary>
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackSetDeviceParameter(CallBackDelegateSetDeviceParameter deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackGetDeviceParameter(CallBackDelegateGetDeviceParameter deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackQueryStatus(CallBackDelegateQueryStatus deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackClearPulseList(CallBackDelegateClearPulseList deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackSetExperimentReference(CallBackDelegateSetExperimentReference deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackSetExperimentId(CallBackDelegateSetExperimentId deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackDownloadSoftware(CallBackDelegateDownloadSoftware deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackDownloadPulseTable(CallBackDelegateDownloadPulseTable deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackGetExperimentId(CallBackDelegateGetExperimentId deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackStartPulseProcess(CallBackDelegateStartPulseProcess deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackStopPulseProcess(CallBackDelegateStopPulseProcess deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackResumePulseProcess(CallBackDelegateResumePulseProcess deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackPausePulseProcess(CallBackDelegatePausePulseProcess deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackQueryResult(CallBackDelegateQueryResult deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackExistResultPulseList(CallBackDelegateExistResultPulseList deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackLastProcessedWell(CallBackDelegateLastProcessedWell deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackSetPulseParameter(CallBackDelegateSetPulseParameter deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackQueryCompatibility(CallBackDelegateQueryCompatibility deleg);
        [DllImport("Psoftware.dll")]
        static extern void SetCallbackClearResultPulseList(CallBackDelegateClearResultPulseList deleg);
        #endregion

        #region CallbackStaticClass
        /// <summary>
        /// Registration of the delegate objects acting as callback function handler.
        /// </summary>
        public static CallBackDelegateDevices provideAvailableDevicesDelegate;
        /// <summary>
        /// These fields are the only managed references to the registered delegates, so clearing or
        /// reassigning one while the DLL can still call back would leave it holding a pointer to a
        /// delegate that may already have been collected.
        /// </summary>
        public static CallBackDelegateSetDeviceParameter setDeviceParameterDelegate;
        public static CallBackDelegateGetDeviceParameter getDeviceParameterDelegate;
        public static CallBackDelegateQueryStatus queryStatusDelegate;
        public static CallBackDelegateClearPulseList clearPulseListDelegate;
        public static CallBackDelegateSetExperimentReference setExperimentReferenceDelegate;
        public static CallBackDelegateSetExperimentId setExperimentIdDelegate;
        public static CallBackDelegateDownloadSoftware downloadSoftwareDelegate;
        public static CallBackDelegateDownloadPulseTable downloadPulseTableDelegate;
        public static CallBackDelegateGetExperimentId getExperimentIdDelegate;
        public static CallBackDelegateStartPulseProcess startPulseProcessDelegate;
        public static CallBackDelegateStopPulseProcess stopPulseProcessDelegate;
        public static CallBackDelegateResumePulseProcess resumePulseProcessDelegate;
        public static CallBackDelegatePausePulseProcess pausePulseProcessDelegate;
        public static CallBackDelegateQueryResult queryResultDelegate;
        public static CallBackDelegateExistResultPulseList existResultPulseListDelegate;
        public static CallBackDelegateLastProcessedWell lastProcessedWellDelegate;
        public static CallBackDelegateSetPulseParameter setPulseParameterDelegate;
        public static CallBackDelegateQueryCompatibility queryCompatibilityDelegate;
        public static CallBackDelegateClearResultPulseList clearResultPulseListDelegate;

        /// <summary>
        /// Runs one create-then-register pair per operation and does not touch dataExport, so it
        /// can run before or after SetDataExportReference as long as both finish before the DLL
        /// fires a callback.
        /// </summary>
        static public unsafe void RegisterCallbacks()
        {
            // The delegate is stored in its static field before being passed to the DLL, so it is
            // already rooted when the native pointer is created.
            provideAvailableDevicesDelegate = new CallBackDelegateDevices(CallbackProvideAvailableDevices);
            SetCallbackProvideAvailableDevices(provideAvailableDevicesDelegate);
            setDeviceParameterDelegate = new CallBackDelegateSetDeviceParameter(CallbackSetDeviceParameter);
            SetCallbackSetDeviceParameter(setDeviceParameterDelegate);
            getDeviceParameterDelegate = new CallBackDelegateGetDeviceParameter(CallbackGetDeviceParameter);
            SetCallbackGetDeviceParameter(getDeviceParameterDelegate);
            queryStatusDelegate = new CallBackDelegateQueryStatus(CallbackQueryStatus);
            SetCallbackQueryStatus(queryStatusDelegate);
            clearPulseListDelegate = new CallBackDelegateClearPulseList(CallbackClearPulseList);
            SetCallbackClearPulseList(clearPulseListDelegate);
            setExperimentReferenceDelegate = new CallBackDelegateSetExperimentReference(CallbackSetExperimentReference);
            SetCallbackSetExperimentReference(setExperimentReferenceDelegate);
            setExperimentIdDelegate = new CallBackDelegateSetExperimentId(CallbackSetExperimentId);
            SetCallbackSetExperimentId(setExperimentIdDelegate);
            // The pairs do not have to follow the order of the SetCallback declarations, because
            // each pair is independent of the others.
            getExperimentIdDelegate = new CallBackDelegateGetExperimentId(CallbackGetExperimentId);
            SetCallbackGetExperimentId(getExperimentIdDelegate);
            downloadSoftwareDelegate = new CallBackDelegateDownloadSoftware(CallbackDownloadSoftware);
            SetCallbackDownloadSoftware(downloadSoftwareDelegate);
            downloadPulseTableDelegate = new CallBackDelegateDownloadPulseTable(CallbackDownloadPulseTable);
            SetCallbackDownloadPulseTable(downloadPulseTableDelegate);
            startPulseProcessDelegate = new CallBackDelegateStartPulseProcess(CallbackStartPulseProcess);
            SetCallbackStartPulseProcess(startPulseProcessDelegate);
            stopPulseProcessDelegate = new CallBackDelegateStopPulseProcess(CallbackStopPulseProcess);
            SetCallbackStopPulseProcess(stopPulseProcessDelegate);
            resumePulseProcessDelegate = new CallBackDelegateResumePulseProcess(CallbackResumePulseProcess);
            SetCallbackResumePulseProcess(resumePulseProcessDelegate);
            pausePulseProcessDelegate = new CallBackDelegatePausePulseProcess(CallbackPausePulseProcess);
            SetCallbackPausePulseProcess(pausePulseProcessDelegate);
            queryResultDelegate = new CallBackDelegateQueryResult(CallbackQueryResult);
            SetCallbackQueryResult(queryResultDelegate);
            existResultPulseListDelegate = new CallBackDelegateExistResultPulseList(CallbackExistResultPulseList);
            SetCallbackExistResultPulseList(existResultPulseListDelegate);
            lastProcessedWellDelegate = new CallBackDelegateLastProcessedWell(CallbackLastProcessedWell);
            SetCallbackLastProcessedWell(lastProcessedWellDelegate);
            setPulseParameterDelegate = new CallBackDelegateSetPulseParameter(CallbackSetPulseParameter);
            SetCallbackSetPulseParameter(setPulseParameterDelegate);
            queryCompatibilityDelegate = new CallBackDelegateQueryCompatibility(CallbackQueryCompatibility);
            SetCallbackQueryCompatibility(queryCompatibilityDelegate);
            clearResultPulseListDelegate = new CallBackDelegateClearResultPulseList(CallbackClearResultPulseList);
            SetCallbackClearResultPulseList(clearResultPulseListDelegate);
        }


        #region Implementation DLL
        // Implementation
        public static unsafe bool CallbackProvideAvailableDevices(void*** devices)
        {
            // The handler passes the DLL's pointer straight through, and whatever GetDevices
            // writes is what the native caller receives.
            return dataExport.GetDevices(devices);
        }

        public static unsafe bool CallbackSetDeviceParameter(void* device, DllInterface.CALLABEX_DEV_PRM prm, UInt32 val)
        {
            // Both the parameter selector and the 32-bit value pass through unchanged, so any
            // range checking is left to DataExport.
            return dataExport.SetDeviceParameter(device, prm, val);
        }

        public static unsafe bool CallbackGetDeviceParameter(void* device, DllInterface.CALLABEX_DEV_PRM prm, UInt32* val)
        {
            // The value is returned through the native caller's UInt32 pointer, while the bool
            // only reports whether the call succeeded.
            return dataExport.GetDeviceParameter(device, prm, val);
        }

        public static unsafe bool CallbackQueryStatus(void* device, void* status)
        {
            // The status pointer refers to memory owned by the native caller, and DataExport fills
            // or reads it.
            return dataExport.QueryStatus(device, status);
        }

        public static unsafe bool CallbackClearPulseList(void* device)
        {
            // Takes only the device handle, so the whole list for that device is handled in one
            // call.
            return dataExport.ClearPulseList(device);
        }

        public static unsafe bool CallbackSetExperimentReference(void* device, void* reference)
        {
            return dataExport.SetExperimentReference(device, reference);
        }

        public static unsafe bool CallbackSetExperimentId(void* device, void* id)
        {
            return dataExport.SetExperimentId(device, id);
        }

        public static unsafe bool CallbackGetExperimentId(void* device, void** id)
        {
            // The id pointer is written back into the native caller's variable, which mirrors
            // SetExperimentId's single pointer going the other way.
            return dataExport.GetExperimentId(device, id);
        }

        public static unsafe bool CallbackDownloadSoftware(void* device)
        {
            // The native download request is served by DataExport.UploadSoftware, so this is where
            // the two differently named operations are tied together.
            return dataExport.UploadSoftware(device);
        }

        public static unsafe bool CallbackDownloadPulseTable(void* device, void* message)
        {
            // This parameter is called filename in the delegate declaration, and the pointer is
            // passed on untouched for DataExport to interpret.
            return dataExport.UploadPulseTable(device, message);
        }

        public static unsafe bool CallbackStartPulseProcess(void* device)
        {
            // Start, stop, resume and pause each forward only the device handle, so any checks on
            // the order of these calls are made by DataExport, not here.
            return dataExport.StartPulseProcess(device);
        }

        public static unsafe bool CallbackStopPulseProcess(void* device)
        {
            return dataExport.StopPulseProcess(device);
        }

        public static unsafe bool CallbackResumePulseProcess(void* device)
        {
            return dataExport.ResumePulseProcess(device);
        }

        public static unsafe bool CallbackPausePulseProcess(void* device)
        {
            return dataExport.PausePulseProcess(device);
        }

        public static unsafe bool CallbackQueryResult(void* device, byte well, void** result, void** vt_parameter, void** vt_pulse)
        {
            // The well byte and all three out-pointers are forwarded in the same order as the
            // delegate signature.
            return dataExport.QueryResult(device, well, result, vt_parameter, vt_pulse);
        }

        public static unsafe bool CallbackExistResultPulseList(void* device, bool* exists)
        {
            // Uses bool*, which is the same type as the Boolean* in the delegate, so this method
            // group matches CallBackDelegateExistResultPulseList.
            return dataExport.ExistResultPulseList(device, exists);
        }

        public static unsafe bool CallbackLastProcessedWell(void* device, byte* lastWell, byte* lastFinished)
        {
            // Both output bytes are written by DataExport through the caller's pointers, and the
            // bool return reports success separately.
            return dataExport.LastProcessedWell(device, lastWell, lastFinished);
        }

        public static unsafe bool CallbackSetPulseParameter(void* device, byte well, void* pulse)
        {
            // Applies pulse data to one well selected by a byte, with the pulse pointer passed
            // through unchanged.
            return dataExport.SetPulseParameter(device, well, pulse);
        }

        public static unsafe bool CallbackQueryCompatibility(void* device, UInt32* compatibility)
        {
            // The compatibility value comes back as an unsigned 32-bit integer through the
            // caller's pointer.
            return dataExport.QueryCompatibility(device, compatibility);
        }

        public static unsafe bool CallbackClearResultPulseList(void* device)
        {
            // Works alongside ExistResultPulseList, which reports through its out-byte whether a
            // result list is present.
            return dataExport.ClearResultPulseList(device);
        }
        #endregion
        #endregion

        // Set reference to the DataExport instance handling the callbacks
        public static void SetDataExportReference(DataExport dExport)
        {
            // Because the field is static, assigning it again sends every later callback to the
            // new instance, including calls that arrive from the DLL's own threads.
            dataExport = dExport;
        }
    }
#endregion
}
