/*
 * A ComboBox whose editability and colors follow ReadOnly and WellValueMode. When read-only, it
 * uses the Simple style and swallows typed characters plus Up, Down and Delete; when editable, it
 * uses DropDownList. controlUpdate colors the box per mode and clears the selection when no well
 * is selected or the values differ. A selection made while the box has focus switches the mode to
 * one value and sets Modified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	[ToolboxBitmap(typeof(ComboBox))]
	public class CyterixProgramOptionComboBox : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// values for initialiation
		/// </summary>
		private bool _Modified = false;
		/// <summary>
		/// Starts true, but DropDownStyle doesn't change until ReadOnly or WellValueMode is set.
		/// </summary>
		private bool _readOnly = true;
		private WellValueModes _WellValueMode = WellValueModes.WVMWellNotSelected;

		public CyterixProgramOptionComboBox(IContainer container)
		{
		}

		public CyterixProgramOptionComboBox()
		{
		}

		[DefaultValue(typeof(bool), "false")]
		public bool Modified
		{
			get {return _Modified;}
			set {_Modified = value;}
		}

		[DefaultValue(typeof(bool), "true")]
		public bool ReadOnly
		{
			get {return _readOnly;}
			set 
			{
				_readOnly = value;
				if (_readOnly)
					this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
				else
					this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				controlUpdate();
			}
		}

		[DefaultValue(typeof(WellValueModes), "WVMWellNotSelected")]
		public WellValueModes WellValueMode
		{
			get {return _WellValueMode;}
			set 
			{
				_WellValueMode = value;
				if (_WellValueMode == WellValueModes.WVMWellNotSelected)
				{
					this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
					// Writing the field bypasses the ReadOnly setter: the style is set on the line
					// above, and controlUpdate runs once below.
					_readOnly = true;
				}
				controlUpdate();
			}
		}

		public void controlUpdate()
		{
			switch (_WellValueMode)
			{
				case WellValueModes.WVMOneValue: 
					if (this.ReadOnly)
						this.BackColor = RALRIRAColors.bgColorPaleBlue;
					else
						this.BackColor = Color.White;
					this.ForeColor = Color.Black;
					break;
				case WellValueModes.WVMWellNotSelected : 
					// Assigning SelectedIndex can raise OnSelectedIndexChanged, which calls
					// controlUpdate again; the second pass finds the index already at -1.
					this.SelectedIndex = -1;		
					this.BackColor = RALRIRAColors.bgColorPaleBlue;
					break;
				case WellValueModes.WVMValueDiffers : 
				{
					// In the values-differ mode the text is pale blue, unlike the black used for
					// one value.
					this.ForeColor = RALRIRAColors.bgColorPaleBlue;
					if (this.ReadOnly)
					{
						this.BackColor = RALRIRAColors.bgColorValueDiffersReadOnly;
					}
					else
					{
						this.BackColor = RALRIRAColors.bgColorValueDiffers;
					}
					this.SelectedIndex = -1;					
					break;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if ( (this.ReadOnly) && ( (e.KeyCode == System.Windows.Forms.Keys.Up) || (e.KeyCode == System.Windows.Forms.Keys.Down) || (e.KeyCode == System.Windows.Forms.Keys.Delete) ) )
			{
				e.Handled = true;
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (this.ReadOnly)
			{
				e.Handled = true;
			}
			else
			{
				base.OnKeyPress(e);
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// Focus separates a user's choice from code selecting an item or controlUpdate
			// clearing it; only a user's choice switches to one value and marks the box Modified.
			if (this.Focused)
			{
				WellValueMode = WellValueModes.WVMOneValue;
				Modified = true;
			}
			controlUpdate();
		}
	}
}
