/*
 * A ComboBox whose editability and colors follow ReadOnly and WellValueMode. When read-only, it
 * uses the Simple style and swallows typed characters plus Up, Down and Delete; when editable, it
 * uses DropDownList. controlUpdate colors the box per mode and clears the selection in the
 * not-selected, not-applicable and values-differ modes. SetCurrentItemBy selects an item by its
 * text. Any selection change sets Modified, including the clearing that controlUpdate does.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	[ToolboxBitmap(typeof(ComboBox))]
	public class CyterixSolutionComboBox : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// values for initialiation
		/// </summary>
		private WellValueModes _WellValueMode = WellValueModes.WVMWellNotSelected;
		private bool _readOnly = true;
		private bool _Modified = false;

		public CyterixSolutionComboBox(IContainer container)
		{
		}

		public CyterixSolutionComboBox()
		{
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
					// The not-selected mode forces read-only by writing the field directly; the
					// Simple style is set on the line above.
					_readOnly = true;
				}
				controlUpdate();
			}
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


		[DefaultValue(typeof(bool), "false")]
		public bool Modified
		{
			get {return _Modified;}
			set {_Modified = value;}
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
					this.SelectedIndex = -1;		
					this.BackColor = RALRIRAColors.bgColorPaleBlue;
					break;
				// The not-applicable mode clears the selection but keeps black text and the back
				// color that depends on read-only.
				case WellValueModes.WVMNotApplicable : 
					this.SelectedIndex = -1;		
					this.ForeColor = Color.Black;
					if (this.ReadOnly)
						this.BackColor = RALRIRAColors.bgColorPaleBlue;
					else
						this.BackColor = Color.White;
					break;
				case WellValueModes.WVMValueDiffers : 
				{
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

		/// <summary>
		/// Compares name with the ToString of each item in order and selects the first match; with
		/// no match, the selection stays as it was. name must not be null, because Equals is called
		/// on it.
		/// </summary>
		public void SetCurrentItemBy(string name)
		{
			IEnumerator it = this.Items.GetEnumerator();
			while (it.MoveNext())
			{
				if (name.Equals(it.Current.ToString()))
				{
					this.SelectedItem = it.Current;
					return;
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
			// This is not limited to changes made with focus, so when SelectedIndex = -1 in
			// controlUpdate clears a selection, the box is also marked modified.
			Modified = true;
		}
	}
}
