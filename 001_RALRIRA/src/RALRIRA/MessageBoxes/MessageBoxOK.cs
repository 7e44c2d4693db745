/*
 * Shows a fixed-size dialog with the given text centred in a label and a single OK button. The
 * button carries DialogResult.OK, so when the form is shown with ShowDialog a click closes it and
 * returns OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RALRIRA.MessageBoxes
{	
    public class MessageBoxOK : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.Container components = null;

        public MessageBoxOK(string message)
		{
			InitializeComponent();

            // Both lines run after InitializeComponent because label1 is created there and is null
            // before it.
            this.BackColor = Utils.RALRIRAColors.bgColorPaleBlue;
            label1.Text = message;
		}

		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes designer variables
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessageBoxOK));
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();

            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(280, 104);
            this.label1.TabIndex = 0;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Control;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(104, 120);
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            // 
            // MessageBoxOK
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 150); //non-resizable dimension
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 184); //non-resizable dimension
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 184); //non-resizable dimension  
            this.Name = "MessageBoxOK"; 
            this.ShowInTaskbar = false;
            this.Text = "Message";
            this.ResumeLayout(false);
        }
	}
}
