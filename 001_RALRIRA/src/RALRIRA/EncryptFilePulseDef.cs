/*
 * Lets a user pick a plain-text source and a target path, then writes the source to the target
 * encrypted with Rijndael. The browse buttons only fill the text boxes. Encrypt reads whatever
 * paths the boxes hold when it is clicked, so typed paths work as well. Any exception from
 * reading, creating or encrypting is caught in the click handler and shown in place of the success
 * message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Developer tool: encrypts a plain-text pulse definition into the *.pd file that
	/// PulseDefParser.Parsefile reads (same cipher, key, IV and padding).
	/// </summary>
	public class EncryptFilePulseDef : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.Label labelTarget;
		private System.Windows.Forms.TextBox textBoxSource;
		private System.Windows.Forms.TextBox textBoxTarget;
		private System.Windows.Forms.Button buttonSource;
		private System.Windows.Forms.Button buttonTarget;
		private System.Windows.Forms.Button buttonEncrypt;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EncryptFilePulseDef()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.buttonSource.BackColor = RALRIRAColors.buttonColor;
			this.buttonTarget.BackColor = RALRIRAColors.buttonColor;
			this.buttonEncrypt.BackColor = RALRIRAColors.buttonColor;
			this.buttonCancel.BackColor = RALRIRAColors.buttonColor;
		}

		/// <summary>
		/// Writes the bytes of source encrypted to target, the inverse of PulseDefParser.Parsefile.
		/// </summary>
		private static void EncryptFile(string source, string target)
		{
			// The same array serves as key and as IV below. With the default 128-bit block the IV
			// must be 16 bytes, so a key of another length makes CreateEncryptor throw, and the
			// click handler reports that.
			byte[] key = PulseDefParser.Key();
			RijndaelManaged RM = new RijndaelManaged();
			// Zero padding fills the last block with zero bytes and stores no pad length. A
			// 100-byte source becomes a 112-byte file of seven 16-byte blocks, while a 96-byte
			// source stays 96 bytes.
			RM.Padding = PaddingMode.Zeros;

			// The source is read whole before the target is created, so an unreadable source fails
			// without touching an existing target.
			byte[] plain = File.ReadAllBytes(source);
			// File.Create empties any existing target. Disposing the CryptoStream first flushes
			// the final padded block into fs before fs closes.
			using (FileStream fs = File.Create(target))
			using (CryptoStream CS = new CryptoStream(fs, RM.CreateEncryptor(key, key), CryptoStreamMode.Write))
			{
				CS.Write(plain, 0, plain.Length);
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
			this.labelSource = new System.Windows.Forms.Label();
			this.labelTarget = new System.Windows.Forms.Label();
			this.textBoxSource = new System.Windows.Forms.TextBox();
			this.textBoxTarget = new System.Windows.Forms.TextBox();
			this.buttonSource = new System.Windows.Forms.Button();
			this.buttonTarget = new System.Windows.Forms.Button();
			this.buttonEncrypt = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelSource
			// 
			this.labelSource.Location = new System.Drawing.Point(16, 16);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new System.Drawing.Size(248, 16);
			this.labelSource.TabIndex = 0;
			this.labelSource.Text = "Plain-text pulse definition file";
			// 
			// textBoxSource
			// 
			this.textBoxSource.Location = new System.Drawing.Point(16, 36);
			this.textBoxSource.Name = "textBoxSource";
			this.textBoxSource.Size = new System.Drawing.Size(304, 20);
			this.textBoxSource.TabIndex = 1;
			// 
			// buttonSource
			// 
			this.buttonSource.Location = new System.Drawing.Point(328, 35);
			this.buttonSource.Name = "buttonSource";
			this.buttonSource.Size = new System.Drawing.Size(32, 23);
			this.buttonSource.TabIndex = 2;
			this.buttonSource.Text = "...";
			this.buttonSource.Click += new System.EventHandler(this.buttonSource_Click);
			// 
			// labelTarget
			// 
			this.labelTarget.Location = new System.Drawing.Point(16, 72);
			this.labelTarget.Name = "labelTarget";
			this.labelTarget.Size = new System.Drawing.Size(248, 16);
			this.labelTarget.TabIndex = 3;
			this.labelTarget.Text = "Encrypted file (*.pd)";
			// 
			// textBoxTarget
			// 
			this.textBoxTarget.Location = new System.Drawing.Point(16, 92);
			this.textBoxTarget.Name = "textBoxTarget";
			this.textBoxTarget.Size = new System.Drawing.Size(304, 20);
			this.textBoxTarget.TabIndex = 4;
			// 
			// buttonTarget
			// 
			this.buttonTarget.Location = new System.Drawing.Point(328, 91);
			this.buttonTarget.Name = "buttonTarget";
			this.buttonTarget.Size = new System.Drawing.Size(32, 23);
			this.buttonTarget.TabIndex = 5;
			this.buttonTarget.Text = "...";
			this.buttonTarget.Click += new System.EventHandler(this.buttonTarget_Click);
			// 
			// buttonEncrypt
			// 
			this.buttonEncrypt.Location = new System.Drawing.Point(104, 136);
			this.buttonEncrypt.Name = "buttonEncrypt";
			this.buttonEncrypt.TabIndex = 6;
			this.buttonEncrypt.Text = "Encrypt";
			this.buttonEncrypt.Click += new System.EventHandler(this.buttonEncrypt_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(200, 136);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Close";
			// 
			// EncryptFilePulseDef
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(376, 176);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonEncrypt);
			this.Controls.Add(this.buttonTarget);
			this.Controls.Add(this.textBoxTarget);
			this.Controls.Add(this.labelTarget);
			this.Controls.Add(this.buttonSource);
			this.Controls.Add(this.textBoxSource);
			this.Controls.Add(this.labelSource);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EncryptFilePulseDef";
			this.ShowInTaskbar = false;
			this.Text = "Encrypt file";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void buttonSource_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Open plain-text pulse definition";
			openFileDialog.Filter = "text files (*.txt)|*.txt|all files (*.*)|*.*";
			openFileDialog.CheckFileExists = true;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				textBoxSource.Text = openFileDialog.FileName;
		}

		private void buttonTarget_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = "Save encrypted pulse definition";
			saveFileDialog.Filter = Constants.importPulseDefFileFilter;
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				textBoxTarget.Text = saveFileDialog.FileName;
		}

		/// <summary>
		/// Empty or typed paths reach EncryptFile unchecked. An empty path makes File.ReadAllBytes
		/// throw, and the catch below shows that error.
		/// </summary>
		private void buttonEncrypt_Click(object sender, System.EventArgs e)
		{
			try
			{
				EncryptFile(textBoxSource.Text, textBoxTarget.Text);
			}
			catch (Exception ex)
			{
				Functions.ShowError("Encryption failed. " + ex.Message, this);
				return;
			}
			Functions.ShowMessage("File " + textBoxTarget.Text + " written.", this);
		}
	}
}
