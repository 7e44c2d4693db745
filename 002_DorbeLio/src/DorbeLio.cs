namespace DorbeLio
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	[ToolboxBitmap(typeof(TabControl))]
	public class DorbeLio : TabControl
	{
		#region Private Members
		
		private Container components = null;
		private Color m_Backcolor = Color.Empty;
		private bool m_drawShadow = true;
		
		#endregion

		public DorbeLio()
		{
			InitializeComponent();
			// UserPaint makes the control call OnPaint for the whole surface; double buffering
			// with AllPaintingInWmPaint avoids flicker, and ResizeRedraw repaints on every resize.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		#region Public Members

		[Description("The background color"), Browsable(true)]
		public override Color BackColor
		{
			get{
				// An empty colour means "not set", so the colour follows the parent, or the system
				// default when there is no parent yet.
				if (m_Backcolor.Equals(Color.Empty)){
					if (this.Parent == null) return Control.DefaultBackColor;
					return this.Parent.BackColor;
				}
				return m_Backcolor;
			}
			set{
				// Returning early on an equal value avoids a repaint and a changed event.
				if (m_Backcolor.Equals(value)) return;
				m_Backcolor = value;
				Invalidate();
				base.OnBackColorChanged(EventArgs.Empty);
			}
		}

		[Description("Draws the shadow"), Browsable(true)]
		public bool DrawShadow{
			get{
				return m_drawShadow;
			}
			set{
				m_drawShadow = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Clearing the stored colour returns BackColor to following the parent.
		/// </summary>
		public override void ResetBackColor()
		{
			m_Backcolor = Color.Empty;
			Invalidate();
		}
		#endregion

		/// <summary>
		/// Mono's TabControl reads its selected page on Enter, which fails when the selected page
		/// was the last one and has just been removed while the control has the focus.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			if (this.SelectedIndex < this.TabCount)
				base.OnEnter(e);
		}

		/// <summary>
		/// When the selected page is removed and another takes its index, Mono keeps the index and
		/// leaves that page hidden.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (this.SelectedIndex >= 0 && this.SelectedIndex < this.TabCount)
				((Control)this.TabPages[this.SelectedIndex]).Visible = true;
		}

		#region Custom Rendering

		protected override void OnPaint(PaintEventArgs e)
		{
			int count = this.TabCount;
			SolidBrush custombrush = new SolidBrush(this.BackColor); 
			// create custom brushes to fill the tab page
			Pen pen_light, pen_dark;
			pen_light = new Pen(Color.White, 2);
			pen_dark = new Pen(Color.Black, 2);

			// Clearing first removes what the last paint left behind, since the control draws
			// everything itself.
			e.Graphics.Clear(this.BackColor);
			
			if (DrawShadow)
				e.Graphics.FillRectangle(Brushes.Black, 0, this.ClientRectangle.Height - 1, this.Width, 1);

			if (DrawShadow)
				e.Graphics.FillRectangle(Brushes.Black, 0, this.ClientRectangle.Height - 1, this.Width, 1);
			
			Rectangle bounds = this.ClientRectangle;

			if(this.TabCount <= 0){
				if (DrawShadow)
					e.Graphics.FillRectangle(Brushes.Black, this.ClientRectangle.Width - 1, 0, 1, this.Height);
			}
			else{
				// Draw a black line at the right of the tab background.
				e.Graphics.FillRectangle(Brushes.Black, this.ClientRectangle.Width - 1, GetTabRect(0).Height, 1, this.Height);

				// create a string formatter to vertically center the text
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				// SelectedTab can be null when there are tabs but none is selected, as in the
				// designer; painting then stops after the background and right line.
				if(this.SelectedTab == null) // in designer
					return;
				bounds = this.SelectedTab.Bounds;
				// The loop runs one step past the last tab: index count fills the strip from the
				// end of the last tab to the right edge with the control's own colour. Example:
				// last tab ends at x=180 in a 300-wide client area, so the filler is 120 wide.
				for (int i=0; i<count+1; i++){
					string tabtext = "";
					if (i < count){ // Draw a background under each tab
						TabPage currentpage = this.TabPages[i];
						tabtext = currentpage.Text;
						bounds = this.GetTabRect(i);
						bounds.X += 2;
						custombrush.Color = currentpage.BackColor;
					}
					else{ // Last tab
						custombrush.Color = this.BackColor;
						Rectangle previousBounds = this.GetTabRect(this.TabCount - 1);
						bounds = new Rectangle(previousBounds.X+previousBounds.Width, previousBounds.Y, 
							this.ClientRectangle.Width - (previousBounds.X+previousBounds.Width), previousBounds.Height);
					}
					// draw the color rectangle below the tab
					bounds.Height +=2;
					e.Graphics.FillRectangle(custombrush, bounds);
								
					// Only real tabs get edge lines; the filler step past the last tab draws just
					// its fill and an empty string.
					if(i >= 0 && i < this.TabCount){ // Draw the light edge lines of each tab
						Rectangle tabBounds = this.GetTabRect(i);
						e.Graphics.DrawLine(pen_light, tabBounds.Left+2, tabBounds.Top, tabBounds.Right, tabBounds.Top);
						e.Graphics.DrawLine(pen_light, tabBounds.Left+3, tabBounds.Top, tabBounds.Left+2, tabBounds.Bottom+2);
						e.Graphics.DrawLine(pen_light, bounds.Right+2, bounds.Top, bounds.Right+1, bounds.Bottom+2);
					}
					// Draw text
					custombrush.Color = Color.Black;
					bounds.Y += 2;
					e.Graphics.DrawString(tabtext, this.Font, custombrush, bounds.X, bounds.Y);
					e.Graphics.ResetTransform();
				}
				
				if(this.TabCount > 0){
					// Draw the select tab
					bounds = GetTabRect(this.SelectedIndex);

					// Draw the line beneath the selected tab to close the border
					e.Graphics.DrawLine(pen_light,bounds.Right+1, bounds.Bottom+1, 
						this.Width-2, bounds.Bottom+1);
					// Draw the line left of the tab.
					e.Graphics.DrawLine(pen_light, this.ClientRectangle.Left+3, bounds.Bottom+1, bounds.Left+2, bounds.Bottom+1);
					// The dark line over the selected tab's right edge overwrites the light one
					// drawn in the loop, so this must come after the loop.
					e.Graphics.DrawLine(pen_dark, bounds.Right+2, bounds.Top, bounds.Right+1, bounds.Bottom+2);
					e.Graphics.DrawLine(pen_light, this.ClientRectangle.Left+4, bounds.Top, this.ClientRectangle.Left+4, this.ClientRectangle.Height);
					
					// Draw line right of last tab.
					bounds = GetTabRect(this.TabCount - 1);
					e.Graphics.DrawLine(pen_light, bounds.Right+1, bounds.Top, bounds.Right+1, bounds.Bottom+1);
				}
				custombrush.Dispose();
			}
		}
		
		#endregion

		#region Dispose
		
		protected override void Dispose( bool disposing )
		{
			if( disposing ){
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region WinnForms Generated Code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
