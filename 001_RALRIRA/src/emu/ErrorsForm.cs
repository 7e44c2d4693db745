/*
 * Lets a user choose which error strings a Device holds, with one check box per caption from
 * "Error 0" to "Error 22". The constructor calls ShowInit, which ticks every box whose Text equals
 * an entry in dev.errors. Pressing OK runs bOK_Click, which clears that list and refills it from
 * the checked boxes. Each caption is both the label shown and the exact value stored, so renaming
 * a box changes what is matched and saved. Cancel has no handler and leaves the list as it was.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace emu{
	/// <summary>
	/// Zusammenfassung für ErrorsForm.
	/// </summary>
	public class ErrorsForm : System.Windows.Forms.Form{
		private System.Windows.Forms.CheckBox checkBoxErr0;
		private System.Windows.Forms.CheckBox checkBoxErr1;
		private System.Windows.Forms.CheckBox checkBoxErr2;
		private System.Windows.Forms.CheckBox checkBoxErr3;
		private System.Windows.Forms.CheckBox checkBoxErr4;
		private System.Windows.Forms.CheckBox checkBoxErr5;
		private System.Windows.Forms.CheckBox checkBoxErr6;
		private System.Windows.Forms.CheckBox checkBoxErr7;
		private System.Windows.Forms.CheckBox checkBoxErr8;
		private System.Windows.Forms.CheckBox checkBoxErr9;
		private System.Windows.Forms.CheckBox checkBoxErr19;
		private System.Windows.Forms.CheckBox checkBoxErr18;
		private System.Windows.Forms.CheckBox checkBoxErr17;
		private System.Windows.Forms.CheckBox checkBoxErr16;
		private System.Windows.Forms.CheckBox checkBoxErr15;
		private System.Windows.Forms.CheckBox checkBoxErr14;
		private System.Windows.Forms.CheckBox checkBoxErr13;
		private System.Windows.Forms.CheckBox checkBoxErr12;
		private System.Windows.Forms.CheckBox checkBoxErr11;
		private System.Windows.Forms.CheckBox checkBoxErr10;
		private System.Windows.Forms.CheckBox checkBoxErr20;
		private System.Windows.Forms.CheckBox checkBoxErr21;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOK;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Device whose errors collection is read on opening and rewritten on OK; the form changes
		/// that collection itself, not a copy.
		/// </summary>
		private Device dev;
		private System.Windows.Forms.CheckBox checkBoxErr22;

		public ErrorsForm(Device dev){
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			// Set dev after InitializeComponent, which creates the boxes that ShowInit ticks, and
			// before ShowInit, which reads dev.errors.
			this.dev = dev;
			ShowInit();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing ){
			// Disposes the designer container only on an explicit Dispose call, then lets the base
			// form release its own resources.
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
		private void InitializeComponent(){
			this.checkBoxErr0 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr1 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr2 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr3 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr4 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr5 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr6 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr7 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr8 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr9 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr19 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr18 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr17 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr16 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr15 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr14 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr13 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr12 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr11 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr10 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr20 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr21 = new System.Windows.Forms.CheckBox();
			this.checkBoxErr22 = new System.Windows.Forms.CheckBox();
			this.bCancel = new System.Windows.Forms.Button();
			this.bOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkBoxErr0
			// 
			this.checkBoxErr0.Location = new System.Drawing.Point(24, 16);
			this.checkBoxErr0.Name = "checkBoxErr0";
			this.checkBoxErr0.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr0.TabIndex = 0;
			this.checkBoxErr0.Text = "Error 0";
			// 
			// checkBoxErr1
			// 
			this.checkBoxErr1.Location = new System.Drawing.Point(24, 64);
			this.checkBoxErr1.Name = "checkBoxErr1";
			this.checkBoxErr1.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr1.TabIndex = 1;
			this.checkBoxErr1.Text = "Error 1";
			// 
			// checkBoxErr2
			// 
			this.checkBoxErr2.Location = new System.Drawing.Point(24, 112);
			this.checkBoxErr2.Name = "checkBoxErr2";
			this.checkBoxErr2.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr2.TabIndex = 2;
			this.checkBoxErr2.Text = "Error 2";
			// 
			// checkBoxErr3
			// 
			this.checkBoxErr3.Location = new System.Drawing.Point(24, 160);
			this.checkBoxErr3.Name = "checkBoxErr3";
			this.checkBoxErr3.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr3.TabIndex = 3;
			this.checkBoxErr3.Text = "Error 3";
			// 
			// checkBoxErr4
			// 
			this.checkBoxErr4.Location = new System.Drawing.Point(24, 208);
			this.checkBoxErr4.Name = "checkBoxErr4";
			this.checkBoxErr4.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr4.TabIndex = 4;
			this.checkBoxErr4.Text = "Error 4";
			// 
			// checkBoxErr5
			// 
			this.checkBoxErr5.Location = new System.Drawing.Point(24, 256);
			this.checkBoxErr5.Name = "checkBoxErr5";
			this.checkBoxErr5.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr5.TabIndex = 5;
			this.checkBoxErr5.Text = "Error 5";
			// 
			// checkBoxErr6
			// 
			this.checkBoxErr6.Location = new System.Drawing.Point(24, 304);
			this.checkBoxErr6.Name = "checkBoxErr6";
			this.checkBoxErr6.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr6.TabIndex = 6;
			this.checkBoxErr6.Text = "Error 6";
			// 
			// checkBoxErr7
			// 
			this.checkBoxErr7.Location = new System.Drawing.Point(24, 352);
			this.checkBoxErr7.Name = "checkBoxErr7";
			this.checkBoxErr7.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr7.TabIndex = 7;
			this.checkBoxErr7.Text = "Error 7";
			// 
			// checkBoxErr8
			// 
			this.checkBoxErr8.Location = new System.Drawing.Point(24, 400);
			this.checkBoxErr8.Name = "checkBoxErr8";
			this.checkBoxErr8.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr8.TabIndex = 8;
			this.checkBoxErr8.Text = "Error 8";
			// 
			// checkBoxErr9
			// 
			this.checkBoxErr9.Location = new System.Drawing.Point(24, 448);
			this.checkBoxErr9.Name = "checkBoxErr9";
			this.checkBoxErr9.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr9.TabIndex = 9;
			this.checkBoxErr9.Text = "Error 9";
			// 
			// checkBoxErr19
			// 
			this.checkBoxErr19.Location = new System.Drawing.Point(328, 448);
			this.checkBoxErr19.Name = "checkBoxErr19";
			this.checkBoxErr19.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr19.TabIndex = 19;
			this.checkBoxErr19.Text = "Error 19";
			// 
			// checkBoxErr18
			// 
			this.checkBoxErr18.Location = new System.Drawing.Point(328, 400);
			this.checkBoxErr18.Name = "checkBoxErr18";
			this.checkBoxErr18.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr18.TabIndex = 18;
			this.checkBoxErr18.Text = "Error 18";
			// 
			// checkBoxErr17
			// 
			this.checkBoxErr17.Location = new System.Drawing.Point(328, 352);
			this.checkBoxErr17.Name = "checkBoxErr17";
			this.checkBoxErr17.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr17.TabIndex = 17;
			this.checkBoxErr17.Text = "Error 17";
			// 
			// checkBoxErr16
			// 
			this.checkBoxErr16.Location = new System.Drawing.Point(328, 304);
			this.checkBoxErr16.Name = "checkBoxErr16";
			this.checkBoxErr16.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr16.TabIndex = 16;
			this.checkBoxErr16.Text = "Error 16";
			// 
			// checkBoxErr15
			// 
			this.checkBoxErr15.Location = new System.Drawing.Point(328, 256);
			this.checkBoxErr15.Name = "checkBoxErr15";
			this.checkBoxErr15.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr15.TabIndex = 15;
			this.checkBoxErr15.Text = "Error 15";
			// 
			// checkBoxErr14
			// 
			this.checkBoxErr14.Location = new System.Drawing.Point(328, 208);
			this.checkBoxErr14.Name = "checkBoxErr14";
			this.checkBoxErr14.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr14.TabIndex = 14;
			this.checkBoxErr14.Text = "Error 14";
			// 
			// checkBoxErr13
			// 
			this.checkBoxErr13.Location = new System.Drawing.Point(328, 160);
			this.checkBoxErr13.Name = "checkBoxErr13";
			this.checkBoxErr13.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr13.TabIndex = 13;
			this.checkBoxErr13.Text = "Error 13";
			// 
			// checkBoxErr12
			// 
			this.checkBoxErr12.Location = new System.Drawing.Point(328, 112);
			this.checkBoxErr12.Name = "checkBoxErr12";
			this.checkBoxErr12.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr12.TabIndex = 12;
			this.checkBoxErr12.Text = "Error 12";
			// 
			// checkBoxErr11
			// 
			this.checkBoxErr11.Location = new System.Drawing.Point(328, 64);
			this.checkBoxErr11.Name = "checkBoxErr11";
			this.checkBoxErr11.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr11.TabIndex = 11;
			this.checkBoxErr11.Text = "Error 11";
			// 
			// checkBoxErr10
			// 
			this.checkBoxErr10.Location = new System.Drawing.Point(328, 16);
			this.checkBoxErr10.Name = "checkBoxErr10";
			this.checkBoxErr10.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr10.TabIndex = 10;
			this.checkBoxErr10.Text = "Error 10";
			// 
			// checkBoxErr20
			// 
			this.checkBoxErr20.Location = new System.Drawing.Point(632, 16);
			this.checkBoxErr20.Name = "checkBoxErr20";
			this.checkBoxErr20.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr20.TabIndex = 20;
			this.checkBoxErr20.Text = "Error 20";
			// 
			// checkBoxErr21
			// 
			this.checkBoxErr21.Location = new System.Drawing.Point(632, 64);
			this.checkBoxErr21.Name = "checkBoxErr21";
			this.checkBoxErr21.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr21.TabIndex = 21;
			this.checkBoxErr21.Text = "Error 21";
			// 
			// checkBoxErr22
			// 
			this.checkBoxErr22.Location = new System.Drawing.Point(632, 112);
			this.checkBoxErr22.Name = "checkBoxErr22";
			this.checkBoxErr22.Size = new System.Drawing.Size(104, 24);
			this.checkBoxErr22.TabIndex = 22;
			this.checkBoxErr22.Text = "Error 22";
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(704, 424);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 23;
			this.bCancel.Text = "Cancel";
			// 
			// bOK
			// 
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(576, 424);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(75, 23);
			this.bOK.TabIndex = 24;
			this.bOK.Text = "OK";
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// ErrorsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(968, 565);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.checkBoxErr22);
			this.Controls.Add(this.checkBoxErr21);
			this.Controls.Add(this.checkBoxErr20);
			this.Controls.Add(this.checkBoxErr19);
			this.Controls.Add(this.checkBoxErr18);
			this.Controls.Add(this.checkBoxErr17);
			this.Controls.Add(this.checkBoxErr16);
			this.Controls.Add(this.checkBoxErr15);
			this.Controls.Add(this.checkBoxErr14);
			this.Controls.Add(this.checkBoxErr13);
			this.Controls.Add(this.checkBoxErr12);
			this.Controls.Add(this.checkBoxErr11);
			this.Controls.Add(this.checkBoxErr10);
			this.Controls.Add(this.checkBoxErr9);
			this.Controls.Add(this.checkBoxErr8);
			this.Controls.Add(this.checkBoxErr7);
			this.Controls.Add(this.checkBoxErr6);
			this.Controls.Add(this.checkBoxErr5);
			this.Controls.Add(this.checkBoxErr4);
			this.Controls.Add(this.checkBoxErr3);
			this.Controls.Add(this.checkBoxErr2);
			this.Controls.Add(this.checkBoxErr1);
			this.Controls.Add(this.checkBoxErr0);
			this.Name = "ErrorsForm";
			this.Text = "ErrorsForm";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Matches by exact caption text. A string that equals no caption is skipped, and a
		/// repeated string just ticks the same box again. Boxes are never unticked here, so any box
		/// without a match keeps the unchecked state the designer gives it. Example: errors holding
		/// "Error 3", "Error 17" and "foo" tick boxes 3 and 17 only.
		/// </summary>
		private void ShowInit(){
			foreach(string str in dev.errors)
				if(checkBoxErr0.Text == str) checkBoxErr0.Checked = true;
				else if(checkBoxErr1.Text == str) checkBoxErr1.Checked = true;
				else if(checkBoxErr2.Text == str) checkBoxErr2.Checked = true;
				else if(checkBoxErr3.Text == str) checkBoxErr3.Checked = true;
				else if(checkBoxErr4.Text == str) checkBoxErr4.Checked = true;
				else if(checkBoxErr5.Text == str) checkBoxErr5.Checked = true;
				else if(checkBoxErr6.Text == str) checkBoxErr6.Checked = true;
				else if(checkBoxErr7.Text == str) checkBoxErr7.Checked = true;
				else if(checkBoxErr8.Text == str) checkBoxErr8.Checked = true;
				else if(checkBoxErr9.Text == str) checkBoxErr9.Checked = true;
				else if(checkBoxErr10.Text == str) checkBoxErr10.Checked = true;
				else if(checkBoxErr11.Text == str) checkBoxErr11.Checked = true;
				else if(checkBoxErr12.Text == str) checkBoxErr12.Checked = true;
				else if(checkBoxErr13.Text == str) checkBoxErr13.Checked = true;
				else if(checkBoxErr14.Text == str) checkBoxErr14.Checked = true;
				else if(checkBoxErr15.Text == str) checkBoxErr15.Checked = true;
				else if(checkBoxErr16.Text == str) checkBoxErr16.Checked = true;
				else if(checkBoxErr17.Text == str) checkBoxErr17.Checked = true;
				else if(checkBoxErr18.Text == str) checkBoxErr18.Checked = true;
				else if(checkBoxErr19.Text == str) checkBoxErr19.Checked = true;
				else if(checkBoxErr20.Text == str) checkBoxErr20.Checked = true;
				else if(checkBoxErr21.Text == str) checkBoxErr21.Checked = true;
				else if(checkBoxErr22.Text == str) checkBoxErr22.Checked = true;
		}

		/// <summary>
		/// Rebuilds the list instead of merging, so unticking a box removes that error and any
		/// entry that matched no caption is lost. Example: a list of "Error 3" and "foo", with box
		/// 5 then ticked by the user, becomes "Error 3", "Error 5".
		/// </summary>
		private void bOK_Click(object sender, System.EventArgs e){
			dev.errors.Clear();
			if(checkBoxErr0.Checked) dev.errors.Add(checkBoxErr0.Text);
			if(checkBoxErr1.Checked) dev.errors.Add(checkBoxErr1.Text);
			if(checkBoxErr2.Checked) dev.errors.Add(checkBoxErr2.Text);
			if(checkBoxErr3.Checked) dev.errors.Add(checkBoxErr3.Text);
			if(checkBoxErr4.Checked) dev.errors.Add(checkBoxErr4.Text);
			if(checkBoxErr5.Checked) dev.errors.Add(checkBoxErr5.Text);
			if(checkBoxErr6.Checked) dev.errors.Add(checkBoxErr6.Text);
			if(checkBoxErr7.Checked) dev.errors.Add(checkBoxErr7.Text);
			if(checkBoxErr8.Checked) dev.errors.Add(checkBoxErr8.Text);
			if(checkBoxErr9.Checked) dev.errors.Add(checkBoxErr9.Text);
			if(checkBoxErr10.Checked) dev.errors.Add(checkBoxErr10.Text);
			if(checkBoxErr11.Checked) dev.errors.Add(checkBoxErr11.Text);
			if(checkBoxErr12.Checked) dev.errors.Add(checkBoxErr12.Text);
			if(checkBoxErr13.Checked) dev.errors.Add(checkBoxErr13.Text);
			if(checkBoxErr14.Checked) dev.errors.Add(checkBoxErr14.Text);
			if(checkBoxErr15.Checked) dev.errors.Add(checkBoxErr15.Text);
			if(checkBoxErr16.Checked) dev.errors.Add(checkBoxErr16.Text);
			if(checkBoxErr17.Checked) dev.errors.Add(checkBoxErr17.Text);
			if(checkBoxErr18.Checked) dev.errors.Add(checkBoxErr18.Text);
			if(checkBoxErr19.Checked) dev.errors.Add(checkBoxErr19.Text);
			if(checkBoxErr20.Checked) dev.errors.Add(checkBoxErr20.Text);
			if(checkBoxErr21.Checked) dev.errors.Add(checkBoxErr21.Text);
			// Box 22 is added last, so the saved list is always in box order, whatever order it
			// had before.
			if(checkBoxErr22.Checked) dev.errors.Add(checkBoxErr22.Text);
		}
	}
}
