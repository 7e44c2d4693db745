using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RALRIRA.Utils;
using RALRIRA.Processes;

namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Summary description for UploadSoftwareForm1.
	/// </summary>
	public class UploadSoftwareForm1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		protected RALRIRA.Processes.ProcessUploadSoftware processUploadSoftware;

	    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// uploadSoft is kept for both buttons and must not be null, or either click throws.
		/// </summary>
		public UploadSoftwareForm1(RALRIRA.Processes.ProcessUploadSoftware uploadSoft)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.buttonNo.BackColor = RALRIRAColors.buttonColor;				
			this.buttonYes.BackColor = RALRIRAColors.buttonColor;				
			this.processUploadSoftware = uploadSoft;
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			//method override - to make controls enabled even if the form's modal, see #Event Procedures# in
			//MSDN help(i.e.change class styles only disable sys menu so X is not active)
			get
			{
				CreateParams createParams = base.CreateParams;
				// The value is assigned, not combined, so any class styles the base form set are
				// replaced by these two.
				createParams.ClassStyle= (int)8 | 512;
				return createParams;
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UploadSoftwareForm1));
			this.label1 = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(152, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Uploading software";
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(56, 80);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(320, 136);
			this.labelMessage.TabIndex = 1;
			this.labelMessage.Text = "The Nucleofector Software needs to be updated. If unsaved results exist on the Nucleofector then an update will cause loss of this data. Do you want to start an automatic update of the software (this can take up to 30 minutes)";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonYes
			// 
			this.buttonYes.Location = new System.Drawing.Point(88, 256);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.TabIndex = 2;
			this.buttonYes.Text = "Yes";
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// buttonNo
			// 
			this.buttonNo.Location = new System.Drawing.Point(248, 256);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.TabIndex = 3;
			this.buttonNo.Text = "No";
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// UploadSoftwareForm1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 317);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UploadSoftwareForm1";
			this.ShowInTaskbar = false;
			this.Text = "Uploading software";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonNo_Click(object sender, System.EventArgs e)
		{
			Close();
			// The form closes first, and CompatibilityFailed then runs with this form no longer
			// shown.
			processUploadSoftware.CompatibilityFailed("The software is incompatible with the connected devices, therefore you will be logged out!");
		}

		protected virtual void buttonYes_Click(object sender, System.EventArgs e)
		{
			// Modal with this form as owner: this form stays open behind it, and the handler
			// returns only when the next step closes.
			processUploadSoftware.CreateUploadForm2().ShowDialog(this);
		}
	}
}
