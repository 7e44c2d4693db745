using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RALRIRA.Utils;
using RALRIRA.Processes;

namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Progress of the result download, with a watchdog: if no progress arrives within
	/// timerWatchdog's interval, the timer stops and calls processDownload.TimerElapsed().
	/// </summary>
	public class DownloadExperimentForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Timer timerWatchdog;
		private RALRIRA.Processes.ProcessDownload processDownload;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The watchdog is armed here, so it also fires if no progress ever arrives.
		/// </summary>
		public DownloadExperimentForm(RALRIRA.Processes.ProcessDownload processDownload, int maxProgressValue)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.processDownload = processDownload;
			this.progressBar1.Maximum = maxProgressValue;
			this.timerWatchdog.Start();
		}

		/// <summary>
		/// Shows the progress and re-arms the watchdog.
		/// </summary>
		public void SetProgressValue(int progress)
		{
			progressBar1.Value = progress;
			timerWatchdog.Stop();
			timerWatchdog.Start();
		}

		public void StopTimer()
		{
			timerWatchdog.Stop();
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
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timerWatchdog = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 48);
			this.label1.TabIndex = 0;
			this.label1.Text = "Downloading experiment";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(24, 104);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(248, 23);
			this.progressBar1.TabIndex = 1;
			// 
			// timerWatchdog
			// 
			this.timerWatchdog.Interval = 30000;
			this.timerWatchdog.Tick += new System.EventHandler(this.timerWatchdog_Tick);
			// 
			// DownloadExperimentForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 150);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.Name = "DownloadExperimentForm";
			this.ShowInTaskbar = false;
			this.Text = "Downloading experiment";
			this.ResumeLayout(false);

		}
		#endregion

		private void timerWatchdog_Tick(object sender, System.EventArgs e)
		{
			// One shot: TimerElapsed closes this form and may start a new download with a new form.
			timerWatchdog.Stop();
			processDownload.TimerElapsed();
		}
	}
}
