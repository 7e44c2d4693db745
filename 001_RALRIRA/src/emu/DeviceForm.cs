/*
 * Dialog that edits, in place, the caller's ArrayList of Device entries. The constructor lists the
 * device names. Selecting a name copies that device into the text boxes and numeric fields, and a
 * cleared selection blanks them. Add checks the fields, appends a new Device with the lowest free
 * devID and shows its name. Remove deletes the selected device. The list box and devicesList are
 * matched by device name, not by position.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace emu
{
	public class DeviceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.ListBox listBoxDev;
		private System.Windows.Forms.Button bAdd;
		private System.Windows.Forms.Button bRemove;
		private System.Windows.Forms.TextBox textBoxDev;
		private System.Collections.ArrayList devicesList;
		private System.Windows.Forms.TextBox textBoxHtn_serial;
		private System.Windows.Forms.TextBox textBoxMwa_serial;
		private System.Windows.Forms.NumericUpDown numericM16cmajor;
		private System.Windows.Forms.NumericUpDown numericM16cminor;
		private System.Windows.Forms.NumericUpDown numericC164major;
		private System.Windows.Forms.NumericUpDown numericC164minor;
		private System.Windows.Forms.NumericUpDown numericPicmajor;
		private System.Windows.Forms.NumericUpDown numericPicminor;
		private System.Windows.Forms.NumericUpDown numericDspmajor;
		private System.Windows.Forms.NumericUpDown numericDspminor;
		private System.Windows.Forms.NumericUpDown numericMwamajor;
		private System.Windows.Forms.NumericUpDown numericMwaminor;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private Device device;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because ShowInit fills listBoxDev, which only exists
		/// after it.
		/// </summary>
		public DeviceForm(ArrayList	devicesList)
		{
			InitializeComponent();
			this.devicesList = devicesList;
			ShowInit();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBoxDev = new System.Windows.Forms.ListBox();
			this.bOK = new System.Windows.Forms.Button();
			this.bAdd = new System.Windows.Forms.Button();
			this.bRemove = new System.Windows.Forms.Button();
			this.textBoxDev = new System.Windows.Forms.TextBox();
			this.textBoxHtn_serial = new System.Windows.Forms.TextBox();
			this.textBoxMwa_serial = new System.Windows.Forms.TextBox();
			this.numericM16cmajor = new System.Windows.Forms.NumericUpDown();
			this.numericM16cminor = new System.Windows.Forms.NumericUpDown();
			this.numericC164major = new System.Windows.Forms.NumericUpDown();
			this.numericC164minor = new System.Windows.Forms.NumericUpDown();
			this.numericPicmajor = new System.Windows.Forms.NumericUpDown();
			this.numericPicminor = new System.Windows.Forms.NumericUpDown();
			this.numericDspmajor = new System.Windows.Forms.NumericUpDown();
			this.numericDspminor = new System.Windows.Forms.NumericUpDown();
			this.numericMwamajor = new System.Windows.Forms.NumericUpDown();
			this.numericMwaminor = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericM16cmajor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericM16cminor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericC164major)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericC164minor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPicmajor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPicminor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDspmajor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDspminor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMwamajor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMwaminor)).BeginInit();
			this.SuspendLayout();
			// 
			// listBoxDev
			// 
			this.listBoxDev.Location = new System.Drawing.Point(32, 24);
			this.listBoxDev.Name = "listBoxDev";
			this.listBoxDev.Size = new System.Drawing.Size(120, 95);
			this.listBoxDev.TabIndex = 0;
			this.listBoxDev.SelectedIndexChanged += new System.EventHandler(this.listBoxDev_SelectedIndexChanged);
			// 
			// bOK
			// 
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(352, 32);
			this.bOK.Name = "bOK";
			this.bOK.TabIndex = 1;
			this.bOK.Text = "OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bAdd
			// 
			this.bAdd.Location = new System.Drawing.Point(200, 24);
			this.bAdd.Name = "bAdd";
			this.bAdd.TabIndex = 2;
			this.bAdd.Text = "Add";
			this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
			// 
			// bRemove
			// 
			this.bRemove.Location = new System.Drawing.Point(200, 64);
			this.bRemove.Name = "bRemove";
			this.bRemove.TabIndex = 3;
			this.bRemove.Text = "Remove";
			this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
			// 
			// textBoxDev
			// 
			this.textBoxDev.Location = new System.Drawing.Point(288, 104);
			this.textBoxDev.MaxLength = 20;
			this.textBoxDev.Name = "textBoxDev";
			this.textBoxDev.TabIndex = 4;
			this.textBoxDev.Text = "";
			// 
			// textBoxHtn_serial
			// 
			this.textBoxHtn_serial.Location = new System.Drawing.Point(152, 144);
			this.textBoxHtn_serial.MaxLength = 8;
			this.textBoxHtn_serial.Name = "textBoxHtn_serial";
			this.textBoxHtn_serial.TabIndex = 5;
			this.textBoxHtn_serial.Text = "";
			// 
			// textBoxMwa_serial
			// 
			this.textBoxMwa_serial.Location = new System.Drawing.Point(152, 176);
			this.textBoxMwa_serial.MaxLength = 8;
			this.textBoxMwa_serial.Name = "textBoxMwa_serial";
			this.textBoxMwa_serial.TabIndex = 6;
			this.textBoxMwa_serial.Text = "";
			// 
			// numericM16cmajor
			// 
			this.numericM16cmajor.Location = new System.Drawing.Point(152, 208);
			this.numericM16cmajor.Name = "numericM16cmajor";
			this.numericM16cmajor.Size = new System.Drawing.Size(48, 20);
			this.numericM16cmajor.TabIndex = 7;
			// 
			// numericM16cminor
			// 
			this.numericM16cminor.Location = new System.Drawing.Point(208, 208);
			this.numericM16cminor.Name = "numericM16cminor";
			this.numericM16cminor.Size = new System.Drawing.Size(48, 20);
			this.numericM16cminor.TabIndex = 8;
			// 
			// numericC164major
			// 
			this.numericC164major.Location = new System.Drawing.Point(152, 240);
			this.numericC164major.Name = "numericC164major";
			this.numericC164major.Size = new System.Drawing.Size(48, 20);
			this.numericC164major.TabIndex = 9;
			// 
			// numericC164minor
			// 
			this.numericC164minor.Location = new System.Drawing.Point(208, 240);
			this.numericC164minor.Name = "numericC164minor";
			this.numericC164minor.Size = new System.Drawing.Size(48, 20);
			this.numericC164minor.TabIndex = 10;
			// 
			// numericPicmajor
			// 
			this.numericPicmajor.Location = new System.Drawing.Point(152, 272);
			this.numericPicmajor.Name = "numericPicmajor";
			this.numericPicmajor.Size = new System.Drawing.Size(48, 20);
			this.numericPicmajor.TabIndex = 11;
			// 
			// numericPicminor
			// 
			this.numericPicminor.Location = new System.Drawing.Point(208, 272);
			this.numericPicminor.Name = "numericPicminor";
			this.numericPicminor.Size = new System.Drawing.Size(48, 20);
			this.numericPicminor.TabIndex = 12;
			// 
			// numericDspmajor
			// 
			this.numericDspmajor.Location = new System.Drawing.Point(152, 304);
			this.numericDspmajor.Name = "numericDspmajor";
			this.numericDspmajor.Size = new System.Drawing.Size(48, 20);
			this.numericDspmajor.TabIndex = 13;
			this.numericDspmajor.ValueChanged += new System.EventHandler(this.numericDspmajor_ValueChanged);
			// 
			// numericDspminor
			// 
			this.numericDspminor.Location = new System.Drawing.Point(208, 304);
			this.numericDspminor.Name = "numericDspminor";
			this.numericDspminor.Size = new System.Drawing.Size(48, 20);
			this.numericDspminor.TabIndex = 14;
			// 
			// numericMwamajor
			// 
			this.numericMwamajor.Location = new System.Drawing.Point(152, 336);
			this.numericMwamajor.Name = "numericMwamajor";
			this.numericMwamajor.Size = new System.Drawing.Size(48, 20);
			this.numericMwamajor.TabIndex = 15;
			// 
			// numericMwaminor
			// 
			this.numericMwaminor.Location = new System.Drawing.Point(208, 336);
			this.numericMwaminor.Name = "numericMwaminor";
			this.numericMwaminor.Size = new System.Drawing.Size(48, 20);
			this.numericMwaminor.TabIndex = 16;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 208);
			this.label1.Name = "label1";
			this.label1.TabIndex = 17;
			this.label1.Text = "SW version M16C";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 240);
			this.label2.Name = "label2";
			this.label2.TabIndex = 18;
			this.label2.Text = "SW version C164";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 272);
			this.label3.Name = "label3";
			this.label3.TabIndex = 19;
			this.label3.Text = "SW version PIC";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(24, 304);
			this.label4.Name = "label4";
			this.label4.TabIndex = 20;
			this.label4.Text = "SW version DSP";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 336);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 23);
			this.label5.TabIndex = 21;
			this.label5.Text = "SW version 96-well Shuttle";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(200, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(80, 23);
			this.label6.TabIndex = 22;
			this.label6.Text = "Device name";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(56, 144);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 23);
			this.label7.TabIndex = 23;
			this.label7.Text = "HTN serial";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(56, 176);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 23);
			this.label8.TabIndex = 24;
			this.label8.Text = "96-well Shuttle serial";
			// 
			// DeviceForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 461);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numericMwaminor);
			this.Controls.Add(this.numericMwamajor);
			this.Controls.Add(this.numericDspminor);
			this.Controls.Add(this.numericDspmajor);
			this.Controls.Add(this.numericPicminor);
			this.Controls.Add(this.numericPicmajor);
			this.Controls.Add(this.numericC164minor);
			this.Controls.Add(this.numericC164major);
			this.Controls.Add(this.numericM16cminor);
			this.Controls.Add(this.numericM16cmajor);
			this.Controls.Add(this.textBoxMwa_serial);
			this.Controls.Add(this.textBoxHtn_serial);
			this.Controls.Add(this.textBoxDev);
			this.Controls.Add(this.bRemove);
			this.Controls.Add(this.bAdd);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.listBoxDev);
			this.Name = "DeviceForm";
			this.Text = "Devices";
			((System.ComponentModel.ISupportInitialize)(this.numericM16cmajor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericM16cminor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericC164major)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericC164minor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPicmajor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPicminor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDspmajor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDspminor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMwamajor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMwaminor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Every element of devicesList must be a Device, since foreach casts each one. Names are
		/// added in list order.
		/// </summary>
		private void ShowInit()
		{
			Device dev;			
			foreach(Device dev1 in devicesList)
			{
				dev = dev1;
				listBoxDev.Items.Add(dev.devname);
			}
		}
		//------------------------------------------------------------------------------
		private void bAdd_Click(object sender, System.EventArgs e)
		{
			// The name comparison is exact and case-sensitive. A duplicate name shows its message
			// during the loop, and an empty-field message can then follow, so one click can raise
			// two message boxes.
			bool equal =false;
			Device dev;
			//Look for same name
			foreach (object dev1 in devicesList)
			{
				dev = (Device) dev1;
				if(textBoxDev.Text == dev.devname)
				{
					Functions.ShowError("Name already exists");
					equal = true;
				}
			}
			//check fields filled
			if(textBoxHtn_serial.Text=="")
				Functions.ShowError("Fill HTN serial  field");
			else if(textBoxMwa_serial.Text=="")
				Functions.ShowError("Fill 96-well Shuttle serial  field");
			else if(textBoxDev.Text=="")
				Functions.ShowError("Fill device name field");
			else if(!equal)
			{
				//Not repeated name	
				listBoxDev.Items.Add(textBoxDev.Text);
				// The NumericUpDown values are decimals cast to uint. With the designer setting no
				// range, they are whole numbers from 0 to 100.
				device = new Device();
				device.devname = textBoxDev.Text;
				device.htnSerial = textBoxHtn_serial.Text;
				device.mwaSerial = textBoxMwa_serial.Text;
				device.capabilities = 0;
				device.C164major = (uint) numericC164major.Value;
				device.C164minor = (uint) numericC164minor.Value;
				device.DSPmajor = (uint) numericDspmajor.Value;
				device.DSPminor = (uint) numericDspminor.Value;
				device.PICmajor = (uint) numericPicmajor.Value;
				device.PICminor = (uint) numericPicminor.Value;
				device.M16major = (uint) numericM16cmajor.Value;
				device.M16minor = (uint) numericM16cminor.Value;
				device.MWAmajor = (uint) numericMwamajor.Value;
				device.MWAminor = (uint) numericMwaminor.Value;
				
				// Searches for the lowest non-negative ID not yet in use. For example, with IDs
				// {0, 1, 3}, 0 and 1 are taken, 2 is free, so devID is 2. Each try rescans the
				// whole list.
				bool found = false;
				bool devIDused = false;
				int devID =0;

				while(!found)
				{
					devIDused = false;
					foreach (object dev1 in devicesList)
					{
						dev = (Device) dev1;
						if(devID == dev.devID)
						{
							devIDused = true;
						}
					}

					if(devIDused)
					{
						devID++;
					}
					else
					{
						found = true;
					}
				}
				device.devID = devID;
				devicesList.Add(device);
			}
		}
		//------------------------------------------------------------------------------
		private void bOK_Click(object sender, System.EventArgs e)
		{
		
		}
		//------------------------------------------------------------------------------
		private void bRemove_Click(object sender, System.EventArgs e)
		{
			// If several devices shared the selected name, the last one in the list would be
			// picked. Add rejects duplicate names, so normally at most one matches.
			bool	found =false;
			Device dev = null;

			if(listBoxDev.SelectedIndex != -1)
			{
				//Get the device
				foreach (Device dev1 in devicesList)
				{
					if((string)listBoxDev.SelectedItem == dev1.devname)
					{
						dev = dev1;
						found = true;
					}
				}
			}
			//Delete device from arraylist
			if(found)
			{
				//Delete from arraylist
				devicesList.Remove(dev);
				//Remove from ListBox
				listBoxDev.Items.RemoveAt(listBoxDev.SelectedIndex);
			}
		}
		//-----------------------------------------------------------------------------------------------
		private void textBoxSwMWA_TextChanged(object sender, System.EventArgs e)
		{
		
		}
		//-----------------------------------------------------------------------------------------------
		private void listBoxDev_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Assigning Value throws ArgumentOutOfRangeException for a number outside the
			// control's range, which is 0 to 100 because the designer sets none. So a stored
			// version above 100 fails here.
			if(listBoxDev.SelectedIndex != -1)
			{
				//There is an index
				foreach (Device dev in devicesList)
				{
					if((string)listBoxDev.SelectedItem == dev.devname)
					{
						textBoxDev.Text = dev.devname;
						textBoxHtn_serial.Text = dev.htnSerial;
						textBoxMwa_serial.Text = dev.mwaSerial;
						numericC164major.Value = dev.C164major;
						numericC164minor.Value = dev.C164minor;
						numericDspmajor.Value = dev.DSPmajor;
						numericDspminor.Value = dev.DSPminor;
						numericPicmajor.Value = dev.PICmajor;
						numericPicminor.Value = dev.PICminor;
						numericM16cmajor.Value = dev.M16major;
						numericM16cminor.Value = dev.M16minor;
						numericMwamajor.Value = dev.MWAmajor;
						numericMwaminor.Value = dev.MWAminor;
					}
				}
			}
			else
			{
				//New device
				textBoxDev.Text = "";
				textBoxHtn_serial.Text = "";
				textBoxMwa_serial.Text = "";
				numericC164major.Value = 0;
				numericC164minor.Value = 0;
				numericDspmajor.Value = 0;
				numericDspminor.Value = 0;
				numericPicmajor.Value = 0;
				numericPicminor.Value = 0;
				numericM16cmajor.Value = 0;
				numericM16cminor.Value = 0;
				numericMwamajor.Value = 0;
				numericMwaminor.Value = 0;
			}
		}
		//-----------------------------------------------------------------------------------------------
		private void numericDspmajor_ValueChanged(object sender, System.EventArgs e)
		{
		
		}
		//-----------------------------------------------------------------------------------------------
	}
}
