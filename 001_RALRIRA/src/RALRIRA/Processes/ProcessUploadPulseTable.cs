/*
 * Shows an upload-pulse-table dialog over the main window and passes progress to it.
 * CreateAndShowForm creates a new UploadPulseTableForm on each call and shows it modally.
 * ProgressReported forwards a value and a message to that form, and closeForm closes it when one
 * exists. The form reference is the only state these methods share.
 */
using RALRIRA.Utils;
using RALRIRA.GuiForms;
using System.Windows.Forms;
using RALRIRA.Storage;

namespace RALRIRA.Processes{
	/// <summary>
	/// Summary description for ProcessUploadPulseTable.
	/// </summary>
	public class ProcessUploadPulseTable:ProcessInterface
	{
		/// <summary>
		/// Null until CreateAndShowForm runs; ProgressReported needs it to be set.
		/// </summary>
		UploadPulseTableForm uploadPulseTableForm;
		MainForm mainForm;
		public ProcessUploadPulseTable(MainForm mainForm){
			this.mainForm = mainForm;
		}

		public void CreateAndShowForm(){
			uploadPulseTableForm = new UploadPulseTableForm();
			// ShowDialog returns only after the dialog has closed, with mainForm as its owner.
			uploadPulseTableForm.ShowDialog(mainForm);
		}

		public void closeForm(){
			if(uploadPulseTableForm != null) uploadPulseTableForm.Close();
		}
		public void ProgressReported(int progress, string message){
			uploadPulseTableForm.ProgressReported(progress, message);
		}

		#region ProcessProtocol implementation
		/// <summary>
		/// Every protocol response below is an empty method, so device replies have no effect on
		/// this process.
		/// </summary>
		public void RespGetAvailableDevices(bool succes){}
		public void RespUploadSoftware(bool success){}
		public void RespQueryCompatibility(bool result, uint compatibility){}
		public void RespGetExperimentId(bool result, byte[] experimentId){}
		public void RespQueryStatus(bool result, DllInterface.DeviceStatus status){}
		public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter){}
		public void RespExistResultPulseList(bool success, bool status){}
		public void RespSetExperimentId(bool success){}
		public void RespClearPulseList(bool success){}
		public void RespClearResultPulseList(bool success){}
		public void RespSetPulseParameter(bool success, uint wellId){}
		public void RespSetExperimentReference(bool success){}
		public void RespStartPulseProcess(bool success){}
		public void DeviceStatusChanged(){}
		public void RespQueryResult(bool success, DllInterface.Result result, uint wellId){}
		public void RespStopPulseProcess(bool success){}
		public void RespResumePulseProcess(bool success){}
		#endregion
	}
}
