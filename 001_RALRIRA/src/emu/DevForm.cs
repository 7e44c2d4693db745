/*
 * Runs a device emulator in a window. The constructor loads the saved devices and settings, passes
 * a DataExport to DllLayerEmulator and fills the device list. Calls from the program change the
 * Device objects at once and queue control updates through OnUi. Two one-second timers give the
 * device its behaviour. timerRun reports queued status changes and processes one defined well per
 * tick for each running device. timer1 moves the retainer door through MOVING to its new state.
 * runLock guards the well flags, the run status and the report queue, which worker threads and
 * timerRun share.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DllInterface;

namespace emu
{
	/// <summary>
	/// The emulator's main window. DataExport calls its public methods on the program's worker
	/// threads; they change the device at once and hand control updates to this form's thread.
	/// </summary>
	public class DevForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox comboBoxDevices;
		private System.Windows.Forms.Button buttonDevices;
		private System.Windows.Forms.Button buttonErrors;
		private emu.WellsControl wellsControl;
		private System.Windows.Forms.CheckBox checkBoxConnected;
		private System.Windows.Forms.Button buttonStartKey;
		private System.Windows.Forms.Button buttonDoor;
		private System.Windows.Forms.Label labelCompatibility;
		private System.Windows.Forms.NumericUpDown numericCompatibility;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Label labelWellValues;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timerRun;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The combo box lists these devices' names in the same order, so the selected index also
		/// indexes this list.
		/// </summary>
		public ArrayList devicesList = new ArrayList();
		/// <summary>
		/// buttonDoor_Click sets both door fields. timer1Start makes the next timer1 tick report
		/// MOVING, and previousMwaStatus picks the end state: CLOSED after OPEN, otherwise OPEN.
		/// </summary>
		public MWA_STATUS previousMwaStatus;
		public bool timer1Start = false;

		private DataExport dataExport;
		private Settings settings;
		/// <summary>
		/// Taken by the run calls on worker threads and by timerRun on the form thread, so a tick
		/// never sees a plate that is half reset or a status that is set but not yet queued.
		/// </summary>
		private readonly object runLock = new object();
		/// <summary>
		/// Holds the devices whose status a run call changed, each at most once, until timerRun
		/// drains them.
		/// </summary>
		private readonly ArrayList statusToReport = new ArrayList();

		// ErrorsForm's "Error N" is the device's Err N, coded as MainForm.ServiceCallbackResult counts it.
		private static readonly string[] errorNames = {"Error 2", "Error 3", "Error 4", "Error 5", "Error 6", "Error 7", "Error 8", "Error 9", "Error 10", "Error 11"};
		/// <summary>
		/// errorPic and errorDsp run parallel to errorNames. Entry k gives the PIC and DSP codes
		/// for errorNames[k]; for example, "Error 5" (index 3) gives PIC 0 and DSP I_FAIL.
		/// </summary>
		private static readonly byte[] errorPic = {(byte)PIC_ERR.ADC, (byte)PIC_ERR.CHARGE, (byte)PIC_ERR.DISCHARGE, 0, 0,
			(byte)PIC_ERR.LIQ_I, 0, (byte)PIC_ERR.MOTOR, (byte)PIC_ERR.I2C_CMD, (byte)PIC_ERR.CHB_MODE};
		private static readonly byte[] errorDsp = {(byte)DSP_ERR.NO_ERR, (byte)DSP_ERR.NO_ERR, (byte)DSP_ERR.NO_ERR, (byte)DSP_ERR.I_FAIL, (byte)DSP_ERR.I_MIN,
			(byte)DSP_ERR.NO_ERR, (byte)DSP_ERR.TIMEOUT, (byte)DSP_ERR.NO_ERR, (byte)DSP_ERR.NO_ERR, (byte)DSP_ERR.NO_ERR};

		public DevForm()
		{
			InitializeComponent();
			// Retrieve* show a message box for a missing file, which is the normal first start.
			if (File.Exists(Application.StartupPath + "//devices.cfg"))
				devicesList = Functions.RetrieveDevices() ?? devicesList;
			if (File.Exists(Application.StartupPath + "//settings.set"))
				settings = Functions.RetrieveSettings();
			// Falls back to default settings when there is no file or retrieval gives null.
			if (settings == null)
				settings = new Settings();

			// dataExport must exist before it is registered. FillDevices comes after settings are
			// loaded because it reselects settings.previousItem.
			dataExport = new DataExport(this);
			DllLayerEmulator.SetDataExportReference(dataExport);
			DllLayerEmulator.RegisterCallbacks();
			FillDevices();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.comboBoxDevices = new System.Windows.Forms.ComboBox();
			this.buttonDevices = new System.Windows.Forms.Button();
			this.buttonErrors = new System.Windows.Forms.Button();
			this.wellsControl = new emu.WellsControl(this);
			this.checkBoxConnected = new System.Windows.Forms.CheckBox();
			this.buttonStartKey = new System.Windows.Forms.Button();
			this.buttonDoor = new System.Windows.Forms.Button();
			this.labelCompatibility = new System.Windows.Forms.Label();
			this.numericCompatibility = new System.Windows.Forms.NumericUpDown();
			this.labelStatus = new System.Windows.Forms.Label();
			this.labelWellValues = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timerRun = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numericCompatibility)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxDevices
			// 
			this.comboBoxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDevices.Location = new System.Drawing.Point(8, 8);
			this.comboBoxDevices.Name = "comboBoxDevices";
			this.comboBoxDevices.Size = new System.Drawing.Size(160, 21);
			this.comboBoxDevices.TabIndex = 0;
			this.comboBoxDevices.SelectedIndexChanged += new System.EventHandler(this.comboBoxDevices_SelectedIndexChanged);
			// 
			// buttonDevices
			// 
			this.buttonDevices.Location = new System.Drawing.Point(176, 8);
			this.buttonDevices.Name = "buttonDevices";
			this.buttonDevices.Size = new System.Drawing.Size(75, 23);
			this.buttonDevices.TabIndex = 1;
			this.buttonDevices.Text = "Devices...";
			this.buttonDevices.Click += new System.EventHandler(this.buttonDevices_Click);
			// 
			// buttonErrors
			// 
			this.buttonErrors.Location = new System.Drawing.Point(256, 8);
			this.buttonErrors.Name = "buttonErrors";
			this.buttonErrors.Size = new System.Drawing.Size(75, 23);
			this.buttonErrors.TabIndex = 2;
			this.buttonErrors.Text = "Errors...";
			this.buttonErrors.Click += new System.EventHandler(this.buttonErrors_Click);
			// 
			// wellsControl
			// 
			this.wellsControl.Location = new System.Drawing.Point(8, 40);
			this.wellsControl.Name = "wellsControl";
			this.wellsControl.Size = new System.Drawing.Size(325, 275);
			this.wellsControl.TabIndex = 3;
			// 
			// checkBoxConnected
			// 
			this.checkBoxConnected.Location = new System.Drawing.Point(344, 40);
			this.checkBoxConnected.Name = "checkBoxConnected";
			this.checkBoxConnected.Size = new System.Drawing.Size(120, 24);
			this.checkBoxConnected.TabIndex = 4;
			this.checkBoxConnected.Text = "Connected";
			this.checkBoxConnected.CheckedChanged += new System.EventHandler(this.checkBoxConnected_CheckedChanged);
			// 
			// buttonStartKey
			// 
			this.buttonStartKey.Location = new System.Drawing.Point(344, 72);
			this.buttonStartKey.Name = "buttonStartKey";
			this.buttonStartKey.Size = new System.Drawing.Size(120, 23);
			this.buttonStartKey.TabIndex = 5;
			this.buttonStartKey.Text = "Start key";
			this.buttonStartKey.Click += new System.EventHandler(this.buttonStartKey_Click);
			// 
			// buttonDoor
			// 
			this.buttonDoor.Location = new System.Drawing.Point(344, 104);
			this.buttonDoor.Name = "buttonDoor";
			this.buttonDoor.Size = new System.Drawing.Size(120, 23);
			this.buttonDoor.TabIndex = 6;
			this.buttonDoor.Text = "Open/close door";
			this.buttonDoor.Click += new System.EventHandler(this.buttonDoor_Click);
			// 
			// labelCompatibility
			// 
			this.labelCompatibility.Location = new System.Drawing.Point(344, 138);
			this.labelCompatibility.Name = "labelCompatibility";
			this.labelCompatibility.Size = new System.Drawing.Size(80, 20);
			this.labelCompatibility.TabIndex = 7;
			this.labelCompatibility.Text = "Compatibility";
			// 
			// numericCompatibility
			// 
			this.numericCompatibility.Location = new System.Drawing.Point(424, 136);
			this.numericCompatibility.Maximum = new decimal(new int[] {255, 0, 0, 0});
			this.numericCompatibility.Name = "numericCompatibility";
			this.numericCompatibility.Size = new System.Drawing.Size(48, 20);
			this.numericCompatibility.TabIndex = 8;
			this.numericCompatibility.ValueChanged += new System.EventHandler(this.numericCompatibility_ValueChanged);
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(344, 168);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(208, 96);
			this.labelStatus.TabIndex = 9;
			// 
			// labelWellValues
			// 
			this.labelWellValues.Location = new System.Drawing.Point(8, 320);
			this.labelWellValues.Name = "labelWellValues";
			this.labelWellValues.Size = new System.Drawing.Size(544, 48);
			this.labelWellValues.TabIndex = 10;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// timerRun
			// 
			this.timerRun.Enabled = true;
			this.timerRun.Interval = 1000;
			this.timerRun.Tick += new System.EventHandler(this.timerRun_Tick);
			// 
			// DevForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 376);
			this.Controls.Add(this.labelWellValues);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.numericCompatibility);
			this.Controls.Add(this.labelCompatibility);
			this.Controls.Add(this.buttonDoor);
			this.Controls.Add(this.buttonStartKey);
			this.Controls.Add(this.checkBoxConnected);
			this.Controls.Add(this.wellsControl);
			this.Controls.Add(this.buttonErrors);
			this.Controls.Add(this.buttonDevices);
			this.Controls.Add(this.comboBoxDevices);
			this.Name = "DevForm";
			this.Text = "Device emulator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DevForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.numericCompatibility)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		// Runs m on this form's thread without waiting for it.
		private void OnUi(MethodInvoker m)
		{
			// On a worker thread, BeginInvoke queues the delegate and returns at once, so the
			// caller never waits for the form. On the form thread, the delegate runs inline.
			if (InvokeRequired)
				BeginInvoke(m);
			else
				m();
		}

		private void FillDevices()
		{
			comboBoxDevices.Items.Clear();
			int index = -1;
			foreach (Device d in devicesList)
			{
				// Selects the device named in settings.previousItem, or else the first one. If
				// names repeat, the last match wins. For example, with devices [A, B, C] and
				// previousItem "B", index is 1.
				if (d.devname == settings.previousItem)
					index = comboBoxDevices.Items.Count;
				comboBoxDevices.Items.Add(d.devname);
			}
			if (index < 0 && devicesList.Count > 0)
				index = 0;
			// With no devices, there is no current device, and ShowState disables the device
			// controls. Otherwise, setting SelectedIndex raises
			// comboBoxDevices_SelectedIndexChanged, which shows the device.
			if (index < 0)
			{
				Settings.currentDevice = null;
				ShowState();
			}
			else
				comboBoxDevices.SelectedIndex = index;
		}

		private void ShowState()
		{
			Device d = Settings.currentDevice;
			checkBoxConnected.Enabled = buttonStartKey.Enabled = buttonDoor.Enabled = buttonErrors.Enabled = d != null;
			numericCompatibility.Enabled = wellsControl.Enabled = d != null;
			if (d == null)
			{
				labelStatus.Text = "";
				return;
			}
			checkBoxConnected.Checked = d.devConnected;
			// d.compatibility must lie within the control's 0..255 range, or this assignment
			// throws. Setting Value raises ValueChanged, which writes the same value back.
			numericCompatibility.Value = d.compatibility;
			labelStatus.Text = "HTN: " + d.htnStatus + "\nRetainer: " + d.mwaStatus
				+ "\nExperiment: " + d.experimentRef + (d.experimentId == null ? " (no id)" : " (id set)")
				+ "\nResults: " + (d.resultExists ? "yes" : "no")
				+ "\nErrors: " + String.Join(", ", (string[])d.errors.ToArray(typeof(string)));
		}

		public void ShowDevice(Device d)
		{
			OnUi(delegate
			{
				// Selecting another listed device raises SelectedIndexChanged, which gives a full
				// refresh. A device that is already selected, or not in the list, only gets its
				// labels redrawn.
				int index = devicesList.IndexOf(d);
				if (index >= 0 && index != comboBoxDevices.SelectedIndex)
					comboBoxDevices.SelectedIndex = index;
				else
					ShowState();
			});
		}

		public void ShowWellValues()
		{
			// If several wells are selected, the last one in column order wins. For example, col 2
			// and row 1 give "Well B3 (18)", because 2*8+1+1 = 18.
			labelWellValues.Text = "";
			for (int col = 0; col < wellsControl.labelWell.Length; col++)
				for (int row = 0; row < wellsControl.labelWell[col].Length; row++)
					if (wellsControl.labelWell[col][row].state == LabelState.selected)
					{
						Well w = Settings.currentDevice.plate.well[col][row];
						labelWellValues.Text = "Well " + (char)('A' + row) + (col + 1) + " (" + (col * 8 + row + 1) + ")"
							+ "  U1 " + w.u1 + "  T1 " + w.t1 + "  T1max " + w.t1max + "  T1pause " + w.t1pause
							+ "  I2 " + w.i2 + "  T2 " + w.t2 + "  T2lim " + w.t2lim + "  K " + w.kValue + "  measure " + w.measure
							+ "\nprocessed " + w.processed + "  PIC " + w.picResult + "  DSP " + w.dspResult
							+ "  U3 " + w.u3val + "  U4s " + w.u4sval + "  U5 " + w.u5val + "  U4hold " + w.u4hold
							+ "  T2reg " + w.t2reg + "  T2max " + w.t2max + "  clkreg " + w.clkreg + "  RL " + w.rl;
					}
		}

		public void UndefineWells(Device d)
		{
			// Both flags are cleared under the lock, so NextWell never processes a well whose
			// definition is being removed.
			lock (runLock)
				foreach (Well[] column in d.plate.well)
					foreach (Well w in column)
					{
						w.definedParam = false;
						w.processed = false;
					}
		}

		public void CopyPlateToShow(Device d)
		{
			OnUi(delegate
			{
				// The check runs on the form thread, so it compares against the device shown when
				// the delegate runs.
				if (d != Settings.currentDevice)
					return;
				for (int col = 0; col < wellsControl.labelWell.Length; col++)
					for (int row = 0; row < wellsControl.labelWell[col].Length; row++)
					{
						wellsControl.labelWell[col][row].definedParam = d.plate.well[col][row].definedParam;
						wellsControl.labelWell[col][row].processed = d.plate.well[col][row].processed;
					}
			});
		}

		public void repaint()
		{
			OnUi(delegate { wellsControl.Refresh(); });
		}

		public void SetOrClearExperimentId(byte[] id, Device d)
		{
			// Passing null clears the id, which ShowState shows as "(no id)".
			d.experimentId = id;
		}

		// DataExport names no device for the run calls, so they act on the device shown, which
		// ShowDevice switches to whenever the program sets up a device.
		public bool RunExperiment()
		{
			Device d = Settings.currentDevice;
			// Clearing processed but keeping definedParam restarts the run at the first defined
			// well.
			lock (runLock)
				foreach (Well[] column in d.plate.well)
					foreach (Well w in column)
						w.processed = false;
			CopyPlateToShow(d);
			repaint();
			return SetRunStatus(d, HTN_STATUS.RUNNING);
		}

		public bool StopExperiment()
		{
			return SetRunStatus(Settings.currentDevice, HTN_STATUS.DEFINED);
		}

		public bool ResumeExperiment()
		{
			return SetRunStatus(Settings.currentDevice, HTN_STATUS.RUNNING);
		}

		public bool PauseExperiment()
		{
			return SetRunStatus(Settings.currentDevice, HTN_STATUS.PAUSED);
		}

		// The results of the wells run so far stay through a stop (see NextWell). As its door
		// does, the device tells the new status at its next step (timerRun), after the call returns.
		private bool SetRunStatus(Device d, HTN_STATUS status)
		{
			// The status and its queue entry change together, so timerRun reports each change once
			// and in its new state. This method always returns true.
			lock (runLock)
			{
				d.htnStatus = status;
				if (!statusToReport.Contains(d))
					statusToReport.Add(d);
			}
			ShowDevice(d);
			return true;
		}

		public void ResultsExists(bool exists)
		{
			Settings.currentDevice.resultExists = exists;
			ShowDevice(Settings.currentDevice);
		}

		private void timerRun_Tick(object sender, System.EventArgs e)
		{
			Device[] changed;
			lock (runLock)
			{
				// The queue is copied and cleared under the lock, and the callbacks run outside
				// it, so run calls arriving meanwhile are not held up. Queued status is reported
				// before this tick's well result.
				changed = (Device[])statusToReport.ToArray(typeof(Device));
				statusToReport.Clear();
			}
			foreach (Device d in changed)
				dataExport.STATUS_CALLBACK(d);
			// Every running device advances by one well per tick, whether or not it is shown.
			foreach (Device d in devicesList)
				if (d.htnStatus == HTN_STATUS.RUNNING)
					NextWell(d);
		}

		// Processes the next defined well in well-number order, whose results the device keeps
		// until ClearResultPulseList; with none left the run is over: DEFINED with results, which
		// the program takes as finished and downloads, as it does after a stop.
		private void NextWell(Device d)
		{
			// Well n lies at column n/8 and row n%8; for example, n=10 is column 1, row 2. total
			// counts the defined wells, done the processed ones, and next is the lowest
			// unprocessed one. For example, with 3 defined wells and 1 done, done becomes 2 and
			// progress is 100*2/3 = 66. next >= 0 implies total > 0, so the division is never by
			// zero.
			int total = 0, done = 0, next = -1;
			lock (runLock)
			{
				// Checked again under the lock, because a stop may arrive between timerRun's test
				// and here.
				if (d.htnStatus != HTN_STATUS.RUNNING)
					return;
				for (int n = 0; n < 96; n++)
				{
					Well w = d.plate.well[n / 8][n % 8];
					if (!w.definedParam)
						continue;
					total++;
					if (w.processed)
						done++;
					else if (next < 0)
						next = n;
				}
				if (next < 0)
					d.htnStatus = HTN_STATUS.DEFINED;
				else
				{
					SetResults(d, next);
					d.plate.well[next / 8][next % 8].processed = true;
					d.resultExists = true;
					done++;
				}
			}
			// The callbacks run after the lock is released.
			if (next < 0)
				dataExport.STATUS_CALLBACK(d);
			else
			{
				dataExport.RESULT_CALLBACK(d, next / 8, next % 8);
				dataExport.PROGRESS_CALLBACK(d, 100 * done / total, "Well " + (next + 1) + " processed");
			}
			CopyPlateToShow(d);
			repaint();
			if (d == Settings.currentDevice)
				ShowState();
		}

		// Measured values follow the well's pulse parameters; the picked errors take turns by well number.
		private static void SetResults(Device d, int n)
		{
			Well w = d.plate.well[n / 8][n % 8];
			// clkreg keeps t1 mod 64, so t1=130 gives 2. er is the well number, 1..96. rl is 0
			// when measure is 0 and kValue otherwise.
			w.u3val = w.u1;
			w.u4sval = w.u1;
			w.u5val = w.i2;
			w.u4hold = w.t1pause;
			w.t2reg = w.t2;
			w.t2max = w.t2lim;
			w.clkreg = (byte)(w.t1 % 64);
			w.er = (byte)(n + 1);
			w.letzterI = w.t1max;
			w.rl = w.measure == 0 ? (byte)0 : w.kValue;

			ArrayList picked = new ArrayList();
			// Device errors that match no name in errorNames are ignored, and a repeated name
			// counts twice. For example, with "Error 2" and "Error 7", picked is [0, 5]. Well 4
			// then gets PIC ADC, and well 5 gets PIC LIQ_I with DSP NO_ERR.
			foreach (string error in d.errors)
				if (Array.IndexOf(errorNames, error) >= 0)
					picked.Add(Array.IndexOf(errorNames, error));
			w.picResult = 0;
			w.dspResult = (byte)DSP_ERR.NO_ERR;
			if (picked.Count > 0)
			{
				int k = (int)picked[n % picked.Count];
				w.picResult = errorPic[k];
				w.dspResult = errorDsp[k];
			}
		}

		// Mono's modal windows disable the windows of every thread. The device is a machine of
		// its own, so its window is enabled again unless one of its own dialogs is open.
		private static readonly Type xplatUI = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
		/// <summary>
		/// The nonpublic static method is found by reflection. It is null where the runtime lacks
		/// it, and timer1_Tick then skips re-enabling.
		/// </summary>
		private static readonly MethodInfo enableWindow = xplatUI == null ? null : xplatUI.GetMethod("EnableWindow", BindingFlags.NonPublic | BindingFlags.Static);

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Dialogs opened with ShowDialog(this) are owned forms, so the window stays disabled
			// while DeviceForm or ErrorsForm is open.
			if (enableWindow != null && !Enabled && OwnedForms.Length == 0)
			{
				enableWindow.Invoke(null, new object[] { Handle, true });
				Enabled = true;
			}
			Device d = Settings.currentDevice;
			if (d == null)
				return;
			// A door move reports MOVING on the first tick after the click and the end state on
			// the next, so it takes one to two seconds and sends two status callbacks. Idle ticks
			// return without a callback.
			if (timer1Start)
			{
				timer1Start = false;
				d.mwaStatus = MWA_STATUS.MOVING;
			}
			else if (d.mwaStatus == MWA_STATUS.MOVING)
				d.mwaStatus = previousMwaStatus == MWA_STATUS.OPEN ? MWA_STATUS.CLOSED : MWA_STATUS.OPEN;
			else
				return;
			dataExport.STATUS_CALLBACK(d);
			ShowState();
		}

		private void buttonDoor_Click(object sender, System.EventArgs e)
		{
			Device d = Settings.currentDevice;
			// Clicks are ignored while the door is moving. OPEN_DOOR is 1 when a closed door
			// starts to open and 0 when an open one starts to close.
			if (d.mwaStatus != MWA_STATUS.OPEN && d.mwaStatus != MWA_STATUS.CLOSED)
				return;
			d.OPEN_DOOR = d.mwaStatus == MWA_STATUS.CLOSED ? 1u : 0u;
			previousMwaStatus = d.mwaStatus;
			timer1Start = true;
		}

		// The start key asks the program to start the experiment loaded on the device.
		private void buttonStartKey_Click(object sender, System.EventArgs e)
		{
			Device d = Settings.currentDevice;
			// The key is accepted only from DEFINED or START_REQ, and pressing it again reports
			// START_REQ again.
			if (d.htnStatus != HTN_STATUS.DEFINED && d.htnStatus != HTN_STATUS.START_REQ)
				return;
			d.htnStatus = HTN_STATUS.START_REQ;
			dataExport.STATUS_CALLBACK(d);
			ShowState();
		}

		private void checkBoxConnected_CheckedChanged(object sender, System.EventArgs e)
		{
			Device d = Settings.currentDevice;
			// ShowState sets Checked from the device, which raises this handler with equal values.
			// Only a user change reaches the callback.
			if (d == null || d.devConnected == checkBoxConnected.Checked)
				return;
			d.devConnected = checkBoxConnected.Checked;
			dataExport.CONNECTION_STATUS_CALLBACK();
			ShowState();
		}

		private void numericCompatibility_ValueChanged(object sender, System.EventArgs e)
		{
			if (Settings.currentDevice != null)
				Settings.currentDevice.compatibility = (uint)numericCompatibility.Value;
		}

		private void comboBoxDevices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Settings.currentIndex = comboBoxDevices.SelectedIndex;
			Settings.currentDevice = (Device)devicesList[Settings.currentIndex];
			// The remembered name, saved on closing, lets FillDevices reselect this device later
			// and on the next start.
			settings.previousItem = Settings.currentDevice.devname;
			ShowWellValues();
			CopyPlateToShow(Settings.currentDevice);
			repaint();
			ShowState();
		}

		private void buttonDevices_Click(object sender, System.EventArgs e)
		{
			// The list is saved whether or not the dialog changed it, and the combo box is rebuilt
			// because devices may have been added, removed or renamed.
			new DeviceForm(devicesList).ShowDialog(this);
			Functions.SaveDevices(devicesList);
			FillDevices();
		}

		private void buttonErrors_Click(object sender, System.EventArgs e)
		{
			// Errors edited here apply to wells processed later, because SetResults reads d.errors
			// for each well.
			new ErrorsForm(Settings.currentDevice).ShowDialog(this);
			Functions.SaveDevices(devicesList);
			ShowState();
		}

		private void DevForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Functions.SaveDevices(devicesList);
			Functions.SaveSettings(settings);
		}
	}
}
