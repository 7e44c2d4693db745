/*
 * Gives the same drop-down behaviour as CyterixCellTypeComboBox, plus a DeveloperMode flag that
 * affects only the WVMNotApplicable case. Setting DeveloperMode, WellValueMode or ReadOnly re-runs
 * controlUpdate; the last two set DropDownStyle first. Read-only mode swallows typed characters
 * and the Up, Down and Delete keys. Any selection change sets Modified, including controlUpdate
 * clearing the selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	/// <summary>
	/// Summary description for CyterixDevComboBox.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
	public class CyterixDevComboBox : 
		System.Windows.Forms.ComboBox
	{
		private	bool				_DeveloperMode			= true;
		private	WellValueModes		_WellValueMode			= WellValueModes.WVMWellNotSelected;
		private bool				_Modified				= false;
		/// <summary>
		/// Fields start read-only, not selected and in developer mode, but the constructors apply
		/// none of this, so style and colours keep ComboBox defaults until a setter runs.
		/// </summary>
		private bool				_readOnly				= true;

		public CyterixDevComboBox(System.ComponentModel.IContainer container)
		{

		}

		public CyterixDevComboBox()
		{
		
		}

		[DefaultValue(true)]
		public bool DeveloperMode
		{
			get
			{
				return _DeveloperMode;
			}
			set
			{
				_DeveloperMode		= value;
				controlUpdate();
			}
		}

		[DefaultValue(WellValueModes.WVMWellNotSelected)]
		public	WellValueModes WellValueMode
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
				// Simple has no drop-down arrow and DropDownList allows picking only from the
				// items; in Simple mode typing is blocked by OnKeyPress instead.
				if(_readOnly) this.DropDownStyle	= ComboBoxStyle.Simple;
				else this.DropDownStyle				= ComboBoxStyle.DropDownList;

				controlUpdate();
			}
		}

		public void controlUpdate()
		{
			switch (_WellValueMode)
			{
				case WellValueModes.WVMOneValue:
					if(ReadOnly)  this.BackColor = RALRIRAColors.bgColorPaleBlue;
					else		  this.BackColor = Color.White;
					this.ForeColor	= Color.Black;
					break;
				case WellValueModes.WVMWellNotSelected:
					// WVMWellNotSelected sets no ForeColor, so the text colour left by the
					// previous mode carries over.
					this.SelectedIndex = -1;
					this.BackColor		= RALRIRAColors.bgColorPaleBlue;
					break;
				case WellValueModes.WVMNotApplicable:
					// With DeveloperMode off this case does nothing, so the previous selection and
					// colours remain; for example, a value chosen under WVMOneValue stays shown.
					if(_DeveloperMode)
					{
						this.SelectedIndex	= -1;
						this.ForeColor		= Color.Black;
						if(ReadOnly)  this.BackColor = RALRIRAColors.bgColorPaleBlue;
						else		  this.BackColor = Color.White;
					}
					break;
				case WellValueModes.WVMValueDiffers:
					this.ForeColor		= RALRIRAColors.bgColorPaleBlue;
					if(ReadOnly) this.BackColor = RALRIRAColors.bgColorValueDiffersReadOnly;
					else         this.BackColor = RALRIRAColors.bgColorValueDiffers;
					this.SelectedIndex	= -1;
					break;
			}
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

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			this.Modified	= true;
		}
	}
}
