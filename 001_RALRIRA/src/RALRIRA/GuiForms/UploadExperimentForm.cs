using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RALRIRA.Processes;
using RALRIRA.Utils;

namespace RALRIRA.GuiForms{
	/// <summary>
	/// Zusammenfassung für UploadExperimentForm.
	/// </summary>
	public class UploadExperimentForm : System.Windows.Forms.Form{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		private RALRIRA.Processes.ProcessUpload processUpload;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The process given here is the one the Cancel button reports to. It must not be null.
		/// </summary>
		public UploadExperimentForm(RALRIRA.Processes.ProcessUpload processUpload){
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.buttonCancel.BackColor = RALRIRAColors.buttonColor;

			this.processUpload = processUpload;
		}
		/// <summary>
		/// Methode mit der es möglich ist auszugeben, wie weit der Prozess schon fortgeschritten ist.
		/// </summary> 
		/// <param name="progress">Prozess-Wert</param>
		public void SetProgress(int progress){
			// ProgressBar throws ArgumentOutOfRangeException when the value lies outside
			// Minimum..Maximum, so call SetMaxValue before reporting progress against a larger
			// range.
			progressBar1.Value = progress;
		}

		/// <summary>
		/// Methode mit der es möglich ist den maximal erreichbaren Wert der ProgressBar-Anzeige zu setzen.
		/// </summary>
		/// <param name="maxValue">Maximaler Zahlenwert</param>
		public void SetMaxValue(int maxValue) {
			// If the new maximum is below the current value, the bar lowers its value to match.
			progressBar1.Maximum = maxValue;
		}
		
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen. 
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UploadExperimentForm));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(111, 152);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(24, 104);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(248, 23);
			this.progressBar1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 48);
			this.label1.TabIndex = 2;
			this.label1.Text = "Uploading experiment";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// UploadExperimentForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 189);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.buttonCancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UploadExperimentForm";
			this.ShowInTaskbar = false;
			this.Text = "Uploading experiment";
			this.Load += new System.EventHandler(this.UploadExperimentForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonCancel_Click(object sender, System.EventArgs e){
			// Cancel only tells the upload process to stop. The form does not close itself, so the
			// process must close it.
			processUpload.UserInterrupted();
		}

		private void UploadExperimentForm_Load(object sender, System.EventArgs e){
			
		}
	}
}
