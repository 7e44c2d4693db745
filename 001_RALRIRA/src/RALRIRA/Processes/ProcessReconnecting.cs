/*
 * Drives reconnection to a device as a chain of asynchronous requests. Each DLL call is answered
 * by a Resp callback, which acts only if reconnectingSubstate still names the step that sent the
 * request; it then advances the substate and issues the next call. The order is: device discovery,
 * a first status query, switching a stand-alone device to remote mode, a compatibility check,
 * reading the experiment id, a second status query and a check for stored results. The last answer
 * starts ExecuteRecovery on a new thread, which matches the device against the logged-in user's
 * last experiment, reopens its result file on a match and sets NextState before calling
 * mainForm.ProcessFinished. Failures at the request steps go through ReconnectionFailed, which
 * reports to the user and calls mainForm.ProcessFailed.
 */
using System;
using RALRIRA.GuiForms;
using System.Threading;
using System.IO;
using RALRIRA.Utils;
using RALRIRA.GuiCustom;
using System.Runtime.InteropServices;

namespace RALRIRA.Processes{

    public class ProcessReconnecting : ProcessInterface
    {
        RALRIRA.Utils.Constants.MainState previousState;
        /// <summary>
        /// Gate for the Resp callbacks: an answer that arrives while the substate names a different
        /// step is ignored, so stale or repeated answers cannot advance the sequence.
        /// </summary>
        ReconnectingSubstate reconnectingSubstate;
        MainForm mainForm;
        string recoveryFilePath = null;
        /// <summary>
        /// Opened by ExecuteRecovery. On a successful recovery it is handed to the result tab; on
        /// the failing paths after it was opened, ExecuteRecovery closes it itself.
        /// </summary>
        Stream recoveryStream = null;
        ResultFile recoveryResultFile = null;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hWnd, uint	Msg, int wParam, int lParam);

        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        public static extern int SendMessage(int hWnd, uint Msg, string wParam, string lParam);

        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        public static extern int PostMessage(int hWnd, uint Msg, string wParam, string lParam);

        /// <summary>
        /// Filled by RespGetExperimentId and null before that. ExecuteRecovery treats null as no
        /// match when checking the last started experiment.
        /// </summary>
        byte[] experimentId = null;

        /// <summary>
        /// Stays initial unless ExecuteRecovery finds an experiment to resume or a start request to
        /// serve.
        /// </summary>
        RALRIRA.Utils.Constants.MainState nextState = RALRIRA.Utils.Constants.MainState.initial;

        bool resultReadyToDownload = false;

        /// <summary>
        /// The device query is sent before the constructor returns, so the substate is already
        /// reconnectingStarted when RespGetAvailableDevices can answer.
        /// </summary>
        public ProcessReconnecting(RALRIRA.Utils.Constants.MainState previousState, MainForm mainForm)
        {
            this.previousState = previousState;
            this.mainForm = mainForm;
            resultReadyToDownload = false;
            experimentId = null;
            mainForm.LogDebug("\nProcessReconnecting - Reconnection started");
            mainForm.SetConnectionStatusBarText("Connecting...");
            reconnectingSubstate = ReconnectingSubstate.reconnectingStarted;
            DllLayer.GetAvailableDevices(mainForm);
        }

       /// <summary>
       /// Restarts the sequence on the same object and clears the id, the flag and the next state.
       /// The recovery path, stream and result file from an earlier run are left as they were.
       /// </summary>
       public void ResetReconnecting(RALRIRA.Utils.Constants.MainState previousState){
            mainForm.LogDebug("Reconnection reseted");
            mainForm.SetConnectionStatusBarText("Connecting...");
            this.previousState = previousState;           
            nextState = RALRIRA.Utils.Constants.MainState.initial;
            experimentId = null;
            resultReadyToDownload = false;
            reconnectingSubstate = ReconnectingSubstate.reconnectingStarted;
            DllLayer.GetAvailableDevices(mainForm);
        }

        /// <summary>
        /// Runs on its own thread, started by RespExistResultPulseList. It reads the device state
        /// from mainForm.acceptedDeviceStatus, not from the status answers seen earlier, and
        /// chooses between the user's last started experiment and last uploaded experiment by that
        /// state.
        /// </summary>
        void ExecuteRecovery()
        {
            mainForm.CloseResultFile();
            mainForm.LogDebug("\n\nExecuting recovery");

            mainForm.LogDebug("htn " + mainForm.acceptedDeviceStatus.htn);
            mainForm.LogDebug("experimentId " + Functions.ExperimentIdToString(experimentId));
            mainForm.LogDebug("resultReadyToDownload " + resultReadyToDownload);

            // A raw value of zero, PAUSED or DEFINED selects the last started experiment;
            // START_REQ selects the last uploaded one. Any other state matches neither branch.
            if ((UInt16)(mainForm.acceptedDeviceStatus.htn) == 0 || mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.PAUSED || mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.DEFINED)               
            {

                ExperimentToRecovery startedExperiments = mainForm.LoggedIn.lastStartedExperiment;

                // The experiment must have been started on the device now accepted. A serial
                // mismatch or a null record only logs and then ends with NextState initial below.
                if (startedExperiments != null && startedExperiments.htn_serial == mainForm.acceptedDevice.htn_serial)
                { //experimente startovali na aktualnom zariadeni

                    bool equal = true;
                    this.recoveryFilePath = startedExperiments.filePath;

                    // Compares byte by byte over the length of the device's id. If either id is
                    // null, equal becomes false, so a device that returned no id never resumes a
                    // started experiment. Example: {1,2,3} against {1,2,4} differs at index 2, so
                    // equal ends false.
                    if (experimentId != null && startedExperiments.experimentId != null)
                    {
                        for (int i = 0; i < experimentId.Length; i++)
                        {
                            if (experimentId[i] != startedExperiments.experimentId[i])
                                equal = false;
                        }
                    }
                    else
                        equal = false;

                    mainForm.LogDebug("Executing recovery - last started experiment experimentId verified result=" + equal);

                    if (!equal)
                    {
                        mainForm.LogDebug("last started experimentId " + Functions.ExperimentIdToString(startedExperiments.experimentId));
                        mainForm.LogDebug("found experimentID " + Functions.ExperimentIdToString(experimentId));
                    }

                    if (equal)//nasiel vykonanavany experiment
                    {
                        mainForm.LogDebug("Process reconnecting opening file " + startedExperiments.filePath);
                        // Opened with FileShare.None, so this returns null when any other handle
                        // already has the file open. The recovery then ends with NextState
                        // initial.
                        recoveryStream = OpenResultFileStream(startedExperiments.filePath);

                        if (recoveryStream == null)
                        {//File is probably opened

                            nextState = RALRIRA.Utils.Constants.MainState.initial;
                            mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                            return;
                        }

                        // OpenResultFile never closes the stream, so on a null result this method
                        // must close it, because no tab owns it yet.
                        recoveryResultFile = OpenResultFile(recoveryStream, startedExperiments.filePath);

                        if (recoveryResultFile == null)
                        {
                            try
                            {
                                recoveryStream.Flush();
                                recoveryStream.Close();
                            }
                            catch (Exception)
                            {
                            }
                            nextState = RALRIRA.Utils.Constants.MainState.initial;
                            mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                            return;
                        }

                        TabPageResult rt = mainForm.GetResultTabPage();

                        // An existing result tab is reused only when it shows the same file. The
                        // state then decides NextState: DEFINED goes to downloading, while zero or
                        // PAUSED goes to executingExperiment.
                        if (rt != null)
                        {
                            mainForm.LogDebug("Executing recovery - contains result tab");
                            if (rt.TabPageResultForm.resultFile.fileFullName.Equals(startedExperiments.filePath))
                            {
                                //nahrazuje sa tabPageResult

                                if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.DEFINED)
                                    nextState = RALRIRA.Utils.Constants.MainState.downloading;
                                else
                                    nextState = RALRIRA.Utils.Constants.MainState.executingExperiment;

                                mainForm.LogDebug("Executing recovery finished next state " + nextState);

                                // On this path the freshly opened stream is passed to the existing
                                // tab and is not closed here.
                                rt.TabPageResultForm.SetResultFileStream(recoveryStream);
                                mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                                return;
                            }
                            else
                            {//iny rezultat bol otvoreny, neda sa vykoat rekonnekt.
                                // A different result is already shown, so the reopened stream is
                                // released and nothing is resumed.
                                mainForm.LogDebug("Unable to execute recovery, there is already opened result file - " + rt.TabPageResultForm.resultFile.fileFullName);
                                try
                                {
                                    recoveryStream.Close();
                                }
                                catch (Exception)
                                {
                                }
                                nextState = RALRIRA.Utils.Constants.MainState.initial;
                                mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                                return;
                            }
                        }
                        else
                        {
                            // With no result tab open, a new one is built from the reopened stream
                            // and the parsed file, then added through the main form's message.
                            // NextState follows the same DEFINED rule as above.
                            rt = new TabPageResult(recoveryResultFile.fileFullName,
                                mainForm, recoveryStream, recoveryResultFile, mainForm.ctcPc);

                            mainForm.SendMessageToAddTabPage(rt);

                            if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.DEFINED)
                                nextState = RALRIRA.Utils.Constants.MainState.downloading;
                            else
                                nextState = RALRIRA.Utils.Constants.MainState.executingExperiment;

                            mainForm.LogDebug("Executing recovery finished next state " + nextState);
                            rt.TabPageResultForm.SetResultFileStream(recoveryStream);
                            mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                            return;
                        }
                    }
                    else
                    {
                        mainForm.LogDebug("Unable to execute recovery ");
                    }
                }

                else
                {//experimenty neboli startovane na tomto zariadeni
                    if (startedExperiments != null)
                    {
                        mainForm.LogDebug("unable to execute recovery, last started experiment " +
                            (startedExperiments.filePath) + " htn_serial " + startedExperiments.htn_serial);
                    }
                    else
                        mainForm.LogDebug("Unable to execute recovery, last started experiment unknown");
                }

                // Every path of the first branch that did not return earlier ends here with
                // nothing to resume.
                nextState = RALRIRA.Utils.Constants.MainState.initial;
                mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
            }
            else if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.START_REQ)
            {
                // For a start request the check is against the last uploaded experiment, again
                // only on the same device serial.
                ExperimentToRecovery experimentFound = mainForm.LoggedIn.lastUploadedExperiment;
                if (experimentFound != null && experimentFound.htn_serial == mainForm.acceptedDevice.htn_serial)
                {
                    bool equal = true;

                    // Unlike the first branch, equal starts true and stays true when either id is
                    // null. In that case the match rests on the serial alone.
                    if (experimentId != null && experimentFound.experimentId != null)
                    {
                        for (int i = 0; i < experimentId.Length; i++)
                        {
                            if (experimentId[i] != experimentFound.experimentId[i]) equal = false;
                        }
                    }

                    if (equal)
                    {
                        // Only the file path is kept. No file is opened in this branch; NextState
                        // servicingStartRequest is what this process reports.
                        this.recoveryFilePath = experimentFound.filePath;
                        nextState = RALRIRA.Utils.Constants.MainState.servicingStartRequest;
                        mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                        return;
                    }
                }

                nextState = RALRIRA.Utils.Constants.MainState.initial;
                mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
            }
        }

        /// <summary>
        /// Parses the already opened stream. It returns null when parsing throws, when the file's
        /// author differs from the logged-in login, or when the file is already marked completed.
        /// The stream stays open in every case.
        /// </summary>
        ResultFile OpenResultFile(Stream stream, string fileName)
        {
            ResultFile resultFile = null;

            try
            {
                resultFile = ResultFile.ReadResultFile(stream, fileName, mainForm.LoggedIn);

            }
            catch (Exception ex)
            {
                mainForm.LogDebug("Unable to create result file " + fileName + " " + ex.Message);
                return null;
            }

            if (resultFile.Author != mainForm.LoggedIn.Login)
            {
                mainForm.LogDebug("Unable to open the file " + fileName + " . Inocorrect author expected " + mainForm.LoggedIn.Login + " found " + resultFile.Author);
                return null;
            }
            else if (resultFile.Completed)
            {
                mainForm.LogDebug("The result file is already completed. Unable to recovery this experiment.");
                return null;
            }


            return resultFile;
        }

        /// <summary>
        /// Any exception from File.Open, such as a missing file or a sharing violation, is logged
        /// and turned into null.
        /// </summary>
        Stream OpenResultFileStream(string fileName)
        {
            Stream stream = null;
            try
            {
                stream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (Exception ex)
            {
                mainForm.LogDebug("Cannot open the file. " + ex.Message);
                return null;
            }

            return stream;
        }

        public ReconnectingSubstate Substate
        {
            get
            {
                return this.reconnectingSubstate;
            }
        }

        /// <summary>
        /// Reads initial until ExecuteRecovery sets it. The nothing-to-do path in RespQueryStatus
        /// finishes without touching it.
        /// </summary>
        public RALRIRA.Utils.Constants.MainState NextState
        {
            get
            {
                return nextState;
            }
        }

        public string RecoveryFilePath
        {
            get
            {
                return recoveryFilePath;
            }
        }

        public Stream RecoveryStream
        {
            get
            {
                return recoveryStream;
            }
        }

        public ResultFile RecoveryResultFile
        {
            get
            {
                return recoveryResultFile;
            }
        }

        
        

        #region DLL RESULTS


        /// <summary>
        /// These empty handlers answer requests that this process does not send.
        /// </summary>
        public void RespSetPulseParameter(bool success, uint wellId) {}

        /// <summary>
        /// If the device query fails while mainForm.updateFinished is true, nothing happens: the
        /// substate stays reconnectingStarted and no further request is sent.
        /// </summary>
        public void RespGetAvailableDevices(bool success)
        {
            if (reconnectingSubstate == ReconnectingSubstate.reconnectingStarted)
            {
                if (!success)
                {
                    if (!mainForm.updateFinished)
                    {
                        mainForm.LogDebug("Process reconnecting - GetAvailableDevices() failed");
                        this.ReconnectionFailed("Connection error", "Communication with the Nucleofector failed.");

                    }
                }
                else
                {
                    // The accepted device must exist and its serial must equal ConnectedHtnSerial.
                    // Otherwise reconnection fails, with the message chosen by whether any device
                    // was accepted.
                    if ((mainForm.acceptedDevice != null) && (mainForm.acceptedDevice.htn_serial.Equals(mainForm.ConnectedHtnSerial)))
                    {
                        reconnectingSubstate = ReconnectingSubstate.gettingDeviceStatus1;
                        mainForm.dllLayer.QueryStatus();
                    }
                    else
                    {
                        if (mainForm.acceptedDevice == null)
                            this.ReconnectionFailed("Connection error", "Nucleofector not found. Please check connection.");
                        else this.ReconnectionFailed("Connection error", "Device disconnected");
                    }
                    
                }
            }
        }

        /// <summary>
        /// Only a compatibility value of zero continues the sequence. A non-zero value starts a
        /// software upload process unless updateFinished is set. The substate stays
        /// verifyingCompatibility either way, so no later request of this sequence is sent.
        /// </summary>
        public void RespQueryCompatibility(bool result, UInt32 compatibility)
        {
            if (reconnectingSubstate == ReconnectingSubstate.verifyingCompatibility)
            {
                if (!result)
                    mainForm.CompatibilityFailed("The software is incompatible with the connected devices, therefore you will be logged out!");
                else
                    if (compatibility != 0)
                    {
                        if (!mainForm.updateFinished)
                            mainForm.CreateUploadSoftwareProcess();
                    }
                    else
                    {
                        reconnectingSubstate = ReconnectingSubstate.gettingExperimentId;
                        mainForm.dllLayer.GetExperimentId();

                    }
            }
        }

        // kvoli update
        public void RespUploadSoftware(bool success) { }


        /// <summary>
        /// Ignored unless the id was requested. A failed read ends reconnection, so ExecuteRecovery
        /// only ever runs with whatever id this stored.
        /// </summary>
        public void RespGetExperimentId(bool result, byte[] experimentId)
        {
            if (reconnectingSubstate == ReconnectingSubstate.gettingExperimentId)
            {
                if (result)
                {
                    this.experimentId = experimentId;
                    reconnectingSubstate = ReconnectingSubstate.gettingDeviceStatus2;
                    mainForm.dllLayer.QueryStatus();
                }
                else
                {
                    this.ReconnectionFailed("Connection error", "Nucleofector reported internal error. Unable to read experiment information from the device.");
                }

            }
        }

        public void RespQueryResult(bool success, DllInterface.Result result, UInt32 wellId) { }

        public void RespStopPulseProcess(bool success) { }

        /// <summary>
        /// Both status queries answer here, and the substate picks the branch. The log line comes
        /// before the gate, so ignored answers are logged too.
        /// </summary>
        public void RespQueryStatus(bool result, DllInterface.DeviceStatus status)
        {
            mainForm.LogDebug("Process reconnecting, RespQueryStatus htn " + status.htn + " retainer " + status.retainer + " result" + result);
            if ((reconnectingSubstate == ReconnectingSubstate.gettingDeviceStatus1) || (reconnectingSubstate == ReconnectingSubstate.gettingDeviceStatus2))
            {
                if (result)
                {

                    if (reconnectingSubstate == ReconnectingSubstate.gettingDeviceStatus1)
                    {
                        // A stand-alone device must first be switched to remote control. The
                        // compatibility check follows in RespSetDeviceParameter.
                        if (status.htn == DllInterface.HTN_STATUS.STAND_ALONE)
                        {
                            reconnectingSubstate = ReconnectingSubstate.setttingRemoteControl;
                            mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.REMOTE,1);
                          
                        }
                        else
                        {
                            reconnectingSubstate = ReconnectingSubstate.verifyingCompatibility;
                            mainForm.dllLayer.QueryCompatibility();
                        }
                    }
                    else
                    {
                        // After the experiment id is read, an ERROR or UNDEFINED state means there
                        // is nothing to recover. The process finishes at once with NextState still
                        // initial.
                        if (status.htn != DllInterface.HTN_STATUS.ERROR && status.htn != DllInterface.HTN_STATUS.UNDEFINED)
                        {
                            reconnectingSubstate = ReconnectingSubstate.verifyingResultExists;
                            mainForm.dllLayer.ExistResultPulseList();
                        }
                        else
                        {//NIC k reconnectingu 
                            resultReadyToDownload = false;
                            mainForm.ProcessFinished(RALRIRA.Utils.Constants.MainState.reconnecting);
                            mainForm.LogDebug("HTN state is " + status.htn + " ,reconnecting finished, nothing to do ");
                        }
                       
                    }
                }
                else
                {
                    this.ReconnectionFailed("Connection error", "Nucleofector reported internal error. Unknow device status.");
                }
            }            
        }


        /// <summary>
        /// Checked without regard to the substate, so an ERROR state ends the process at any step,
        /// including during recovery.
        /// </summary>
        public void DeviceStatusChanged()
        {
            if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.ERROR)
                this.ProcessFailed("Nucleofector reported an error. Please reboot the Nucleofector.");
        }

        /// <summary>
        /// A success reported for any parameter other than REMOTE leaves the substate unchanged and
        /// sends nothing.
        /// </summary>
        public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter)
        {
            if (reconnectingSubstate == ReconnectingSubstate.setttingRemoteControl)
            {
                if (success)
                {
                    if (parameter == DllInterface.CALLABEX_DEV_PRM.REMOTE)
                    {
                        reconnectingSubstate = ReconnectingSubstate.verifyingCompatibility;
                        mainForm.dllLayer.QueryCompatibility();
                    }
                }
                else
                {
                    this.ReconnectionFailed("Reconnection failed", "Communication with the Nucleofector failed");
                }
            }
        }

        /// <summary>
        /// The recovery runs on a separate thread, so this callback returns at once. The substate
        /// executingRecovery is accepted by no callback here, so any later answers are ignored.
        /// </summary>
        public void RespExistResultPulseList(bool success, bool status)
        {
            if (reconnectingSubstate == ReconnectingSubstate.verifyingResultExists)
            {
                if (success)
                {
                    resultReadyToDownload = status;
                    this.reconnectingSubstate = ReconnectingSubstate.executingRecovery;

                    Thread thread = new Thread(new ThreadStart(this.ExecuteRecovery));
                    thread.Start();

                }
                else
                {
                    this.ReconnectionFailed("Connection failed", "Nucleofector reported internal error. Unable to verify if result exists.");
                }
            }          
        }

        public void RespClearResultPulseList(bool success) { }

        public void RespClearPulseList(bool success){ }

        public void RespSetExperimentReference(bool success){ }       

        public void RespStartPulseProcess(bool success){ }

        public void RespResumePulseProcess(bool success){ }

        /// <summary>
        /// Resets the status bar, posts the title and message for the main form to show, and then
        /// reports the reconnecting state as failed. The substate is left unchanged.
        /// </summary>
        private void ReconnectionFailed(string title, string message) 
        {
            mainForm.SetConnectionStatusBarText("Not connected");
            Functions.PostStringMessage(mainForm, RALRIRA.Utils.Constants.RALRIRAMessage.WM_RECONNECTING_SHOW_MSG, title, message);
            mainForm.ProcessFailed(RALRIRA.Utils.Constants.MainState.reconnecting);
        }

        public void RespSetExperimentId(bool success){ }

        #endregion

        /// <summary>
        /// Used for a device error reported outside the request sequence. Unlike
        /// ReconnectionFailed, it leaves the status bar text alone and posts its message after
        /// reporting the failure.
        /// </summary>
        private void ProcessFailed(string message)
        {
            mainForm.LogDebug("\nProcessReconnecting - ProcessFailed " + message);
            mainForm.ProcessFailed(RALRIRA.Utils.Constants.MainState.reconnecting);
            Functions.PostStringMessage(mainForm, RALRIRA.Utils.Constants.RALRIRAMessage.WM_SHOW_MESSAGE, "Connection error", message);
        }

    }
}
