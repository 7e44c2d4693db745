using System;
using System.Drawing;
using System.Text;
using System.IO;
using System.Xml;
using System.Threading;
using System.Windows.Forms;

namespace Nucleofector_Switch
{
    /// <summary>
    /// Form with two buttons: each click copies one device's DLL over every PSoftware.dll under the
    /// root folder, records the choice in config.xml, then opens a result window on a separate
    /// thread and closes itself.
    /// </summary>
    public class switch_app : Form
    {
        /// <summary>
        /// Only read by Dispose; InitializeComponent does not assign it, so Dispose skips it while
        /// it is null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button button_4d;
        private Button button_iis;
        private Label label1;
        /// <summary>
        /// Each green panel is drawn behind its button, 3 pixels wider on each side and 2 pixels
        /// taller above and below (27,88 and 106x29 around 30,90 and 100x25), so it shows as a
        /// frame once the constructor makes it visible.
        /// </summary>
        private Panel border_4d;
        private Panel border_iis;
        /// <summary>
        /// Small captions under each button; the constructor shows the one for the device read from
        /// config.xml.
        /// </summary>
        private Label select_txt_4d;
        private Label select_txt_iis;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(switch_app));
            this.button_4d = new Button();
            this.button_iis = new Button();
            this.label1 = new Label();
            this.border_4d = new Panel();
            this.border_iis = new Panel();
            this.select_txt_4d = new Label();
            this.select_txt_iis = new Label();
            this.SuspendLayout();
            // 
            // button_4d
            // 
            this.button_4d.Location = new Point(30, 90);
            this.button_4d.Name = "button_4d";
            this.button_4d.Size = new Size(100, 25);
            this.button_4d.TabIndex = 0;
            this.button_4d.Text = "Switch to 4D";
            this.button_4d.UseVisualStyleBackColor = true;
            this.button_4d.Click +=  new EventHandler(this.button_4d_Click);
            // 
            // button_iis
            // 
            this.button_iis.Location = new Point(159, 90);
            this.button_iis.Name = "button_iis";
            this.button_iis.Size = new Size(100, 25);
            this.button_iis.TabIndex = 1;
            this.button_iis.Text = "Switch to IIS";
            this.button_iis.UseVisualStyleBackColor = true;
            this.button_iis.Click +=  new EventHandler(this.button_iis_Click);
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(268, 78);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select the device you want to use.\r\nThis might take some time.";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // border_4d
            // 
            this.border_4d.BackColor = Color.Green;
            this.border_4d.Location = new Point(27, 88);
            this.border_4d.Name = "border_4d";
            this.border_4d.Size = new Size(106, 29);
            this.border_4d.TabIndex = 3;
            this.border_4d.Visible = false;
            // 
            // border_iis
            // 
            this.border_iis.BackColor = Color.Green;
            this.border_iis.Location = new Point(156, 88);
            this.border_iis.Name = "border_iis";
            this.border_iis.Size = new Size(106, 29);
            this.border_iis.TabIndex = 4;
            this.border_iis.Visible = false;
            // 
            // select_txt_4d
            // 
            this.select_txt_4d.AutoSize = true;
            this.select_txt_4d.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.select_txt_4d.ForeColor = Color.Green;
            this.select_txt_4d.Location = new Point(36, 120);
            this.select_txt_4d.Name = "select_txt_4d";
            this.select_txt_4d.Size = new Size(88, 13);
            this.select_txt_4d.TabIndex = 7;
            this.select_txt_4d.Text = "currently selected";
            this.select_txt_4d.Visible = false;
            // 
            // select_txt_iis
            // 
            this.select_txt_iis.AutoSize = true;
            this.select_txt_iis.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.select_txt_iis.ForeColor = Color.Green;
            this.select_txt_iis.Location = new Point(167, 118);
            this.select_txt_iis.Name = "select_txt_iis";
            this.select_txt_iis.Size = new Size(88, 13);
            this.select_txt_iis.TabIndex = 8;
            this.select_txt_iis.Text = "currently selected";
            this.select_txt_iis.Visible = false;
            // 
            // switch_app
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(292, 165);
            this.Controls.Add(this.select_txt_iis);
            this.Controls.Add(this.select_txt_4d);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_iis);
            this.Controls.Add(this.button_4d);
            this.Controls.Add(this.border_4d);
            this.Controls.Add(this.border_iis);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "switch_app";
            this.Text = "Nucleofector™ Switch";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Each of these runs its own message loop for one result form. They are started on new
        /// threads, which are foreground by default, so the process keeps running after this window
        /// closes until the result form is closed.
        /// </summary>
        public static void FormSuccessThread()
        {
            Application.Run(new success());
        }
        public static void FormIn_useThread()
        {
            Application.Run(new in_use());
        }
        public static void FormNot_foundThread()
        {
            Application.Run(new not_found());
        }

        /// <summary>
        /// app_selected comes from Main: 1 marks 4D, 2 marks IIS. Any other value, such as 0 when
        /// config.xml is missing or holds an unknown device, leaves both frames hidden.
        /// </summary>
        public switch_app(int app_selected)
        {
            InitializeComponent();
            switch (app_selected)
            {
                case 1:
                    border_4d.Visible = true;
                    select_txt_4d.Visible = true;
                    break;
                case 2:
                    border_iis.Visible = true;
                    select_txt_iis.Visible = true;
                    break;
            }

        }
        // 4D button
        private void button_4d_Click(Object sender, EventArgs e)
        {
            string programfiles         = Environment.GetEnvironmentVariable("ProgramFiles");
            string root_path            = @"C:\cyterix";
            string pSoftwareFile        = "PSoftware.dll";
            string pSoftwareFile_4d     = "4D_PSoftware.dll";
            string pSoftwareFile_ini    = "PSoftware.ini";
            string[] dirs;
            // Source DLLs and the ini live in per-device folders under the ProgramFiles folder;
            // config.xml sits one level above them.
            string path_4d              = programfiles+@"\Lonza\Nucleofector Switch\4D";
            string path_iis             = programfiles+@"\Lonza\Nucleofector Switch\IIS";
            string fullPath_4d          = Path.Combine(path_4d,pSoftwareFile_4d);
            string fullPath_ini         = Path.Combine(path_4d,pSoftwareFile_ini);
            string fullPath_iis         = Path.Combine(path_iis,"IIS_PSoftware.dll");
            var routine_all_paths_found = false;
            bool form_thread_called     = false;
            var error1 = "";
            var error2 = "";
            string save_path            = programfiles + @"\Lonza\Nucleofector Switch\";
            save_path                   = Path.Combine(save_path,"config.xml");

            if (Directory.Exists(root_path))
            {
                // Collects every PSoftware.dll in the root folder and all of its subfolders; each
                // one is a target to overwrite.
                dirs = Directory.GetFiles(root_path,pSoftwareFile,SearchOption.AllDirectories);
                for (int i = 0; i <= (dirs.Length-1); i++)
                {
                    // Leaves a target alone when its path equals one of the two source files.
                    // string.Compare returns 0 only on a match, so a path that differs only in
                    // letter case still counts as a target.
                    if (string.Compare(dirs[i],fullPath_4d) != 0 && string.Compare(dirs[i], fullPath_iis) != 0)
                    {
                        //Copy dll 
                        try
                        {
                            // The true argument lets the copy replace the existing DLL. Any
                            // exception, such as a file held open by a running program, is kept as
                            // a message instead of being thrown.
                            File.Copy(fullPath_4d, dirs[i], true);
                            // Reset on success, so error1 reflects only the current target.
                            error1 = "";
                        }
                        catch (Exception ex)
                        {
                            error1 = ex.Message;
                        }
                        
                        // Strips the file name to get the folder, e.g. C:\cyterix\A\PSoftware.dll
                        // gives C:\cyterix\A\. Replace removes every occurrence, so a folder name
                        // containing PSoftware.dll would also be altered.
                        var path_to_ini     = dirs[i].Replace(pSoftwareFile,"");
                        // The ini is copied only when that folder has none, and without overwrite,
                        // so an existing ini keeps its contents.
                        var iniPath     = Path.Combine(path_to_ini,pSoftwareFile_ini);

                        // copy ini
                        if (!File.Exists(iniPath))
                        {
                            try
                            {
                                File.Copy(fullPath_ini, iniPath);
                                error2 = "";
                            }
                            catch (Exception ex)
                            {
                                error2 = ex.Message;
                            }
                        }

                        // Either error aborts; error2 is only set when an ini was missing and its
                        // copy failed, so a failed DLL copy alone also stops the config from being
                        // written.
                        if ((error1 != "") || (error2 !=""))
                        {
                            // On failure the in_use form starts on its own thread. The UI thread
                            // then waits 10000 ms (10 s) before closing, and form_thread_called
                            // stops both the config write and the not_found form below.
                            var t3 = new Thread(FormIn_useThread);
                            t3.Start();
                            Thread.Sleep(10000);
                            
                            form_thread_called = true;
                            Close();
                        }
                        // Set even after a failed copy; the outcome below is decided by
                        // form_thread_called.
                        routine_all_paths_found = true;
                    }
                }
            }
            // Three outcomes: at least one target and no failure writes config.xml and shows
            // success; no targets (no root folder or no matches) shows not_found; a failure does
            // nothing more because in_use is already showing.
            if (routine_all_paths_found == true && form_thread_called == false)
            {
                //write config 
                var path = save_path;
                // XmlWriter.Create replaces any existing config.xml. The result is a single config
                // element with a device attribute, because WriteEndDocument closes the open
                // element; Main reads that attribute at the next start.
                var writer = XmlWriter.Create(path);
                writer.WriteStartDocument();
                writer.WriteStartElement("config");
                writer.WriteAttributeString("device","4D");
                writer.WriteEndDocument();
                writer.Close();

                Thread t1 = new Thread(FormSuccessThread);
                t1.Start();
                Close();
            }else if (form_thread_called == false)
            {
                Thread t2 = new Thread(FormNot_foundThread);
                t2.Start();
                Close();
            }
        }

        // iis button
        private void button_iis_Click(Object sender, EventArgs e)
        {
            // Follows the same steps as the 4D handler, but it copies the IIS DLL and does not
            // touch PSoftware.ini.
            string programfiles = Environment.GetEnvironmentVariable("ProgramFiles");
            string root_path = @"C:\cyterix";
            string pSoftwareFile = "PSoftware.dll";
            string pSoftwareFile_4d = "4D_PSoftware.dll";
            string pSoftwareFile_iis = "IIS_PSoftware.dll";
            string[] dirs;
            string path_4d = programfiles + @"\Lonza\Nucleofector Switch\4D";
            string path_iis = programfiles + @"\Lonza\Nucleofector Switch\IIS";
            string fullPath_4d = Path.Combine(path_4d, pSoftwareFile_4d);
            string fullPath_iis = Path.Combine(path_iis,pSoftwareFile_iis);
            var error1 = "";
            var routine_all_paths_found = false;
            bool form_thread_called = false;
 
            string save_path = programfiles + @"\Lonza\Nucleofector Switch\";
            save_path = Path.Combine(save_path, "config.xml");
            
            if (Directory.Exists(root_path))
            {
                dirs = Directory.GetFiles(root_path, pSoftwareFile, SearchOption.AllDirectories);
                for (int i = 0; i <= (dirs.Length - 1); i++)
                {
                    if (string.Compare(dirs[i], fullPath_4d) != 0 && string.Compare(dirs[i],fullPath_iis) != 0)
                    {
                        try
                        {
                            File.Copy(fullPath_iis, dirs[i], true);
                            error1 = "";
                        }
                        catch (Exception ex)
                        {
                            error1 = ex.Message;
                        }
                        // Only the DLL copy can fail here, so error1 alone decides whether the
                        // in_use form is shown.
                        if (error1 != "")
                        {   
                            Thread t1 = new Thread(FormIn_useThread);
                            t1.Start();
                            Thread.Sleep(10000);
           
                            form_thread_called = true;
                            Close();
                        }
                        // As in the 4D handler, marks that a target was found; form_thread_called
                        // still blocks the success path.
                        routine_all_paths_found = true;
                    }
                }
            }

            if (routine_all_paths_found == true  &&  form_thread_called == false)
            {
                //write config 
                var path = save_path;
                var writer = XmlWriter.Create(path);
                writer.WriteStartDocument();
                writer.WriteStartElement("config");
                // "IIS" is the value Main maps to selection 2.
                writer.WriteAttributeString("device","IIS");
                writer.WriteEndDocument();
                writer.Close();

                // The success form runs on its own thread, so it stays open after Close ends this
                // form's loop.
                Thread t1 = new Thread(FormSuccessThread);
                t1.Start();
                Close();
            }else if (form_thread_called == false)
            {
                Thread t2 = new Thread(FormNot_foundThread);
                t2.Start();
                Close();
            }
        }
    }

    /// <summary>
    /// Reads the last saved device from config.xml and opens the switch form with that device
    /// marked.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            int app_selection;
            var xml_dev = "";
            string programfiles = Environment.GetEnvironmentVariable("ProgramFiles");
            string configFolder  = programfiles + @"\Lonza\Nucleofector Switch\";
            string configFileName    = "config.xml";
            string path         = Path.Combine(configFolder, configFileName);
            var xml_line        = new StringBuilder();
            if (File.Exists(path))
            {
                // ReadToFollowing stops at the first config element and MoveToFirstAttribute takes
                // its first attribute. The handlers write device as the only attribute, so its
                // value is read here.
                XmlReader reader = XmlReader.Create(path);
                reader.ReadToFollowing("config");
                reader.MoveToFirstAttribute();
                xml_dev = reader.Value;
                xml_line.AppendLine(xml_dev);
                // Comparison is exact and case-sensitive: "4D" gives 1, "IIS" gives 2, and
                // anything else, such as "4d", gives 0.
                if (string.Compare(xml_dev,"4D")==0)
                {
                    app_selection = 1;
                }
                else if (string.Compare(xml_dev, "IIS") == 0)
                {
                    app_selection = 2;
                }
                else
                {
                    app_selection = 0;
                }
                reader.Close();
            }
            else
            {
                // With no config.xml yet, neither device is marked.
                app_selection = 0;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the main message loop on this STA thread; the result forms get their own loops
            // on separate threads.
            Application.Run(new switch_app(app_selection));
        }
    }
}
