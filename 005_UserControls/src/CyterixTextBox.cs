/*
 * A TextBox that shows either one value or a values-differ placeholder, with colors that follow
 * Enabled, EditableState and OneValue. controlUpdate sets the colors and writes the placeholder;
 * it runs from every state setter and whenever Enabled changes. Because a disabled TextBox paints
 * its text grayed, WndProc redraws the text after each WM_PAINT, in red when the values differ and
 * in black for the required and read-only states. Typing, or a text change while focused, returns
 * the box to one value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace UserControls
{
	[ToolboxBitmap(typeof(TextBox))]
	public class CyterixTextBox : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// values for initialiation
		/// </summary>
		private ControlStates _EditableState = ControlStates.CSNotSelected;
		/// <summary>
		/// When false, several values differ and the box shows _ValueDiffersText instead of a
		/// value.
		/// </summary>
		private bool _OneValue = true; //(false = Value differs)
		private string _ValueDiffersText = "Value differs";
		
		public CyterixTextBox()
		{
		}

		[DefaultValue(typeof(ControlStates), "CSNotSelected")]
		public ControlStates EditableState
		{
			get {return _EditableState;}
			set 
			{
				_EditableState = value;
				// Only the not-selected state disables the box. No state re-enables it, so callers
				// set Enabled themselves.
				if (_EditableState == ControlStates.CSNotSelected)
				{
					this.Enabled = false;
				}
				this.controlUpdate();
				this.Invalidate();
			}
		}

		[DefaultValue(typeof(bool), "true")]
		public bool OneValue
		{			
			get {return _OneValue;}
			set 
			{
				// Checks the old value: leaving the values-differ state clears the placeholder
				// before controlUpdate runs, so it doesn't stay in the box. Entering that state
				// leaves Text for controlUpdate to overwrite.
				if (!_OneValue)
				{
					this.Text = "";
				}
				_OneValue = value;
				this.controlUpdate();
				this.Invalidate();
			}
		}

		[DefaultValue(typeof(string), "Value differs")]
		public string ValueDiffersText
		{			
			get {return _ValueDiffersText;}
			set 
			{
				// Takes effect at the next controlUpdate; the current text isn't changed here.
				_ValueDiffersText = value;
			}
		}
		
		public void controlUpdate()
		{
			if (this.Enabled)
			{
				if (!_OneValue)
				{
					this.BackColor = RALRIRAColors.bgColorValueDiffers;
					this.ForeColor = Color.Red;
					this.Text = _ValueDiffersText;
				}
				else
				{
					this.BackColor = Color.White;
					this.ForeColor = Color.Black;
				}
			}
			else
			{
				if (_EditableState == ControlStates.CSNotSelected)
				{
					this.ForeColor = RALRIRAColors.bgColorPaleBlue;
					this.BackColor = RALRIRAColors.bgColorPaleBlue;
					this.Text = "";
				}
				else if (EditableState == ControlStates.CSReadOnly )
				{
					if (!_OneValue)
					{
						this.BackColor = RALRIRAColors.bgColorValueDiffersReadOnly;
						this.ForeColor = Color.Red;
						this.Text = _ValueDiffersText;
					}
					else
					{
						this.BackColor = RALRIRAColors.bgColorPaleBlue;
						this.ForeColor = Color.Black;
					}
				}			
			}
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// The text is drawn after the base control has painted, so it lands over the grayed
			// disabled text.
			if (m.Msg == 0x000F)//WM_PAINT
			{				
				if (!this.Enabled && !OneValue)
				{
					IntPtr hDC = IntPtr.Zero;
					Graphics g = null;
					// GetWindowDC covers the whole window including its border, so the offset
					// (1.6, 2.5) is measured from the outer corner.
					hDC = GetWindowDC(m.HWnd);
					g = Graphics.FromHdc(hDC);
					Brush brush1 = new SolidBrush(Color.Red);
					g.DrawString(this.Text, this.Font, brush1, (float)1.6, (float)2.5);
					brush1.Dispose();
					ReleaseDC(m.HWnd, hDC);
					g.Dispose();
				}
				else if (!this.Enabled && ((EditableState == ControlStates.CSRequired) || (EditableState == ControlStates.CSReadOnly)))
				{
					IntPtr hDC = IntPtr.Zero;

					Graphics g = null;
					hDC = GetWindowDC(m.HWnd);
					g = Graphics.FromHdc(hDC);
					Brush brush1 = new SolidBrush(Color.Black);
					g.DrawString(this.Text, this.Font, brush1, (float)1.6, (float)2.5);
					brush1.Dispose();
					ReleaseDC(m.HWnd, hDC);
					g.Dispose();
				}
			}
		}	
		
		[DllImport("user32")]
		private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);  
		[DllImport("user32")]  
		private static extern IntPtr GetWindowDC(IntPtr hWnd);

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			controlUpdate();
		}
		
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			// Only changes made while the box has focus count as user edits; changes made by code
			// without focus leave OneValue as it is.
			if (this.Focused)
				OneValue = true;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// A typed character first clears the values-differ placeholder, so it is kept.
			if (!_OneValue && !char.IsControl(e.KeyChar))
				OneValue = true;
			base.OnKeyPress (e);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}		
	}	
}
