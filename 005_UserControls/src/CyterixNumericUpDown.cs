/*
 * A NumericUpDown whose look and editability follow WellValueMode and ReadOnlyCyterix. Every
 * setter ends in controlUpdate, which picks the back and fore colors; in the values-differ and
 * not-selected modes the fore color equals the back color, so the number is hidden. While the
 * control is read-only, it ignores spin buttons, the arrow and Delete keys and typed characters,
 * and mouse or focus contact passes focus to the parent when the parent can take it. Value changes
 * set Modified, and accepted key presses set ModifiedByKeyPress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	[ToolboxBitmap(typeof(NumericUpDown))]
	public class CyterixNumericUpDown : System.Windows.Forms.NumericUpDown
	{
		/// <summary>
		/// Starts not selected and read-only, which the constructor's controlUpdate renders as pale
		/// blue with the number hidden.
		/// </summary>
		public WellValueModes _WellValueMode = WellValueModes.WVMWellNotSelected;
		private bool _Modified = false;
		private bool _ModifiedByKeyPress = false;
		public bool _readOnlyCyterix = true;

		public CyterixNumericUpDown()
		{
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.controlUpdate();
		}

		[DefaultValue(typeof(WellValueModes), "WVMWellNotSelected")]
		public WellValueModes WellValueMode
		{
			get {return _WellValueMode;}
			set 
			{			
				_WellValueMode = value;
				// The not-selected mode forces read-only. The other modes keep the current
				// read-only flag, so making the box editable also needs ReadOnlyCyterix = false.
				if (_WellValueMode == WellValueModes.WVMWellNotSelected)
				{
					this._readOnlyCyterix = true;
					this.InterceptArrowKeys = false;
				}
				this.controlUpdate();
			}
		}

		[DefaultValue(typeof(bool), "false")]
		public bool Modified
		{
			get {return _Modified;}
			set {_Modified = value;}
		}

		[DefaultValue(typeof(bool), "false")]
		public bool ModifiedByKeyPress
		{
			get {return _ModifiedByKeyPress;}
			set {_ModifiedByKeyPress = value;}
		}

		[DefaultValue(typeof(bool), "true")]
		public bool ReadOnlyCyterix
		{
			get {return _readOnlyCyterix;}
			set 
			{
				_readOnlyCyterix = value;
				// With InterceptArrowKeys false, the arrow keys don't step the value; UpButton and
				// DownButton add a second guard.
				if (_readOnlyCyterix)
					this.InterceptArrowKeys = false;
				else
					this.InterceptArrowKeys = true;
				this.controlUpdate();
			}
		}

		protected override void OnValueChanged(System.EventArgs e)
		{
			base.OnValueChanged (e);
			// Also set by the Minimum reset in OnGotFocus and by any code that assigns Value.
			Modified = true;
		}

		public override void UpButton()
		{
			// Returning here blocks the step for spin-button clicks and any other caller while
			// read-only.
			if (ReadOnlyCyterix)
				return;
			base.UpButton ();
		}

		public override void DownButton()
		{
			if (ReadOnlyCyterix)
				return;
			base.DownButton ();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Setting Handled keeps Up, Down and Delete from reaching the base control.
			if (ReadOnlyCyterix && ( (e.KeyCode == System.Windows.Forms.Keys.Up) || (e.KeyCode == System.Windows.Forms.Keys.Down) || (e.KeyCode == System.Windows.Forms.Keys.Delete) ) )
				e.Handled = true;
			else
				base.OnKeyDown (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (ReadOnlyCyterix)
			{
				if (Parent.CanFocus)
					Parent.Focus();
				return;
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (ReadOnlyCyterix)
				return;
			base.OnMouseUp (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (ReadOnlyCyterix)
			{
				if (Parent.CanFocus)
					Parent.Focus();
			}
			else
				base.OnMouseMove (e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (ReadOnlyCyterix)
			{
				if (Parent.CanFocus)
					Parent.Focus();
			}
			else
				base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (ReadOnlyCyterix)
				return;
			base.OnMouseLeave (e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (ReadOnlyCyterix)
			{
				if (Parent.CanFocus)
					Parent.Focus();
				// Setting Handled drops the character, so the edit text stays unchanged.
				e.Handled = true;
			}
			else
			{
				base.OnKeyPress (e);
				// Set only after an accepted key press and never reset here.
				ModifiedByKeyPress = true;
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			controlUpdate();
		}

		public override Color ForeColor
		{
			get {return base.ForeColor;}
			set {base.ForeColor = value;}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			if (ReadOnlyCyterix)
			{
				if (Parent.CanFocus)
					Parent.Focus();
			}
			base.OnGotFocus (e);
			// Focusing a values-differ spinner resets it to Minimum and one value; this is skipped
			// when read-only has just sent focus to the parent.
			if (WellValueMode == WellValueModes.WVMValueDiffers && !ReadOnlyCyterix)
			{
				Value = Minimum;
				WellValueMode = WellValueModes.WVMOneValue;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
		}


		public void controlUpdate()
		{
			if ( WellValueMode == WellValueModes.WVMOneValue )
			{
				if (this.ReadOnlyCyterix)
					this.BackColor = RALRIRAColors.bgColorPaleBlue;
				else
					this.BackColor = Color.White;			
				this.ForeColor =  Color.Black;
			}
			else if (WellValueMode == WellValueModes.WVMValueDiffers)
			{
				if (this.ReadOnlyCyterix)
					this.BackColor = RALRIRAColors.bgColorValueDiffersReadOnly;
				else
					this.BackColor = RALRIRAColors.bgColorValueDiffers;			
				// Equal fore and back colors hide the number while the values differ.
				this.ForeColor =  this.BackColor;
			}
			else if (WellValueMode == WellValueModes.WVMWellNotSelected)
			{
				this.BackColor = RALRIRAColors.bgColorPaleBlue;
				this.ForeColor =  this.BackColor;
			}
		}	
	}
}
