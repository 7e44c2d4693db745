/*
 * Loads an operator's Sett into grouped controls for folders, volumes and options, and on OK
 * copies every control back and stamps the stored login and the current time. Cancel closes the
 * form without touching the Sett. The two folder buttons share one handler, which picks a folder
 * for the text box beside the pressed button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Edits an operator's Sett in place; OK writes the controls back to it.
	/// In modeInit the constructor only fills the Sett with defaults (the form is not shown).
	/// </summary>
	public class SettingsForm : Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxParamPath;
		private System.Windows.Forms.TextBox textBoxResultPath;
		private System.Windows.Forms.Button buttonParamPath;
		private System.Windows.Forms.Button buttonResultPath;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numericRunInterrErr;
		private System.Windows.Forms.NumericUpDown numericRunNonInterrErr;
		private System.Windows.Forms.NumericUpDown numericExperCompleted;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox checkBoxAutosave;
		private System.Windows.Forms.NumericUpDown numericAutosaveInterval;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox checkBoxRetainer;
		private System.Windows.Forms.Label labelChanged;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The caller's own object, so values written on OK reach the caller without any copy.
		/// </summary>
		public Sett settings;
		/// <summary>
		/// Written into settings.author both in init mode and on each OK.
		/// </summary>
		private string login;

		public SettingsForm(Sett settings, string login, Constants.SettingMode mode)
		{
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			buttonParamPath.BackColor = RALRIRAColors.buttonColor;
			buttonResultPath.BackColor = RALRIRAColors.buttonColor;
			buttonOK.BackColor = RALRIRAColors.buttonColor;
			buttonCancel.BackColor = RALRIRAColors.buttonColor;
			this.settings = settings;
			this.login = login;

			// Init overwrites every field the form edits, so values already in the Sett are
			// replaced. Both folders are created under the startup folder if they are not there
			// yet.
			if (mode == Constants.SettingMode.modeInit)
			{
				settings.paramFilePath = Path.Combine(Application.StartupPath, "Parameter files");
				settings.resultFilePath = Path.Combine(Application.StartupPath, "Result files");
				Directory.CreateDirectory(settings.paramFilePath);
				Directory.CreateDirectory(settings.resultFilePath);
				settings.runInterrErrVolume = (byte)Constants.defaultVolume;
				settings.runNonInterrErrVolume = (byte)Constants.defaultVolume;
				settings.experCompletedVolume = (byte)Constants.defaultVolume;
				settings.autosave = true;
				settings.autosaveInterval = 5; // minutes
				settings.retainerAutOpens = false;
				settings.author = login;
				settings.date = DateTime.Now.ToString();
			}

			textBoxParamPath.Text = settings.paramFilePath;
			textBoxResultPath.Text = settings.resultFilePath;
			numericRunInterrErr.Value = settings.runInterrErrVolume;
			numericRunNonInterrErr.Value = settings.runNonInterrErrVolume;
			numericExperCompleted.Value = settings.experCompletedVolume;
			checkBoxAutosave.Checked = settings.autosave;
			// Setting Value throws if the stored interval lies outside the control's range of 1 to
			// 255; init mode stores 5.
			numericAutosaveInterval.Value = settings.autosaveInterval;
			checkBoxRetainer.Checked = settings.retainerAutOpens;
			// Shows the author and time as they stood before this form; in init mode that is the
			// current login and now.
			labelChanged.Text = "Last changed by " + settings.author + ", " + settings.date;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxParamPath = new System.Windows.Forms.TextBox();
			this.textBoxResultPath = new System.Windows.Forms.TextBox();
			this.buttonParamPath = new System.Windows.Forms.Button();
			this.buttonResultPath = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.numericRunInterrErr = new System.Windows.Forms.NumericUpDown();
			this.numericRunNonInterrErr = new System.Windows.Forms.NumericUpDown();
			this.numericExperCompleted = new System.Windows.Forms.NumericUpDown();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBoxAutosave = new System.Windows.Forms.CheckBox();
			this.numericAutosaveInterval = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.checkBoxRetainer = new System.Windows.Forms.CheckBox();
			this.labelChanged = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericRunInterrErr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericRunNonInterrErr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericExperCompleted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericAutosaveInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textBoxParamPath);
			this.groupBox1.Controls.Add(this.buttonParamPath);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.textBoxResultPath);
			this.groupBox1.Controls.Add(this.buttonResultPath);
			this.groupBox1.Location = new System.Drawing.Point(16, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(416, 88);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Default folders";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "parameter files";
			// 
			// textBoxParamPath
			// 
			this.textBoxParamPath.Location = new System.Drawing.Point(120, 24);
			this.textBoxParamPath.Name = "textBoxParamPath";
			this.textBoxParamPath.ReadOnly = true;
			this.textBoxParamPath.Size = new System.Drawing.Size(240, 20);
			this.textBoxParamPath.TabIndex = 1;
			this.textBoxParamPath.Text = "";
			// 
			// buttonParamPath
			// 
			this.buttonParamPath.Location = new System.Drawing.Point(368, 23);
			this.buttonParamPath.Name = "buttonParamPath";
			this.buttonParamPath.Size = new System.Drawing.Size(32, 22);
			this.buttonParamPath.TabIndex = 2;
			this.buttonParamPath.Text = "...";
			this.buttonParamPath.Click += new System.EventHandler(this.buttonPath_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 56);
			this.label2.Name = "label2";
			this.label2.TabIndex = 3;
			this.label2.Text = "result files";
			// 
			// textBoxResultPath
			// 
			this.textBoxResultPath.Location = new System.Drawing.Point(120, 56);
			this.textBoxResultPath.Name = "textBoxResultPath";
			this.textBoxResultPath.ReadOnly = true;
			this.textBoxResultPath.Size = new System.Drawing.Size(240, 20);
			this.textBoxResultPath.TabIndex = 4;
			this.textBoxResultPath.Text = "";
			// 
			// buttonResultPath
			// 
			this.buttonResultPath.Location = new System.Drawing.Point(368, 55);
			this.buttonResultPath.Name = "buttonResultPath";
			this.buttonResultPath.Size = new System.Drawing.Size(32, 22);
			this.buttonResultPath.TabIndex = 5;
			this.buttonResultPath.Text = "...";
			this.buttonResultPath.Click += new System.EventHandler(this.buttonPath_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.numericRunInterrErr);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.numericRunNonInterrErr);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.numericExperCompleted);
			this.groupBox2.Location = new System.Drawing.Point(16, 112);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(416, 112);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Volumes";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(240, 23);
			this.label3.TabIndex = 0;
			this.label3.Text = "run interrupted by an error";
			// 
			// numericRunInterrErr
			// 
			this.numericRunInterrErr.Location = new System.Drawing.Point(320, 24);
			this.numericRunInterrErr.Maximum = new System.Decimal(new int[] {255, 0, 0, 0});
			this.numericRunInterrErr.Name = "numericRunInterrErr";
			this.numericRunInterrErr.Size = new System.Drawing.Size(80, 20);
			this.numericRunInterrErr.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 52);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(240, 23);
			this.label4.TabIndex = 2;
			this.label4.Text = "error, run not interrupted";
			// 
			// numericRunNonInterrErr
			// 
			this.numericRunNonInterrErr.Location = new System.Drawing.Point(320, 52);
			this.numericRunNonInterrErr.Maximum = new System.Decimal(new int[] {255, 0, 0, 0});
			this.numericRunNonInterrErr.Name = "numericRunNonInterrErr";
			this.numericRunNonInterrErr.Size = new System.Drawing.Size(80, 20);
			this.numericRunNonInterrErr.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(240, 23);
			this.label5.TabIndex = 4;
			this.label5.Text = "experiment completed";
			// 
			// numericExperCompleted
			// 
			this.numericExperCompleted.Location = new System.Drawing.Point(320, 80);
			this.numericExperCompleted.Maximum = new System.Decimal(new int[] {255, 0, 0, 0});
			this.numericExperCompleted.Name = "numericExperCompleted";
			this.numericExperCompleted.Size = new System.Drawing.Size(80, 20);
			this.numericExperCompleted.TabIndex = 5;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBoxAutosave);
			this.groupBox3.Controls.Add(this.numericAutosaveInterval);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.checkBoxRetainer);
			this.groupBox3.Location = new System.Drawing.Point(16, 232);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(416, 88);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Options";
			// 
			// checkBoxAutosave
			// 
			this.checkBoxAutosave.Location = new System.Drawing.Point(16, 24);
			this.checkBoxAutosave.Name = "checkBoxAutosave";
			this.checkBoxAutosave.Size = new System.Drawing.Size(112, 24);
			this.checkBoxAutosave.TabIndex = 0;
			this.checkBoxAutosave.Text = "autosave every";
			// 
			// numericAutosaveInterval
			// 
			this.numericAutosaveInterval.Location = new System.Drawing.Point(128, 26);
			this.numericAutosaveInterval.Maximum = new System.Decimal(new int[] {255, 0, 0, 0});
			this.numericAutosaveInterval.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.numericAutosaveInterval.Name = "numericAutosaveInterval";
			this.numericAutosaveInterval.Size = new System.Drawing.Size(56, 20);
			this.numericAutosaveInterval.TabIndex = 1;
			this.numericAutosaveInterval.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(192, 28);
			this.label6.Name = "label6";
			this.label6.TabIndex = 2;
			this.label6.Text = "minutes";
			// 
			// checkBoxRetainer
			// 
			this.checkBoxRetainer.Location = new System.Drawing.Point(16, 56);
			this.checkBoxRetainer.Name = "checkBoxRetainer";
			this.checkBoxRetainer.Size = new System.Drawing.Size(384, 24);
			this.checkBoxRetainer.TabIndex = 3;
			this.checkBoxRetainer.Text = "retainer opens automatically";
			// 
			// labelChanged
			// 
			this.labelChanged.Location = new System.Drawing.Point(16, 328);
			this.labelChanged.Name = "labelChanged";
			this.labelChanged.Size = new System.Drawing.Size(416, 23);
			this.labelChanged.TabIndex = 3;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(264, 360);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(352, 360);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// SettingsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(450, 400);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.labelChanged);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "SettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericRunInterrErr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericRunNonInterrErr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericExperCompleted)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericAutosaveInterval)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonPath_Click(object sender, System.EventArgs e)
		{
			// Any sender other than buttonParamPath edits the result folder.
			TextBox textBox = (sender == buttonParamPath) ? textBoxParamPath : textBoxResultPath;
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			// The browser starts at the current folder. The box changes only on OK, so cancelling
			// the browser keeps the old path.
			dialog.SelectedPath = textBox.Text;
			if (dialog.ShowDialog(this) == DialogResult.OK)
				textBox.Text = dialog.SelectedPath;
			dialog.Dispose();
		}

		/// <summary>
		/// Runs only for OK, before the dialog closes with the button's DialogResult; Cancel never
		/// reaches this code.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Mono does not always carry typed text into Value: parse it as the control does, within Minimum and Maximum.
			foreach (NumericUpDown numeric in new NumericUpDown[] { numericRunInterrErr, numericRunNonInterrErr, numericExperCompleted, numericAutosaveInterval })
				typeof(UpDownBase).GetMethod("ValidateEditText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(numeric, null);
			settings.paramFilePath = textBoxParamPath.Text;
			settings.resultFilePath = textBoxResultPath.Text;
			// The byte casts cannot wrap, because each Value is held within its control's Minimum
			// and Maximum, at most 255.
			settings.runInterrErrVolume = (byte)numericRunInterrErr.Value;
			settings.runNonInterrErrVolume = (byte)numericRunNonInterrErr.Value;
			settings.experCompletedVolume = (byte)numericExperCompleted.Value;
			settings.autosave = checkBoxAutosave.Checked;
			settings.autosaveInterval = (byte)numericAutosaveInterval.Value;
			settings.retainerAutOpens = checkBoxRetainer.Checked;
			// Each OK stamps the author and time, even when nothing was changed.
			settings.author = login;
			settings.date = DateTime.Now.ToString();
		}
	}
}
