using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RALRIRA.Utils;

namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Version details of the program, the connected device, the device library and the pulse
	/// definitions. The constructor fills listView1 (label, value) in versionItems order, so the
	/// rows can be read without showing the window.
	/// </summary>
	public class VersionWindow : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeaderItem;
		private System.Windows.Forms.ColumnHeader columnHeaderValue;
		private System.Windows.Forms.Button buttonOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// acceptedDevice and dllVersion of mainForm may be null (no device, no answer from the
		/// library yet); their rows then show "-".
		/// </summary>
		public VersionWindow(RALRIRA.MainForm mainForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.buttonOK.BackColor = RALRIRAColors.buttonColor;

			string pcVersion = Constants.ralriraVersionMajor + "." + Constants.ralriraVersionMinor;
			DllInterface.Device dev = mainForm.acceptedDevice;
			RALRIRA.Storage.DllVersion dll = mainForm.dllVersion;

			string[][] rows = new string[Enum.GetValues(typeof(versionItems)).Length][];
			rows[(int)versionItems.pcSoftVersion] = new string[] {"PC software version", pcVersion};
			rows[(int)versionItems.nufeSerial] = new string[] {"Device serial number", dev == null ? "-" : dev.htn_serial};
			rows[(int)versionItems.nufeSoftVersion] = new string[] {"Device software version", dev == null ? "-" : Ver(dev.m16c)};
			rows[(int)versionItems.shuttleSerial] = new string[] {"Shuttle serial number", dev == null ? "-" : dev.mwa_serial};
			rows[(int)versionItems.shuttleSoftVersion] = new string[] {"Shuttle software version", dev == null ? "-" : Ver(dev.mwa)};
			rows[(int)versionItems.nufeM16cVersion] = new string[] {"Device M16C version", dev == null ? "-" : Ver(dev.m16c)};
			rows[(int)versionItems.nufeC164Version] = new string[] {"Device C164 version", dev == null ? "-" : Ver(dev.c164)};
			rows[(int)versionItems.nufePicVersion] = new string[] {"Device PIC version", dev == null ? "-" : Ver(dev.pic)};
			rows[(int)versionItems.nufeDSPVersion] = new string[] {"Device DSP version", dev == null ? "-" : Ver(dev.dsp)};
			rows[(int)versionItems.pcAppVersion] = new string[] {"PC application version", pcVersion};
			rows[(int)versionItems.pcDllVersion] = new string[] {"PC DLL version", dll == null || !dll.result ? "-" : dll.major + "." + dll.minor};
			rows[(int)versionItems.pulseDefintionVersion] = new string[] {"Pulse definition version", mainForm.ctcPc.programPulseDef.Version};

			foreach (string[] row in rows)
				listView1.Items.Add(new ListViewItem(row));
		}

		private static string Ver(DllInterface.SW_VERSION v)
		{
			return v.major + "." + v.minor;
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
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeaderItem = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeaderItem,
																						this.columnHeaderValue});
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(16, 16);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(360, 232);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderItem
			// 
			this.columnHeaderItem.Text = "Item";
			this.columnHeaderItem.Width = 200;
			// 
			// columnHeaderValue
			// 
			this.columnHeaderValue.Text = "Version";
			this.columnHeaderValue.Width = 136;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(158, 264);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// VersionWindow
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 301);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.listView1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VersionWindow";
			this.ShowInTaskbar = false;
			this.Text = "Version details";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
