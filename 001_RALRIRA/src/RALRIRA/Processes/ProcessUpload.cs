/*
 * Runs one experiment upload to the connected device, and for an upload-and-start also starts
 * pulsing, as a chain of asynchronous requests through mainForm.dllLayer. Each public Resp method
 * receives one reply, ignores it unless uploadSubstate shows it is awaited, then moves
 * uploadSubstate on and sends the next request. The order is: look for an old result, reset the
 * experiment id, clear the pulse list, write device parameters, create the result file on the
 * window's thread, send each well, send reference and id, save the file, then check retainer and
 * strips and start. Failed device replies go through ProcessFailed.
 */
using System;
using RALRIRA.GuiForms;
using RALRIRA.Utils;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using RALRIRA.MessageBoxes;
using RALRIRA.Processes;

namespace RALRIRA.Processes
{
	/// <summary>
	/// Implements the reply callbacks of ProcessInterface; one instance serves one upload and keeps
	/// its progress in uploadSubstate, so a late or unrelated reply is dropped by each handler's
	/// substate check.
	/// </summary>
	public class ProcessUpload : ProcessInterface
	{
        /// <summary>
        /// Win32 PostMessage queues a message for a window and returns without waiting for it to be
        /// handled; CreateResultFile calls this int overload with the main window's handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int PostMessage(int hWnd, int Msg,
                                     int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern unsafe int PostMessage(
           Int32 hWnd,      // handle to destination window
           Int32 Msg,          // message
           void* wParam,  // first message parameter
           void* lParam   // second message parameter
        );

        /// <summary>
        /// Full path chosen in the save dialog; set by CreateFileNameAndStream and used to open the
        /// result file, and to delete it when the upload is abandoned.
        /// </summary>
        private string resultFileName = null;
		private readonly UploadReason uploadReason;
		/// <summary>
		/// Current step of the upload; every Resp handler compares it first, and the code that
		/// sends a request sets the substate whose reply it then expects.
		/// </summary>
		private UploadSubstate uploadSubstate;
		private ResultFile resultFile;
		private AbstractParameterFile parameterFile;
		/// <summary>
		/// Id of the well whose pulse parameter was sent last; GetNextWellToUpload takes it to find
		/// the following well, starting from 0.
		/// </summary>
		private uint currentlyUploadedWell;
		private MainForm mainForm;
		/// <summary>
		/// Result file name without its folder, cut to 15 characters, sent to the device as the
		/// experiment reference.
		/// </summary>
		private string referenceName;		
		/// <summary>
		/// Result file stream opened with FileShare.None; it stays open through the upload, is
		/// saved into on the id reply, is handed to the TabPageResult when starting, and is closed
		/// at the end of an upload-only run or on failure.
		/// </summary>
		private Stream stream;
		private TabPageResult tabPageResultToAdd = null;
		private RALRIRA.GuiForms.UploadExperimentForm uploadExperimentForm;
        /// <summary>
        /// Kept so that a repeated "result exists" reply hides the earlier question before a new
        /// one is shown.
        /// </summary>
        private MessageBoxYesNo messageBoxYNClearResult = null;
        /// <summary>
        /// Total progress steps: wells plus 2, plus 5 more when starting; currentProgress counts
        /// the steps done by UpdateProgress.
        /// </summary>
        private int maxProgress;
        private int currentProgress;

        /// <summary>
        /// Constructing the process starts it: after the capability check it sends
        /// ExistResultPulseList, whose reply arrives in RespExistResultPulseList. A device with
        /// neither C_HTN nor C_HTN_MWA capability ends the process here through
        /// mainForm.ProcessFailed directly, so unlike the private ProcessFailed no pulse stop
        /// request or posted message is sent.
        /// </summary>
        public ProcessUpload(MainForm mainForm, AbstractParameterFile parameterFile, UploadReason uploadReason)
		{
            this.mainForm = mainForm;
		    uploadSubstate = UploadSubstate.verifyingCapabilities;
            this.uploadReason = uploadReason;
			this.parameterFile = parameterFile;
			// The progress form exists from the start so ProcessFailed and the finish paths can
			// close it even before it has been shown.
			uploadExperimentForm = new UploadExperimentForm(this);
            mainForm.LogDebug("\nProcessUpload started the experiment reason - " + uploadReason + " " + Functions.CurrentTimeForLog());
            if (mainForm.acceptedDevice.capabilities != DllInterface.Capabilities.C_HTN &&
                mainForm.acceptedDevice.capabilities != DllInterface.Capabilities.C_HTN_MWA)
            {
                mainForm.LogDebug("\nnProcessUpload failed - The upload failed, due to a fault in the device connection. Capabilities incorrect.");
                mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
                Functions.ShowError("The upload failed, due to a fault in the device connection. Capabilities incorrect.", this.mainForm);
                return;
            }
            mainForm.SetStatusBarRun("Uploading");
            
		    uploadSubstate = UploadSubstate.verifyingPreviousResultExists;
		    mainForm.dllLayer.ExistResultPulseList();
		}

		// If the user interrupt the process
		public void UserInterrupted()
		{
		    uploadExperimentForm.Hide();
			uploadExperimentForm.Close();
            // After ProcessFailed the experiment id and the pulse list on the device are also
            // cleared; uploadSubstate is left as it was.
            ProcessFailed("Upload failed, interrupted by user.");
            mainForm.dllLayer.SetExperimentId(null);
            mainForm.dllLayer.ClearPulseList();
		}

        /// <summary>
        /// Shows the progress form modally, so this call blocks until the form is closed;
        /// maxProgress must already be set by CreateResultFile or the bar's maximum is 0.
        /// </summary>
        public void ShowUploadForm()
        {
            uploadExperimentForm.SetMaxValue(maxProgress);
            uploadExperimentForm.ShowDialog(mainForm);
        }

		/// <summary>
		/// Replies this process does not wait for are ignored; the interface requires the handlers.
		/// </summary>
		public void RespGetAvailableDevices(bool succes){}
		public void RespUploadSoftware(bool success){}
		public void RespQueryResult(bool success, DllInterface.Result result, uint wellId) {}
		public void RespQueryCompatibility(bool result, uint compatibility) {}
		/// <summary>
		/// Reply to one well's pulse parameter. Each successful reply counts one progress step and
		/// sends the next well; after the last well the experiment reference is sent. Example: with
		/// three wells to upload, three SetPulseParameter replies are handled here, then
		/// SetExperimentReference follows.
		/// </summary>
		public void RespSetPulseParameter(bool success, uint wellId) 
		{
		    mainForm.LogDebug("RespSetPulseParameter -process upload, wellId=" + wellId + " " + Functions.CurrentTimeForLog());
		    if (uploadSubstate != UploadSubstate.uploadingPulseParameter)
		        return;
		    if (!success)
		    {
		        ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
            
            UpdateProgress();
		    int tmpWellId;
            // Returns the well after currentlyUploadedWell with its id in tmpWellId, or null when
            // no well follows.
            ResultWell nextWell = resultFile.GetNextWellToUpload(currentlyUploadedWell, out tmpWellId);
		    if (nextWell == null)
		    {
                mainForm.LogDebug("RespSetPulseParameter - last uploaded");
                uploadSubstate = UploadSubstate.uploadingExperimentReference;
                System.Threading.Thread.Sleep(100); //wait specfield upload time
                mainForm.dllLayer.SetExperimentReference(referenceName);
		    }
		    else
		    {
		        currentlyUploadedWell = (uint)tmpWellId;
                mainForm.LogDebug("RespSetPulseParameter - next to upload " + currentlyUploadedWell);

                // The pressurized flag comes from the resistance MaxR: only the value 255 sets it;
                // StartUploadingPulses uses the same rule for the first well.
                bool syrState /*true = (closed) pressurized*/ = false;
                if (mainForm.ctcPc.programPulseDef.Resistance.MaxR == 255)
                {
                    syrState = true;
                }

                mainForm.dllLayer.SetPulseParameter(currentlyUploadedWell, nextWell, syrState);
                
		    }
		}
		public void RespGetExperimentId(bool result, byte[] experimentId) {}
		public void RespQueryStatus(bool result, DllInterface.DeviceStatus status) {}
		public void RespStopPulseProcess(bool success) {}

		/// <summary>
		/// Checks the retainer state from the last device status before strips are verified; only
		/// CLOSED continues, every other state fails the process with a message naming the state.
		/// </summary>
		private void VerifyMwaState()
		{
            mainForm.LogDebug("Process upload: VerifyMwaState " + Functions.CurrentTimeForLog());
		    switch (mainForm.acceptedDeviceStatus.retainer)
            {
		        case DllInterface.MWA_STATUS.OPEN:
                    ProcessFailed("The start failed: the retainer of the 96-well Shuttle is open.");
                    return;
                case DllInterface.MWA_STATUS.ERROR:
		            ProcessFailed("The start failed: 96-well Shuttle error.");
		            return;
                case DllInterface.MWA_STATUS.MOVING:
                    ProcessFailed("The start failed: the retainer of the 96-well Shuttle is moving.");
		            return;
		        case DllInterface.MWA_STATUS.CLOSED_NO_LID:
		            // This message ends with "missing.", so ProcessFailed asks the device to stop
		            // with MODULE_MISSING instead of STOPPED.
		            ProcessFailed("The start failed: Retainer error or lid missing.");
		            break;
		        case DllInterface.MWA_STATUS.OFF:
		            ProcessFailed("The start failed: the 96-well Shuttle is offline.");
		            break;
		        case DllInterface.MWA_STATUS.CLOSED:
                    UpdateProgress();
                    StartVerifyingStrips();
		            break;
                default:
		            ProcessFailed("The start failed: unknown 96-well Shuttle state.");
                    return;
		    }
		}

		/// <summary>
		/// Reply to a device parameter write. Handles the five-step chain OPEN_DONE, MONITOR,
		/// MIN_R, MAX_R, TIME_R, where each step moves on only when the reply names the parameter
		/// it sent, and also the retainer close request sent by CreateResultFile.
		/// </summary>
		public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter) {
		    mainForm.LogDebug("RespSetDeviceParameter " + parameter + " current subState " + uploadSubstate + " success=" + success + " " + Functions.CurrentTimeForLog());
		    // The range check relies on the settingParameter_ substates being declared in order
		    // from OPEN_DONE to TIME_R; any substate outside it, except settingCloseRetainer,
		    // ignores the reply.
		    if ((uploadSubstate < UploadSubstate.settingParameter_OPEN_DONE || uploadSubstate > UploadSubstate.settingParameter_TIME_R) && uploadSubstate != UploadSubstate.settingCloseRetainer)
		        return;
		    if (! success) {
		        if (uploadSubstate == UploadSubstate.settingCloseRetainer)
		            ProcessFailed("The start failed: the retainer could not be closed.");
		        else
		            ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
		    switch (uploadSubstate)
		    {
		            case UploadSubstate.settingParameter_OPEN_DONE:
		            {
		                if (parameter == DllInterface.CALLABEX_DEV_PRM.OPEN_DONE)
		                {
		                    uploadSubstate = UploadSubstate.settingParameter_MONITOR;
                            // MONITOR is written as 1 when the parameter file asks for value
                            // transfer, else 0.
                            uint tmp = 0;
                            if (parameterFile.ValueTransfer)
                                tmp = 1;
                            mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.MONITOR, tmp);
		                }
		                break;
		            }
		            case UploadSubstate.settingParameter_MONITOR:
		            {
		                if (parameter == DllInterface.CALLABEX_DEV_PRM.MONITOR)
		                {
		                    uploadSubstate = UploadSubstate.settingParameter_MIN_R;
		                    // MIN_R, MAX_R and TIME_R take the resistance values of the program
		                    // pulse definition, one per reply.
		                    mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.MIN_R_NOT_USED, mainForm.ctcPc.programPulseDef.Resistance.MinR);
		                }
		                break;
		            }
		            case UploadSubstate.settingParameter_MIN_R:
		            {
		                if (parameter == DllInterface.CALLABEX_DEV_PRM.MIN_R_NOT_USED)
		                {
		                    uploadSubstate = UploadSubstate.settingParameter_MAX_R;
		                    mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.MAX_R_NOT_USED, mainForm.ctcPc.programPulseDef.Resistance.MaxR);
		                }
		                break;
		            }
		            case UploadSubstate.settingParameter_MAX_R:
		            {
		                if (parameter == DllInterface.CALLABEX_DEV_PRM.MAX_R_NOT_USED)
		                {
		                    uploadSubstate = UploadSubstate.settingParameter_TIME_R;
		                    mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.TIME_R_NOT_USED, mainForm.ctcPc.programPulseDef.Resistance.Time_R);
		                }
		                break;
		            }
		            case UploadSubstate.settingParameter_TIME_R:
		            {
		                if (parameter == DllInterface.CALLABEX_DEV_PRM.TIME_R_NOT_USED)
		                {
		                    mainForm.LogDebug("All parameters set, now create a result file " + Functions.CurrentTimeForLog());
		                    uploadSubstate = UploadSubstate.creatingResultFile;
		                    // CreateResultFile runs on the window's thread after this callback returns, because
		                    // it shows a save dialog and does file I/O, which would otherwise block this callback.
		                    mainForm.BeginInvoke(new MethodInvoker(CreateResultFile));
		                }
		                break;
		            }
		            // This case does not check which parameter the reply names; any successful
		            // reply while the close is pending starts the pulse upload.
		            case UploadSubstate.settingCloseRetainer:
		            {
                        UpdateProgress();
                        StartUploadingPulses();
		                break;
		            }
		    }
		}

		/// <summary>
		/// Reply to the check for an unfinished result on the device. If one exists the user must
		/// agree to clear it, and the flow goes through clearingResultPulseList to
		/// resetingExperimentid; otherwise it goes straight to resetingExperimentid. Either way the
		/// next reply handled is RespSetExperimentId for a null id.
		/// </summary>
		public void RespExistResultPulseList(bool success, bool exists)
		{
            mainForm.LogDebug("RespExistResultPulseList (ProcessUpload) exists=" + exists + " success=" + success + " substate:" + uploadSubstate + " " + Functions.CurrentTimeForLog());
		    if (uploadSubstate != UploadSubstate.verifyingPreviousResultExists)
		        return;
		    if (! success) {
		        ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
		    if (exists)
		    {
                mainForm.LogDebug("RespExistResultPulseList - result exists, show the message");
                if(messageBoxYNClearResult != null)
                    messageBoxYNClearResult.Hide();
		        messageBoxYNClearResult = new MessageBoxYesNo("The download of previous nucleofection results was not completed. Do you want to continue the upload and clear the previous result?");
                // ShowDialog blocks this callback until the user answers; answering No fails the
                // process.
                if(messageBoxYNClearResult.ShowDialog(mainForm) == DialogResult.Yes)
                { // Clear the pulse list in the htn program.
                    mainForm.LogDebug("RespExistResultPulseList - clear the result");
                    uploadSubstate = UploadSubstate.clearingResultPulseList;
                    mainForm.dllLayer.ClearResultPulseList();
                }
                else
                    ProcessFailed("Unable to start experiment.");
		    }
		    else
		    {
                mainForm.LogDebug("RespExistResultPulseList - result doesn't exist, reset experimentId");
		        uploadSubstate = UploadSubstate.resetingExperimentid;
		        mainForm.dllLayer.SetExperimentId(null);
		    }
		}

		/// <summary>
		/// Final reply of an upload-and-start run: success counts the last progress step, closes
		/// the progress form and reports the upload state finished.
		/// </summary>
		public void RespStartPulseProcess(bool success) {
            if (uploadSubstate != UploadSubstate.startingPulseProcess)
                return;
            mainForm.LogDebug("RespStartPulseProcess (ProcessUpload) result=" + success + " " + Functions.CurrentTimeForLog());
            if (success)
            {
                UpdateProgress();
                uploadExperimentForm.Close();
                mainForm.ProcessFinished(Constants.MainState.uploadingExperiment);
            }
            else
            {
                ProcessFailed("Unable to start experiment. Device error.");
                return;
            }
        }
		
		/// <summary>
		/// Handles two requests told apart by substate: the null id reset, which leads on to
		/// clearing the pulse list, and the real experiment id, which ends the device upload and
		/// saves the result file.
		/// </summary>
		public void RespSetExperimentId(bool success) 
		{
		    mainForm.LogDebug("ProcessUpload - RespSetExperimentId, result=" + success + " " + Functions.CurrentTimeForLog());
		    if (uploadSubstate != UploadSubstate.resetingExperimentid && uploadSubstate != UploadSubstate.uploadingExperimentId)
		        return;
		    if (! success)
		    {
		        ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
		    if (uploadSubstate == UploadSubstate.resetingExperimentid)
		    { // Finished the cleaning pulse list in htn program. Now clear pulse list in htn program.
		        uploadSubstate = UploadSubstate.clearingPulseList;
		        mainForm.dllLayer.ClearPulseList();
		        return;
		    }
		    // else: finished the setting ExperimentId
		    if (uploadSubstate == UploadSubstate.uploadingExperimentId)
            {
                string devicePresent = "";
                try
                {
                    mainForm.LogDebug("Update last uploaded experiment " + resultFile.fileFullName + " experimentId" + Functions.ExperimentIdToString(resultFile.GetResultFileId()) + " htnSerial " + mainForm.acceptedDevice.htn_serial);
                    // The result file is written into the open stream here, only after the device
                    // has accepted every well, the reference and the id.
                    resultFile.Save(mainForm.LoggedIn, stream);
                    // An earlier upload-only experiment on the same device serial is replaced: its
                    // file is deleted, ignoring any delete error, before the new experiment is
                    // recorded for recovery.
                    if (mainForm.LoggedIn.lastUploadedExperiment != null && mainForm.LoggedIn.lastUploadedExperiment.uploadedOnly &&
                        mainForm.LoggedIn.lastUploadedExperiment.htn_serial.Equals(mainForm.acceptedDevice.htn_serial))
                    {
                        try
                        {
                            File.Delete(mainForm.LoggedIn.lastUploadedExperiment.filePath);
                        }
                        catch (Exception) { }
                    }

                    bool uploadOnlyTmp = false;
                    if (this.UploadReason == UploadReason.uploadOnly)
                        uploadOnlyTmp = true;
                    // uploadedOnly is true only for the uploadOnly reason, which decides whether a
                    // later upload deletes this file through the check above.
                    mainForm.LoggedIn.lastUploadedExperiment = new ExperimentToRecovery(mainForm.acceptedDevice.htn_serial,
                        resultFile.GetResultFileId(), resultFile.fileFullName, uploadOnlyTmp);
                    devicePresent = "";
                    // Builds a log text of the id bytes, each followed by "|"; bytes 1, 2, 3 give
                    // "1|2|3|".
                    for (int i = 0; i < resultFile.GetResultFileId().Length; i++)
                    {
                        devicePresent += resultFile.GetResultFileId()[i] + "|";
                    }
                    mainForm.LogDebug("LastUploaded experimentId: " + devicePresent);
                }
                catch (Exception exc)
                {
                    Functions.ShowError("Unable to save file. " + exc, mainForm);
                    mainForm.LogDebug("Failed to create result file " + exc.Message);
                    mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
                    return;
                }

                // If saving the operators file fails, this reply only logs and returns: no
                // progress, finish or failure is reported from here.
                try
                {
                    mainForm.SaveOperatorsFile();
                }
                catch (Exception)
                {
                    mainForm.LogDebug("unable to save operators");
                    return;
                }

                mainForm.LogDebug("Operators file updated");
                UpdateProgress();
                // Upload-only ends here: the stream is flushed and closed, since no result tab
                // takes it over.
                if(uploadReason == UploadReason.uploadOnly)
                {
                    stream.Flush();
                    stream.Close();
                    mainForm.LogDebug("Upload finished, waiting for start request");
                    uploadExperimentForm.Close();
                    mainForm.ProcessFinished(Constants.MainState.uploadingExperiment);
                    return;
                }
                // A moving or open retainer is not checked now; the process waits in
                // closingRetainer, and DeviceStatusChanged calls VerifyMwaState once the retainer
                // stops moving.
                if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.MOVING
                    || mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.OPEN)
                {
                    uploadSubstate = UploadSubstate.closingRetainer;
                    UpdateProgress();
                }
                else
                {
                    VerifyMwaState();
                }
		    }
		}

        /// <summary>
        /// Reply to the reference: advances to uploadingExperimentId and sends the result file's
        /// id, whose reply comes back in RespSetExperimentId.
        /// </summary>
        public void RespSetExperimentReference(bool success)
		{
		    if (uploadSubstate != UploadSubstate.uploadingExperimentReference)
		    {
                mainForm.LogDebug("Process upload:  RespSetExperimentReference failed, bad substate=" + uploadSubstate);
		        return;
		    }
		    if (! success) {
		        ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
		    UpdateProgress();
		    uploadSubstate = UploadSubstate.uploadingExperimentId;
		    mainForm.dllLayer.SetExperimentId(resultFile.GetResultFileId());
		}
		/// <summary>
		/// After the pulse list is cleared, OPEN_DONE is written as 1 when the user's settings let
		/// the retainer open by itself, else 0, which starts the chain in RespSetDeviceParameter.
		/// </summary>
		public void RespClearPulseList(bool success) 
		{
		    if (uploadSubstate != UploadSubstate.clearingPulseList)
		        return;
		    if (!success)
		    {
		        ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
            mainForm.LogDebug("RespClearPulseList, now set first device parameter " + Functions.CurrentTimeForLog());
		    uploadSubstate = UploadSubstate.settingParameter_OPEN_DONE;
		    if(mainForm.LoggedIn.settings.retainerAutOpens)
		        mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.OPEN_DONE, 1);
		    else
		        mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.OPEN_DONE, 0);
		}

		/// <summary>
		/// Reply to clearing the old result after the user agreed; it joins the no-result path by
		/// resetting the experiment id to null.
		/// </summary>
		public void RespClearResultPulseList(bool success) 
		{
		    if (uploadSubstate != UploadSubstate.clearingResultPulseList)
		        return;
		    if (! success)
		    {
		        ProcessFailed("Communication with the Nucleofector failed.");
		        return;
		    }
            mainForm.LogDebug("RespClearResultPulseList, now setExperimentId " + Functions.CurrentTimeForLog());
		    uploadSubstate = UploadSubstate.resetingExperimentid;
		    mainForm.dllLayer.SetExperimentId(null);
		}
		public void RespResumePulseProcess(bool success) {}

		/// <summary>
		/// A device error fails the process in any substate. While waiting on the retainer
		/// (closingRetainer), each status change with the retainer no longer moving re-checks its
		/// state; a close request (settingCloseRetainer) goes on with its own reply.
		/// </summary>
		public void DeviceStatusChanged()
		{
            if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.ERROR)
            {
                ProcessFailed("Nucleofector reported an error. Please reboot the Nucleofector.");
                return;
            }

            if (uploadSubstate == UploadSubstate.closingRetainer)
            {
                if (mainForm.acceptedDeviceStatus.retainer != DllInterface.MWA_STATUS.MOVING)
                    VerifyMwaState();
            }
		}

        public UploadReason UploadReason { get { return uploadReason; } }

        /// <summary>
        /// Null until StartVerifyingStrips has built the tab, so an upload-only run leaves it null.
        /// </summary>
        public TabPageResult TabPageResultToAdd
        {
            get { return tabPageResultToAdd; }
        }

        public ResultFile ResultFile
        {
            get { return resultFile; }
        }

        public Stream ResultFileStream
        {
            get { return stream; }
        }


		/// <summary>
		/// Common failure path: closes the progress form, clears the status bar, flushes and closes
		/// the stream ignoring errors, reports the upload state failed to the main form, asks the
		/// device to stop its pulse process, and passes the message to Functions.PostStringMessage
		/// with a title chosen by the upload reason. uploadSubstate is not changed.
		/// </summary>
		private void ProcessFailed(string message)
		{
            uploadExperimentForm.Close();
            mainForm.LogDebug("\nProcessUpload-ProcessFailed - " + message);
            mainForm.SetStatusBarRun("");
                        

		    try {
		        if (stream != null)
		        {
		            stream.Flush();
                    stream.Close();
		        }
		    }
		    catch (Exception)
		    {
		    }

		    mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
            // A message ending in "missing.", such as the CLOSED_NO_LID one, selects
            // MODULE_MISSING; every other message selects STOPPED.
            if(message.EndsWith("missing."))
                mainForm.dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.MODULE_MISSING);
            else
                mainForm.dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.STOPPED);
            if(uploadReason == UploadReason.uploadOnly)
                Functions.PostStringMessage(mainForm, Constants.RALRIRAMessage.WM_UPLOADING_SHOW_MSG, "Upload error", message);
            else
                Functions.PostStringMessage(mainForm, Constants.RALRIRAMessage.WM_UPLOADING_SHOW_MSG, "Start experiment error", message);
		}

		/// <summary>
		/// Asks the user for the result file path and opens it; returns false, after reporting the
		/// failure to the main form, when the dialog is cancelled, the extension does not match the
		/// mode, or the file cannot be opened.
		/// </summary>
		private bool CreateFileNameAndStream()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = mainForm.LoggedIn.settings.resultFilePath;
            dialog.Title = "Creating result file";
            if (parameterFile.IsDeveloperMode())
                dialog.Filter = "developer result files (*.dr)|*.dr";
            else
                dialog.Filter = "result files (*.ur)|*.ur";
            dialog.FilterIndex = 1;
            dialog.AddExtension = true; // append file extension if user didn't specify it
            if (dialog.ShowDialog(mainForm) == DialogResult.OK)
            {
                // LastIndexOf gives -1 when there is no backslash, so lastIndex is then 0 and the
                // whole name is kept. Example: C:\results\cells_batch_big.ur gives
                // cells_batch_big.ur, cut to cells_batch_big at 15 characters.
                int lastIndex = dialog.FileName.LastIndexOf("\\") + 1;
                if (lastIndex < 0)
                    lastIndex = 0;

                mainForm.specifiedResultFileName = dialog.FileName;
                referenceName = dialog.FileName.Substring(lastIndex);
                if (referenceName.Length > 15)
                    referenceName = referenceName.Substring(0, 15);

                mainForm.LogDebug("Create result file, referenceName: " + referenceName + ", based on " + dialog.FileName);
                // The extension is checked again against the mode's constant, since a typed name
                // can carry a different extension than the filter's.
                if (!parameterFile.IsDeveloperMode() && !dialog.FileName.EndsWith("." + Constants.userResultFileExtension))
                {
                    Functions.ShowError("Incorrect file name!", mainForm);
                    mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
                    return false;
                }
                if (parameterFile.IsDeveloperMode() && !dialog.FileName.EndsWith("." + Constants.developerResultFileExtension))
                {
                    Functions.ShowError("Incorrect file name!", mainForm);
                    mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
                    return false;
                }

                resultFileName = dialog.FileName;
            }
            else
            {
                mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
                return false;
            }

            try
            {
                // FileMode.Create empties an existing file of that name; FileShare.None keeps
                // other openers out while the upload holds the stream.
                stream = File.Open(resultFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            }
            catch (Exception exc) {
                Functions.ShowError("Unable to open the file. " + exc.Message, mainForm);
                mainForm.ProcessFailed(Constants.MainState.uploadingExperiment);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the window's thread. Builds the result file, computes progress steps, then either
        /// uploads pulses directly or closes the retainer first.
        /// </summary>
        private void CreateResultFile()
        {
            // CreateFileNameAndStream has already reported any failure to the main form, so this
            // just stops.
            if (! CreateFileNameAndStream())
                return;

            HardSoftInfo appHardSoftInfo = new HardSoftInfo(mainForm);
            try
            {
                if (parameterFile.IsDeveloperMode())
                {
                    resultFile = new ResultFile(mainForm.LoggedIn, (DevParameterFile)parameterFile, appHardSoftInfo, resultFileName,
                                                mainForm.ctcPc);
                }
                else
                    resultFile = new ResultFile(mainForm.LoggedIn, (ParameterFile)parameterFile, mainForm.ctcPc, appHardSoftInfo, resultFileName);
            }
            catch (Exception exc)
            {
                ProcessFailed(exc.Message);
                return;
            }
            resultFile.fileFullName = resultFileName;
            resultFile.htnSerial = mainForm.acceptedDevice.htn_serial;
            // The main state may have left uploadingExperiment while the dialog was open; then the
            // new file is closed and deleted, ignoring errors, and no upload starts.
            if (mainForm.MainState != Constants.MainState.uploadingExperiment)
            { // Process failed or reset
                try
                {
                    stream.Flush();
                    stream.Close();
                    File.Delete(resultFileName);
                }
                catch (Exception)
                {
                }
                return;
            }

            // Example: 3 wells to upload give 5 steps for upload-only and 10 for upload-and-start;
            // UpdateProgress shows 100 * done / maxProgress with integer division, so 4 of 10
            // shows 40%.
            maxProgress = resultFile.GetWellCountToUpload() + 2; // create strips; create a tab page; set wells 
            if (uploadReason == UploadReason.uploadAndStart)
                maxProgress += 5; // move to start position; and others
            currentProgress = 0;
            // Message 1041 is posted to the main window so the progress window opens after this
            // returns (its ShowDialog blocks).
            PostMessage(mainForm.Handle.ToInt32(), 1041, 0, 0);

            // Upload-only does not touch the retainer and sends the wells at once.
            if (uploadReason == UploadReason.uploadOnly)
            {
                StartUploadingPulses();
                return;
            }

            // else: UploadReason.uploadAndStart
            if (mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.OPEN)
            { // close the retainer
                // OPEN_DOOR written as 0 is the close request; its reply is handled in
                // RespSetDeviceParameter under settingCloseRetainer.
                mainForm.dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.OPEN_DOOR, 0);
                uploadSubstate = UploadSubstate.settingCloseRetainer;
            }
            else
            { // retainer closed, start upload
                StartUploadingPulses();
            }
        }

		/// <summary>
		/// Sends the first well found after id 0 and sets uploadingPulseParameter so
		/// RespSetPulseParameter sends the rest; a file with no well to upload fails the process.
		/// </summary>
		private void StartUploadingPulses()
		{
            currentlyUploadedWell = 0;
		    int tmpWellId;
            ResultWell wellToUpload = resultFile.GetNextWellToUpload(currentlyUploadedWell, out tmpWellId);
		    if (wellToUpload == null) {
				ProcessFailed("You must define minimum one well first!");
				return;
			}
            currentlyUploadedWell = (uint)tmpWellId;
			uploadSubstate = UploadSubstate.uploadingPulseParameter;
		    bool syrState /*true = (closed) pressurized*/ = false;
		    if (mainForm.ctcPc.programPulseDef.Resistance.MaxR == 255)
		    {
		        syrState = true;
		    }
            mainForm.dllLayer.SetPulseParameter(currentlyUploadedWell, wellToUpload, syrState);
		}

        /// <summary>
        /// Counts one step and shows it as a percentage in the status bar and on the progress form;
        /// called once per accepted reply or passed check.
        /// </summary>
        private void UpdateProgress()
        {
            currentProgress++;
            int percentage = (100 * currentProgress) / maxProgress;
            mainForm.SetStatusBarRun("Uploading " + percentage + "%");
            if (uploadExperimentForm != null)
                uploadExperimentForm.SetProgress(currentProgress);
        }

		/// <summary>
		/// Last step before pulsing: checks the device's strips against the result file, builds the
		/// result tab that takes over the open stream and result file, then asks the device to
		/// start the pulse process. An exception from VerifyStrips fails the process with its
		/// message.
		/// </summary>
		private void StartVerifyingStrips()
		{
			uploadSubstate = UploadSubstate.verifyingStrips;
			try
			{
				resultFile.VerifyStrips(mainForm.acceptedDeviceStatus.strips);
		        UpdateProgress();
			}
            catch(Exception exc)
            {
                if (stream != null)
                {
                    try
                    {
                        stream.Flush();
                        stream.Close();
                    }
                    catch (Exception )
                    {
                    }
                }
                ProcessFailed(exc.Message);
                return;
            }
            mainForm.LogDebug("Constructor TabPage started, time=" + DateTime.Now + " millis=" + DateTime.Now.Millisecond);
            tabPageResultToAdd = new TabPageResult(resultFile.fileFullName, mainForm, stream, resultFile, mainForm.ctcPc);
            mainForm.AddContextMenuToTabPage(tabPageResultToAdd);
            mainForm.LogDebug("Constructor TabPage finished, time=" + DateTime.Now + " millis=" + DateTime.Now.Millisecond);
			// The substate is set before StartPulseProcess is sent so its reply passes the check
			// in RespStartPulseProcess.
			uploadSubstate = UploadSubstate.startingPulseProcess;
            tabPageResultToAdd.TabPageResultForm.CallbackTextMsg("Experiment started");
            // The main form's run count and result file name are updated before the device
            // confirms the start.
            mainForm.concurrentManualRuns++;
            mainForm.specifiedResultFileName = resultFileName;
            mainForm.dllLayer.StartPulseProcess();
		}
	}
}
