/*
 * A CheckBox that can paint its own check square and can be made read-only. When its FlatStyle is
 * System, the base control is switched to Standard, and OnPaint then draws a 12-pixel box through
 * DrawingHelper, placed by CheckAlign and colored by the sign, back and border colors. ReadOnly
 * swaps those colors and blocks both mouse clicks and the space key, so only code can change the
 * checked state. Every change of the checked state, from code or user, sets Modified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UserControls
{
	[ToolboxBitmapAttribute(typeof(CheckBox))]
	public class CyterixCheckBox : System.Windows.Forms.CheckBox
	{
		/// <summary>
		/// The control keeps its own copy of the style: System here means custom drawing, while the
		/// base control is told Standard.
		/// </summary>
		private FlatStyle _FlatStyle = FlatStyle.System;
		private bool _ReadOnly = false;
		private Color _CheckSignColor = Color.Green;
		private Color _CheckBackColor = Color.LightGray;
		private Color _CheckBorderColor = Color.Black;
		private bool _IsBackGradient = true;
		private bool _ValueDiffers = false;
		private bool _Modified = false;

		public CyterixCheckBox()
		{
			SetDefaultControlStyles();
		}

		[DefaultValue(typeof(FlatStyle), "System")]
		public new FlatStyle FlatStyle
		{
			get{ return _FlatStyle; }

			set
			{
				if(this._FlatStyle.Equals(value))
					return;

				this._FlatStyle = value;

				// System is kept only in the field. The base control gets Standard, and OnPaint
				// then draws the custom square over the standard one.
				if(this._FlatStyle.Equals(FlatStyle.System))
					base.FlatStyle= FlatStyle.Standard;
				else
					base.FlatStyle= value;
			}
		}

		[DefaultValue(typeof(Color), "Transparent")]
		public override Color BackColor
		{
			get {return base.BackColor;}

			set
			{
				// Transparent is accepted here only because SupportsTransparentBackColor is set in
				// SetDefaultControlStyles.
				base.BackColor = value;
			}
		}

		[DefaultValue(typeof(bool), "false")]
		public bool ReadOnly
		{
			get{return _ReadOnly;}
			set
			{
				_ReadOnly = value;
				// The read-only state uses a pale blue back with a black sign. Leaving it restores
				// LightGray and Green, overwriting any custom colors set earlier.
				if (_ReadOnly)
				{
					_CheckBackColor = RALRIRAColors.bgColorPaleBlue;
					_CheckSignColor = Color.Black;
					this.Refresh();
				}
				else
				{
					_CheckBackColor = Color.LightGray;
					_CheckSignColor = Color.Green;
					this.Refresh();
				}

			}
		}

		[DefaultValue(typeof(Color), "Green")]
		public Color CheckSignColor
		{
			get{return _CheckSignColor;}

			set
			{
				_CheckSignColor = value;
				this.Refresh();
			}
		}

		[DefaultValue(typeof(Color), "LightGray")]
		public Color CheckBackColor
		{
			get{return _CheckBackColor;}

			set
			{
				_CheckBackColor = value;
				this.Refresh();
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color CheckBorderColor
		{
			get{return _CheckBorderColor;}
				
			set
			{
				_CheckBorderColor = value;
				this.Refresh();
			}
		}

		[DefaultValue(typeof(bool), "true")]
		public bool IsBackGradient
		{
			get{return _IsBackGradient;}

			// No repaint here; the change shows at the next paint.
			set{_IsBackGradient = value;}
		}

		[DefaultValue(typeof(bool), "false")]
		public bool ValueDiffers
		{
			get{return _ValueDiffers;}
				
			set{_ValueDiffers = value;}
		}

		[DefaultValue(typeof(bool), "false")]
		public bool Modified
		{
			get{return _Modified;}

			set{_Modified = value;}
		}
		

		protected override void OnCheckedChanged(System.EventArgs e)
		{
			// Runs for both user clicks and code changes. Nothing here resets Modified, so the
			// owner has to clear it.
			base.OnCheckedChanged (e);
			Modified = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mouse clicks are blocked here; the space key is blocked in the key handlers below.
			if (ReadOnly)
				return;
			base.OnMouseDown (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (ReadOnly && e.KeyCode == Keys.Space)
				return;
			base.OnKeyDown (e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (ReadOnly && e.KeyCode == Keys.Space)
				return;
			base.OnKeyUp (e);
		}



		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// Other styles keep the base control's own check drawing.
			if(this._FlatStyle.Equals(FlatStyle.System))
			{
				DrawingHelper.DrawCheckBox(
					e.Graphics,
					GetCheckBoxRectangle(),
					this.CheckSignColor,
					this.CheckBackColor,
					this.CheckBorderColor,
					this.IsBackGradient,
					this.CheckState);
			}
		}

		private void SetDefaultControlStyles()
		{
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			// Needed so BackColor may be Transparent; without this style, the Transparent default
			// would be rejected.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Places a fixed 12x12 box: at 0 on the left and 2 at the top, 2 pixels inside the right
		/// or bottom edge, and at (extent - 12) / 2 - 1 when centered. Example with Width 100 and
		/// BottomCenter: x = 88 / 2 - 1 = 43 and y = Height - 14. TopLeft keeps (0, 2).
		/// </summary>
		private Rectangle GetCheckBoxRectangle()
		{
			int x = 0;
			int y = 2;
			int size = 12;

			if(this.CheckAlign.Equals(ContentAlignment.BottomCenter))
			{
				x = DrawingHelper.ToInt32((this.Width - size)/2) - 1;
				y = this.Height - size - 2;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.BottomLeft))
			{
				y = this.Height - size - 2;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.BottomRight))
			{
				x = this.Width - size - 2;
				y = this.Height - size - 2;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.MiddleCenter))
			{
				x = DrawingHelper.ToInt32((this.Width - size)/2) - 1;
				y = DrawingHelper.ToInt32((this.Height - size)/2) - 1;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.MiddleLeft))
			{
				y = DrawingHelper.ToInt32((this.Height - size)/2) - 1;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.MiddleRight))
			{
				x = this.Width - size - 2;
				y = DrawingHelper.ToInt32((this.Height - size)/2) - 1;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.TopCenter))
			{
				x = DrawingHelper.ToInt32((this.Width - size)/2) - 1;
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.TopLeft))
			{				
			}
			else
			if(this.CheckAlign.Equals(ContentAlignment.TopRight))
			{
				x = this.Width - size - 2;
			}
			return new Rectangle(x, y, size, size);
		}
	}

}
