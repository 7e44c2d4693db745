/*
 * Shows the three byte volumes of a FileSettings in numeric fields limited to 0 to 255, and writes
 * the field values back only when OK is clicked. Cancel and Escape close the form without writing,
 * and when editable is false they are the only way out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Sound settings of a parameter file. It edits the FileSettings it is given; OK writes the
	/// three volumes into it, and the caller takes them from the public fileSettings field.
	/// </summary>
	public class FileSettingsForm : System.Windows.Forms.Form
	{
		public FileSettings fileSettings;

		private System.Windows.Forms.Label labelInterrErr;
		private System.Windows.Forms.Label labelNonInterrErr;
		private System.Windows.Forms.Label labelCompleted;
		private System.Windows.Forms.NumericUpDown numericInterrErr;
		private System.Windows.Forms.NumericUpDown numericNonInterrErr;
		private System.Windows.Forms.NumericUpDown numericCompleted;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// When editable is false the values are only shown and OK is disabled.
		/// </summary>
		public FileSettingsForm(FileSettings fileSettings, bool editable)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.buttonOK.BackColor = RALRIRAColors.buttonColor;
			this.buttonCancel.BackColor = RALRIRAColors.buttonColor;

			this.fileSettings = fileSettings;
			// InitializeComponent must run first because it raises Maximum to 255. A Value above
			// the default Maximum of 100 would throw.
			numericInterrErr.Value = fileSettings.runInterrErrVolume;
			numericNonInterrErr.Value = fileSettings.runNonInterrErrVolume;
			numericCompleted.Value = fileSettings.experCompletedVolume;

			numericInterrErr.Enabled = editable;
			numericNonInterrErr.Enabled = editable;
			numericCompleted.Enabled = editable;
			buttonOK.Enabled = editable;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelInterrErr = new System.Windows.Forms.Label();
			this.labelNonInterrErr = new System.Windows.Forms.Label();
			this.labelCompleted = new System.Windows.Forms.Label();
			this.numericInterrErr = new System.Windows.Forms.NumericUpDown();
			this.numericNonInterrErr = new System.Windows.Forms.NumericUpDown();
			this.numericCompleted = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericInterrErr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericNonInterrErr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericCompleted)).BeginInit();
			this.SuspendLayout();
			// 
			// labelInterrErr
			// 
			this.labelInterrErr.Location = new System.Drawing.Point(16, 24);
			this.labelInterrErr.Name = "labelInterrErr";
			this.labelInterrErr.Size = new System.Drawing.Size(176, 20);
			this.labelInterrErr.TabIndex = 0;
			this.labelInterrErr.Text = "Run interrupted by an error";
			this.labelInterrErr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericInterrErr
			// 
			this.numericInterrErr.Location = new System.Drawing.Point(200, 24);
			this.numericInterrErr.Maximum = new decimal(new int[] {255, 0, 0, 0});
			this.numericInterrErr.Name = "numericInterrErr";
			this.numericInterrErr.Size = new System.Drawing.Size(64, 20);
			this.numericInterrErr.TabIndex = 1;
			// 
			// labelNonInterrErr
			// 
			this.labelNonInterrErr.Location = new System.Drawing.Point(16, 56);
			this.labelNonInterrErr.Name = "labelNonInterrErr";
			this.labelNonInterrErr.Size = new System.Drawing.Size(176, 20);
			this.labelNonInterrErr.TabIndex = 2;
			this.labelNonInterrErr.Text = "Error without interruption";
			this.labelNonInterrErr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericNonInterrErr
			// 
			this.numericNonInterrErr.Location = new System.Drawing.Point(200, 56);
			this.numericNonInterrErr.Maximum = new decimal(new int[] {255, 0, 0, 0});
			this.numericNonInterrErr.Name = "numericNonInterrErr";
			this.numericNonInterrErr.Size = new System.Drawing.Size(64, 20);
			this.numericNonInterrErr.TabIndex = 3;
			// 
			// labelCompleted
			// 
			this.labelCompleted.Location = new System.Drawing.Point(16, 88);
			this.labelCompleted.Name = "labelCompleted";
			this.labelCompleted.Size = new System.Drawing.Size(176, 20);
			this.labelCompleted.TabIndex = 4;
			this.labelCompleted.Text = "Experiment completed";
			this.labelCompleted.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericCompleted
			// 
			this.numericCompleted.Location = new System.Drawing.Point(200, 88);
			this.numericCompleted.Maximum = new decimal(new int[] {255, 0, 0, 0});
			this.numericCompleted.Name = "numericCompleted";
			this.numericCompleted.Size = new System.Drawing.Size(64, 20);
			this.numericCompleted.TabIndex = 5;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(48, 136);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(160, 136);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			// 
			// FileSettingsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 176);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.numericCompleted);
			this.Controls.Add(this.labelCompleted);
			this.Controls.Add(this.numericNonInterrErr);
			this.Controls.Add(this.labelNonInterrErr);
			this.Controls.Add(this.numericInterrErr);
			this.Controls.Add(this.labelInterrErr);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileSettingsForm";
			this.ShowInTaskbar = false;
			this.Text = "Sound settings";
			((System.ComponentModel.ISupportInitialize)(this.numericInterrErr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericNonInterrErr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericCompleted)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Mono does not always carry typed text into Value: parse it as the control does, within Minimum and Maximum.
			foreach (NumericUpDown numeric in new NumericUpDown[] { numericInterrErr, numericNonInterrErr, numericCompleted })
				typeof(UpDownBase).GetMethod("ValidateEditText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(numeric, null);
			// After that validation each Value lies between 0 and 255 with no decimal places, so
			// the byte cast keeps it exactly. Typed text such as 300 has already been clamped to
			// 255.
			fileSettings.runInterrErrVolume = (byte)numericInterrErr.Value;
			fileSettings.runNonInterrErrVolume = (byte)numericNonInterrErr.Value;
			fileSettings.experCompletedVolume = (byte)numericCompleted.Value;
			// OK has no DialogResult of its own, so setting it here closes the modal dialog only
			// after all three volumes are written.
			this.DialogResult = DialogResult.OK;
		}
	}
}
