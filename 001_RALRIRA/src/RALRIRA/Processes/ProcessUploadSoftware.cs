/*
 * Runs the software upload as a sequence of three dialogs and tracks its current step in
 * uploadSubstate. CreateAndShowFirstForm opens the first form modally over the main form. The
 * forms then call CreateUploadForm2 and StartSoftwareUpload, each of which builds the next form,
 * advances the step and returns the form. StartSoftwareUpload also starts the upload through the
 * main form's DLL layer, and that layer's progress and final response are acted on only while the
 * step is uploadingSoftware. The other device responses have empty bodies.
 */
using System;
using System.Windows.Forms;
using DllInterface;
using RALRIRA.Utils;
using RALRIRA.Processes;
using RALRIRA.GuiForms;

namespace RALRIRA.Processes
{
	public class ProcessUploadSoftware : ProcessInterface
	{
		#region attributes

		private MainForm mainForm;

		private RALRIRA.GuiForms.UploadSoftwareForm1 uploadForm1;
		private RALRIRA.GuiForms.UploadSoftwareForm2 uploadForm2;
		private RALRIRA.GuiForms.UploadSoftwareForm3 uploadForm3;

		private UploadSoftwareState uploadSubstate;


		#endregion


		#region constructor

		public ProcessUploadSoftware(MainForm mainForm)
		{
			this.mainForm = mainForm;
		}


		#endregion

		#region DllLayer Callbacks
		public void ProgressReported(int progress, string message)
		{
			// Progress is forwarded only during the upload step, when uploadForm3 has been
			// created.
			if (uploadSubstate == UploadSoftwareState.uploadingSoftware)
			{
				uploadForm3.ProgressReported(progress, message);
			}
		}

		#endregion

		#region actions


		public void CreateAndShowFirstForm()
		{
			uploadSubstate = UploadSoftwareState.agreementForUpload;

			uploadForm1 = new RALRIRA.GuiForms.UploadSoftwareForm1(this);
			uploadForm1.ShowDialog(mainForm);
		}

		public RALRIRA.GuiForms.UploadSoftwareForm2 CreateUploadForm2()
		{
			uploadForm2 = new RALRIRA.GuiForms.UploadSoftwareForm2(this);
			uploadSubstate = UploadSoftwareState.acceptLeftAlone;

			return uploadForm2;
		}

		public RALRIRA.GuiForms.UploadSoftwareForm3 StartSoftwareUpload()
		{
			// The form and the step are set before the upload starts, so progress or a response
			// passing the step checks finds uploadForm3 in place.
			uploadForm3 = new RALRIRA.GuiForms.UploadSoftwareForm3(this);
			uploadSubstate = UploadSoftwareState.uploadingSoftware;
			mainForm.dllLayer.UploadSoftware();

			return uploadForm3;
		}

		public void CompatibilityFailed(string message)
		{
			mainForm.CompatibilityFailed(message);
		}


		public void CloseAllForms()
		{
			// Closes whichever forms were created, newest first; the null checks skip forms that
			// were never reached.
			if (uploadForm3 != null)
				uploadForm3.Close();
			if (uploadForm2 != null)
				uploadForm2.Close();
			if (uploadForm1 != null)
				uploadForm1.Close();

		}

		#endregion


		#region implement ProcessInterface

		public void RespGetAvailableDevices(bool succes)
		{
		}

		public void RespUploadSoftware(bool success)
		{
			mainForm.LogDebug("\nProcessUploadSoftware RespUploadSoftware success=" + success 
						+ " ,uploadSubstate=" + uploadSubstate);
			// Ignored outside the upload step. A failure is reported with a fixed restart message,
			// and success hands over to UploadSoftwareDone.
			if (uploadSubstate == UploadSoftwareState.uploadingSoftware)
			{
				if (!success)
				{
					mainForm.CompatibilityFailed("Update failed. Please restart the Nucleofector and the 96-well Shuttle.");

				}
				else
				{
					mainForm.UploadSoftwareDone();
				}
			}
		}

		public void RespQueryCompatibility(bool result, uint compatibility)
		{
		}

		public void RespGetExperimentId(bool result, Byte[] experimentId)
		{
		}

		public void RespQueryStatus(bool result, DeviceStatus status)
		{
		}

		public void RespSetDeviceParameter(bool success, CALLABEX_DEV_PRM parameter)
		{
		}

		public void RespExistResultPulseList(bool success, bool status)
		{
		}

		public void RespSetExperimentId(bool success)
		{
		}

		public void RespClearPulseList(bool success)
		{
		}

		public void RespClearResultPulseList(bool success)
		{
		}

		public void RespSetPulseParameter(bool success, uint wellId)
		{
		}

		public void RespSetExperimentReference(bool success)
		{
		}

		public void RespStartPulseProcess(bool success)
		{
		}

		public void DeviceStatusChanged()
		{
		}

		public void RespQueryResult(bool success, Result result, uint wellId)
		{
		}

		public void RespStopPulseProcess(bool success)
		{
		}

		public void RespResumePulseProcess(bool success)
		{
		}

		#endregion
	}
}
