/*
 * Downloads an experiment's stored well results from the connected device into a result file, as a
 * chain of device requests and response callbacks. StartDownloading checks the device serial, mode
 * and status. After that, each Resp method acts only when downloadSubstate matches its step: the
 * stored-result check, the experiment id comparison, a well-by-well QueryResult loop, and clearing
 * the results on the device. Progress is counted in progressDisplayedAtForm and posted to the main
 * form's window, while a DownloadExperimentForm shows it and reports timeouts back through
 * TimerElapsed. Failures go through ProcessFailed, which closes the form and stream and notifies
 * the main form; success ends in ProcessFinished.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using RALRIRA.Utils;
using RALRIRA.GuiForms;

namespace RALRIRA.Processes
{
    /// <summary>
    /// Implements ProcessInterface, so it receives every device response, but only the handlers for
    /// the download steps have bodies.
    /// </summary>
    public class ProcessDownload : ProcessInterface
    {
        private ResultFile resultFile;
        private Stream stream;
        /// <summary>
        /// Id of the well whose result is awaited. RespQueryResult drops responses for any other
        /// well, and 0 means no well has been requested yet.
        /// </summary>
        private int currentlyDownloadingWellId;
        /// <summary>
        /// Current step of the sequence. Each response handler returns early unless this holds its
        /// own step, so late or repeated responses are ignored.
        /// </summary>
        private DownloadSubstate downloadSubstate;
        private Constants.MainState previousMainState;
        /// <summary>
        /// Maximum of the progress bar, set in CreateAndShowDownloadForm. It is also the divisor
        /// for the status bar percentage, so it must be set before any progress message is handled.
        /// </summary>
        private int maxProgressValue;

        private MainForm mainForm;
        /// <summary>
        /// Null until CreateAndShowDownloadForm runs.
        /// </summary>
        private DownloadExperimentForm downloadExperimentForm;


        /// <summary>
        /// Two Win32 PostMessage overloads: this one marshals strings as wParam and lParam, and the
        /// next passes plain integers, which SetFormProgressValue uses.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(int hWnd, uint Msg,
            string wParam, string lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(int hWnd, uint Msg,
             int wParam, int lParam);


        /// <summary>
        /// Starts at the serial check step with no well requested. Nothing is sent to the device
        /// until StartDownloading is called.
        /// </summary>
        public ProcessDownload(MainForm mainForm, ResultFile resultFile, Stream stream, Constants.MainState previousState)
        {
            this.mainForm = mainForm;
            this.stream = stream;
            this.resultFile = resultFile;
            this.currentlyDownloadingWellId = 0;
            this.downloadSubstate = DownloadSubstate.verifyingHtnSerial;
            this.previousMainState = previousState;
            mainForm.LogDebug($"ProcessDownload - started " );
        }

        private void SetFormProgressValue(int progress)
        {
            // The progress is posted to the main form's window queue as wParam instead of being
            // applied directly. The update is then handled on the thread that owns that window,
            // not inside the device response callback.
            PostMessage(this.mainForm.Handle.ToInt32(), 1039u, progress, 0);
        }


        /// <summary>
        /// Called when the download must restart (e.g.: the device rebooted during reconnection)
        /// </summary>
        private void RetryToDownload()
        {
            mainForm.LogDebug("ProcessDownload - trying to download again");
            // The step, well id and displayed progress are reset so the whole check sequence runs
            // again from the serial check. failedOnce stays set, so TimerElapsed allows only one
            // retry per instance.
            currentlyDownloadingWellId = 0;
            downloadSubstate = DownloadSubstate.verifyingHtnSerial;
            progressDisplayedAtForm = 0;
            StartDownloading();
        }

        public void ReceivedProgressWindowMessage(int progress)
        {
            // maxProgressValue is set only when the form is created; a download that failed before
            // then shows no form (MainForm shows it only while downloading).
            if (this.downloadExperimentForm == null)
                return;
            // Percentage from the current progress; for example, progress 3 with maxProgressValue
            // 15 gives (int)(300 / 15) = 20%.
            this.mainForm.SetStatusBarRun("Downloading " + ((int)(100f * progress / maxProgressValue)).ToString() + "%");
            this.downloadExperimentForm.SetProgressValue(progress);
        }


        public void StartDownloading()
        {
            // Asks the main form, through a posted message, to create and show the progress form.
            // The device checks below run right away and do not wait for that message.
            Functions.PostStringMessage(this.mainForm, Constants.RALRIRAMessage.WM_CREATE_AND_SHOW_DOWNLOAD_FORM, "", "");

            // Only a result file recorded for the accepted device's serial can be downloaded. A
            // device in standalone mode, or one whose HTN status is not DEFINED, also fails here.
            if (mainForm.acceptedDevice.htn_serial.Equals(resultFile.htnSerial))
            {
                if (mainForm.acceptedDevice.capabilities == DllInterface.Capabilities.C_STANDALONE)
                    ProcessFailed("Unable to download experiment. Nucleofector should be in remote control mode.");
                else
                    if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.DEFINED)
                    {
                        // The step is advanced before the request is sent, so
                        // RespExistResultPulseList accepts the answer when it arrives.
                        this.downloadSubstate = DownloadSubstate.verifyingResultExists;
                        ++progressDisplayedAtForm;
                        SetFormProgressValue(progressDisplayedAtForm);
                        mainForm.dllLayer.ExistResultPulseList();
                    }
                    else
                        ProcessFailed("Unable to download experiment. Nucleofector is not ready to download the experiment result.");
            }
            else
                ProcessFailed("Unable to download experiment. Experiment file not found.");

        }


        #region Public properties



        public string FilePath
        {
            get
            {
                // Returns null when no result file was given; otherwise the file's full name.
                if (resultFile == null)
                    return null;

                return resultFile.fileFullName;
            }
        }

        #endregion

        public void CreateAndShowDownloadForm()
        {
            // Any earlier form is closed before a new one replaces it.
            if (downloadExperimentForm != null)
            {
                mainForm.LogDebug("Closing download pop-up");
                downloadExperimentForm.Close();
            }

            // The well count plus five fixed steps; for example, 10 wells give a maximum of 15.
            maxProgressValue = resultFile.GetWellCountToUpload() + 5;
            downloadExperimentForm = new DownloadExperimentForm(this, maxProgressValue);
            // ShowDialog is modal, so this call does not return until the form is closed.
            downloadExperimentForm.ShowDialog(mainForm);
        }

        public void ReconnectionStarted()
        {
            mainForm.LogDebug("ProcessDownload - ReconnectionStarted(), stop the timer, close pop-up if needed.");
            // During a reconnection the form's timer is stopped, so no timeout retry or failure
            // fires while the device is away. The field still refers to the closed form.
            if (downloadExperimentForm != null)
            {
                downloadExperimentForm.StopTimer();
                downloadExperimentForm.Hide();
                downloadExperimentForm.Close();
            }
        }

        /// <summary>
        /// Number of progress steps reached so far. Each completed step adds one before the value
        /// is posted to the form.
        /// </summary>
        private int progressDisplayedAtForm = 0;
        /// <summary>
        /// Set by the first timeout and never cleared, so a second timeout fails the download
        /// instead of retrying again.
        /// </summary>
        private bool failedOnce = false;
        /// <summary>
        /// Called on a timeout. The form is closed first. If the main state is still downloading,
        /// the first timeout restarts the sequence and a later one fails the download.
        /// </summary>
        public void TimerElapsed()
        {
            if (downloadExperimentForm != null)
            {
                downloadExperimentForm.Hide();
                downloadExperimentForm.Close();
            }

            if (this.mainForm.MainState == Constants.MainState.downloading)
            {
                if (failedOnce)
                    ProcessFailed("The download failed. Please consult the operator manual.");
                else
                {
                    this.failedOnce = true;
                    mainForm.LogDebug("The download failed, call RetryToDownload()");
                    RetryToDownload();
                }
            }
        }

        public void RespGetAvailableDevices(bool success)
        {
        }

        public void RespUploadSoftware(bool success)
        {
        }

        /// <summary>
        /// An HTN error from the device ends the download, whatever step it is in.
        /// </summary>
        public void DeviceStatusChanged()
        {
            if (mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.ERROR)
                ProcessFailed("Nucleofector reported an error. Please reboot the Nucleofector");
        }

        public void RespQueryResult(bool success, DllInterface.Result result, UInt32 wellId)
        {
            mainForm.LogDebug("Download process- RespQueryResult, wellId " + wellId);
            if (downloadSubstate != DownloadSubstate.downloading)
                return;

            // Responses for any well other than the one last requested are dropped without
            // touching the file or the progress.
            if (currentlyDownloadingWellId != wellId)
                return;

            // Update the well and save the result
            UInt32 tempWellId = wellId - 1;
            // Wells are numbered from 1 down columns of 8. For example, wellId 10 gives index 9,
            // col 1, row 1, and wellId 8 gives index 7, col 0, row 7.
            int col = (int)(tempWellId / 8);
            int row = (int)(tempWellId - col * 8);
            mainForm.LogDebug("saving wellId " + wellId + " col " + col + " row " + row);

            if (result != null)                                     // well can have result or not
            {
                // The device result replaces the well's result in the result file held in memory.
                // It is written to disk only after the last well.
                resultFile.wells[row][col].UpdateResult(result, true);
                //correct result data (RL and pulse trace) for RMO with value transfer and D3 measuring
                if (resultFile.valueTransfer)
                {
                    // With value transfer, RL is set to 0 when the well's measure is 0 or the
                    // program's MaxR is 255.
                    if (resultFile.wells[row][col].getMeasure() == 0 || mainForm.ctcPc.programPulseDef.Resistance.MaxR == 255)
                    { resultFile.wells[row][col].Result.parameter.RL = 0; }
                }
                // correction of result for 96 well shuttle with RMO-version (= value transfer)
                if (resultFile.wells[row][col].Result.pulse != null && resultFile.wells[row][col].Result.pulse.data1 != null && resultFile.wells[row][col].Result.pulse.data2 != null)
                {
                    // First-trace samples above 2.5 are lowered by 2.5; for example, 3.1 becomes
                    // about 0.6, while 2.0 stays as it is.
                    for (int i = 0; i < resultFile.wells[row][col].Result.pulse.data1.Length; i++)
                    {
                        if (resultFile.wells[row][col].Result.pulse.data1[i] > 2.5)
                        { resultFile.wells[row][col].Result.pulse.data1[i] = resultFile.wells[row][col].Result.pulse.data1[i] - 2.5; }
                    }
                    for (int j = 0; j < resultFile.wells[row][col].Result.pulse.data2.Length; j++)
                    {
                        // Every second-trace sample is scaled by 0.09; for example, 10 becomes
                        // 0.9. These trace corrections run whenever both traces exist, with or
                        // without value transfer.
                        resultFile.wells[row][col].Result.pulse.data2[j] = resultFile.wells[row][col].Result.pulse.data2[j] * 0.09;
                    }
                }
                
            }
            
            // Query next well with result. wellId 0 means there are no more result to download : download finished
            UInt32 nextWellIdToDownload = resultFile.GetNextWellIdToDownload(wellId);

            if (result != null)                                     // update view for wells with results  
            {
                // Only wells that returned a result are redrawn in the result tab.
                mainForm.GetResultTabPage().TabPageResultForm.UpdateLabelWellState(resultFile.wells[row][col].Result, true);
                mainForm.GetResultTabPage().Refresh();
            }
                

            // Update the progress bar
            ++progressDisplayedAtForm;
            // The bar advances for every answered well, whether or not it had a result.
            SetFormProgressValue(progressDisplayedAtForm);

            if (nextWellIdToDownload == 0)
            {
                // Case download finished
                // save changes to the file
                try
                {
                    // A failed save fails the download, and the results stay on the device
                    // to be downloaded again.
                    resultFile.Completed = true;

                    mainForm.SaveResultFile();
                }
                catch (Exception e)
                {
                    mainForm.LogDebug(e.Message);
                    ProcessFailed("Unable to save the result file. " + e.Message);
                    return;
                }

                // Clear result and change state to start
                this.downloadSubstate = DownloadSubstate.clearingResult;
                // Results on the device are cleared only after the file was saved without error.
                // RespClearResultPulseList then ends the process.
                mainForm.dllLayer.ClearResultPulseList();
            }
            else
            {
                // The requested well becomes the only id that RespQueryResult will accept next.
                currentlyDownloadingWellId = (int)nextWellIdToDownload;
                mainForm.dllLayer.QueryResult(currentlyDownloadingWellId);
            }
        }

        public void RespSetPulseParameter(bool success, UInt32 wellId)
        {
        }

        public void RespQueryCompatibility(bool result, UInt32 compatibility)
        {
        }

        public void RespGetExperimentId(bool result, byte[] experimentId)
        {
            mainForm.LogDebug("Download process- RespGetExperimentId, substate " + downloadSubstate);
            if (downloadSubstate != DownloadSubstate.verifyingExperimentId)
                return;

            // Both ids are logged as byte values each followed by '|'; for example, bytes 1 and 2
            // log as 1|2|. A missing id is logged as the text null.
            string expIdFromDev = "null"; 
            string expIdFromFile = "null";

            // looks for mplate id uses it at log message
            if (experimentId != null)
            {
                expIdFromDev = "";
                for (int i = 0; i < experimentId.Length; i++)
                {
                    expIdFromDev += (experimentId[i] + "|");
                }
            }

            byte[] exp = resultFile.GetResultFileId();
            if (exp != null)
            {
                expIdFromFile = "";
                for (int i = 0; i < exp.Length; i++)
                {
                    expIdFromFile += (exp[i] + "|");
                }
            }

            mainForm.LogDebug("ExperimentId from File " + expIdFromFile);
            mainForm.LogDebug("ExperimentId from device " + expIdFromDev);



            // Verify experiment id
            if (experimentId == null || experimentId.Length != resultFile.GetResultFileId().Length)
            {
                // A missing device id, or one of a different length, fails before the byte-by-byte
                // comparison.
                ProcessFailed("Unable to download experiment. Experiment Id doesn't match.");
            }
            else
            {
                // Check equals
                for (int i = 0; i < experimentId.Length; i++)
                {
                    if (experimentId[i] != resultFile.GetResultFileId()[i])
                    {
                        // The first differing byte fails the download and stops the comparison.
                        ProcessFailed("Unable to download experiment. Experiment Id doesn't match.");
                        return;
                    }
                }

                // Same experiment id. Download can start
                ++progressDisplayedAtForm;
                SetFormProgressValue(progressDisplayedAtForm);

                // Open download window
                mainForm.LogDebug("start download process, first open the window");
                // The download goes on only when the result tab exists and already holds this
                // result file.
                if (mainForm.ContainsResultTab())                                   // result tab existing?
                {
                    if (!mainForm.ContainsResultFile(resultFile.fileFullName))                    // file already exists in tab?
                    {
                        ProcessFailed("Unable to download experiment. Other result of the expriment is already opened. Please close it first.");
                        return;
                    }
                }
                else
                {
                    ProcessFailed("Unable to download experiment. Tab is not opened.");
                    return;
                }

                // The step changes before the first request, so RespQueryResult accepts its
                // answer.
                downloadSubstate = DownloadSubstate.downloading;
                // GetNextWellIdToDownload(0) gives the first well to fetch, and RespQueryResult
                // chains every following well from the previous id.
                currentlyDownloadingWellId = (int)resultFile.GetNextWellIdToDownload(0);
                mainForm.dllLayer.QueryResult(currentlyDownloadingWellId);
            }


        }

        public void RespQueryStatus(bool result, DllInterface.DeviceStatus status)
        {
        }

        public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter)
        {
        }

        public void RespExistResultPulseList(bool success, bool status)
        {
            // Answers outside the stored-result check are ignored.
            if (downloadSubstate != DownloadSubstate.verifyingResultExists)
                return;

            // A failed request and a device reporting no stored results both fail. Only a positive
            // answer moves on to the experiment id check.
            if (!success)
                ProcessFailed("Unable to download experiment. Bad response of Nucleofector.");
            else
            {
                if (status)
                {
                    ++progressDisplayedAtForm;
                    SetFormProgressValue(progressDisplayedAtForm); 
                    downloadSubstate = DownloadSubstate.verifyingExperimentId;
                    mainForm.dllLayer.GetExperimentId();
                }
                else
                {
                    ProcessFailed("Unable to download experiment. Nucleofector doesn't contain result of the experiment.");
                }
            }



        }

        public void RespSetExperimentId(bool success)
        {
        }

        public void RespSetExperimentReference(bool success)
        {
        }

        public void RespClearPulseList(bool success)
        {
        }

        public void RespClearResultPulseList(bool success)
        {
            // Answers outside the clearing step are ignored, so a clear sent by another process
            // does not finish this one.
            if (downloadSubstate == DownloadSubstate.clearingResult)
            {
                if (success)
                {
                    // Update the progress bar
                    ++ progressDisplayedAtForm;
                    // This last increment brings the bar to its final step before the form is
                    // closed.
                    SetFormProgressValue(progressDisplayedAtForm);

                    mainForm.LogDebug("Download finished. Result cleared.\n");
                    ProcessFinished();
                }
                else
                {
                    ProcessFailed("Unable to clear the result stored at the device. Communication failed.");
                }
            }
        }

        public void RespStartPulseProcess(bool success)
        {
        }

        public void RespResumePulseProcess(bool success)
        {
        }

        public void RespStopPulseProcess(bool success)
        {
        }


        private void ProcessFinished()
        {
            mainForm.LogDebug("process download finished closing file ");

            // The form's timer is stopped before the form closes, so no timeout fires after a
            // successful download.
            this.downloadExperimentForm.StopTimer();
            this.downloadExperimentForm.Close();

            // Reports to the main form that the downloading state ended successfully.
            mainForm.ProcessFinished(Constants.MainState.downloading);

        }

        private void ProcessFailed(string message)
        {
            mainForm.LogDebug("\nDownload failed " + message);

            mainForm.LogDebug("Process download failed closing file ");

            // ProcessFailed can run before the form exists, for example from the first checks in
            // StartDownloading; the form is then never shown.
            if (this.downloadExperimentForm != null)
            {
                // The timer is stopped before closing, so TimerElapsed does not retry a download
                // that has already failed.
                this.downloadExperimentForm.StopTimer();
                this.downloadExperimentForm.Close();
            }

            // close the stream if it was opened
            if (stream != null)
            {
                // Errors from Flush and Close are swallowed, so the main form is still notified
                // below.
                try
                {
                    stream.Flush();
                    stream.Close();
                }
                catch (Exception)
                {
                }
            }

            // The main form is told of the failure first. The error text is then posted for
            // display through the message queue, so it is handled after this call returns.
            mainForm.ProcessFailed(Constants.MainState.downloading);
            Functions.PostStringMessage(mainForm, Constants.RALRIRAMessage.WM_SHOW_MESSAGE, "Download error", message);
           
        }
    }
}
