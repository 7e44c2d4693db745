/*
 * Shows a fixed-size dialog with one centred message and an OK button that closes it. The three
 * subclasses only pass their own message to the shared constructor, so a caller picks the outcome
 * by choosing which class to construct.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nucleofector_Switch
{
    // The window that tells how a switch ended; success, in_use and not_found differ only in their text.
    public class result_form : Form
    {
        private Label label1;
        private Button button_ok;

        /// <summary>
        /// Builds the controls in designer style: layout is suspended while the label and button
        /// are placed, then resumed without forcing an immediate layout pass. The text is set once
        /// here and is never changed afterwards.
        /// </summary>
        public result_form(string text)
        {
            this.label1 = new Label();
            this.button_ok = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(268, 78);
            this.label1.TabIndex = 0;
            this.label1.Text = text;
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // button_ok
            // 
            this.button_ok.Location = new Point(96, 90);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new Size(100, 25);
            this.button_ok.TabIndex = 1;
            this.button_ok.Text = "OK";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            // 
            // result_form
            // 
            this.AcceptButton = this.button_ok;
            // With font-based scaling and a 6 by 13 base, the sizes and positions above are meant
            // for that font and are rescaled when the system font differs.
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(292, 130);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_ok);
            this.Name = "result_form";
            this.Text = "Switch";
            this.ResumeLayout(false);
        }

        private void button_ok_Click(Object sender, EventArgs e)
        {
            Close();
        }
    }

    public class success : result_form
    {
        public success() : base("The device DLL was switched.") { }
    }

    public class in_use : result_form
    {
        /// <summary>
        /// The \r\n splits the message over two lines inside the label's 78-pixel-high area.
        /// </summary>
        public in_use() : base("A device DLL could not be copied.\r\nIt may be in use: close the programs that use it and try again.") { }
    }

    public class not_found : result_form
    {
        public not_found() : base("No installed device DLL was found.") { }
    }
}
