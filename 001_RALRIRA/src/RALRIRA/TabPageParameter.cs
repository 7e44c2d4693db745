/*
 * Hosts a TabPageForm inside a tab, reports itself as a parameter file and shows a shortened
 * title. Each constructor sets the title, applies colour and size, builds the form through one of
 * TabPageForm's overloads, then adds it as a child control, from which FileName is later read.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.ComponentModel;

using RALRIRA.Utils;

namespace RALRIRA
{
	[Designer("System.Windows.Forms.Design.TabPageDesigner, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class TabPageParameter : AbstractTabPage
	{
		/// <summary>
		/// Set in every constructor, so FileName and TabPageParameterForm always find a form.
		/// </summary>
		private TabPageForm tabPageForm;
        // for user
        public TabPageParameter(MainForm mainForm, string fileFullName, Stream stream, bool devMode)
		{
			// fileFullName must not be null, because SetTabTitle reads its Length.
			SetTabTitle(fileFullName);
            InitializeComponent();
            tabPageForm = new TabPageForm(mainForm, stream, fileFullName,devMode);
			this.Controls.Add(tabPageForm);
		}
        // for developer -> user
        public TabPageParameter(MainForm mainForm, string fileFullName, Stream stream)
        {
            SetTabTitle(fileFullName);
            InitializeComponent();
            tabPageForm = new TabPageForm(mainForm, stream, fileFullName);
            this.Controls.Add(tabPageForm);
        }
        // for development mode
        public TabPageParameter(MainForm mainForm, string fileFullName, Stream stream, ParameterFile parameterFile)
        {
            SetTabTitle(fileFullName);
            InitializeComponent();
            tabPageForm = new TabPageForm(mainForm, fileFullName, stream, parameterFile);
            this.Controls.Add(tabPageForm);
        }
        // for development mode
        public TabPageParameter(MainForm mainForm, string fileFullName, Stream stream, DevParameterFile parameterFile)
        {
            SetTabTitle(fileFullName);
            InitializeComponent();
            tabPageForm = new TabPageForm(mainForm, fileFullName, stream, parameterFile);
            this.Controls.Add(tabPageForm);
        }

        private void InitializeComponent()
		{
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			this.Size = new Size(1000,1000);
		}

		public override string FileName{get {return tabPageForm.FileName;}}
		public TabPageForm TabPageParameterForm{get {return tabPageForm;}}

		public override bool IsParameterFile()
		{
			return true;
		}
		
		public void SetTabTitle(string title)
		{
			// Titles over 20 characters keep only their last 20 behind "...": a 25-character path
			// shows characters 6 to 25, so the file name's end stays visible.
			if (title.Length > 20) this.Text = "..." + title.Substring(title.Length-20,20);
			else this.Text = title;
		}


	}
}
