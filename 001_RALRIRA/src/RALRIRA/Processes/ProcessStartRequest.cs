/*
 * Runs the checks that must pass before an experiment starts on a microtiter-plate device, then
 * creates the new result file and starts the pulse process. The constructor checks the path, the
 * device capabilities and the retainer state, opens the uploaded file, and asks the DLL layer for
 * the experiment id. The Resp* callbacks then move the request on one step at a time, and
 * startRequestSubstate is the only thing that decides which callback acts. Device status is read
 * from the shared mainForm.acceptedDeviceStatus each time it is needed. Every failure ends in
 * ProcessFailed or ProcessFailedReason, and success ends in StartVerifyingStrips.
 */
using System;
using System.Runtime.InteropServices;
using RALRIRA.Utils;

namespace RALRIRA.Processes
{
    public class ProcessStartRequest : ProcessInterface
    {
        /// <summary>
        /// Parsed content of the file named in the request. It is read only while the uploaded
        /// stream is open, and it supplies the id, the strip check and the template for the new
        /// file.
        /// </summary>
        private ResultFile uploadedResultFile;
        /// <summary>
        /// New result file built from the uploaded one. It stays null until StartVerifyingStrips
        /// succeeds, and is exposed through ExperimentResultFile.
        /// </summary>
        private ResultFile experimentResultFile;
        /// <summary>
        /// Step of the request that the next DLL callback is expected to answer. Callbacks that
        /// arrive in any other step are ignored.
        /// </summary>
        private StartRequestSubstate startRequestSubstate;
        private MainForm mainForm;
        private string filePath;
        /// <summary>
        /// Held open with FileShare.None from OpenUploadedFile until the experiment id is verified
        /// or the request fails.
        /// </summary>
        System.IO.Stream uploadedFileStream;
        /// <summary>
        /// Created by StartVerifyingStrips and left open for the caller through ExperimentStream.
        /// It is not closed here.
        /// </summary>
        System.IO.Stream experimentFileStream;
        string experimentFileName; 

        /// <summary>
        /// Win32 PostMessage import with string parameters. No code in this class calls it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(int hWnd, int Msg,
                                              string wParam, string lParam);

        /// <summary>
        /// The request either fails at once through one of the failure helpers, or ends with a
        /// GetExperimentId call whose answer arrives in RespGetExperimentId.
        /// </summary>
        public ProcessStartRequest(string filePath, MainForm mainForm)
        {
            // Set before any checks so that callbacks arriving after an early failure cannot match
            // a later step.
            this.startRequestSubstate = StartRequestSubstate.verifyingCapabilities;
            this.mainForm = mainForm;

            mainForm.LogDebug("\nProcessStartRequest - started ");
            // A null or empty path fails before any device state is read.
            if (filePath == null || filePath.Length == 0)
            {
                mainForm.LogDebug("unable to start request - no result file specified");
                ProcessFailedReason("OTHER", null);
                return;
            }
            else           
            {
                // Saved before the capability check because OpenUploadedFile reads this field
                // later.
                this.filePath = filePath;

                // Tarkistetaan, onko etälaite mikrotiitterilevyjen automaatio
                if (this.mainForm.acceptedDevice.capabilities != DllInterface.Capabilities.C_HTN_MWA)
                {
                    mainForm.LogDebug("unable to service start request - bad capabilities " + mainForm.acceptedDevice.capabilities);
                    ProcessFailedReason("OTHER", null);
                    return;
                }
                // Tarkistetaan, onko mikrotiitterilevytelineen luukku auki ja onko lasikansi asennettu
                if (this.mainForm.acceptedDeviceStatus.retainer != DllInterface.MWA_STATUS.CLOSED
                      && this.mainForm.acceptedDeviceStatus.retainer != DllInterface.MWA_STATUS.OPEN
                      && this.mainForm.acceptedDeviceStatus.retainer != DllInterface.MWA_STATUS.MOVING)
                {
                    // Only CLOSED, OPEN and MOVING are accepted here, since an OPEN or MOVING
                    // retainer is closed later. Any other state is reported to the user with its
                    // own text.
                    mainForm.LogDebug("unable to service start request - incorrect mwa state " +
                        mainForm.acceptedDeviceStatus.retainer);

                    string s1 = "Unable to start the experiment. ";

                    switch (mainForm.acceptedDeviceStatus.retainer)
                    {

                        case DllInterface.MWA_STATUS.CLOSED_NO_LID:
                            ProcessFailed(s1 + "Missing lid.");
                            break;

                        case DllInterface.MWA_STATUS.ERROR:
                            ProcessFailed(s1 + "96-well Shuttle error.");
                            break;

                        case DllInterface.MWA_STATUS.OFF:
                            ProcessFailed(s1 + "96-well Shuttle is off.");
                            break;

                        default:
                            ProcessFailed(s1 + "Unknown error.");
                            break;
                    }
                    return;
                }
                // A missing, locked or unreadable file fails the request with OTHER, so the user
                // only sees the failure in the debug log.
                try
                {
                    // Uploaded result filen avaaminen
                    this.OpenUploadedFile();
                }
                catch (Exception e)
                {
                    mainForm.LogDebug("unable to service start request - unable to open the file " + e.Message);
                    ProcessFailedReason("OTHER", null);
                    return;
                }
                // Tarkistetaan, että laitteen experiment id vastaa upload result filen experiment id tunnistetta
                this.startRequestSubstate = StartRequestSubstate.verifyingExperimentId;

                // The reply comes back asynchronously through RespGetExperimentId.
                mainForm.dllLayer.GetExperimentId();
            }
        }

        /// <summary>
        /// Callbacks this request does not use. Like the other empty Resp* handlers, this one
        /// ignores the response.
        /// </summary>
        public void RespGetAvailableDevices(bool succes)
        {
            return;
        }

        public void RespUploadSoftware(bool success)
        {
            return;
        }

        public void RespQueryCompatibility(bool result, uint compatibility)
        {
            return;
        }

        public void RespQueryResult(bool success, DllInterface.Result result, uint wellId)
        {
            return;
        }

        public void RespSetPulseParameter(bool success, uint wellId)
        {
            return;
        }

        //DLL:
        public void RespGetExperimentId(bool result, byte[] experimentId)
        {
            // Compares the device experiment id with the id in the uploaded file. If they match,
            // it releases the uploaded file and asks whether the device still holds result pulses.
            mainForm.LogDebug("Process startRequest -verifying exprimentid");

            // Debug logging of the experiment ids
            String s = "null";
            // Both ids are logged as decimal bytes, each followed by '|'. For example, {3, 250}
            // logs as "3|250|", and a null id logs as "null".
            String s2 = "null";
            if (experimentId != null)
            {
                s = "";
                for (int i = 0; i < experimentId.Length; i++)
                {
                    s += experimentId[i] + "|";
                }
            }

            byte[] b = uploadedResultFile.GetResultFileId();
            if (b != null)
            {
                s2 = "";
                for (int i = 0; i < b.Length; i++)
                {
                    s2 += b[i] + "|";
                }
            }
            mainForm.LogDebug("ExperimentId from File " + s2);
            mainForm.LogDebug("ExperimentId from device " + s);

            byte[] fileExperimentId;

            // Only acts while the id is being verified, so a reply to an experiment-id query made
            // by some other step is ignored.
            if (this.startRequestSubstate == StartRequestSubstate.verifyingExperimentId)
            {
                fileExperimentId = this.uploadedResultFile.GetResultFileId(); 
                // A missing id on either side counts as a mismatch.
                if( experimentId == null || fileExperimentId == null)
                {
                    mainForm.LogDebug("experimentId is null - failed");
                    this.ProcessFailedReason("OTHER",null);
                    return;
                }
                // Walks the device id one byte at a time. The first byte that differs from the
                // file id fails the request.
                for (int i = 0; i < experimentId.Length; i ++)
                {
                    if (fileExperimentId[i] != experimentId[i])
                    {
                        mainForm.LogDebug("experiment id doesn't match");
                        this.ProcessFailedReason("OTHER", null);
                        return;
                    }
                }
                // Errors from closing are swallowed. The parsed uploadedResultFile is kept and
                // still used in StartVerifyingStrips.
                if (this.uploadedFileStream != null)
                {
                    try
                    {
                        this.uploadedFileStream.Flush();
                        this.uploadedFileStream.Close();
                    }
                    catch (System.Exception e){ }
                }
                mainForm.LogDebug("start request- experimentId verified");
                this.startRequestSubstate = StartRequestSubstate.verifyingNothingToDownload;

                // The answer arrives in RespExistResultPulseList.
                mainForm.dllLayer.ExistResultPulseList();
            }
        }

        public void RespStopPulseProcess(bool success)
        {
            return;
        }

        public void RespQueryStatus(bool result, DllInterface.DeviceStatus status)
        {
            return;
        }

        /// <summary>
        /// After the close command for an open retainer is acknowledged, this moves to
        /// closingRetainer so that DeviceStatusChanged waits for the door. The success flag is not
        /// checked.
        /// </summary>
        public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter)
        {
            if (startRequestSubstate == StartRequestSubstate.settingCloseRetainer)
            {
                if (parameter == DllInterface.CALLABEX_DEV_PRM.OPEN_DOOR)
                {
                    this.startRequestSubstate = StartRequestSubstate.closingRetainer;
                }
            }
            return;
        }

        /// <summary>
        /// Called when the shared device status changes. A Nucleofector error fails the request in
        /// any step. Otherwise the call only matters while the retainer is being closed.
        /// </summary>
        public void DeviceStatusChanged()
        {
            if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.ERROR)
            {
                ProcessFailed("Nucleofector reported an error. Please reboot Nucleofector.");
                return;
            }

            // While the retainer is still MOVING nothing happens, and a later status change is
            // awaited.
            if (startRequestSubstate == StartRequestSubstate.settingCloseRetainer ||
                startRequestSubstate == StartRequestSubstate.closingRetainer)
            {
                // Tsekataan, että mikrotiitterilevytelineen luukun tila on "CLOSED"     
                if (mainForm.acceptedDeviceStatus.retainer != DllInterface.MWA_STATUS.MOVING)
                {
                    // CLOSED moves to verifyingMwaStatus and continues through VerifyMwaState. Any
                    // other settled state ends the request with a user-visible message.
                    if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.CLOSED)
                    {
                        this.startRequestSubstate = StartRequestSubstate.verifyingMwaStatus;
                        this.VerifyMwaState();
                    }
                    else if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.CLOSED_NO_LID)
                        ProcessFailed("The start failed: Retainer error or lid missing.");
                    else
                        ProcessFailed("Start failed due to unidentified retainer error: '" + ((DllInterface.MWA_STATUS)mainForm.acceptedDeviceStatus.retainer).ToString() + "'.");
                }
            }
        }

        /// <summary>
        /// Polls the shared retainer status every 200 ms until it is CLOSED. It returns early on
        /// ERROR or CLOSED_NO_LID, and each other pass calls VerifyMwaState.
        /// </summary>
        private void waitUntilClosed()
        {
            while (mainForm.acceptedDeviceStatus.retainer != DllInterface.MWA_STATUS.CLOSED)
            {
                if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.ERROR
                    || mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.CLOSED_NO_LID)
                    return;

                System.Threading.Thread.Sleep(200);      
                VerifyMwaState();
            }
        }
        //DLL:
        public void RespExistResultPulseList(bool success, bool exists)
        {
            // Continues only if the query succeeded and the device reports no result pulses. A
            // failed query or pending results both end the request with OTHER.
            if (startRequestSubstate == StartRequestSubstate.verifyingNothingToDownload)
            {
                if (success && !exists)
                {

                    // The retainer is read again here, because it may have changed since the
                    // constructor checked it.
                    if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.ERROR)
                    {
                        mainForm.LogDebug("Unable to service start request bad 96-well Shuttle status");
                        ProcessFailedReason("OTHER", null);
                        return;
                    }
                    // An open result tab is asked to close. If it is still open afterwards, the
                    // start is refused so that only one result file is shown.
                    if (mainForm.ContainsResultTab())
                    {
                        mainForm.CloseResultTabPage_StartRequest();
                        if (mainForm.ContainsResultTab())
                        {
                            mainForm.LogDebug("Unable to service start request other result file is already opened");
                            ProcessFailedReason("OTHER", null);
                            return;
                        }
                    }
                    
                    // OPEN sends the close command and then waits for RespSetDeviceParameter.
                    // MOVING skips straight to waiting in DeviceStatusChanged. Any other state
                    // goes to VerifyMwaState, which continues only when the retainer is CLOSED.
                    if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.OPEN)
                    {
                        // The OPEN_DOOR parameter with value 0 is the command sent here to close
                        // the retainer.
                        mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.OPEN_DOOR, 0);
                        startRequestSubstate = StartRequestSubstate.settingCloseRetainer;
                    }
                    else if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.MOVING)
                    {
                        startRequestSubstate = StartRequestSubstate.closingRetainer;
                    }
                    else
                    {
                        this.VerifyMwaState();
                    }
                }
                else
                {
                    mainForm.LogDebug("Unable to service start request (RespExistResultPulseList)- "+success + "  "+ exists);
                    ProcessFailedReason("OTHER", null);                    
                }
            }
        }

        public void RespSetExperimentId(bool success)
        {
            return;
        }

        public void RespSetExperimentReference(bool success)
        {
            return;
        }

        public void RespStartPulseProcess(bool success)
        {
            return;
        }

        public void RespClearPulseList(bool success)
        {
            return;
        }

        public void RespClearResultPulseList(bool success)
        {
            return;
        }

        public void RespResumePulseProcess(bool success)
        {
            return;
        }

        /// <summary>
        /// Opens the uploaded file with read/write access and no sharing, so other processes cannot
        /// touch it during the checks. It then parses the file for the logged-in user. Exceptions
        /// are handled by the constructor.
        /// </summary>
        private void OpenUploadedFile()
        {
            mainForm.LogDebug("Process start requst, trying to open the uploaded file " + this.filePath);
             this.uploadedFileStream = System.IO.File.Open(
                this.filePath,
                System.IO.FileMode.Open,
                System.IO.FileAccess.ReadWrite,
                System.IO.FileShare.None);
                this.uploadedResultFile = ResultFile.ReadResultFile(this.uploadedFileStream, this.filePath, mainForm.LoggedIn);
        }

        /// <summary>
        /// Only a CLOSED retainer lets the request continue to the strip check. Every other state,
        /// including MOVING, fails it with OTHER.
        /// </summary>
        private void VerifyMwaState()
        {
            mainForm.LogDebug("Process start request, VerifyMwaState " +mainForm.acceptedDeviceStatus.retainer);
            switch (mainForm.acceptedDeviceStatus.retainer)
            {
                case DllInterface.MWA_STATUS.CLOSED:
                    {

                        StartVerifyingStrips();
                        return;
                    }
            }
            mainForm.LogDebug("VerifyMwaState failed- " + mainForm.acceptedDeviceStatus.retainer);
            ProcessFailedReason("OTHER", null);
        }


        /// <summary>
        /// Failure path that shows a message. It clears the run status, closes the uploaded stream,
        /// stops the pulse process as STOPPED, reports the failed state, and posts WM_SHOW_MESSAGE
        /// with the given text.
        /// </summary>
        private void ProcessFailed(string message)
        {
            this.mainForm.LogDebug("\nStart request failed " + message);
            this.mainForm.SetStatusBarRun("");
            if (this.uploadedFileStream != null)
            {
                try
                {
                    this.uploadedFileStream.Flush();
                    this.uploadedFileStream.Close();
                }
                catch (System.Exception e) { }
            }

            this.mainForm.dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.STOPPED);
            // Tells the main form that the servicingStartRequest state ended in failure.
            // ProcessFinished is the matching call for success.
            this.mainForm.ProcessFailed(Constants.MainState.servicingStartRequest);
            Functions.PostStringMessage(this.mainForm,Constants.RALRIRAMessage.WM_SHOW_MESSAGE, "Unable to service start request",message);
        }

        /// <summary>
        /// Failure path keyed by reason. Only "MODULE" stops with MODULE_MISSING and posts a
        /// message to the user. Any other reason stops as STOPPED and shows nothing, so the message
        /// argument is then unused.
        /// </summary>
        private void ProcessFailedReason(string reason, string message)
        {
            mainForm.LogDebug("\nStart request failed!! ");

            mainForm.SetStatusBarRun("");
            if (uploadedFileStream != null)
            {
                try
                {
                    this.uploadedFileStream.Flush();
                    this.uploadedFileStream.Close();
                }
                catch (System.Exception e){}
            }

            // reason must not be null, because Equals is called on it.
            if (reason.Equals("MODULE"))
            {
                mainForm.dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.MODULE_MISSING);
                Functions.PostStringMessage(mainForm, Constants.RALRIRAMessage.WM_UPLOADING_SHOW_MSG, "Start experiment error", message);
            }
            else
                mainForm.dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.STOPPED);
            mainForm.ProcessFailed(Constants.MainState.servicingStartRequest);
        }

        /// <summary>
        /// Final step. It checks that the modules the file needs are present, builds the new file
        /// name, creates the file, and hands over to the running pulse process.
        /// </summary>
        private void StartVerifyingStrips()
        {
            mainForm.LogDebug("Start request - verifying strips");
            // Tarkistetaan, että alkufilen vaatimat pulssiproteit ovat laitteessa.
            try
            {
                // The strip check reports problems only through exceptions. A message ending in
                // "missing." is treated as a missing module, and anything else as OTHER.
                this.uploadedResultFile.VerifyStrips(this.mainForm.acceptedDeviceStatus.strips);
            }
            catch (Exception e)
            {
                mainForm.LogDebug("start request failed " + e.Message);
                if (e.Message.EndsWith("missing."))
                    ProcessFailedReason("MODULE", e.Message);
                else
                    ProcessFailedReason("OTHER", e.Message);
                return;
            }

            this.startRequestSubstate = StartRequestSubstate.creatingResultFile;

            // With no manual runs counted yet, the specified name is used as it is. Otherwise the
            // name is rebuilt with a date suffix.
            if(mainForm.concurrentManualRuns == 0){
             if(mainForm.specifiedResultFileName != null)
                experimentFileName = mainForm.specifiedResultFileName;
            else
            {
                // Without a specified name, the fallback joins the settings path and naming_error
                // with exactly one backslash. For example, "D:\results" and "D:\results\" both
                // give "D:\results\naming_error".
                if (!mainForm.LoggedIn.settings.resultFilePath.EndsWith("\\"))
                    experimentFileName = mainForm.LoggedIn.settings.resultFilePath + "\\" + "naming_error";
                else
                    experimentFileName = mainForm.LoggedIn.settings.resultFilePath + "naming_error";
            } 
            }else{

            // Cleanup potentially crazy user-inputted filenames
            string tmp = mainForm.specifiedResultFileName.Substring(0, mainForm.specifiedResultFileName.LastIndexOf('.'));
            // tmp is the specified name without its last extension. Developer-mode files get .dr
            // and all others get .ur, each after an underscore and the current date.
            if (uploadedResultFile.developerMode)
                   experimentFileName = tmp + "_" + Functions.CurrentDate() + ".dr";
            else
                   experimentFileName = tmp + "_" + Functions.CurrentDate() + ".ur";
            // extract filename part
            string fileNamePart = experimentFileName.Substring(experimentFileName.LastIndexOf("\\") + 1);

            // Splits at the last backslash. For example, "C:\runs\a b_<date>.ur" gives the
            // directory "C:\runs\" and the part "a b_<date>.ur". Only the file name part is
            // sanitized, so the directory is kept unchanged.
            experimentFileName = experimentFileName.Substring(0,experimentFileName.LastIndexOf("\\") + 1);
            // sanitize the filename
            for (int i = 0; i < Constants.notAllowedCharsFileSystem.Length; i++)
            {
        	// Each character listed in Constants.notAllowedCharsFileSystem is replaced with '_' in
        	// the file name part.
        	fileNamePart = fileNamePart.Replace(Constants.notAllowedCharsFileSystem[i], '_');
            }
            experimentFileName += fileNamePart;
            }
            
            
 
            mainForm.errorManager.clearErrors();
        
            try
            {
                mainForm.LogDebug("Start request - creating result file " + this.experimentFileName );
                // FileMode.Create replaces an existing file with the same name. The stream is kept
                // exclusively open for later writers.
                this.experimentFileStream = System.IO.File.Open(
                   this.experimentFileName,
                   System.IO.FileMode.Create,
                   System.IO.FileAccess.ReadWrite,
                   System.IO.FileShare.None);
             }
             catch (Exception e)
             {
                mainForm.LogDebug("Start request-  unable to create the file "+ e.Message);
                ProcessFailedReason("OTHER", null);
                return;
            }

            // The new result file is derived from the uploaded one and records the "Experiment
            // started" event before the pulses begin.
            this.experimentResultFile = new ResultFile(this.uploadedResultFile, 
                this.experimentFileName, mainForm.ctcPc);

            // Kirjaa experiment alkaneeksi
            this.experimentResultFile.eEvents.Add(new ExperimentEvents("Experiment started"));

            // The count is increased only after the file exists. Later starts therefore take the
            // date-suffixed naming branch above.
            mainForm.concurrentManualRuns++;

            startRequestSubstate = StartRequestSubstate.startingPulseProcess;


            // The main form is told that the start request has finished before the DLL is asked to
            // start pulsing.
            this.mainForm.ProcessFinished(Constants.MainState.servicingStartRequest);
            this.mainForm.dllLayer.StartPulseProcess();
        }

        /// <summary>
        /// Stream of the new result file, or null until StartVerifyingStrips has created it.
        /// </summary>
        public System.IO.Stream ExperimentStream
        {
            
            get
            {
                return this.experimentFileStream;
            }
        }

        public ResultFile ExperimentResultFile
        {
            get
            {
                return this.experimentResultFile;
            }
        }

        /// <summary>
        /// Name of the file created by StartVerifyingStrips, or null if the request never got that
        /// far.
        /// </summary>
        public string ExperimentFileName {
                get {
                return this.experimentFileName;
            }

        }
    }
}
