/*
 * A drop-down whose look and editability follow a WellValueModes value and a read-only flag.
 * Setting WellValueMode or ReadOnly first sets DropDownStyle and then calls controlUpdate.
 * controlUpdate takes colours from RALRIRAColors and clears the selection in every mode except
 * WVMOneValue. While read-only, typed characters and the Up, Down and Delete keys are swallowed.
 * Any selection change sets Modified, including one caused by controlUpdate clearing the
 * selection, and nothing here resets it to false.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	/// <summary>
	/// Summary description for CellTypeComboBox.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
	public class CyterixCellTypeComboBox : System.Windows.Forms.ComboBox
	{
		/// <summary>
		/// The fields start read-only and not selected, but the constructors apply neither, so
		/// style and colours stay ComboBox defaults until one of the setters runs.
		/// </summary>
		private	WellValueModes				_WellValueMode	= WellValueModes.WVMWellNotSelected;
		private bool						_Modified		= false;
		private bool						_readOnly		= true;

		public CyterixCellTypeComboBox(System.ComponentModel.IContainer container)
		{

		}

		public CyterixCellTypeComboBox()
		{
		}

		[DefaultValue(WellValueModes.WVMWellNotSelected)]
		public WellValueModes WellValueMode
		{
			get
			{
				return _WellValueMode;
			}
			set
			{
				_WellValueMode		= value;
				// when well not selected, simple combo (no textbox)
				if(_WellValueMode	== WellValueModes.WVMWellNotSelected)
				{
					this.DropDownStyle	= ComboBoxStyle.Simple;
					// Writes the field rather than ReadOnly, so DropDownStyle is not set a second
					// time and controlUpdate runs only once.
					_readOnly			= true;
				}
				controlUpdate();
			}
		}

		[DefaultValue(false)]
		public bool Modified
		{
			get
			{
				return _Modified;
			}
			set
			{
				_Modified = value;
			}
		}

		[DefaultValue(true)]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				_readOnly = value;
				if(_readOnly) this.DropDownStyle	= ComboBoxStyle.Simple;
				else this.DropDownStyle				= ComboBoxStyle.DropDownList;
				controlUpdate();
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			this.Modified	= true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// if readOnly disable Up and Down keys to change the value
			if( this.ReadOnly && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Delete))
			{
				e.Handled = true; 
			}
			else
				base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if( this.ReadOnly)
			{
				e.Handled = true; 
			}
			else
				base.OnKeyPress(e);
		}

		/// <summary>
		/// Casts every item to CellTypeCodeInterface, so any other item type throws. An item is
		/// selected only when both CtcId and ToString match; with several matches the last one
		/// wins, and with none the selection is left as it was.
		/// </summary>
		public void SetCurrentItemBy(CParam idn)
		{
			IEnumerator myEnumerator = Items.GetEnumerator();
			while ( myEnumerator.MoveNext())
			{
				CellTypeCodeInterface obj	= (CellTypeCodeInterface)myEnumerator.Current;
				if (obj.CtcId == idn.ParamId)
				{
					if (obj.ToString().Equals(idn.ParamName))
					{
						this.SelectedItem=myEnumerator.Current;
					}
				}
			}
		}

		public void controlUpdate()
		{
			switch (_WellValueMode)
			{
				case WellValueModes.WVMOneValue:
					if(ReadOnly)  this.BackColor = RALRIRAColors.bgColorPaleBlue;
					else			this.BackColor	= Color.White;
					this.ForeColor	= Color.Black;
					break;
				case WellValueModes.WVMWellNotSelected:
					this.SelectedIndex = -1;
					this.BackColor		= RALRIRAColors.bgColorPaleBlue;
					break;
				case WellValueModes.WVMNotApplicable:
					this.SelectedIndex = -1;
					this.ForeColor		= Color.Black;
					if(ReadOnly)  this.BackColor = RALRIRAColors.bgColorPaleBlue;
					else		  this.BackColor = Color.White;
					break;
				case WellValueModes.WVMValueDiffers:
					this.ForeColor		= RALRIRAColors.bgColorPaleBlue;
					if(ReadOnly) this.BackColor = RALRIRAColors.bgColorValueDiffersReadOnly;
					else         this.BackColor = RALRIRAColors.bgColorValueDiffers;
					this.SelectedIndex	= -1;
					break;
			}
		}

	}
}
