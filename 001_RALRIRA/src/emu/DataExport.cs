/*
 * Exposes the emulator's in-memory devices to an unmanaged caller through pointer-based methods.
 * Each entry point reads a CALLABEX_DEVICE from the caller's pointer and walks dForm.devicesList
 * for a Device with the same name. It then reads or changes that Device, often asking DevForm to
 * show, copy and repaint the plate, and in most methods the bool result tells whether a device
 * matched and the request was accepted. The *_CALLBACK methods run the other way: they pack a
 * Device's state into COM task memory, pass the pointers to DllLayerEmulator and free the memory
 * afterwards. Uploads run Work on a separate thread that reports progress through
 * PROGRESS_CALLBACK, and the target Device is handed to it in the workDevice field.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using DllInterface;
using System.Text;

namespace emu
{

    /// <summary>
    /// Bridges the emulated devices held by DevForm to the unmanaged interface. Every call finds
    /// its device by comparing the name in the caller's CALLABEX_DEVICE with Device.devname, so the name
    /// is the only field that identifies a device.
    /// </summary>
    public class DataExport
    {
        /// <summary>
        /// The form that owns devicesList and the plate, display and experiment-control methods
        /// that every entry point hands its work to.
        /// </summary>
        DevForm dForm;

        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
        unsafe static extern void RtlMoveMemory([Out] void*[]  dest, int*[] src, uint cb);

        public DataExport(DevForm dForm)
        {
            this.dForm = dForm;
            
        }

        /// <summary>
        /// Builds a null-terminated table of pointers, one per connected device, and stores it in
        /// *devicesArg. The table and each CALLABEX_DEVICE block come from the COM task allocator and
        /// are not freed here, so the caller owns them.
        /// </summary>
        public unsafe bool GetDevices(void*** devicesArg)
        {
            CALLABEX_DEVICE m_dev;
            IntPtr m_devPtr;

            int j = 0;
            // The table has one slot per listed device plus one for the terminating null, so it is
            // big enough even when every device is connected. Disconnected devices leave trailing
            // slots unused. Example: 3 listed, 2 connected gives 4 slots, with entries 0 and 1
            // filled and slot 2 set to null.
            void ** pDataTable = (void**) (void*)(IntPtr) Marshal.AllocCoTaskMem(sizeof(void*) * (dForm.devicesList.Count + 1));
            foreach (Device d in dForm.devicesList)
            {
                // Only connected devices are exported. j counts only those, so the table stays
                // packed with no gaps before the null.
                if (d.devConnected)
                {

                    // A fresh struct is filled for each device with its name, both serials, the
                    // five major/minor version pairs and the capabilities. STATUS_CALLBACK,
                    // RESULT_CALLBACK, TEXTMSG_CALLBACK and PROGRESS_CALLBACK fill the same
                    // fields.
                    m_dev = new CALLABEX_DEVICE();
                    m_dev.name = d.devname;
                    m_dev.htn_serial = d.htnSerial;
                    m_dev.mwa_serial = d.mwaSerial;
                    m_dev.c164.major = d.C164major;
                    m_dev.c164.minor = d.C164minor;
                    m_dev.m16c.major = d.M16major;
                    m_dev.m16c.minor = d.M16minor;
                    m_dev.dsp.major = d.DSPmajor;
                    m_dev.dsp.minor = d.DSPminor;
                    m_dev.pic.major = d.PICmajor;
                    m_dev.pic.minor = d.PICminor;
                    m_dev.mwa.major = d.MWAmajor;
                    m_dev.mwa.minor = d.MWAminor;
                    m_dev.capabilities = d.capabilities;
                    
                    // Each device gets its own block, sized from the marshalled layout, so every
                    // pointer in the table refers to separate memory.
                    m_devPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_dev));

                    // fDeleteOld is false because the block was just allocated and holds no
                    // earlier marshalled data to release.
                    Marshal.StructureToPtr(m_dev, m_devPtr, false);

                    pDataTable[j] = m_devPtr.ToPointer();

                    j++;
                }
            }
            // The null marks the end of the table, so the caller walks it until null. With no
            // connected device the table holds only this null.
            pDataTable[j] = null;
            *devicesArg = pDataTable;


            // No failure path exists here, so the result is always true.
            return true;

        }

        /// <summary>
        /// Copies val into the field of the matching Device chosen by prm. The result is true only
        /// when a device has the caller's name and prm is handled. The *_NOT_USED cases count as
        /// handled but change nothing, and an unknown prm gives false. If several devices share the
        /// name, each one is updated and the last one decides the result.
        /// </summary>
        public unsafe bool SetDeviceParameter(void* device, CALLABEX_DEV_PRM prm, uint val)
        {

            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            // Only the name is used from the caller's struct; the other fields play no part in the
            // lookup.
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    ret = true;
                    switch (prm)
                    {
                        case CALLABEX_DEV_PRM.COMPLETE:
                            d.COMPLETE = val;
                            break;
                        case CALLABEX_DEV_PRM.MIN_R_NOT_USED:
                            break;
                        case CALLABEX_DEV_PRM.MAX_R_NOT_USED:
                            break;
                        case CALLABEX_DEV_PRM.TIME_R_NOT_USED:
                            break;
                        case CALLABEX_DEV_PRM.ERROR:
                            d.ERROR = val;
                            break;
                        case CALLABEX_DEV_PRM.MEASURE_R:
                            d.MEASURE_R = val;
                            break;
                        case CALLABEX_DEV_PRM.MONITOR:
                            d.MONITOR = val;
                            break;
                        case CALLABEX_DEV_PRM.OPEN_DONE:
                            d.OPEN_DONE = val;
                            break;
                        case CALLABEX_DEV_PRM.OPEN_DOOR:
                            // && binds tighter than ||, so the test is (OPEN and val 0) or (CLOSED
                            // and val 1). Only a request for the opposite of the current retainer
                            // state is acted on. Any other value is ignored, yet the method still
                            // returns true.
                            if (d.mwaStatus == MWA_STATUS.OPEN &&
                                val == 0u ||
                                d.mwaStatus == MWA_STATUS.CLOSED &&
                                val == 1u)
                            {
                                // The saved status comes from Settings.currentDevice, not from d.
                                // It is stored and timer1Start is raised before OPEN_DOOR takes
                                // the new value.
                                dForm.previousMwaStatus = Settings.currentDevice.mwaStatus;
                                dForm.timer1Start = true;
                                d.OPEN_DOOR = val;
                            }

                            break;
                        case CALLABEX_DEV_PRM.REMOTE:
                            d.REMOTE = val;
                            break;
                        case CALLABEX_DEV_PRM.WARNING:
                            d.WARNING = val;
                            break;
                        default:
                            ret = false;
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the matching Device's field chosen by prm into *val. The *_NOT_USED parameters
        /// have no case here, so they fall to default and return false, unlike in
        /// SetDeviceParameter. *val is left untouched when no device matches or prm is unknown.
        /// </summary>
        public unsafe bool GetDeviceParameter(void* device, CALLABEX_DEV_PRM prm, uint* val)
        {

            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    ret = true;
                    switch (prm)
                    {
                        case CALLABEX_DEV_PRM.COMPLETE:
                            *val = d.COMPLETE;
                            break;
                        case CALLABEX_DEV_PRM.ERROR:
                            *val = d.ERROR;
                            break;
                        case CALLABEX_DEV_PRM.MEASURE_R:
                            *val = d.MEASURE_R;
                            break;
                        case CALLABEX_DEV_PRM.MONITOR:
                            *val = d.MONITOR;
                            break;
                        case CALLABEX_DEV_PRM.OPEN_DONE:
                            *val = d.OPEN_DONE;
                            break;
                        case CALLABEX_DEV_PRM.OPEN_DOOR:
                            *val = d.OPEN_DOOR;
                            break;
                        case CALLABEX_DEV_PRM.REMOTE:
                            *val = d.REMOTE;
                            break;
                        case CALLABEX_DEV_PRM.WARNING:
                            *val = d.WARNING;
                            break;
                        default:
                            ret = false;
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the caller's CALLABEX_STATUS first, so any fields not set below keep the caller's
        /// values, then writes the whole struct back.
        /// </summary>
        public unsafe bool QueryStatus(void* device, void* status)
        {
            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            IntPtr m_status = new IntPtr(status);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));
            CALLABEX_STATUS m_stat = (CALLABEX_STATUS)Marshal.PtrToStructure(m_status, typeof(CALLABEX_STATUS));


            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    // htn and retainer are copied straight from the device's state fields.
                    m_stat.htn      = d.htnStatus;
                    m_stat.retainer = d.mwaStatus;
                    // strips is rebuilt from zero, so no bit from the caller's struct survives.
                    // Each present strip ORs in its mask. Example: strips 1 and 3 present gives
                    // maskStrip[0] | maskStrip[2].
                    m_stat.strips   = 0;

                    if (d.strip1Present)
                        m_stat.strips |= DllConstants.maskStrip[0];

                    if (d.strip2Present)
                        m_stat.strips |= DllConstants.maskStrip[1];

                    if (d.strip3Present)
                        m_stat.strips |= DllConstants.maskStrip[2];

                    if (d.strip4Present)
                        m_stat.strips |= DllConstants.maskStrip[3];

                    if (d.strip5Present)
                        m_stat.strips |= DllConstants.maskStrip[4];

                    if (d.strip5Present)
                        m_stat.strips |= DllConstants.maskStrip[5];

                    ret = true;


                    // The struct is written back only for a matching device. With no match the
                    // caller's memory is untouched and false is returned.
                    Marshal.StructureToPtr(m_stat, m_status, false);
                }
            }
            return ret;

        }

        /// <summary>
        /// Undefines the matching device's wells, refreshes the display and drops experimentId.
        /// StartPulseProcess refuses to start while experimentId is null, so a new id must be set
        /// through SetExperimentId before the next run.
        /// </summary>
        public unsafe bool ClearPulseList(void* device)
        {
            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    // The wells are undefined before CopyPlateToShow and repaint run, so those
                    // calls see the cleared plate.
                    dForm.UndefineWells(d);
                    dForm.CopyPlateToShow(d);
                    dForm.repaint();
                    d.experimentId = null;
                    ret = true;
                }
            }
            return ret;

        }

        /// <summary>
        /// Picks the matching device as workDevice, runs Work on a new thread and blocks the caller
        /// on Join for up to three minutes. The result is true whether or not a device matched and
        /// whether or not the thread finished in time.
        /// </summary>
        public unsafe bool UploadPulseTable(void* device, void* filename)
        {
            IntPtr m_device = new IntPtr(device);
            IntPtr m_file = new IntPtr(filename);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));
            // If no device matches, workDevice keeps the device set by an earlier upload.
            foreach (Device d in dForm.devicesList)
                if (m_dev.name == d.devname)
                    workDevice = d;


            Thread t = new Thread(new ThreadStart(Work));
            t.Start();
            // Work makes 100 steps with a one-second sleep each, about 100 seconds plus callback
            // time, so a normal run ends inside the three-minute limit. If Join times out, the
            // worker thread keeps running after this method returns.
            if (t.Join(new TimeSpan(0, 3, 0)))
            {
                Console.WriteLine("New thread terminated.");
            }
            else
            {
                //thread didn't finish in 3 minutes ;)
                Console.WriteLine("Join timed out.");
            }

            

            return true;
        }

        /// <summary>
        /// Emulates a firmware upload the same way as UploadPulseTable: it blocks on Work for up to
        /// three minutes and always returns true. A device whose upload ended is compatible (0).
        /// </summary>
        public unsafe bool UploadSoftware(void* device)
        {
            IntPtr m_device = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));
            foreach (Device d in dForm.devicesList)
                if (m_dev.name == d.devname)
                    workDevice = d;

            Thread t = new Thread(new ThreadStart(Work));
            t.Start();
            if (t.Join(new TimeSpan(0, 3, 0)))
            {
                Console.WriteLine("New thread terminated.");
                // compatibility is reset only when the thread finished within the timeout.
                // QueryCompatibility then reports 0 for this device.
                workDevice.compatibility = 0;
                dForm.ShowDevice(workDevice);
            }
            else
            {
                //thread didn't finish in 3 minutes ;)
                Console.WriteLine("Join timed out.");
            }

            return true;
        }

        /// <summary>
        /// The pause between progress steps. It is static, so every DataExport instance shares it.
        /// </summary>
        private static TimeSpan waitTime = new TimeSpan(0, 0, 1);
        // the device that started the upload
        private Device workDevice;
        /// <summary>
        /// Sends progress 0 to 99 with one-second gaps, through the device that started the upload.
        /// </summary>
        void Work()
        {

            //emulate working progress
            for (int i = 0; i < 100; i++)
            {
                // Runs on the worker thread, so PROGRESS_CALLBACK and the unmanaged progress
                // callback are invoked from it rather than from the thread that asked for the
                // upload.
                PROGRESS_CALLBACK(workDevice, i, "processing value" + i + ".");
                // 100 sleeps of one second give the roughly 100-second run measured against the
                // three-minute Join.
                Thread.Sleep(waitTime);
            }

            Console.WriteLine("finished work");
        }

        /// <summary>
        /// Reads reference as a null-terminated ANSI string and stores it as experimentRef on each
        /// device with the caller's name. The result is true only if at least one device matched.
        /// </summary>
        public unsafe bool SetExperimentReference(void* device, void* reference)
        {
            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            IntPtr m_reference = new IntPtr(reference);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));
            // The string is read before the search, so reference must point to valid text even
            // when no device matches.
            String m_Ref = Marshal.PtrToStringAnsi(m_reference);

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    d.experimentRef = m_Ref;
                    ret = true;
                }

            }
            return ret;
        }

        /// <summary>
        /// With a non-null id, EXPERIMENT_ID_LEN bytes are copied from the caller and the device is
        /// marked DEFINED. With a null id, null is passed on, the device is marked UNDEFINED and
        /// its wells are undefined. Both paths then show the device, refresh the plate copy and
        /// repaint, and any match returns true.
        /// </summary>
        public unsafe bool SetExperimentId(void* device, void* id)
        {
            bool ret = false;
            byte[] m_id = null;

            IntPtr m_device = new IntPtr(device);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {

                    if (id != null) // there is an experiment id provided
                    {
                        IntPtr Id = new IntPtr(id);
                        // Marshal.Copy puts the bytes into a new managed array, so the caller's
                        // buffer is not referenced after the call. It must hold at least
                        // EXPERIMENT_ID_LEN bytes.
                        m_id = new byte[DllConstants.EXPERIMENT_ID_LEN];

                        Marshal.Copy(Id, m_id, 0, DllConstants.EXPERIMENT_ID_LEN);

                        dForm.SetOrClearExperimentId(m_id, d);
                        d.htnStatus = HTN_STATUS.DEFINED;
                        dForm.ShowDevice(d);
                        dForm.CopyPlateToShow(d);
                        dForm.repaint();
                    }
                    else
                    {
                        // m_id is still null on this path, so SetOrClearExperimentId receives null
                        // for the clearing case.
                        dForm.SetOrClearExperimentId(m_id, d);
                        d.htnStatus = HTN_STATUS.UNDEFINED;
                        dForm.UndefineWells(d);
                        dForm.ShowDevice(d);
                        dForm.CopyPlateToShow(d);
                        dForm.repaint();

                    }
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// *id must point to a caller buffer of at least EXPERIMENT_ID_LEN bytes, and the stored id
        /// is copied into it. A device with no id sets *id to null instead, so the caller must
        /// check the pointer before reading.
        /// </summary>
        public unsafe bool GetExperimentId(void* device, void** id)
        {
            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            // The buffer address is taken before the loop because *id itself may be overwritten
            // with null below.
            IntPtr m_pId = new IntPtr((void*)*id);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {

                    if (d.experimentId == null)
                    {
                        *id = null;
                    }
                    else
                    {
                        Marshal.Copy(d.experimentId, 0, m_pId, DllConstants.EXPERIMENT_ID_LEN);

                    }
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// well is 1-based. It is decremented, then split into column and row with 8 wells per
        /// column. Example: well 1 gives col 0 row 0, well 12 gives col 1 row 3, well 96 gives col
        /// 11 row 7. A well of 0 wraps to 255 in the byte decrement, giving col 31 row 7.
        /// </summary>
        public unsafe bool SetPulseParameter(void* device, byte well, void* pulse)
        {

            int col, row;
            bool ret = false;
            IntPtr m_device = new IntPtr(device);
            IntPtr m_pulse = new IntPtr(pulse);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));
            // The pulse struct is read before the search, so pulse must be valid even when no
            // device matches.
            CALLABEX_PULSE m_pulseDef = (CALLABEX_PULSE)Marshal.PtrToStructure(m_pulse, typeof(CALLABEX_PULSE));

            well--;

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    col = well / 8;
                    row = well - col * 8;

                    d.plate.well[col][row].u1 = m_pulseDef.u1;
                    d.plate.well[col][row].t1 = m_pulseDef.t1;
                    d.plate.well[col][row].t1max = m_pulseDef.t1max;
                    d.plate.well[col][row].t1pause = m_pulseDef.t1pause;
                    d.plate.well[col][row].t2 = m_pulseDef.t2;
                    d.plate.well[col][row].t2lim = m_pulseDef.t2lim;

                    d.plate.well[col][row].i2 = m_pulseDef.i2;
                    d.plate.well[col][row].kValue = m_pulseDef.kValue;
                    d.plate.well[col][row].measure = m_pulseDef.measure;

                    // definedParam marks the well as set. LastProcessedWell counts these flags.
                    d.plate.well[col][row].definedParam = true;

                    dForm.ShowDevice(d);
                    dForm.CopyPlateToShow(d);
                    dForm.repaint();
                    ret = true;
                }

            }
            return ret;
        }

        /// <summary>
        /// Refuses when the device is UNDEFINED, PAUSED or FINISHED, when the retainer is not
        /// CLOSED, or when no experiment id is set. Otherwise the result comes from
        /// dForm.RunExperiment, which takes no device argument. A paused run has to go through
        /// ResumePulseProcess instead.
        /// </summary>
        public unsafe bool StartPulseProcess(void* device)
        {
            bool ret = false;

            IntPtr m_device = new IntPtr(device);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {

                if (m_dev.name == d.devname)
                {
                    ret = true;
                    if (d.htnStatus == HTN_STATUS.UNDEFINED ||
                       d.htnStatus == HTN_STATUS.PAUSED ||
                       d.htnStatus == HTN_STATUS.FINISHED ||
                       d.mwaStatus != MWA_STATUS.CLOSED ||
                       d.experimentId == null)
                    {
                        ret = false;
                    }
                    else
                    {
                       ret = dForm.RunExperiment();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Accepts only a RUNNING device and returns what dForm.StopExperiment reports. A paused
        /// device cannot be stopped here.
        /// </summary>
        public unsafe bool StopPulseProcess(void* device)
        {
            bool ret = false;

            IntPtr m_device = new IntPtr(device);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    if (d.htnStatus != HTN_STATUS.RUNNING)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = dForm.StopExperiment();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Accepts only a PAUSED device and returns what dForm.ResumeExperiment reports.
        /// </summary>
        public unsafe bool ResumePulseProcess(void* device)
        {
            bool ret = false;

            IntPtr m_device = new IntPtr(device);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    
                    ret = true;
                    if (d.htnStatus != HTN_STATUS.PAUSED)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = dForm.ResumeExperiment();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Accepts only a RUNNING device and returns what dForm.PauseExperiment reports.
        /// PausePulseProcess and ResumePulseProcess form the pair that moves a device between
        /// RUNNING and PAUSED.
        /// </summary>
        public unsafe bool PausePulseProcess(void* device)
        {
            bool ret = false;

            IntPtr m_device = new IntPtr(device);

            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {

                    ret = true;
                    if (d.htnStatus != HTN_STATUS.RUNNING)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = dForm.PauseExperiment();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// *result, *vt_parameter and *vt_pulse must each point to caller memory holding the
        /// matching struct. Each one is read first and written back, so fields not set here keep
        /// the caller's values. A well the last run has not processed has no result: false. A
        /// device without an experiment id sets *result to null.
        /// </summary>
        public unsafe bool QueryResult(void* device, byte well, void** result,  void** vt_parameter, void** vt_pulse)
        {
            int col, row;
            bool ret = false;
           
   
            bool isExp = false;
            int i;


            CALLABEX_DEVICE m_dev;
            m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(new IntPtr(device), typeof(CALLABEX_DEVICE));


            CALLABEX_RESULT m_res;
            VT_PARAMETER m_vt_param;
            VT_PULSE m_vt_pulse;

            // All three caller structs are read in before the search, so each pointer must be
            // valid even when no device matches.
            IntPtr m_pRes = new IntPtr((void*)*result);
            m_res = (CALLABEX_RESULT)Marshal.PtrToStructure(m_pRes, typeof(CALLABEX_RESULT));

            IntPtr m_pVtParam = new IntPtr((void*)*vt_parameter);
            m_vt_param = (VT_PARAMETER)Marshal.PtrToStructure(m_pVtParam, typeof(VT_PARAMETER));

            IntPtr m_pVtPulse = new IntPtr((void*)*vt_pulse);
            m_vt_pulse = (VT_PULSE)Marshal.PtrToStructure(m_pVtPulse, typeof(VT_PULSE));

             // Uses the same 1-based to column/row mapping as SetPulseParameter: 8 wells per
             // column.
             well--;

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    col = well / 8;
                    row = well - col * 8;

                    if (d.experimentId != null)
                        isExp = true;

                 
                    // The well number is returned 1-based, as the caller passed it.
                    m_res.well = (byte)(well + 1);
                    // time is derived from the plate's column count (d.plate.well.Length) times
                    // row plus col. Example: with 12 columns, col 1 row 3 gives 12 * 3 + 1 = 37.
                    m_res.time = (uint)(d.plate.well.Length * row + col);

                    m_vt_param.Cap1cal = d.plate.well[col][row].cap1cal;
                    m_vt_param.Cap2cal = d.plate.well[col][row].cap2cal;
                    m_vt_param.clkreg = d.plate.well[col][row].clkreg;
                    m_vt_param.er = d.plate.well[col][row].er;
                    // Imcal and U3cal get the fixed values 44 and 33 here, while RESULT_CALLBACK
                    // copies both from the well.
                    m_vt_param.Imcal = 44;
                    m_vt_param.Iscal = d.plate.well[col][row].iscal;
                    m_vt_param.ist1 = d.plate.well[col][row].ist1;
                    m_vt_param.ist2 = d.plate.well[col][row].ist2;
                    m_vt_param.letzterI = d.plate.well[col][row].letzterI;
                    m_vt_param.Ohmcal = d.plate.well[col][row].ohmcal;
                    m_vt_param.RL = d.plate.well[col][row].rl;
                    m_vt_param.T2max = d.plate.well[col][row].t2max;
                    m_vt_param.T2reg = d.plate.well[col][row].t2reg;
                    m_vt_param.U3cal = 33;
                    m_vt_param.U3val = d.plate.well[col][row].u3val;
                    m_vt_param.U4hcal = d.plate.well[col][row].u4hcal;
                    m_vt_param.U4hold = d.plate.well[col][row].u4hold;
                    m_vt_param.U4scal = d.plate.well[col][row].u4scal;
                    m_vt_param.U4sval = d.plate.well[col][row].u4sval;
                    m_vt_param.U5cal = d.plate.well[col][row].u5cal;
                    m_vt_param.U5val = d.plate.well[col][row].u5val;

                    // With a result present, the pulse curves are built from col and row. len1 is
                    // 10 * col + row and len2 is one more, and samples rise linearly. Example: col
                    // 1 row 3 gives len1 13 and len2 14, and data1[12] = (byte)(12 * 13 / 96.0f) =
                    // 1.
                    if (d.resultExists)
                    {
                        m_vt_pulse.dT1 = 2;
                        m_vt_pulse.dT2 = 4;
                        m_vt_pulse.len1 = (byte)(10 * col + row);
                        m_vt_pulse.len2 = (byte)(10 * col + row + 1);
                        for (i = 0; i < m_vt_pulse.len1; i++)
                            m_vt_pulse.data1[i] = (byte)(i * (10 * col + row) / 96.0f);
                        for (i = 0; i < m_vt_pulse.len2; i++)
                            m_vt_pulse.data2[i] = (byte)(i * (10 * col + row) / 96.0f);

                        m_res.vtPulseValid = true;
                        m_res.vtParameterValid = true;

                    }
                    else
                    {
                        // Without a result, both valid flags are cleared. The caller's VT_PULSE is
                        // written back with whatever it already held.
                        m_res.vtPulseValid = false;
                        m_res.vtParameterValid = false;
                    }

                    m_res.resultDSP = d.plate.well[col][row].dspResult;
                    m_res.resultPIC = d.plate.well[col][row].picResult;

                    // The result is the well's processed flag, so an unprocessed well returns
                    // false even though the structs were filled.
                    ret = d.plate.well[col][row].processed;
                }




                Marshal.StructureToPtr(m_res, m_pRes, false);
                Marshal.StructureToPtr(m_vt_param, m_pVtParam, false);
                Marshal.StructureToPtr(m_vt_pulse, m_pVtPulse, false);


                if (!isExp)
                {
                    *result = null;
                }
            }


            // Every call pauses 700 ms before returning, whether or not a device matched.
            Thread.Sleep(700);
            return ret;
        }

        /// <summary>
        /// *exists is set to false first, so it stays false when no device matches. The result is
        /// always true, so the caller cannot tell an unknown device from a device without results.
        /// </summary>
        public unsafe bool ExistResultPulseList(void* device, bool* exists)
        {
            IntPtr m_device = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));


            *exists = false;

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    if (!d.resultExists)
                    {
                        *exists = false;
                    }
                    else
                    {
                        *exists = true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Counts wells with definedParam and wells with processed across the whole grid. Both
        /// counters start at 1, so each output is one more than its count. Example: 5 defined and 3
        /// processed give *lastWell 6 and *lastFinished 4. Both outputs are written even when no
        /// device matches, as 1 and 1, with false returned. The counters are bytes and wrap past
        /// 255.
        /// </summary>
        public unsafe bool LastProcessedWell(void* device, byte* lastWell, byte* lastFinished)
        {
            bool ret=false;
            int j, i;
            byte m_all = 1, m_finished = 1;
            IntPtr ptrDev = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(ptrDev, typeof(CALLABEX_DEVICE));

        
            foreach (Device d in dForm.devicesList)
            {
                if (d.devname == m_dev.name)
                {
                    ret = true;
                    
                    
                    // The first index runs over wellsNumberHorizontally and the second over
                    // wellsNumberVertically, matching the [col][row] order used elsewhere.
                    for (i = 0; i < Constants.wellsNumberHorizontally; ++i)
                    {
                        for (j = 0; j < Constants.wellsNumberVertically; ++j)
                        {
                            if (d.plate.well[i][j].definedParam)
                                m_all++;

                            if (d.plate.well[i][j].processed)
                                m_finished++;
                        }
                    }
                }
            }
            *lastWell = m_all;
            *lastFinished = m_finished;


            return ret;
        }

        /// <summary>
        /// Copies the device's compatibility into *compatibility. UploadSoftware sets it to 0 after
        /// a finished upload, and with no match *compatibility is untouched.
        /// </summary>
        public unsafe bool QueryCompatibility(void* device, uint* compatibility)
        {
            bool ret = false;
    
            IntPtr m_device = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));




            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    ret = true;
                    *compatibility = d.compatibility;
                }
                
            }
            return ret;
        }

        /// <summary>
        /// The device is only used to confirm the name exists. ResultsExists(false) and repaint are
        /// not passed d.
        /// </summary>
        public unsafe bool ClearResultPulseList(void* device)
        {
            bool ret = false;

            IntPtr m_device = new IntPtr(device);
            CALLABEX_DEVICE m_dev = (CALLABEX_DEVICE)Marshal.PtrToStructure(m_device, typeof(CALLABEX_DEVICE));

            foreach (Device d in dForm.devicesList)
            {
                if (m_dev.name == d.devname)
                {
                    dForm.ResultsExists(false);
                    dForm.repaint();
                    ret = true;
                }

            }

            return ret;
        }

        /// <summary>
        /// Forwards a connection change with no arguments, so the receiver learns no device from
        /// this call.
        /// </summary>
        public void CONNECTION_STATUS_CALLBACK()
        {
            DllLayerEmulator.CALLABEX_CONNECTION_STATUS_CALLBACK();
        }

        /// <summary>
        /// Does nothing for a disconnected device. Otherwise it builds the device and status
        /// structs as GetDevices and QueryStatus do, marshals them into temporary COM task memory,
        /// reports them through DllLayerEmulator, sends a text message with the HTN status and
        /// frees both blocks. The pointers are valid only during the callback.
        /// </summary>
        public unsafe void STATUS_CALLBACK(Device devF)
        {
            if (!devF.devConnected)
                return;
            CALLABEX_DEVICE m_dev = new CALLABEX_DEVICE();
            CALLABEX_STATUS m_stat = new CALLABEX_STATUS();

            m_dev.name = devF.devname;

            m_dev.htn_serial = devF.htnSerial;
            m_dev.mwa_serial = devF.mwaSerial;
            m_dev.c164.major = devF.C164major;
            m_dev.c164.minor = devF.C164minor;
            m_dev.m16c.major = devF.M16major;
            m_dev.m16c.minor = devF.M16minor;
            m_dev.dsp.major = devF.DSPmajor;
            m_dev.dsp.minor = devF.DSPminor;
            m_dev.pic.major = devF.PICmajor;
            m_dev.pic.minor = devF.PICminor;
            m_dev.mwa.major = devF.MWAmajor;
            m_dev.mwa.minor = devF.MWAminor;
            m_dev.capabilities = devF.capabilities;
            m_stat.htn = devF.htnStatus;
            m_stat.retainer = devF.mwaStatus;
            // strips starts from zero and collects one mask per present strip, as in QueryStatus.
            m_stat.strips = 0;

            if (devF.strip1Present)
                m_stat.strips |= DllConstants.maskStrip[0];

            if (devF.strip2Present)
                m_stat.strips |= DllConstants.maskStrip[1];

            if (devF.strip3Present)
                m_stat.strips |= DllConstants.maskStrip[2];

            if (devF.strip4Present)
                m_stat.strips |= DllConstants.maskStrip[3];

            if (devF.strip5Present)
                m_stat.strips |= DllConstants.maskStrip[4];

            if (devF.strip5Present)
                m_stat.strips |= DllConstants.maskStrip[5];

            void* pS, pA;
            IntPtr ptrDev = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_dev));
            IntPtr ptrSta = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_stat));

            Marshal.StructureToPtr(m_dev, ptrDev, false);
            Marshal.StructureToPtr(m_stat, ptrSta, false);

            pS = ptrDev.ToPointer();
            pA = ptrSta.ToPointer();



            DllLayerEmulator.CALLABEX_STATUS_CALLBACK(pS, pA);



            // The text message is sent while ptrDev and ptrSta are still allocated, and they are
            // freed only after both callbacks return.
            TEXTMSG_CALLBACK(devF,"TEXTMSG: " + m_stat.htn);
            Marshal.FreeCoTaskMem(ptrDev);
            Marshal.FreeCoTaskMem(ptrSta);
        }

        /// <summary>
        /// column and row are 0-based. The well number reverses the mapping of QueryResult: column
        /// * 8 + row + 1, so column 1 row 3 gives 12. Disconnected devices are skipped. Both valid
        /// flags are set true whatever the well holds, and the memory is freed after the callbacks.
        /// </summary>
        public unsafe void RESULT_CALLBACK(Device devF, int column, int row)
        {
            if (!devF.devConnected)
                return;
            CALLABEX_DEVICE m_dev = new CALLABEX_DEVICE();
            CALLABEX_RESULT m_res = new CALLABEX_RESULT();
            VT_PARAMETER m_vt_param = new VT_PARAMETER();
            VT_PULSE m_vt_pulse = new VT_PULSE();


            byte well = 0;
            //pierwsza wartosc w rzedzie to to tyle co wiersze*kolumna + wiersz + 1
            well = (byte)(column * 8 + row + 1);

            //fake message to test CALLABEX_RESULT_CALLBACK() 


            m_dev.name = devF.devname;

            m_dev.htn_serial = devF.htnSerial;
            m_dev.mwa_serial = devF.mwaSerial;
            m_dev.c164.major = devF.C164major;
            m_dev.c164.minor = devF.C164minor;
            m_dev.m16c.major = devF.M16major;
            m_dev.m16c.minor = devF.M16minor;
            m_dev.dsp.major = devF.DSPmajor;
            m_dev.dsp.minor = devF.DSPminor;
            m_dev.pic.major = devF.PICmajor;
            m_dev.pic.minor = devF.PICminor;
            m_dev.mwa.major = devF.MWAmajor;
            m_dev.mwa.minor = devF.MWAminor;
            m_dev.capabilities = devF.capabilities;
            m_res.vtParameterValid = true;
            m_res.vtPulseValid = true;

            m_vt_param.Cap1cal = devF.plate.well[column][row].cap1cal;
            m_vt_param.Cap2cal = devF.plate.well[column][row].cap2cal;
            m_vt_param.clkreg = devF.plate.well[column][row].clkreg;
            m_vt_param.er = devF.plate.well[column][row].er;
            m_vt_param.Imcal = devF.plate.well[column][row].imcal;
            m_vt_param.Iscal = devF.plate.well[column][row].iscal;
            m_vt_param.ist1 = devF.plate.well[column][row].ist1;
            m_vt_param.ist2 = devF.plate.well[column][row].ist2;
            m_vt_param.letzterI = devF.plate.well[column][row].letzterI;
            m_vt_param.Ohmcal = devF.plate.well[column][row].ohmcal;
            m_vt_param.RL = devF.plate.well[column][row].rl;
            m_vt_param.T2max = devF.plate.well[column][row].t2max;
            m_vt_param.T2reg = devF.plate.well[column][row].t2reg;
            m_vt_param.U3cal = devF.plate.well[column][row].u3cal;
            m_vt_param.U3val = devF.plate.well[column][row].u3val;
            m_vt_param.U4hcal = devF.plate.well[column][row].u4hcal;
            m_vt_param.U4hold = devF.plate.well[column][row].u4hold;
            m_vt_param.U4scal = devF.plate.well[column][row].u4scal;
            m_vt_param.U4sval = devF.plate.well[column][row].u4sval;
            m_vt_param.U5cal = devF.plate.well[column][row].u5cal;
            m_vt_param.U5val = devF.plate.well[column][row].u5val;


            m_res.well = well;
            m_res.resultDSP = devF.plate.well[column][row].dspResult;
            m_res.resultPIC = devF.plate.well[column][row].picResult;


            void* pT, pM, pM2, pT2;
            IntPtr ptrDev = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_dev));
            IntPtr ptrRes = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_res));
            IntPtr ptrVt = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_vt_param));
            IntPtr ptrPulse = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_vt_pulse));

            Marshal.StructureToPtr(m_dev, ptrDev, false);
            Marshal.StructureToPtr(m_res, ptrRes, false);
            Marshal.StructureToPtr(m_vt_param, ptrVt, false);
            Marshal.StructureToPtr(m_vt_pulse, ptrPulse, false);

            pT2 = ptrVt.ToPointer();
            pM2 = ptrPulse.ToPointer();
            pM = ptrDev.ToPointer();
            pT = ptrRes.ToPointer();
         

            // Only the device pointer, the well number and the result pointer go to the unmanaged
            // callback. They are valid until the frees below.
            DllLayerEmulator.CALLABEX_RESULT_CALLBACK(pM, well, pT);

            TEXTMSG_CALLBACK(devF,"jest resultat dla " + well);
            Marshal.FreeCoTaskMem(ptrDev);
            Marshal.FreeCoTaskMem(ptrRes);
            Marshal.FreeCoTaskMem(ptrVt);
            Marshal.FreeCoTaskMem(ptrPulse);

        
        }

        /// <summary>
        /// Skips disconnected devices. Converts mess from UTF-16 to ASCII, where characters outside
        /// ASCII become '?', and passes the bytes with mess.Length as the length. The buffer holds
        /// one byte per character and no terminating null, so the receiver has to rely on the
        /// length.
        /// </summary>
        public unsafe void TEXTMSG_CALLBACK(Device devF,string mess)
        {
            if (!devF.devConnected)
                return;
            CALLABEX_DEVICE m_dev = new CALLABEX_DEVICE();
            

            m_dev.name = devF.devname;

            m_dev.htn_serial = devF.htnSerial;
            m_dev.mwa_serial = devF.mwaSerial;
            m_dev.c164.major = devF.C164major;
            m_dev.c164.minor = devF.C164minor;
            m_dev.m16c.major = devF.M16major;
            m_dev.m16c.minor = devF.M16minor;
            m_dev.dsp.major = devF.DSPmajor;
            m_dev.dsp.minor = devF.DSPminor;
            m_dev.pic.major = devF.PICmajor;
            m_dev.pic.minor = devF.PICminor;
            m_dev.mwa.major = devF.MWAmajor;
            m_dev.mwa.minor = devF.MWAminor;
            m_dev.capabilities = devF.capabilities;


            void* pT, pA;
            IntPtr ptrA = Marshal.AllocCoTaskMem(mess.Length);

            Encoding ascii = Encoding.ASCII;
            Encoding unicode = Encoding.Unicode;

            byte[] bS = unicode.GetBytes(mess);
            byte[] bA = Encoding.Convert(unicode, ascii, bS);

            Marshal.Copy(bA, 0, ptrA, bA.Length);
            IntPtr ptrDev = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_dev));
            Marshal.StructureToPtr(m_dev, ptrDev, false);

            pT = ptrDev.ToPointer();
            pA = ptrA.ToPointer();

            // Both buffers are freed right after the callback, so the receiver must copy anything
            // it keeps.
            DllLayerEmulator.CALLABEX_TEXTMSG_CALLBACK(pT, pA, mess.Length);

            Marshal.FreeCoTaskMem(ptrDev);
            Marshal.FreeCoTaskMem(ptrA);
         
        }

        /// <summary>
        /// Skips disconnected devices. It packs the device like TEXTMSG_CALLBACK, converts mess to
        /// ASCII and hands the device, progress value, text and length to the unmanaged callback,
        /// then frees both buffers. When called from Work it runs on the worker thread.
        /// </summary>
        public unsafe void PROGRESS_CALLBACK(Device devF,int progress, string mess)
        {
            if (!devF.devConnected)
                return;
            CALLABEX_DEVICE m_dev = new CALLABEX_DEVICE();

            m_dev.name = devF.devname;

            m_dev.htn_serial = devF.htnSerial;
            m_dev.mwa_serial = devF.mwaSerial;
            m_dev.c164.major = devF.C164major;
            m_dev.c164.minor = devF.C164minor;
            m_dev.m16c.major = devF.M16major;
            m_dev.m16c.minor = devF.M16minor;
            m_dev.dsp.major = devF.DSPmajor;
            m_dev.dsp.minor = devF.DSPminor;
            m_dev.pic.major = devF.PICmajor;
            m_dev.pic.minor = devF.PICminor;
            m_dev.mwa.major = devF.MWAmajor;
            m_dev.mwa.minor = devF.MWAminor;
            m_dev.capabilities = devF.capabilities;


            void* pM;
            IntPtr pS;
            void* pD;
             
            IntPtr ptrDev = Marshal.AllocCoTaskMem(Marshal.SizeOf(m_dev));
            Marshal.StructureToPtr(m_dev, ptrDev, false);

            pM = ptrDev.ToPointer();




            pS = Marshal.AllocCoTaskMem(mess.Length);

            Encoding ascii = Encoding.ASCII;
            Encoding unicode = Encoding.Unicode;

            byte[] bS = unicode.GetBytes(mess);
            byte[] bA = Encoding.Convert(unicode, ascii, bS);

            Marshal.Copy(bA, 0, pS, bA.Length);
            pD = pS.ToPointer();





            // progress is passed unchanged. From Work it runs 0 to 99.
            DllLayerEmulator.CALLABEX_PROGRESS_CALLBACK(pM, progress,pD, mess.Length);
            

            
            Marshal.FreeCoTaskMem(ptrDev);
            Marshal.FreeCoTaskMem(pS);

        }
    }
}
