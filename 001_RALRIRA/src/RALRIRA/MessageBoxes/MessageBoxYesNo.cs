/*
 * Shows a fixed-size confirmation dialog with a centred message and Yes and No buttons; the
 * buttons carry DialogResult.Yes and DialogResult.No, so a dialog opened with ShowDialog closes
 * with that result.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA.MessageBoxes
{
	/// <summary>
	/// Summary description for MessageBoxYesNo.
	/// </summary>
	public class MessageBoxYesNo : System.Windows.Forms.Form
	{


		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Colours are applied after InitializeComponent, replacing the designer's default button
		/// colour with the application's palette.
		/// </summary>
		public MessageBoxYesNo(string message)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			
			button1.BackColor = RALRIRAColors.buttonColor;				
			button2.BackColor = RALRIRAColors.buttonColor;				
					
			// The label is 280 by 112 with centred text, so a long message is wrapped and clipped
			// to that area.
			this.label1.Text = message;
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessageBoxYesNo));
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(280, 112);
			this.label1.TabIndex = 0;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.button1.Location = new System.Drawing.Point(48, 120);
			this.button1.Name = "button1";
			this.button1.TabIndex = 1;
			this.button1.Text = "Yes";
			// 
			// button2
			// 
			this.button2.BackColor = System.Drawing.SystemColors.Control;
			this.button2.DialogResult = System.Windows.Forms.DialogResult.No;
			this.button2.Location = new System.Drawing.Point(160, 120);
			this.button2.Name = "button2";
			this.button2.TabIndex = 2;
			this.button2.Text = "No";
			// 
			// MessageBoxYesNo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 150);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(300, 184);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 184);
			this.Name = "MessageBoxYesNo";
			this.Text = "Confirm";
			this.ResumeLayout(false);

		}

	}
}
