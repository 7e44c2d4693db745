/*
 * Tracks one running experiment on the device and turns device status changes into calls on the
 * main form. Each constructor records the result file and the main form, sets the status bar to
 * "Executing" and, in most cases, the open result stream; some also put a result tab page on the
 * main form. DeviceStatusChanged follows the device status, and when it reports DEFINED it asks
 * the DLL layer whether a result pulse list exists. RespExistResultPulseList then uses that answer
 * to report the run as finished or stopped. Errors go through ProcessFailed, which closes the
 * stream and reports the failure, while the remaining interface responses do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using RALRIRA.Utils;

namespace RALRIRA.Processes
{
	public class ProcessExecutingExperiment : ProcessInterface
	{
		/// <summary>
		/// Result file whose full name FilePath returns; when it is null, FilePath returns null.
		/// </summary>
		public ResultFile resultFile;
    /// <summary>
    /// Open result stream, which ProcessFailed flushes and closes when set; the first constructor
    /// leaves it null, so that path has nothing to close.
    /// </summary>
    public Stream stream;
	  private MainForm mainForm;
    /// <summary>
    /// Where the run stands; RespExistResultPulseList acts only while this is
    /// verifyingResultExists.
    /// </summary>
    private ExecutingExperimentSubstate executingExperimentSubstate;
    [DllImport("user32.dll", CharSet=CharSet.Auto)] 
    public static extern int PostMessage( int hWnd, 
																		 int Msg, 
																		 string wParam, 
																		 string lParam); 
	  /// <summary>
	  /// Constructor
	  /// </summary>
		public ProcessExecutingExperiment(ResultFile resultFile, ExecutingExperimentSubstate state, MainForm mainF)
		{   
      this.mainForm = mainF;
      mainForm.LogDebug("\nProcessExecutingExperiment started (1)");      
      this.resultFile = resultFile;
      // Unlike the other constructors, this one takes the caller's substate instead of starting at
      // initial, and it creates no tab page.
      this.executingExperimentSubstate = state;

      mainForm.SetStatusBarRun("Executing");
		}  

    /// <summary>
		/// Constructor
	  /// </summary>
		public ProcessExecutingExperiment(ProcessUpload processUpload, 
			MainForm mainF, TabPageResult tabPageResultToAdd)
		{
      this.mainForm = mainF;
      mainForm.LogDebug("\nProcessExecutingExperiment constructor started");      
      // Result file and stream come from the given upload process; the tab page is built by the
      // caller and only handed to the main form here.
      resultFile = processUpload.ResultFile;
      stream = processUpload.ResultFileStream;
      executingExperimentSubstate = ExecutingExperimentSubstate.initial;

      mainForm.SendMessageToAddTabPage(tabPageResultToAdd);
      mainForm.SetStatusBarRun("Executing");       
      
      mainForm.LogDebug("ProcessExecutingExperiment created, resultTab created\n");
		}

		/// <summary>
		/// Constructor
	  /// </summary>
		public ProcessExecutingExperiment(ProcessStartRequest processStartRequest,MainForm mainF)
		{
      this.mainForm = mainF;
      mainForm.LogDebug("\nProcessExecutingExperiment constructor started (StartRequest)");      
      resultFile = processStartRequest.ExperimentResultFile;
      stream = processStartRequest.ExperimentStream;
      executingExperimentSubstate = ExecutingExperimentSubstate.initial;
      // Builds the result tab from the start request's file name and stream, and adds its context
      // menu before the tab is sent to the main form.
      TabPageResult tabPageResultToAdd = new TabPageResult(processStartRequest.ExperimentFileName,mainForm, stream, resultFile, mainForm.ctcPc);
      mainF.AddContextMenuToTabPage(tabPageResultToAdd);
      mainForm.SendMessageToAddTabPage(tabPageResultToAdd);
      mainForm.SetStatusBarRun("Executing");
      
      mainForm.LogDebug("ProcessExecutingExperiment created, resultTab created\n");
		}
    public ProcessExecutingExperiment(ResultFile rFile, Stream str, MainForm mainF, bool createTabPage)
    {
      this.resultFile = rFile;
      this.stream = str;
      this.mainForm = mainF;
      this.executingExperimentSubstate = ExecutingExperimentSubstate.initial;
      // With createTabPage false, no tab page is created or sent to the main form; only the fields
      // and the status bar are set.
      if (createTabPage)
      {
        TabPageResult tabPageResultToAdd = new TabPageResult(rFile.fileFullName, mainForm, stream, resultFile, mainForm.ctcPc);
        mainF.AddContextMenuToTabPage(tabPageResultToAdd);
        mainForm.SendMessageToAddTabPage(tabPageResultToAdd);
      }
      mainForm.SetStatusBarRun("Executing");
    }

		#region interface ProcessInterface
    public void RespGetAvailableDevices(bool success)
    {}
    public void RespSetPulseParameter(bool success, uint wellId)
    {}
    public void RespUploadSoftware(bool success)
    {}
		public void RespQueryCompatibility(bool result, uint compatibility)
		{}

    public void RespQueryResult(bool success, DllInterface.Result result, uint wellId)
    {
    }
    
		// When the device status gets changed in main this method is called
		// The state is updated accordingly to the device state
    public void DeviceStatusChanged()
    {
      mainForm.LogDebug("device status changed (process Executing Experiment) "+ mainForm.acceptedDeviceStatus.htn);
      // An ERROR status also runs through the checks below but matches none of them, so only the
      // failure is reported.
      if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.ERROR)
      {
        ProcessFailed("Nucleofector reported an error. Please reboot Nucleofector.");
      }
      // DEFINED covers both a completed and a stopped run; the ExistResultPulseList reply, handled
      // in RespExistResultPulseList, tells the two apart.
      if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.DEFINED)
      {//Finished
        // The substate is set before the request, so that the reply is accepted when it arrives.
        executingExperimentSubstate = ExecutingExperimentSubstate.verifyingResultExists;
        mainForm.dllLayer.ExistResultPulseList();
      }
      else
      {
        if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.PAUSED)
        {//Aborted(Paused due to lid open)
          executingExperimentSubstate = ExecutingExperimentSubstate.paused;
          mainForm.ExperimentPaused();
        }
        else if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.RUNNING)
        {//Start, Resumed
          mainForm.LogDebug("Process executing experiment call ExperimentStarted()");
          executingExperimentSubstate = ExecutingExperimentSubstate.running;
          mainForm.ExperimentStarted();
        }
      }
    }

    public void RespGetExperimentId(bool result, byte[] experimentId)
    {
    }

    public void RespQueryStatus(bool result, DllInterface.DeviceStatus status)
    {
    }

    public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter)
    {
    }

    public void RespExistResultPulseList(bool success, bool exists)
    {
      mainForm.LogDebug("RespExistResultPulseList - Executing experiment, success "+success+" exists " +exists);
      // A reply that arrives in any other substate is ignored.
      if(executingExperimentSubstate == ExecutingExperimentSubstate.verifyingResultExists)
      {
        if(!success)
        {
          ProcessFailed("Communication failed.");  
        }
        else
        {
          mainForm.LogDebug("RespExistResultPulseList, htn status "+ mainForm.acceptedDeviceStatus.htn);
          // The device status is checked again when the reply arrives, and only DEFINED leads to
          // the finished or stopped report.
          if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.PAUSED)
          {//Aborted(Paused due to lid open)
            executingExperimentSubstate = ExecutingExperimentSubstate.paused;
          }
          else if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.RUNNING)
          {//Start, Resumed
            executingExperimentSubstate = ExecutingExperimentSubstate.running;
            mainForm.ExperimentStarted();
          }
          else if(mainForm.acceptedDeviceStatus.htn == DllInterface.HTN_STATUS.DEFINED)
          {
            // An existing result pulse list is reported as finished, and a missing one as stopped.
            if(exists)
            {//Finished
              mainForm.LogDebug("Excecuting experiment - process Finished");
              mainForm.ProcessFinished(Constants.MainState.executingExperiment);
            }
            else
            {//Stopped
              mainForm.LogDebug("Excecuting experiment - process stopped");
              mainForm.ExperimentStopped();
            }
          }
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
    }

    public void RespStartPulseProcess(bool success)
    {
    }

    public void RespStopPulseProcess(bool success)
    {
    }

    public void RespResumePulseProcess(bool success)
    {
      //if the resume was not successful, exit process executing,
      //// and device shows finished execution
      if(success == false)
      {
        ProcessFailed("Nucleofector error. Unable to resume process.");
      }
    }
		#endregion
    private void ProcessFailed(string message)
    {
      mainForm.LogDebug("ProcessExecutingExperiment failed - "+message);
      mainForm.LogDebug("Process download failed closing file ");
      // The stream is flushed and closed before the main form is told. Any exception from either
      // call is swallowed, so the failure is still reported.
      if( stream != null )
      {
        try
        {
          stream.Flush();
          stream.Close();
        }
        catch(Exception ){}
      }
      mainForm.SetStatusBarRun("");
      mainForm.ProcessFailed(Constants.MainState.executingExperiment);
      // Posts WM_SHOW_MESSAGE to the main form, carrying "Execute error" and the failure text.
      Functions.PostStringMessage(mainForm, Constants.RALRIRAMessage.WM_SHOW_MESSAGE, 
        "Execute error", message);
    }

    /// <summary>
    /// Full name of the result file, or null when no result file was given.
    /// </summary>
    public string FilePath
    {
      get
      {
        if(this.resultFile == null)
          return null;
        else
          return resultFile.fileFullName;
      }
    }
  }
}
