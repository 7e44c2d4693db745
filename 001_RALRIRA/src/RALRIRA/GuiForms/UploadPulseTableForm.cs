using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RALRIRA.Utils;

namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Progress of a pulse table upload. It has no buttons; ProcessUploadPulseTable.closeForm
	/// closes it when the library answers.
	/// </summary>
	public class UploadPulseTableForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UploadPulseTableForm() : this("Uploading pulse table")
		{
		}

		/// <summary>
		/// The same window for another upload, under its own title.
		/// </summary>
		protected UploadPulseTableForm(string title)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.Text = label1.Text = title;
		}

		/// <summary>
		/// Shows the progress (0 to 100) and the message of the library's progress callback.
		/// </summary>
		public void ProgressReported(int progress, string message)
		{
			progressBar1.Value = progress;
			labelMessage.Text = message;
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
			this.label1 = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 24);
			this.label1.TabIndex = 0;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(24, 56);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(248, 40);
			this.labelMessage.TabIndex = 1;
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(24, 104);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(248, 23);
			this.progressBar1.TabIndex = 2;
			// 
			// UploadPulseTableForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 150);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.label1);
			this.Name = "UploadPulseTableForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
