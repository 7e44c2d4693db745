namespace RALRIRA
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using RALRIRA.Utils;
	using CustomToolbar;

	
	[Designer("System.Windows.Forms.Design.TabPageDesigner, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class TabPageResult : RALRIRA.AbstractTabPage
	{

		// The reference to main form, result form
		private TabPageResultForm tabPageResultForm;


		/**Work mode.
		 *	Executing mode is set when user edit the same file in this tab.
		 */
		public TabPageResult(string fileFullName, OperatorProfile loggedIn, Stream stream, AbstractParameterFile parameterFile, MainForm mainF, HardSoftInfo hsInfo)
			: base()
		{
			// Sets the title before the result form is built, so the tab text is set even though
			// the form's own constructor runs later.
			SetTabTitle(fileFullName);
			InitializeComponent();
			// The work-mode constructor passes the parameter file and hardware info to the result
			// form and opens it without a button flag.
			tabPageResultForm = new TabPageResultForm(fileFullName, stream, parameterFile, mainF, hsInfo);
			this.Controls.Add(tabPageResultForm);
		}

		
		/** Viewing mode or active mode(if parem resultFile is null) is set.
		 */
		public TabPageResult(string fileFullName, MainForm mainF, Stream stream, ResultFile resultFile,CtcPc ctcPc)
			: base()
		{
			SetTabTitle(fileFullName);
			InitializeComponent();
			// Always builds the result form with buttons shown; the CtcPc argument is not passed
			// on.
			tabPageResultForm = new TabPageResultForm(fileFullName, mainF, stream, resultFile, true);
			this.Controls.Add(tabPageResultForm);
		}


		/** Viewing mode or active mode(if parem resultFile is null) is set.
		 */
		public TabPageResult(string fileFullName, MainForm mainF, Stream stream, ResultFile resultFile, CtcPc ctcPc, bool buttons)
			: base()
		{
			SetTabTitle(fileFullName);
			InitializeComponent();
			// Same as the constructor above, except the caller chooses whether the form shows its
			// buttons.
			tabPageResultForm = new TabPageResultForm(fileFullName, mainF, stream, resultFile, buttons);
			this.Controls.Add(tabPageResultForm);
		}





		public override string FileName
		{
			get
			{
				return tabPageResultForm.FileName;
			}
		}

		public TabPageResultForm TabPageResultForm
		{
			get
			{
				return tabPageResultForm;
			}
		}


		private void InitializeComponent() 
		{
			this.Size = new System.Drawing.Size(1000, 1000);
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
		}


		public override bool IsParameterFile()
		{
			return false;
		}

		/** This method sets the title of tab, if it lenght is grater than then
		 * it cuts it before set.
		 */
		public void SetTabTitle(string title)
		{
			// Keeps the last 20 characters, so the file name end stays visible; a 30-character
			// path becomes "..." plus its final 20 characters.
			if (title.Length > 20)
				this.Text = "..."+title.Substring( title.Length - 20, 20);
			else
				this.Text = title;
		}
	}
}
