/*
 * Hosts the main window of a desktop tool that edits parameter files, runs experiments on a
 * connected device through a native library, and keeps their results in result files shown as
 * tabs. A named mutex allows one instance; a second launch forwards its file argument to the
 * running window through WM_COPYDATA. The native connection callback and other device events reach
 * WndProc as window messages, and some of the DLL layer's answers are moved to the window thread
 * with Invoke. The mainState field selects which process object (upload, start request, executing,
 * download, reconnecting, software upload) receives each device answer, and ProcessFinished moves
 * the state from one process to the next. Login has to finish before callbacks are registered and
 * files can be opened, and logout unregisters the callbacks before it clears the session.
 */
using System.Resources;
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;


using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Threading;

using CustomToolbar;
using emu;


namespace RALRIRA {
	public partial class MainForm : System.Windows.Forms.Form, DllCaller {
		/// <summary>
		/// Standard Win32 code for WM_COPYDATA. A second instance uses it to send its command-line
		/// file name, and WndProc uses it to receive that name.
		/// </summary>
		public const int WM_COPYDATA = 74;
		/// <summary>
		/// Standard SendMessageTimeout flag: the sending thread does nothing else until the call
		/// returns or the timeout runs out.
		/// </summary>
		private const int SMTO_BLOCK = 1;
		/// <summary>
		/// Private message codes dispatched by the switch in WndProc, so each value has to stay
		/// distinct. For the show, upload and download-message codes, WParam and LParam point to
		/// null-terminated character buffers holding a caption and a text.
		/// </summary>
		private const int MSG_RECONNECTING_SHOW = 1042;
		private const int MSG_RECONNECTING_HIDE = 1026;
		private const int MSG_UPLOADING_SHOW = 1043;
		private const int MSG_ADD_TABPAGE = 1028;
		private const int MSG_DEVICE_CONNECTION_STATUS_CHANGED = 1029;
		private const int MSG_RESP_AVAILABLE_DEVICES = 1030;
		private const int MSG_DEVICE_STATUS_CHANGED = 1031;
		private const int MSG_SHOW_MESSAGE = 1032;
		private const int MSG_RESULT_CALLBACK = 1033;
		private const int MSG_DOWNLOAD_SHOW_MSG = 1034;
		private const int MSG_TEXTMSG_CALLBACK = 1035;
		private const int MSG_SHOW_MESSAGE_AND_CLOSE = 1036;
		private const int MSG_PROGRESS_CALLBACK = 1037;
		private const int MSG_SHOW_DOWNLOAD_FORM = 1038;
		private const int MSG_DOWNLOAD_PROGRESS = 1039;
		private const int MSG_SHOW_UPLOAD_PULSE_TABLE_FORM = 1040;
		private const int MSG_SHOW_UPLOAD_FORM = 1041;

		/// <summary>
		/// Name given to RegisterWindowMessage in the constructor. The returned id is stored in
		/// createTabMessageId.
		/// </summary>
		private static string CREATE_TAB_MESSAGE_NAME = "RALRIRA_CREATE_TAB_MESSAGE";
		/// <summary>
		/// Tab strip holding every open parameter, template and result file as an AbstractTabPage.
		/// The open and start checks keep at most one result tab in it, which is why
		/// GetResultTabPage can return the first one it finds.
		/// </summary>
		private DorbeLio.DorbeLio tabControlFiles = new DorbeLio.DorbeLio();
		/// <summary>
		/// Created once in the constructor and shown again by each pass of LoginUser's loop, which
		/// clears it between attempts.
		/// </summary>
		private LoginForm loginForm;

		/// <summary>
		/// Operator profiles read from the users file. The profile, settings and error-handling
		/// menus edit a copy and assign it here only after SaveOperatorsProfiles reports success.
		/// </summary>
		private ArrayList alOperators;

		/// <summary>
		/// Built again at each successful login from the logged-in profile. ServiceCallbackResult
		/// uses it to count well errors and to test the error limit.
		/// </summary>
		public ErrorManager errorManager;

		/// <summary>
		/// Profile of the operator who is logged in. It is null before login and after logout, and
		/// LoginUser keeps showing the login dialog for as long as it stays null.
		/// </summary>
		private OperatorProfile loggedIn;

		private System.Windows.Forms.GroupBox gropBoxStatus;
		private System.Windows.Forms.MainMenu mainMenu1;

		private System.Windows.Forms.MenuItem Quit;
		private System.Windows.Forms.MenuItem Logout;
		private System.Windows.Forms.MenuItem FileMenu;
		private System.Windows.Forms.MenuItem Profiles;
		private System.Windows.Forms.MenuItem myProfile;
		private System.Windows.Forms.MenuItem profilesManagement;
		private System.Windows.Forms.MenuItem menuItemPassword;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemCTCEdit;
		private System.Windows.Forms.MenuItem menuItemCTCImport;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemOpenResultF;
		private System.Windows.Forms.MenuItem menuItemOpenParameterF;
		private System.Windows.Forms.MenuItem menuItemNewParameter;
		private System.Windows.Forms.MenuItem menuItemNewTemplParameter;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemEnrcyptFile;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemNucleofector;

		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel statusBarProfile;
		private System.Windows.Forms.StatusBarPanel statusBarLogin;


		private System.Windows.Forms.StatusBarPanel statusBarRetainer ;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;

		private CustomToolbar.CustomToolbar toolbar1;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
		private System.Windows.Forms.ToolBarButton toolBarButtonSave;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemPlot;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;


		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// Users file, held open with FileShare.None from startup until the application closes.
		/// Every profile save writes through this stream, and no other process can open the file in
		/// the meantime.
		/// </summary>
		private Stream usersStreamFile;
		/// <summary>
		/// Cell-type code file. RetrieveCtcPC opens it and SaveProgramPulseDef creates it when
		/// missing; it stays open for the session and is closed at logout or exit.
		/// </summary>
		private Stream ctcPcStreamFile;

		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Current activity of the window. Each process sets it on start and resets it when done,
		/// and GetProcessByState turns it into the object that receives device answers. New
		/// experiments, uploads and pulse-table updates are refused unless it is initial.
		/// </summary>
		private RALRIRA.Utils.Constants.MainState mainState = RALRIRA.Utils.Constants.MainState.initial;


		private System.Windows.Forms.MenuItem menuItemReport;
		private System.Windows.Forms.Timer timerAutoSave;
		private System.Windows.Forms.StatusBarPanel statusBarAutoSave;
		private System.Windows.Forms.Timer timerAutoSaveProgress;
		private System.Windows.Forms.MenuItem menuItemErrHand;
		private System.Windows.Forms.MenuItem menuItemErrHandPos1;
		/// <summary>
		/// Pulse definitions and cell-type codes used by parameter and result pages. Opening or
		/// creating any file first checks that its programPulseDef has a Date.
		/// </summary>
		public CtcPc ctcPc;

		/// <summary>
		/// Debug log writer opened by the first LogDebug call. debugEntry numbers the lines it
		/// writes, starting at 1.
		/// </summary>
		private System.IO.StreamWriter logDebug = null;
		private int debugEntry =1;
		private System.Windows.Forms.StatusBarPanel statusBarConnectionStatus;
		private System.Windows.Forms.StatusBarPanel statusBarRunStatus;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.MenuItem menuItemOpenTemplatePFile;

		/// <summary>
		/// Created in SetConnectionStatus when a device is accepted. It is null before that and is
		/// cleared again at logout, so device commands are only valid while a device is accepted.
		/// </summary>
		public DllLayer dllLayer;

		/// <summary>
		/// Page passed from SendMessageToAddTabPage to the MSG_ADD_TABPAGE handler. Being static,
		/// it holds a single pending page, and a second call overwrites it.
		/// </summary>
		private static AbstractTabPage newPageToAdd;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemReconnect;
		/// <summary>
		/// One object per kind of device process. GetProcessByState returns the one that matches
		/// mainState; the others can still hold finished instances.
		/// </summary>
		private RALRIRA.Processes.ProcessReconnecting processReconnecting =null;
		private RALRIRA.Processes.ProcessUpload processUpload=null;
		private RALRIRA.Processes.ProcessStartRequest processStartRequest=null;
		private RALRIRA.Processes.ProcessDownload processDownload=null;
		private RALRIRA.Processes.ProcessExecutingExperiment processExecutingExperiment=null;
		private RALRIRA.Processes.ProcessUploadSoftware processUploadSoftware=null;
		private RALRIRA.Processes.ProcessUploadPulseTable processUploadPulseTable =null;

		/// <summary>
		/// Set by UploadSoftwareDone once the software upload has finished.
		/// </summary>
		public bool updateFinished = false;
        
		/// <summary>
		/// Number of devices in the last list given to SetConnectionStatus.
		/// </summary>
		private int connectedDevicesCount=0;
		/// <summary>
		/// Serial of the device currently reported as connected, or null when none or several are
		/// found. StartExperiment and UploadExperimentOnly compare it with the accepted device.
		/// </summary>
		public string connectedHtnSerial =null;
		private uint createTabMessageId;
		/// <summary>
		/// Window handle kept as an int in a static field, so the static connection callback can
		/// post to the window without an instance.
		/// </summary>
		private static int handle;


		/// <summary>
		/// Named mutex created in Main and owned for the lifetime of the first instance.
		/// </summary>
		private static Mutex applicationMutex;
		/// <summary>
		/// File given on the command line. OperatorLoggedIn opens it after login, when file reading
		/// can check the operator's profile.
		/// </summary>
		private string fileToOpen=null;

		/// <summary>
		/// Modal boxes for the reconnect, upload and download messages. WndProc replaces each one
		/// whenever a new message of that kind arrives.
		/// </summary>
		private RalriraMessageBox messageBoxReconnecting;
		private RalriraMessageBox messageBoxUploading;
		private RalriraMessageBox messageBoxDownloading;

		
		/// <summary>
		/// Native library version recorded by RespQueryPSoftwareVersion after login.
		/// </summary>
		public RALRIRA.Storage.DllVersion dllVersion =null;
		/// <summary>
		/// Set elsewhere and reset to 0 by CloseParameterPage. At 0, ProcessFinished asks for a
		/// result file name before it serves a start request that follows a reconnection.
		/// </summary>
		public int concurrentManualRuns=0;

		private System.Drawing.Bitmap imageCyterix = null;
		/// <summary>
		/// Shared with other code through GetLockObjectDeviceStatusCallback; ServiceCallbackStatus
		/// holds it while it picks the process for the current state.
		/// </summary>
		private readonly object lockDeviceStatusCallback = new object();
		/// <summary>
		/// Folder for template parameter files next to the executable. The constructor creates it
		/// when missing.
		/// </summary>
		public string templateDir = Application.StartupPath + "\\Template files";



		/*
		 * Start only one instance, with possibility to open a file from command line
		 */
		[STAThread]
		static void Main(string[] args)
		{
			// Makes relative paths, such as the users file and the log file, resolve next to the
			// executable whatever the launch directory.
			System.Environment.CurrentDirectory = Application.StartupPath;
			// Asks to own the mutex at creation. If another process already owns it, that request
			// has no effect and the WaitOne(0) in IsAlreadyRunning fails.
			applicationMutex =new Mutex(true, "EASWmutex");
			// First instance: the DevForm window is shown, then the main form runs, with the
			// argument used as a file only when exactly one is given.
			if (!MainForm.IsAlreadyRunning()) 
			{
				ThreadEmu();
				if(args.Length!=1)
					Application.Run(new MainForm(null));
				else
					Application.Run(new MainForm(args[0]));
			}
			else
			{
				// A second launch with no argument only reports the running instance and exits.
				if(args.Length==0)
					MessageBox.Show(
						"It seems like another instance of application is running. Only one instance can be run at once.", 
						"Error");
				else
				{
					//application already running, sending file name to it...
					System.Diagnostics.Process[] processes =System.Diagnostics.Process.GetProcessesByName("96wellShuttleSW");
					// Looks up processes by the name given and expects exactly two, the running
					// one and this one. Since the order is not known, the message goes to both
					// main windows.
					if(processes.Length==2)
					{
						IntPtr mainwind = processes[0].MainWindowHandle;
						IntPtr mainwind2 = processes[1].MainWindowHandle;
						// The file name travels as the Data field; WndProc reads the struct back
						// with GetLParam and uses only Data. Length counts the characters plus one
						// for the terminator, e.g. "a.up" gives 5.
						CopyDataStruct cds = new CopyDataStruct();
						cds.ID="1";
						cds.Data=args[0];
						cds.Length=args[0].Length+1;
						IntPtr res;
						int flags = SMTO_BLOCK;
						// Each send blocks this thread for at most 5000 ms, so a window that does
						// not answer cannot hold the second instance for long.
						SendMessageTimeout(mainwind.ToInt32(),WM_COPYDATA,(System.IntPtr) 0,ref cds,flags,5000,out res);
						SendMessageTimeout(mainwind2.ToInt32(),WM_COPYDATA,(System.IntPtr) 0,ref cds,flags,5000,out res);
					}
				}

			}
		}
		/// <summary>
		/// The DevForm window is created on the calling thread and shown without blocking. Because
		/// this happens before Application.Run, the main message loop also handles its messages.
		/// </summary>
		static void ThreadEmu()
		{
			DevForm frm =new DevForm();
			// The device emulator's window opens beside the main window, on the main thread: under Mono,
			// windows drawn on two threads crash its drawing library.
			frm.Show();
		}
       

		/// <summary>
		/// user32 entry points. Several PostMessage overloads send either plain ints or pointers to
		/// strings and structs as the two message parameters.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern uint RegisterWindowMessage([MarshalAs(UnmanagedType.LPTStr)] string lpString);
		[DllImport("user32.dll")]
		public static extern int SendMessage(int hWnd,uint Msg,int wParam,int lParam);
		[DllImport("user32.dll")]
		public static extern int SendMessageTimeout(int hWnd,uint Msg,IntPtr wParam,ref CopyDataStruct lParam,int fuFlags,uint timeout,out IntPtr result);

		[DllImport("user32.dll")]
		public static extern int SendMessage(int hWnd,uint Msg,IntPtr wParam,ref CopyDataStruct lParam);

		[DllImport("user32.dll")]
		public static extern int PostMessage(int hWnd,int Msg,int wParam,int lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int PostMessage(int hWnd,uint Msg,string wParam,string lParam);

		[DllImport("user32.dll")]
		public static unsafe extern int PostMessage(int hWnd,uint Msg,void* wParam,void* lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static unsafe extern int PostMessage(int hWnd,uint Msg,void* wParam,string lParam);


		/// <summary>
		/// Posts the device and status structures by value as the message parameters.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int PostMessage(int hWnd,uint Msg,DllInterface.CALLABEX_DEVICE wParam,DllInterface.CALLABEX_STATUS lParam);

		/// <summary>
		/// Delegate types that match the native callback signatures. The void* parameters point to
		/// device, status, result and text data owned by the native side.
		/// </summary>
		public delegate void CallBackDelegateCONNECTION_STATUS_CALLBACK();
		public unsafe delegate void CallBackDelegatePROGRESS_CALLBACK(void* device, int progress, void* text, int textLength);
		public unsafe delegate void CallBackDelegateRESULT_CALLBACK(void* device, byte well, void* result);
		public unsafe delegate void CallBackDelegateSTATUS_CALLBACK(void* device, void* status);
		public unsafe delegate void CallBackDelegateTEXTMSG_CALLBACK(void* device, void* message, int length);

		/// <summary>
		/// Static fields that keep the delegates handed to native code reachable, so the garbage
		/// collector does not collect them while the library still holds the function pointers.
		/// </summary>
		public static CallBackDelegateCONNECTION_STATUS_CALLBACK CONNECTION_STATUS_CALLBACKDelegate;
		public static CallBackDelegateSTATUS_CALLBACK STATUS_CALLBACKDelegate;
		public static CallBackDelegateRESULT_CALLBACK RESULT_CALLBACKDelegate;
		public static CallBackDelegateTEXTMSG_CALLBACK TEXTMSG_CALLBACKDelegate;
		public static CallBackDelegatePROGRESS_CALLBACK PROGRESS_CALLBACKDelegate;
		
		/// <summary>
		/// Device accepted by SetConnectionStatus, with its status. Callbacks whose device serial
		/// differs from this one are dropped, and a null value makes CanServiceDllCall refuse every
		/// answer.
		/// </summary>
		public DllInterface.Device acceptedDevice =null;
		public DllInterface.DeviceStatus acceptedDeviceStatus =null;
		/// <summary>
		/// Copy of the accepted device in the native struct layout, passed to the DllLayer
		/// constructor.
		/// </summary>
		public DllInterface.CALLABEX_DEVICE acceptedDeviceStruct;
		/// <summary>
		/// Result file name picked during a start request that follows a reconnection.
		/// </summary>
		public string specifiedResultFileName=null;
		/// <summary>
		/// Last parameter file name without its folder, kept when a parameter file is opened or
		/// created.
		/// </summary>
		public string lastParamFileName=null;

		/// <summary>
		/// Static, so the static callback can read them. loggingOut and compatibilityFailed make
		/// callbacks and answers ignored; logOutConnectionStatusChanged lets LogOut notice a
		/// connection change that happened while its dialogs were open.
		/// </summary>
		private static bool logOutConnectionStatusChanged = false;
		private static bool loggingOut = false;
		private static bool compatibilityFailed = false;

		/// <summary>
		/// Registration functions of the native library. Passing null, as LogOut does, unregisters
		/// a callback.
		/// </summary>
		[DllImport("Psoftware.dll")]
		private static extern void CALLABEX_SetConnectionStatusCallback(MainForm.CallBackDelegateCONNECTION_STATUS_CALLBACK deleg);
		[DllImport("Psoftware.dll")]
		private static extern void CALLABEX_SetStatusCallback(CallBackDelegateSTATUS_CALLBACK deleg);
		[DllImport("Psoftware.dll")]
		private static extern void CALLABEX_SetResultCallback(CallBackDelegateRESULT_CALLBACK deleg);
		[DllImport("Psoftware.dll")]
		private static extern void CALLABEX_SetMessageCallback(CallBackDelegateTEXTMSG_CALLBACK deleg);
		[DllImport("Psoftware.dll")]
		private static extern void CALLABEX_SetProgressCallback(CallBackDelegatePROGRESS_CALLBACK deleg);
		

		public ArrayList wellsCopyBuffer;

		public RALRIRA.Utils.Constants.MainState MainState
		{
			get{return mainState;}
		}

		/// <summary>
		/// The file argument is stored for OperatorLoggedIn and also given to the login form.
		/// </summary>
		public MainForm(string fileToOpen)
		{
			this.fileToOpen = fileToOpen;
			try
			{
				// Without the template folder the application cannot run, so a failure here shows
				// a message and ends the process with code -1.
				if(!Directory.Exists(templateDir))
					Directory.CreateDirectory(templateDir);
			}
			catch(Exception)
			{
				MessageBox.Show("Problem creating directories, exiting...");
				System.Environment.Exit(-1);
			}
			wellsCopyBuffer = new ArrayList();
			// Reading Handle creates the window handle now, before InitializeComponent, so the
			// static callback can post to it once it is registered.
			handle = this.Handle.ToInt32();
			createTabMessageId = RegisterWindowMessage(CREATE_TAB_MESSAGE_NAME);
			toolTip = new System.Windows.Forms.ToolTip();
			toolTip.AutoPopDelay = RALRIRA.Utils.Constants.toolTipAutoPopDelay;
			toolTip.InitialDelay = RALRIRA.Utils.Constants.toolTipInitialDelay;
			toolTip.ReshowDelay = RALRIRA.Utils.Constants.toolTipReshowDelay;
			toolTip.ShowAlways = true;
			// The embedded bitmap is optional: if the resource stream is missing, the image field
			// stays null.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			Stream imageStream = assembly.GetManifestResourceStream("RALRIRA.cyterix.bmp");
			if(imageStream!=null)
			{
				imageCyterix = new Bitmap(imageStream);
			}
			// The controls have to exist before the tab strip is placed in panel3 and the toolbar
			// colours are set.
			InitializeComponent();
			panel3.SuspendLayout();
			panel3.Controls.Add(tabControlFiles);
			toolbar1.BackColor = RALRIRA.Utils.RALRIRAColors.bgColorCyterixBlue;
			toolbar1.ColorItemMouseOn = RALRIRA.Utils.RALRIRAColors.bgColorPaleBlue;
			toolbar1.ColorItemMousePressed = RALRIRA.Utils.RALRIRAColors.bgColorLightBlue;
			StartPosition = FormStartPosition.CenterScreen;
			loginForm = new LoginForm(fileToOpen);
			tabControlFiles.SelectedIndexChanged += new System.EventHandler(this.tabControlFiles_SelectedIndexChanged);
		}

		#region UPLOADING_SOFTWARE
		/// <summary>
		/// Sets the state before creating the process, so answers that arrive while its first form
		/// is open are routed to it.
		/// </summary>
		public void CreateUploadSoftwareProcess()
		{
			mainState = RALRIRA.Utils.Constants.MainState.uploadingSoftware;
			processUploadSoftware = new RALRIRA.Processes.ProcessUploadSoftware(this);
			processUploadSoftware.CreateAndShowFirstForm();
		}
		#endregion

		/// <summary>
		/// Dispatches the private messages. Several cases read strings straight from the pointers
		/// in WParam and LParam, so those buffers must still be valid when the message is handled.
		/// Unknown messages go to the base handler.
		/// </summary>
		protected override unsafe void WndProc(ref System.Windows.Forms.Message m)
		{
			string caption;
			string message;
			switch(m.Msg)
			{
				// Receives a file name from a second launch and opens it by extension. Any failure
				// while reading the struct or opening the file is ignored, so a bad message cannot
				// bring down the window.
				case WM_COPYDATA:
					try
					{
						CopyDataStruct cds = (CopyDataStruct)m.GetLParam(typeof(CopyDataStruct));
						if(cds.Data!=null)
						{
							analyzeAndOpenSuppliedFile(cds.Data);
						}
					}
					catch(Exception){}
					break;
				// Replaces any visible reconnect box with a new one. ShowDialog runs a nested
				// message loop, so later messages, including the hide message and the device-list
				// answer, are still dispatched while the box is open.
				case MSG_RECONNECTING_SHOW:
					caption = new string((char*)m.WParam.ToPointer());
					message = new string((char*)m.LParam.ToPointer());
					if(messageBoxReconnecting!=null && messageBoxReconnecting.Visible)
					{
						messageBoxReconnecting.Hide();
						messageBoxReconnecting.Dispose();
						messageBoxReconnecting = null;
					}
					messageBoxReconnecting = new RalriraMessageBox(caption, message);
					// This call returns only when the box is closed or hidden by
					// MSG_RECONNECTING_HIDE or MSG_RESP_AVAILABLE_DEVICES.
					messageBoxReconnecting.ShowDialog(this);
					break;
				case MSG_RECONNECTING_HIDE:
					// Expects a show message to have come first: the field is used without a null
					// check. Hiding the modal box ends its ShowDialog call.
					messageBoxReconnecting.Visible = false;
					break;
				case MSG_UPLOADING_SHOW:
					caption = new string((char*)m.WParam.ToPointer());
					message = new string((char*)m.LParam.ToPointer());
					// The earlier upload box is hidden but not disposed before the new one
					// replaces it.
					if(messageBoxUploading!=null && messageBoxUploading.Visible)
					{
						messageBoxUploading.Hide();
					}
					messageBoxUploading = new RalriraMessageBox(caption, message);
					messageBoxUploading.ShowDialog(this);
					break;
				case MSG_SHOW_MESSAGE:
					caption = new string((char*)m.WParam.ToPointer());
					message = new string((char*)m.LParam.ToPointer());
					// The caption is read but only the text is shown.
					RALRIRA.Utils.Functions.ShowMessage(message, this);
					break;
				case MSG_DOWNLOAD_SHOW_MSG:
					caption = new string((char*)m.WParam.ToPointer());
					message = new string((char*)m.LParam.ToPointer());
					if(messageBoxDownloading!=null && messageBoxDownloading.Visible)
						messageBoxDownloading.Hide();
					// Like the reconnect case, but the text is logged before the modal box opens.
					messageBoxDownloading = new RalriraMessageBox(caption, message);
					LogDebug("GuiMain ShowMessage - download "+caption+" msg: "+message);
					messageBoxDownloading.ShowDialog(this);
					break;
				case MSG_ADD_TABPAGE:
					LogDebug("\nGuiMain - received message createTab. WM_ADD_TABPAGE");
					LogDebug("Ready to create TabPage, time="+DateTime.Now + " millis="+DateTime.Now.Millisecond);
					// Adds the page left in newPageToAdd without a context menu.
					// SendMessageToAddTabPage uses SendMessage, so this runs before that call
					// returns.
					CreateNewTabPage(newPageToAdd, false);
					LogDebug("TabPage created, time="+DateTime.Now + " millis="+DateTime.Now.Millisecond);
					TabPagesCountChanged();
					break;
				case MSG_DEVICE_CONNECTION_STATUS_CHANGED:
					ServiceCallbackConnectionStatus();
					break;
				case MSG_RESP_AVAILABLE_DEVICES:
					LogDebug("GuiMain - Received message WM_RECEIVED_RESP_AVAILABLE_DEVICES");
					// WParam 1 means a device was accepted, which closes the reconnect box; LParam
					// 1 means communication succeeded. RespGetAvailableDevices posts (0,0) on
					// failure, (1,1) when the device is accepted and (0,1) otherwise.
					if(m.WParam.ToInt32()==1)
					{
						if(messageBoxReconnecting!=null && messageBoxReconnecting.Visible)
						{
							messageBoxReconnecting.Hide();
							messageBoxReconnecting.Dispose();
							messageBoxReconnecting = null;
						}
					}
					LogDebug("Looking for the process that will handle RespGetAvailableDevices()");
					RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
					if(pi!=null)
					{
						// Example: (0,1) leaves the reconnect box open and passes true to the
						// process, so it can report an incorrect or missing device itself.
						if(m.LParam.ToInt32()==1)
							pi.RespGetAvailableDevices(true);
						else
							pi.RespGetAvailableDevices(false);
					}
					else
						LogDebug("Process not found, current state"+MainState);
					LogDebug("RespGetAvailableDevices() handled in GUImain");
					break;
				case MSG_DEVICE_STATUS_CHANGED:
					ServiceCallbackStatus(m.WParam, m.LParam);
					break;
				case MSG_RESULT_CALLBACK:
					LogDebug("WndProc: received WM_RESULT_CALLBACK");
					ServiceCallbackResult(m.WParam, m.LParam);
					break;
				case MSG_TEXTMSG_CALLBACK:
					ServiceCallbackTextMsg(m.WParam, m.LParam);
					break;
				case MSG_PROGRESS_CALLBACK:
					ServiceCallbackProgress(m.WParam, m.LParam);
					break;
				case MSG_SHOW_MESSAGE_AND_CLOSE:
					// This message carries its text in WParam only. Parameter pages are saved and
					// closed without questions, the text is shown, then the session is ended and
					// the application exits.
					message = new string((char*)m.WParam.ToPointer());
					CloseAllParameterPages(false);
					RALRIRA.Utils.Functions.ShowError(message, this);
					LogoutForce();
					CloseApplication();
					break;
				case MSG_SHOW_DOWNLOAD_FORM:
					// A download form is shown only while a download is in progress; at other
					// times the message is dropped.
					if(mainState==RALRIRA.Utils.Constants.MainState.downloading)
					{
						processDownload.CreateAndShowDownloadForm();
					}
					break;
				case MSG_DOWNLOAD_PROGRESS:
					// WParam carries the progress value itself, not a pointer.
					processDownload.ReceivedProgressWindowMessage(m.WParam.ToInt32());
					break;
				case MSG_SHOW_UPLOAD_PULSE_TABLE_FORM:
					// Posted by the pulse-table menu handler just before it starts the upload, so
					// the form opens after the upload call has been made.
					processUploadPulseTable.CreateAndShowForm();
					break;
				case MSG_SHOW_UPLOAD_FORM:
					processUpload.ShowUploadForm();
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		#region CALBACKS_DLL
		#region CONNECTION_STATUS
		/// <summary>
		/// Called by native code on its own thread, so it only posts a message; the real work
		/// happens in ServiceCallbackConnectionStatus on the window thread. Nothing is posted after
		/// a compatibility failure or during logout.
		/// </summary>
		public static void CallbackCONNECTION_STATUS_CALLBACK()
		{
			if(compatibilityFailed)
				return;
			if(loggingOut)
				return;
			PostMessage(handle,MSG_DEVICE_CONNECTION_STATUS_CHANGED,0,0);
		}

		#endregion
		#endregion

		#region ServiceCallbackMethods
		/// <summary>
		/// The flag is set first, even if the rest is skipped, so a LogOut waiting on its dialogs
		/// learns that the connection changed and cancels.
		/// </summary>
		private void ServiceCallbackConnectionStatus()
		{
			logOutConnectionStatusChanged = true;
			LogDebug("GuiMain - received message WM_RECONNECT, "+RALRIRA.Utils.Functions.CurrentTimeForLog());
			if(compatibilityFailed==true ||loggingOut==true)
				return;
			// A running download is told before the state changes, because once the state is
			// reconnecting GetProcessByState no longer returns the download process.
			if(mainState ==RALRIRA.Utils.Constants.MainState.downloading)
				processDownload.ReconnectionStarted();
			mainState = RALRIRA.Utils.Constants.MainState.reconnecting;
			// A single reconnect process is reused: a later connection change resets it instead of
			// starting another.
			if(processReconnecting == null)
				processReconnecting = new RALRIRA.Processes.ProcessReconnecting(mainState, this);
			else
				processReconnecting.ResetReconnecting(mainState);
		}

		/// <summary>
		/// Forwards a device text message to the result tab. The device struct and text are read
		/// before the checks, and CanServiceDllCall must pass before acceptedDevice is read,
		/// because it is null when no device is accepted.
		/// </summary>
		private unsafe void ServiceCallbackTextMsg(IntPtr devicePtr, IntPtr msgPtr)
		{
			LogDebug("\nGuiMain - Received message WM_TEXTMSG_CALLBACK");
			
			DllInterface.CALLABEX_DEVICE device = (DllInterface.CALLABEX_DEVICE)Marshal.PtrToStructure(devicePtr, typeof(DllInterface.CALLABEX_DEVICE));
			string msg = new string((char*)msgPtr.ToPointer());
			LogDebug("msg: "+msg);
			if(!CanServiceDllCall())
				return;
			// Messages from a device other than the accepted one are ignored.
			if(!acceptedDevice.htn_serial.Equals(device.htn_serial))
				return;
			TabPageResult page = GetResultTabPage();
			LogDebug("CallbackTextMsg received: "+msg);
			if(page!=null)
			{
				page.TabPageResultForm.CallbackTextMsg(msg);
			}
			else LogDebug("\n#### ERROR Unable to find result tab and call CallbackTextMsg() \n");
		}


		/// <summary>
		/// Passes progress to the software or pulse-table upload, depending on the state. In any
		/// other state the report is only logged.
		/// </summary>
		private unsafe void ServiceCallbackProgress(IntPtr progressPtr, IntPtr msgPtr)
		{
			LogDebug("\nGuiMain - Received message WM_PROGRESS_CALLBACK");
			String msg = new String((char*) msgPtr.ToPointer());
			LogDebug("msg: "+msg);
			// The progress value is carried in the pointer-sized parameter itself.
			int progress = progressPtr.ToInt32();
			LogDebug("CallbackProgress received: "+msg+", progres="+progress);
			if(mainState == RALRIRA.Utils.Constants.MainState.uploadingSoftware  && processUploadSoftware!=null)
				processUploadSoftware.ProgressReported(progress, msg);
			else if(mainState == RALRIRA.Utils.Constants.MainState.uploadingPulseTable  && processUploadPulseTable!=null)
				processUploadPulseTable.ProgressReported(progress, msg);
		}
		void findParameterForm()
		{
		}
		
		
		/// <summary>
		/// Handles a device status change on the window thread: updates the status bar, starts a
		/// start request if the device asks for one, marks a pause, and passes the change to the
		/// process for the current state.
		/// </summary>
		private void ServiceCallbackStatus(IntPtr devicePtr, IntPtr statusPtr)
		{
			LogDebug("\nGuiMain - Received message WM_DEVICE_STATUS_CHANGED, "+RALRIRA.Utils.Functions.CurrentTimeForLog());
			
			// Delays the window thread by 50 ms before the native structures are read.
			try
			{	System.Threading.Thread.Sleep(50);}
			catch(Exception){}
			DllInterface.CALLABEX_DEVICE device = (DllInterface.CALLABEX_DEVICE)Marshal.PtrToStructure(devicePtr, typeof(DllInterface.CALLABEX_DEVICE));
			DllInterface.CALLABEX_STATUS status = (DllInterface.CALLABEX_STATUS)Marshal.PtrToStructure(statusPtr, typeof(DllInterface.CALLABEX_STATUS));
			if(!CanServiceDllCall())
				return;
			if(!acceptedDevice.htn_serial.Equals(device.htn_serial))
				return;
			// The new status replaces the stored one before any process sees it, so processes that
			// read acceptedDeviceStatus get the current values.
			acceptedDeviceStatus = new DllInterface.DeviceStatus(status);
			statusBarRetainer.Text = "Retainer " + acceptedDeviceStatus.retainer;
			
			LogDebug("GuiMain - new status: "+acceptedDeviceStatus.htn + " retainer "+acceptedDeviceStatus.retainer+ " Strips "+acceptedDeviceStatus.strips);
			LogDebug("GuiMain -current state: "+mainState);
			// The retainer status OFF decides the connection text shown in the status bar; any
			// other value reads as connected.
			if(acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.OFF)
			{
				SetConnectionStatusBarText("96-well Shuttle not connected");
			}
			else
				SetConnectionStatusBarText("Connected");

			
			// A start request from the device is acted on once: while it is already being served,
			// later START_REQ statuses fall through to the normal dispatch.
			if(acceptedDeviceStatus.htn==DllInterface.HTN_STATUS.START_REQ &&mainState!=RALRIRA.Utils.Constants.MainState.servicingStartRequest)
			{
				// A start request arriving during any other activity is refused by stopping the
				// pulse process on the device.
				if(mainState!=RALRIRA.Utils.Constants.MainState.initial)
				{
					LogDebug("GuiMain -unable to service start request due to current state "+mainState);
					dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.STOPPED);
					return;
				}
				mainState = RALRIRA.Utils.Constants.MainState.servicingStartRequest;
				string filePath= null;
				// The start request reuses the path of the operator's last uploaded experiment, or
				// null if there is none. This branch returns, so the change is not also passed to
				// another process.
				if(loggedIn.lastUploadedExperiment!=null)
					filePath=loggedIn.lastUploadedExperiment.filePath;
				mainState = RALRIRA.Utils.Constants.MainState.servicingStartRequest;
				processStartRequest = new RALRIRA.Processes.ProcessStartRequest(filePath, this);
				return;
			}
			// A pause is reported to the result tab, and the change still goes on to the process
			// below.
			if(acceptedDeviceStatus.htn==DllInterface.HTN_STATUS.PAUSED)
			{
				ExperimentPaused();
			}
			LogDebug("GuiMain - DeviceStatusChanged(),before lockDeviceStatusCallback, "+System.DateTime.Now+", "+System.DateTime.Now.Millisecond);
			RALRIRA.Processes.ProcessInterface pi;
			// Only the lookup is locked. The process's DeviceStatusChanged runs after the lock is
			// released.
			lock(lockDeviceStatusCallback)
			{
				pi= GetProcessByState();
			}
			LogDebug("GuiMain - DeviceStatusChanged(), after lockDeviceStatusCallback, "+System.DateTime.Now+", "+System.DateTime.Now.Millisecond);
			LogDebug("GuiMain - DeviceStatusChanged(), process "+mainState);
			if(pi!=null)
			{
				pi.DeviceStatusChanged();
				return;
			}
			else
			{
				LogDebug("GUImain unable to call DeviceStatusChanged() , process not found - "+mainState);
			}
		}
		/// <summary>
		/// Marks one well result on the result tab. Before that it counts device errors and stops
		/// the run when the profile's error limit is reached.
		/// </summary>
		private void ServiceCallbackResult(IntPtr devicePtr, IntPtr resultPtr)
		{
			LogDebug("GuiMain - Received message WM_RESULT_CALLBACK");
			DllInterface.CALLABEX_DEVICE  device = (DllInterface.CALLABEX_DEVICE)Marshal.PtrToStructure(devicePtr, typeof(DllInterface.CALLABEX_DEVICE));
			DllInterface.CALLABEX_RESULT result = (DllInterface.CALLABEX_RESULT)Marshal.PtrToStructure(resultPtr, typeof(DllInterface.CALLABEX_RESULT));
			if(!CanServiceDllCall())
				return;

			if(!acceptedDevice.htn_serial.Equals(device.htn_serial))
				return;
			
			DllInterface.Result res = new DllInterface.Result(result);
			
			// Counts at most two errors per result: the I2C_CMD-without-DSP-error check runs on
			// its own, and the else-if chain counts only its first match. Example: PIC ADC with
			// DSP I_FAIL counts only Err2.
			if(res.error == true)
			{

				//counting errors
				if(res.resultPIC==(int)DllInterface.PIC_ERR.I2C_CMD && res.resultDSP==(int)DllInterface.DSP_ERR.NO_ERR)
					errorManager.increaseErr10();
				if(res.resultPIC==(int)DllInterface.PIC_ERR.ADC) errorManager.increaseErr2();
				else if(res.resultPIC==(int)DllInterface.PIC_ERR.CHARGE) errorManager.increaseErr3();
				else if(res.resultPIC==(int)DllInterface.PIC_ERR.DISCHARGE) errorManager.increaseErr4();
				else if(res.resultDSP==(int)DllInterface.DSP_ERR.I_FAIL) errorManager.increaseErr5();
				else if(res.resultDSP==(int)DllInterface.DSP_ERR.I_MIN) errorManager.increaseErr6();
				else if(res.resultPIC==(int)DllInterface.PIC_ERR.LIQ_I) errorManager.increaseErr7();
				else if(res.resultDSP==(int)DllInterface.DSP_ERR.TIMEOUT) errorManager.increaseErr8();
				else if(res.resultPIC==(int)DllInterface.PIC_ERR.MOTOR) errorManager.increaseErr9();
				else if(res.resultPIC==(int)DllInterface.PIC_ERR.CHB_MODE) errorManager.increaseErr11();
			}
			LogDebug("GuiMain - Received result for well "+res.well);
			TabPageResult page = GetResultTabPage();

			//receiving result during error count
			bool interrup=false;
			// errorLimit compares the counts with the profile's error settings and sets interrup
			// through the ref parameter, which picks the message shown.
			if(errorManager.errorLimit(loggedIn.errorHandling.errors, ref interrup))
			{
				if(page!=null)
				{
					if(interrup)
						page.TabPageResultForm.CallbackTextMsg("Interrupting well error occured");
					else
						page.TabPageResultForm.CallbackTextMsg("Too many well errors");
				
					page.TabPageResultForm.preDisableStopAndPause();
				}
				// When the limit is reached, the door-open parameter is set and the pulse process
				// is stopped, in that order, just as StopExperiment does.
				dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.OPEN_DOOR,1);
				dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.STOPPED);
			}

			// The result is still drawn after a stop, so the well that reached the limit appears
			// on the page.
			if(page!=null)
			{
				page.TabPageResultForm.UpdateLabelWellState(res,false);
				page.Refresh();
			}
		}
		#endregion
		
		
		#region FORM STATES_FUNCTIONS
		/// <summary>
		/// Only sends the pause command; the page is updated later, when a PAUSED status arrives.
		/// </summary>
		public void PauseExperiment()
		{
			dllLayer.PausePulseProcess();
		}

		/// <summary>
		/// The result tab hears of the stop only while an experiment is executing, but the state
		/// returns to initial in every case.
		/// </summary>
		public void ExperimentStopped()
		{
			if(RALRIRA.Utils.Constants.MainState.executingExperiment ==mainState)
			{
				TabPageResult page =GetResultTabPage();
				if(page!=null)
				{
					page.TabPageResultForm.ExperimentStopped();
				}
			}
			mainState=RALRIRA.Utils.Constants.MainState.initial;
		}

		/// <summary>
		/// Tells the result tab that the device started; in any other state it only logs.
		/// </summary>
		public void ExperimentStarted()
		{
			LogDebug("Gui main - ExperimentStarted(), trying to find result tab");
			if(RALRIRA.Utils.Constants.MainState.executingExperiment ==mainState)
			{
				TabPageResult page =GetResultTabPage();
				LogDebug("Experiment started at the device");
				if(page!=null)
				{
					page.TabPageResultForm.ExperimentStarted();
				}
				else LogDebug("\n#### ERROR Unable to find result tab and call ExperimentStarted() \n");
			}
			else LogDebug("\n#### ERROR Unable to call ExperimentStarted() current state=="+mainState+"\n");
		}
		#endregion


		
		/// <summary>
		/// Disposes the components container, which holds the image list and the two timers.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.gropBoxStatus = new System.Windows.Forms.GroupBox();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarLogin = new System.Windows.Forms.StatusBarPanel();
			this.statusBarProfile = new System.Windows.Forms.StatusBarPanel();
			this.statusBarRetainer = new System.Windows.Forms.StatusBarPanel();
			this.statusBarAutoSave = new System.Windows.Forms.StatusBarPanel();
			this.statusBarConnectionStatus = new System.Windows.Forms.StatusBarPanel();
			this.statusBarRunStatus = new System.Windows.Forms.StatusBarPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.FileMenu = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemOpenParameterF = new System.Windows.Forms.MenuItem();
			this.menuItemOpenTemplatePFile = new System.Windows.Forms.MenuItem();
			this.menuItemOpenResultF = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemNewParameter = new System.Windows.Forms.MenuItem();
			this.menuItemNewTemplParameter = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemReport = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.Logout = new System.Windows.Forms.MenuItem();
			this.Quit = new System.Windows.Forms.MenuItem();
			this.Profiles = new System.Windows.Forms.MenuItem();
			this.myProfile = new System.Windows.Forms.MenuItem();
			this.menuItemPassword = new System.Windows.Forms.MenuItem();
			this.menuItemSettings = new System.Windows.Forms.MenuItem();
			this.profilesManagement = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemCTCEdit = new System.Windows.Forms.MenuItem();
			this.menuItemCTCImport = new System.Windows.Forms.MenuItem();
			this.menuItemEnrcyptFile = new System.Windows.Forms.MenuItem();
			this.menuItemNucleofector = new System.Windows.Forms.MenuItem();
			this.menuItemErrHand = new System.Windows.Forms.MenuItem();
			this.menuItemErrHandPos1 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemReconnect = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.toolbar1 = new CustomToolbar.CustomToolbar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.tabControlFiles = new DorbeLio.DorbeLio();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.timerAutoSave = new System.Windows.Forms.Timer(this.components);
			this.timerAutoSaveProgress = new System.Windows.Forms.Timer(this.components);
			this.gropBoxStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarLogin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarProfile)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarRetainer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarAutoSave)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarConnectionStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarRunStatus)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// gropBoxStatus
			// 
			this.gropBoxStatus.Controls.Add(this.statusBar1);
			this.gropBoxStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gropBoxStatus.Location = new System.Drawing.Point(0, 681);
			this.gropBoxStatus.Name = "gropBoxStatus";
			this.gropBoxStatus.Size = new System.Drawing.Size(1016, 32);
			this.gropBoxStatus.TabIndex = 5;
			this.gropBoxStatus.TabStop = false;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(3, 7);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						   this.statusBarLogin,
																						   this.statusBarProfile,
																						   this.statusBarRetainer,
																						   this.statusBarAutoSave,
																						   this.statusBarConnectionStatus,
																						   this.statusBarRunStatus});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(1010, 22);
			this.statusBar1.TabIndex = 0;
			// 
			// statusBarConnectionStatus
			// 
			this.statusBarConnectionStatus.Text = "Not connected";
			this.statusBarConnectionStatus.Width = 250;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.FileMenu,
																					  this.Profiles,
																					  this.menuItem1,
																					  this.menuItemErrHand,
																					  this.menuItem4,
																					  this.menuItem5,
																					  this.menuItem7});
			// 
			// FileMenu
			// 
			this.FileMenu.Index = 0;
			this.FileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItem2,
																					 this.menuItemNew,
																					 this.menuItemSave,
																					 this.menuItemSaveAs,
																					 this.menuItemReport,
																					 this.menuItemClose,
																					 this.Logout,
																					 this.Quit});
			this.FileMenu.OwnerDraw = true;
			this.FileMenu.Text = "File";
			this.FileMenu.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.FileMenu.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemOpenParameterF,
																					  this.menuItemOpenTemplatePFile,
																					  this.menuItemOpenResultF});
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Text = "Open";
			this.menuItem2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItem2.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemOpenParameterF
			// 
			this.menuItemOpenParameterF.Index = 0;
			this.menuItemOpenParameterF.OwnerDraw = true;
			this.menuItemOpenParameterF.Text = "Parameter file";
			this.menuItemOpenParameterF.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemOpenParameterF.Click += new System.EventHandler(this.menuItemOpenParameterF_Click);
			this.menuItemOpenParameterF.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemOpenTemplatePFile
			// 
			this.menuItemOpenTemplatePFile.Index = 1;
			this.menuItemOpenTemplatePFile.OwnerDraw = true;
			this.menuItemOpenTemplatePFile.Text = "Template parameter file";
			this.menuItemOpenTemplatePFile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemOpenTemplatePFile.Click += new System.EventHandler(this.menuItemOpenTemplatePFile_Click);
			this.menuItemOpenTemplatePFile.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemOpenResultF
			// 
			this.menuItemOpenResultF.Index = 2;
			this.menuItemOpenResultF.OwnerDraw = true;
			this.menuItemOpenResultF.Text = "Result File";
			this.menuItemOpenResultF.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemOpenResultF.Click += new System.EventHandler(this.menuItemOpenResultF_Click);
			this.menuItemOpenResultF.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 1;
			this.menuItemNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemNewParameter,
																						this.menuItemNewTemplParameter});
			this.menuItemNew.OwnerDraw = true;
			this.menuItemNew.Text = "New";
			this.menuItemNew.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNewParameterFle_Click);
			this.menuItemNew.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemNewParameter
			// 
			this.menuItemNewParameter.Index = 0;
			this.menuItemNewParameter.OwnerDraw = true;
			this.menuItemNewParameter.Text = "Parameter file";
			this.menuItemNewParameter.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemNewParameter.Click += new System.EventHandler(this.menuItemNewParameter_Click);
			this.menuItemNewParameter.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemNewTemplParameter
			// 
			this.menuItemNewTemplParameter.Index = 1;
			this.menuItemNewTemplParameter.OwnerDraw = true;
			this.menuItemNewTemplParameter.Text = "template parameter file";
			this.menuItemNewTemplParameter.Visible = false;
			this.menuItemNewTemplParameter.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemNewTemplParameter.Click += new System.EventHandler(this.menuItemNewTemplParameter_Click);
			this.menuItemNewTemplParameter.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Enabled = false;
			this.menuItemSave.Index = 2;
			this.menuItemSave.OwnerDraw = true;
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "Save";
			this.menuItemSave.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			this.menuItemSave.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Enabled = false;
			this.menuItemSaveAs.Index = 3;
			this.menuItemSaveAs.OwnerDraw = true;
			this.menuItemSaveAs.Text = "Save as...";
			this.menuItemSaveAs.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			this.menuItemSaveAs.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemReport
			// 
			this.menuItemReport.Enabled = false;
			this.menuItemReport.Index = 4;
			this.menuItemReport.OwnerDraw = true;
			this.menuItemReport.Text = "Report";
			this.menuItemReport.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemReport.Click += new System.EventHandler(this.menuItemReport_Click);
			this.menuItemReport.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Enabled = false;
			this.menuItemClose.Index = 5;
			this.menuItemClose.OwnerDraw = true;
			this.menuItemClose.Text = "Close file";
			this.menuItemClose.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			this.menuItemClose.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// Logout
			// 
			this.Logout.Index = 6;
			this.Logout.OwnerDraw = true;
			this.Logout.Text = "Logout";
			this.Logout.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.Logout.Click += new System.EventHandler(this.Logout_Click);
			this.Logout.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// Quit
			// 
			this.Quit.Index = 7;
			this.Quit.OwnerDraw = true;
			this.Quit.Text = "Quit";
			this.Quit.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.Quit.Click += new System.EventHandler(this.Quit_Click);
			this.Quit.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// Profiles
			// 
			this.Profiles.Index = 1;
			this.Profiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.myProfile,
																					 this.profilesManagement});
			this.Profiles.OwnerDraw = true;
			this.Profiles.Text = "Profiles";
			this.Profiles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.Profiles.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// myProfile
			// 
			this.myProfile.Index = 0;
			this.myProfile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemPassword,
																					  this.menuItemSettings});
			this.myProfile.OwnerDraw = true;
			this.myProfile.Text = "My profile";
			this.myProfile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.myProfile.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemPassword
			// 
			this.menuItemPassword.Index = 0;
			this.menuItemPassword.OwnerDraw = true;
			this.menuItemPassword.Text = "Password";
			this.menuItemPassword.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemPassword.Click += new System.EventHandler(this.menuItem1_Click);
			this.menuItemPassword.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Index = 1;
			this.menuItemSettings.OwnerDraw = true;
			this.menuItemSettings.Text = "Settings";
			this.menuItemSettings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			this.menuItemSettings.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// profilesManagement
			// 
			this.profilesManagement.Index = 1;
			this.profilesManagement.OwnerDraw = true;
			this.profilesManagement.Text = "Profiles management";
			this.profilesManagement.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.profilesManagement.Click += new System.EventHandler(this.profilesManagement_Click);
			this.profilesManagement.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemCTCEdit,
																					  this.menuItemCTCImport,
																					  this.menuItemEnrcyptFile,
																					  this.menuItemNucleofector});
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Text = "Cell type code";
			this.menuItem1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click_1);
			this.menuItem1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemCTCEdit
			// 
			this.menuItemCTCEdit.Index = 0;
			this.menuItemCTCEdit.OwnerDraw = true;
			this.menuItemCTCEdit.Text = "Edit";
			this.menuItemCTCEdit.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemCTCEdit.Click += new System.EventHandler(this.menuItemCTCEdit_Click);
			this.menuItemCTCEdit.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemCTCImport
			// 
			this.menuItemCTCImport.Index = 1;
			this.menuItemCTCImport.OwnerDraw = true;
			this.menuItemCTCImport.Text = "Import";
			this.menuItemCTCImport.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemCTCImport.Click += new System.EventHandler(this.menuItemCTCImport_Click);
			this.menuItemCTCImport.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemEnrcyptFile
			// 
			this.menuItemEnrcyptFile.Index = 2;
			this.menuItemEnrcyptFile.OwnerDraw = true;
			this.menuItemEnrcyptFile.Text = "Encrypt file";
			this.menuItemEnrcyptFile.Visible = false;
			this.menuItemEnrcyptFile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemEnrcyptFile.Click += new System.EventHandler(this.menuItemEnrcyptFile_Click);
			this.menuItemEnrcyptFile.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemNucleofector
			// 
			this.menuItemNucleofector.Enabled = false;
			this.menuItemNucleofector.Index = 3;
			this.menuItemNucleofector.OwnerDraw = true;
			this.menuItemNucleofector.Text = "Nucleofector";
			this.menuItemNucleofector.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemNucleofector.Click += new System.EventHandler(this.menuItemNucleofector_Click);
			this.menuItemNucleofector.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemErrHand
			// 
			this.menuItemErrHand.Index = 3;
			this.menuItemErrHand.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemErrHandPos1});
			this.menuItemErrHand.OwnerDraw = true;
			this.menuItemErrHand.Text = "Error handling";
			this.menuItemErrHand.Visible = false;
			this.menuItemErrHand.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.menuItemErrHand.Click += new System.EventHandler(this.menuItemErrHand_Click);
			this.menuItemErrHand.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemErrHandPos1
			// 
			this.menuItemErrHandPos1.Index = 0;
			this.menuItemErrHandPos1.OwnerDraw = true;
			this.menuItemErrHandPos1.Text = "Error handling";
			this.menuItemErrHandPos1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemErrHandPos1.Click += new System.EventHandler(this.menuItemErrHandPos1_Click);
			this.menuItemErrHandPos1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 4;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemReconnect});
			this.menuItem4.OwnerDraw = true;
			this.menuItem4.Text = "Connection";
			this.menuItem4.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.menuItem4.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemReconnect
			// 
			this.menuItemReconnect.Index = 0;
			this.menuItemReconnect.OwnerDraw = true;
			this.menuItemReconnect.Text = "Reconnect";
			this.menuItemReconnect.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemReconnect.Click += new System.EventHandler(this.menuItemReconnect_Click);
			this.menuItemReconnect.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 5;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem6});
			this.menuItem5.OwnerDraw = true;
			this.menuItem5.Text = "Version";
			this.menuItem5.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.menuItem5.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 0;
			this.menuItem6.OwnerDraw = true;
			this.menuItem6.Text = "Details";
			this.menuItem6.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			this.menuItem6.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 6;
			this.menuItem7.OwnerDraw = true;
			this.menuItem7.Text = "";
			this.menuItem7.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItem7_DrawItem);
			this.menuItem7.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureDummyItem);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1016, 681);
			this.panel1.TabIndex = 8;
			// 
			// panel3
			// 
			this.panel3.AllowDrop = true;
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 32);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1016, 649);
			this.panel3.TabIndex = 9;
			this.panel3.Paint += new System.Windows.Forms.PaintEventHandler(this.panel3_Paint);
			this.panel3.DragDrop += new System.Windows.Forms.DragEventHandler(this.panel3_DragDrop);
			this.panel3.DragOver += new System.Windows.Forms.DragEventHandler(this.panel3_DragOver);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.toolbar1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1016, 32);
			this.panel2.TabIndex = 8;
			// 
			// toolbar1
			// 
			this.toolbar1.BackColor = System.Drawing.Color.Empty;
			this.toolbar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonNew,
																						this.toolBarButtonOpen,
																						this.toolBarButtonSave,
																						this.toolBarButtonReport});
			this.toolbar1.ColorItemMouseOn = System.Drawing.Color.Empty;
			this.toolbar1.ColorItemMousePressed = System.Drawing.Color.Empty;
			this.toolbar1.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.toolbar1.DropDownArrows = true;
			this.toolbar1.ImageList = this.imageList1;
			this.toolbar1.Location = new System.Drawing.Point(0, 0);
			this.toolbar1.Name = "toolbar1";
			this.toolbar1.ShowToolTips = true;
			this.toolbar1.Size = new System.Drawing.Size(1016, 28);
			this.toolbar1.TabIndex = 0;
			this.toolbar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonNew.ToolTipText = "New Parameters file";
			// 
			// toolBarButtonOpen
			// 
			this.toolBarButtonOpen.ImageIndex = 1;
			this.toolBarButtonOpen.ToolTipText = "Open Parameters file";
			// 
			// toolBarButtonSave
			// 
			this.toolBarButtonSave.Enabled = false;
			this.toolBarButtonSave.ImageIndex = 2;
			this.toolBarButtonSave.ToolTipText = "Save changes";
			// 
			// toolBarButtonReport
			// 
			this.toolBarButtonReport.Enabled = false;
			this.toolBarButtonReport.ImageIndex = 3;
			this.toolBarButtonReport.ToolTipText = "Report";
			// 
			// tabControlFiles
			// 
			this.tabControlFiles.Cursor = System.Windows.Forms.Cursors.Default;
			this.tabControlFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlFiles.DrawShadow = false;
			this.tabControlFiles.Location = new System.Drawing.Point(0, 0);
			this.tabControlFiles.Name = "tabControlFiles";
			this.tabControlFiles.SelectedIndex = 0;
			this.tabControlFiles.Size = new System.Drawing.Size(1016, 649);
			this.tabControlFiles.TabIndex = 0;
			this.tabControlFiles.SelectedIndexChanged += new System.EventHandler(this.tabControlFiles_SelectedIndexChanged);
		
			// 
			// timerAutoSave
			// 
			this.timerAutoSave.Tick += new System.EventHandler(this.timerAutoSave_Tick);
			// 
			// timerAutoSaveProgress
			// 
			this.timerAutoSaveProgress.Interval = 3000;
			this.timerAutoSaveProgress.Tick += new System.EventHandler(this.timerAutoSaveProgress_Tick);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(196)), ((System.Byte)(210)), ((System.Byte)(229)));
			this.ClientSize = new System.Drawing.Size(1016, 713);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.gropBoxStatus);
			this.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(1024, 768);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "Nucleofector 96-well Shuttle Software";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.gropBoxStatus.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarLogin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarProfile)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarRetainer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarAutoSave)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarConnectionStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarRunStatus)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The window is shown before the users file is read, so the admin-creation and login
		/// dialogs have a visible owner. If users cannot be read or created, the application closes
		/// without asking anyone to log in.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			Show();
			if(!ImportOrCreateUsers())
			{
				CloseApplication();
				return;
			}
			LoginUser();
		}
		/// <summary>
		/// WaitOne(0) returns at once. It succeeds when this process owns the mutex and fails when
		/// another process owns it, which means another instance is running.
		/// </summary>
		public static bool IsAlreadyRunning(){
			if(applicationMutex.WaitOne(0,false)) 
				return false;
			else return true;
		}


		/// <summary>
		/// Sets up the session after a password check: registers every native callback, asks for
		/// the library version, then applies the operator's settings and menus, loads cell-type
		/// codes and opens a command-line file.
		/// </summary>
		private unsafe void OperatorLoggedIn(OperatorProfile op)
		{
			// Each delegate is stored in its static field before it is passed to native code, so
			// it stays alive for as long as the library may call it.
			CONNECTION_STATUS_CALLBACKDelegate = new CallBackDelegateCONNECTION_STATUS_CALLBACK(CallbackCONNECTION_STATUS_CALLBACK);
			CALLABEX_SetConnectionStatusCallback(CONNECTION_STATUS_CALLBACKDelegate);
			
			STATUS_CALLBACKDelegate = new CallBackDelegateSTATUS_CALLBACK(CallbackSTATUS_CALLBACK);
			CALLABEX_SetStatusCallback(STATUS_CALLBACKDelegate);
			
			RESULT_CALLBACKDelegate = new CallBackDelegateRESULT_CALLBACK(CallbackRESULT_CALLBACK);
			CALLABEX_SetResultCallback(RESULT_CALLBACKDelegate);
			
			TEXTMSG_CALLBACKDelegate = new CallBackDelegateTEXTMSG_CALLBACK(CallbackTEXTMSG_CALLBACK);
			CALLABEX_SetMessageCallback(TEXTMSG_CALLBACKDelegate);
			
			PROGRESS_CALLBACKDelegate = new CallBackDelegatePROGRESS_CALLBACK(CallbackPROGRESS_CALLBACK);
			CALLABEX_SetProgressCallback(PROGRESS_CALLBACKDelegate);

			// The version answer arrives through RespQueryPSoftwareVersion and is stored in
			// dllVersion.
			DllLayer.QueryPSoftwareVersion(this);
			LogDebug("User logged in "+op.Login);
			loggedIn = op;
			if(op!=null)
			{
				// The setting is in minutes; the timer wants milliseconds. Example: 5 gives
				// 5*60*1000 = 300000.
				timerAutoSave.Interval = loggedIn.settings.autosaveInterval * 60 * 1000;
				statusBarLogin.Text = loggedIn.Login;
				statusBarProfile.Text =RALRIRA.Utils.Functions.ProfileName(op.Profile);
				


				// Profile management is shown only to administrators and super developers.
				if(op.Profile == RALRIRA.Utils.Constants.Profile.administrator || op.Profile ==RALRIRA.Utils.Constants.Profile.superDeveloper)
					profilesManagement.Visible = true;
				else
					profilesManagement.Visible = false;

				// Developer and super developer profiles also get new templates, error handling
				// and file encryption; other profiles have them hidden again, so nothing is left
				// over from an earlier login.
				if(op.Profile == RALRIRA.Utils.Constants.Profile.developer || op.Profile ==RALRIRA.Utils.Constants.Profile.superDeveloper)
				{
					menuItemNewTemplParameter.Visible = true;
					menuItemErrHand.Visible=true;
					menuItemEnrcyptFile.Visible=true;
				}
				else
				{
					menuItemNewTemplParameter.Visible = false;
					menuItemErrHand.Visible=false;
					menuItemEnrcyptFile.Visible=false;
				}
				menuItemCTCImport.Visible = true;
				// If the cell-type codes cannot be read, an error is shown and an empty CtcPc is
				// used, so later checks on ctcPc do not meet a null object.
				try
				{
					RetrieveCtcPC();
				}
				catch(Exception ex)
				{
					RALRIRA.Utils.Functions.ShowError("Unable to read cell-type codes from file! Please contact with the administrator. " + ex.Message, this);
					ctcPc = new CtcPc();
				}
				// The command-line file is opened only after login, because reading it checks the
				// operator's profile and permissions.
				if(fileToOpen!=null)
				{	
					analyzeAndOpenSuppliedFile(fileToOpen);
				}
			}
		}
		/// <summary>
		/// Chooses a reader from the text after the last dot. Example: "run.ur" gives "ur" and
		/// opens a result file. Unknown extensions are ignored without a message.
		/// </summary>
		private void analyzeAndOpenSuppliedFile(string filename)
		{
				// With no dot, LastIndexOf returns -1, so the whole name is compared.
				string actual = filename.Substring(filename.LastIndexOf(".")+1);
				if(actual.Equals("up")||actual.Equals("dp"))
					readParameterFile(filename);
				else if(actual.Equals("ur")||actual.Equals("dr"))
					readResultFile(filename);
				else if(actual.Equals("tp"))
					readTemplateFile(filename);
		}
		/// <summary>
		/// Resets every process, the device and the status bar, then loops on the login dialog
		/// until an operator is logged in or the dialog is cancelled, which closes the application.
		/// </summary>
		public void LoginUser()
		{
			mainState = RALRIRA.Utils.Constants.MainState.initial;
			processDownload=null;
			processExecutingExperiment=null;
			processReconnecting=null;
			processStartRequest=null;
			processUpload=null;
			acceptedDevice=null;
			acceptedDeviceStatus=null;
			menuItemErrHand.Visible =false;
			SetConnectionStatusBarText("No connection");
			statusBarRetainer.Text = "";
			Show();
			if(loginForm!=null)
				loginForm.info.Text =  "";
			// The loop ends only when OperatorLoggedIn sets loggedIn or when Cancel returns from
			// the method.
			while(loggedIn == null)
			{
				loginForm.Clear();
				loginForm.MaximizeBox = false;
				loginForm.StartPosition = FormStartPosition.CenterScreen;
				if(loginForm.ShowDialog(this)== DialogResult.OK)
				{
					// A locked account is refused before its password is checked.
					if(RALRIRA.Utils.Functions.IsLockedAccount(alOperators, loginForm.User))
					{
						loginForm.info.Text = "Your account is already locked! Please contact with the administrator.";
						loginForm.info.ForeColor = Color.Red;
						loginForm.Clear(); 
					}
					else
					{
						// A correct password logs the operator in; the ErrorManager is built
						// afterwards, from the profile that OperatorLoggedIn stored.
						if(RALRIRA.Utils.Functions.VerifyPassword(alOperators, loginForm.User, loginForm.Password))
						{
							OperatorLoggedIn(RALRIRA.Utils.Functions.GetProfile(alOperators, loginForm.User));
							errorManager = new ErrorManager(LoggedIn);
							
							loginForm.Clear();
						}
						else
						{
							// A failed attempt on a known account is recorded and saved at once,
							// then the lock is checked again: the failure just recorded may have
							// locked the account, which changes the message shown.
							OperatorProfile op= RALRIRA.Utils.Functions.GetProfile(alOperators, loginForm.User);
							if(op!=null)
							{	
								op.LoginFailed();
								RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, alOperators);
							}
							if(RALRIRA.Utils.Functions.IsLockedAccount(alOperators, loginForm.User))
							{
								loginForm.info.Text = "Incorrect password. Your account has been locked! Please contact with the administrator.";
								loginForm.info.ForeColor = Color.Red;
								loginForm.Clear(); 
							}
							else
							{
								loginForm.info.Text = "Incorrect username or password!";
								loginForm.info.ForeColor = Color.Red;
								loginForm.Clear(); 
							}
						}
					}
				}
				else
				{
					// Cancelling the login dialog exits the application.
					CloseApplication();
					return;
				}
			}
		}
		/// <summary>
		/// Reads the operator list from the open users stream with BinaryFormatter. Any failure
		/// turns into an exception whose text the caller appends to its own message.
		/// </summary>
		public bool RetrieveUsers()
		{
			IFormatter formatter = new BinaryFormatter();
			try
			{
				alOperators = (ArrayList)formatter.Deserialize(usersStreamFile);
			}
			catch(Exception)
			{
				throw new Exception(" Make sure that file wasn't modified outside the application.");
			}
			
			return true;
			
		}
		/// <summary>
		/// Opens the cell-type code file with FileShare.None and keeps the stream in a field, so
		/// SaveProgramPulseDef later writes through the same stream. An error while opening the
		/// file is thrown to the caller as it is.
		/// </summary>
		public void RetrieveCtcPC()
		{
			ctcPc = null;
			ctcPcStreamFile = File.Open(System.Windows.Forms.Application.StartupPath + "//"+RALRIRA.Utils.Constants.ctcPcFileName,FileMode.Open, FileAccess.ReadWrite,FileShare.None);
			IFormatter formatter = new BinaryFormatter();
			try
			{
				ctcPc = (CtcPc)formatter.Deserialize(ctcPcStreamFile);
			}
			catch(Exception)
			{
				throw new Exception(" Make sure that the file wasn't modified outside the application");
			}
		}
		/// <summary>
		/// Opens the users file and reads it. If the file does not exist, the first two accounts
		/// are created instead, and true means operators are ready for login.
		/// </summary>
		public bool ImportOrCreateUsers()
		{
			try
			{
				usersStreamFile= File.Open(RALRIRA.Utils.Constants.usersFileName,FileMode.Open, FileAccess.ReadWrite,FileShare.None);
			}
			catch(System.IO.FileNotFoundException)
			{
				if(!isFirstRun())
				{
					RALRIRA.Utils.Functions.ShowError("One of the application files is corrupted. Contact with the administrator", this);
					CloseApplication();
				}
				
				// When the file is missing, the admin-creation dialog writes a new users file.
				if(CreateAdmins())
				{
					updateRegistry();
					return true;
				}
				return false;
			}
			try
			{
				return RetrieveUsers();
			}
			catch(Exception ex)
			{
				RALRIRA.Utils.Functions.ShowError("Unable to retrieve users! Please contact with the administrator. " + ex.Message, this);
				CloseApplication();
				return false;

			}
		}
		/// <summary>
		/// Asks for a super developer and an administrator. Both are required, and they become the
		/// first two entries of a new users file.
		/// </summary>
		public bool CreateAdmins()
		{
			CreateAdminsForm caf = new CreateAdminsForm();
			if (DialogResult.OK == caf.ShowDialog(this))
			{
				OperatorProfile sdeveloper = caf.CreatedSDeveloper();
				OperatorProfile admin = caf.CreatedAdmin();
				if(sdeveloper == null || admin ==null)
					return false;
				alOperators = new ArrayList();
				alOperators.Add(sdeveloper);
				alOperators.Add(admin);
				try
				{
					// FileMode.Create replaces any existing file, and the stream stays open as
					// usersStreamFile for later saves.
					usersStreamFile= File.Open(RALRIRA.Utils.Constants.usersFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
				}
				catch(System.IO.FileNotFoundException ex)
				{
					RALRIRA.Utils.Functions.ShowError(ex.Message, this);
					return false;
				}
				return RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, alOperators) ;

			}
			else 
			{
				LogDebug("GuiMain - Unable to open the file. Failed to create users.dat");
				return false;
			}
		}
        
		private bool isFirstRun()
		{
			return true;
		}
		private void updateRegistry()
		{
		}

		/// <summary>
		/// Flushes and closes both data files before exiting; errors while closing are ignored so
		/// that exiting still happens.
		/// </summary>
		public void CloseApplication()
		{
			try
			{
				if(usersStreamFile!=null)
				{
					usersStreamFile.Flush();
					usersStreamFile.Close();
				}
				if(ctcPcStreamFile!=null)
				{	
					Console.Out.WriteLine("Closing ctcPCFile - CloseApplication");
					ctcPcStreamFile.Flush();
					ctcPcStreamFile.Close();
				}
			}
			catch(Exception){}
			Application.Exit();
		}


		#region GUI_INTERACTION_FUNCTIONS
		/// <summary>
		/// Returns true if any tab is a result file.
		/// </summary>
		public bool ContainsResultTab()
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (!resultTab.IsParameterFile())
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Counts the parameter tabs; the open and new commands compare this count with
		/// maxOpenedParameterFiles.
		/// </summary>
		public int ParameterFilesCount()
		{
			int count=0;
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (resultTab.IsParameterFile())
				{
					count++;
				}
			}
			return count;
		}
		/// <summary>
		/// Compares filePath with the first result tab only, and returns false as soon as that one
		/// does not match.
		/// </summary>
		public bool ContainsResultFile(String filePath)
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (!resultTab.IsParameterFile())
				{
					TabPageResult page = (TabPageResult)resultTab;
					// The match is an exact string comparison, so the same file spelled
					// differently does not match.
					if(page.TabPageResultForm.resultFile.fileFullName.Equals(filePath))
						return true;
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first parameter tab, or null if there is none.
		/// </summary>
		public TabPageParameter GetParameterTabPage()
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (resultTab.IsParameterFile())
					return (TabPageParameter)resultTab;
			}
			return null;
		}

		/// <summary>
		/// Returns the first result tab, or null. Callers depend on there being at most one.
		/// </summary>
		public TabPageResult GetResultTabPage()
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (!resultTab.IsParameterFile())
				{
					TabPageResult page =(TabPageResult) resultTab;
					return page;
				}
			}
			return null;
		}

		/// <summary>
		/// Expects a selected tab; the report commands are enabled only while tabs are open.
		/// </summary>
		private void ShowReport()
		{
			AbstractTabPage page =(AbstractTabPage)tabControlFiles.SelectedTab; 
			if(page.IsParameterFile())
			{
				TabPageParameter pageParam =(TabPageParameter)page;
				pageParam.TabPageParameterForm.ShowReport();
			}
			else
			{
				TabPageResult pageRes =(TabPageResult) page;
				pageRes.TabPageResultForm.ShowReport();
			}
		}

		/// <summary>
		/// Only result pages have a plot; for a parameter page nothing happens.
		/// </summary>
		private void ShowPlot(AbstractTabPage page)
		{
			if (!page.IsParameterFile())
			{
				TabPageResult resultTab =(TabPageResult)page;
				resultTab.TabPageResultForm.ShowPlot();
			}
		}

		public void AskToCloseCurrentTabPage()
		{
			AskToClosePage((AbstractTabPage)tabControlFiles.SelectedTab, true);
		}
		
		/// <summary>
		/// Returns false only when the user picks Cancel, which lets callers such as
		/// CloseAllParameterPages stop. Without asking, the page is saved and closed.
		/// </summary>
		public bool AskAndCloseParameterPage(bool askUser, TabPageParameter tabPageParameter)
		{
			if(askUser)
			{
				DialogResult result = RALRIRA.Utils.Functions.ShowMessageYesNoCancel(this, "Do you want to save file "+ tabPageParameter.FileName + "?");
				if(result == DialogResult.Yes)
				{
					tabPageParameter.TabPageParameterForm.Save();
					CloseParameterPage(tabPageParameter);
					return true;
				}
				else if (result == DialogResult.No)
				{
					CloseParameterPage(tabPageParameter);
					return true;
				}
				else
					return false;
			}
			else
			{
				tabPageParameter.TabPageParameterForm.Save();
				CloseParameterPage(tabPageParameter);
				return true;
			}
		}

		/// <summary>
		/// Closes one tab after any save prompts the case calls for. For parameter pages the prompt
		/// depends on unapplied and unsaved changes; for result pages, on whether the download
		/// finished. Returns false when the user keeps the page.
		/// </summary>
		private bool AskToClosePage(AbstractTabPage page, bool askUser)
		{
				if (page.IsParameterFile())
				{
					TabPageParameter paramPage = (TabPageParameter)page;

					// Unapplied changes are checked first. When asked and answered Yes, a modified
					// file is saved without a second question, and an unmodified one just closes.
					if(paramPage.TabPageParameterForm.Editable&&!paramPage.TabPageParameterForm.IsAppliedLastChange())
					{
						if(askUser)
						{
							DialogResult result = RALRIRA.Utils.Functions.ShowMessageYesNo(this, "Do you want to close the file?  (not applied changes will be lost)");
							if(result != DialogResult.Yes)
								return false;
							 else if (paramPage.TabPageParameterForm.Modified)
								return AskAndCloseParameterPage(false, paramPage);
							else
							{							
								CloseParameterPage(paramPage);
								return true;
							}
						}
						else
						{
							// Without asking, unapplied changes are applied and then saved, so
							// closing as part of a forced logout keeps the edits.
							paramPage.TabPageParameterForm.ApplyChange();
							paramPage.TabPageParameterForm.Save();
							CloseParameterPage(paramPage);
							return true;
						}
						
					}
					else if (paramPage.TabPageParameterForm.Editable&&paramPage.TabPageParameterForm.Modified)
					{
						// Applied but unsaved changes lead to the save prompt of
						// AskAndCloseParameterPage.
						return AskAndCloseParameterPage(askUser, paramPage);
					}
					else
					{
						CloseParameterPage(paramPage);
						return true;
					}
				}
				else
				{
					// With askUser, a completed result closes at once. An unfinished one asks
					// first, but only in the initial state; in other states the page stays open
					// and true is still returned.
					TabPageResult resultPage =(TabPageResult)page;
					if(askUser)
					{
						if(resultPage.TabPageResultForm.resultFile.Completed)
							CloseResultPage((TabPageResult) page);
						else if(mainState==RALRIRA.Utils.Constants.MainState.initial)
						{
							DialogResult result = RALRIRA.Utils.Functions.ShowMessageYesNo(this, "The download of the experiment is not finished. Closing the file will cause loss of data. Do you want to continue?");
							if(result == DialogResult.Yes)
							{	
								CloseResultPage((TabPageResult) page);
								return true;
							}
							return false;
						}
					}
					
					else
					{
							CloseResultPage((TabPageResult) page);
					}
					return true;
				}
			
		}

		/// <summary>
		/// True when any parameter tab can be edited. It decides whether autosave runs and whether
		/// cell-type codes can be changed.
		/// </summary>
		private bool HasAnyEditableFiles()
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (resultTab.IsParameterFile())
				{
					if(((TabPageParameter)resultTab).TabPageParameterForm.Editable == true)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Brings the menus, toolbar and autosave timer up to date after tabs are added, removed or
		/// switched.
		/// </summary>
		private void TabPagesCountChanged()
		{
			setEnableReport();
			SetEnableSave();
			if(tabControlFiles.TabPages.Count>0)
			{
				// Autosave starts only when it is on in the settings, it is not already running
				// and some open file can be edited.
				if(loggedIn.settings.autosave&&!timerAutoSave.Enabled && HasAnyEditableFiles())
					timerAutoSave.Start();
				menuItemClose.Enabled =true;
			}
			else
			{
				if(timerAutoSave!=null&&timerAutoSave.Enabled)
					timerAutoSave.Stop();
				menuItemClose.Enabled =false;
			}
			
			// At the parameter-file limit, New and Open are disabled in both the menu and the
			// toolbar; below it they are enabled again.
			if(ParameterFilesCount()==RALRIRA.Utils.Constants.maxOpenedParameterFiles)
			{
				menuItemNew.Enabled =false;
				menuItemOpenParameterF.Enabled = false;
				toolBarButtonOpen.Enabled = false;
				toolBarButtonNew.Enabled = false;
			}
			else 
			{
				menuItemNew.Enabled =true;
				menuItemOpenParameterF.Enabled = true;
				toolBarButtonOpen.Enabled = true;
				toolBarButtonNew.Enabled = true;
			}
		}

		/// <summary>
		/// Requires pulse definitions and a free parameter slot, then picks the file filter by
		/// profile: developer profiles may open developer and user parameter files.
		/// </summary>
		public void OpenParameterFile()
		{
			// A null Date on the pulse definitions means none have been imported, and no parameter
			// file can be used without them.
			if(ctcPc.programPulseDef.Date==null)
				{
					RALRIRA.Utils.Functions.ShowError("Pulse definitions are not defined", this);
					return;
				}
			if(ParameterFilesCount() == RALRIRA.Utils.Constants.maxOpenedParameterFiles)
			{
				
				RALRIRA.Utils.Functions.ShowError("You cannot open more than "+RALRIRA.Utils.Constants.maxOpenedParameterFiles +" parameter files.", this);
				return;
			}
			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.InitialDirectory = loggedIn.settings.paramFilePath;
			openFileDialog.Title = "Open parameter file";
			
			if(loggedIn.Profile==RALRIRA.Utils.Constants.Profile.developer || loggedIn.Profile==RALRIRA.Utils.Constants.Profile.superDeveloper)
				openFileDialog.Filter = "developer parameter files (*.dp)|*.dp| parameter files (*.up)|*.up";
			else
				openFileDialog.Filter = "parameter files (*.up)|*.up";
			openFileDialog.FilterIndex = 1;
			openFileDialog.CheckFileExists=true;
			openFileDialog.CheckPathExists=true;
			
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				readParameterFile(openFileDialog.FileName);
			}
		}
		/// <summary>
		/// Checks the extension against the profile, opens the file exclusively and keeps the
		/// stream for the new tab. On a read error the stream is closed and the error shown.
		/// </summary>
		public void readParameterFile(String filename)
		{	 
				Stream stream;
				bool enforceReadOnly=false;
				// User and administrator profiles may open user parameter files only; the others
				// may also open developer files.
				if (loggedIn.Profile == RALRIRA.Utils.Constants.Profile.user || loggedIn.Profile == RALRIRA.Utils.Constants.Profile.administrator)
				{
					if (!filename.EndsWith("."+RALRIRA.Utils.Constants.userParamFileExtension))
					{
						RALRIRA.Utils.Functions.ShowError("Selected file " + filename + " is not a valid parameter file.", this);
						return;
					}
				}
				else
				{
					if (!(filename.EndsWith("."+RALRIRA.Utils.Constants.userParamFileExtension) || filename.EndsWith("."+RALRIRA.Utils.Constants.developerParamFileExtension)))
					{
						RALRIRA.Utils.Functions.ShowError("Selected file " + filename + " is not a valid parameter file.", this);
						return;
					}
				}
				try
				{
					// The stream is opened for read and write with no sharing and is owned by the
					// tab page from then on; CloseParameterPage closes it through CloseStream.
					stream = File.Open(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
				}
				catch (Exception ex)
				{
					RALRIRA.Utils.Functions.ShowError("Cannot open the file. " + ex.Message, this);
					return;
				}
		
				if(filename.EndsWith("."+RALRIRA.Utils.Constants.userParamFileExtension))
				{
					try
					{	
						ParameterFile parameterFile =  ParameterFile.ReadParameterFile(stream);
						// lastParamFileName then keeps the part after the last backslash, e.g.
						// "C:\p\a.up" gives "a.up".
						parameterFile.FileFullName = filename;
					//************ 01-02-2006 added to the remind File name when saving
					    lastParamFileName = filename.Substring(filename.LastIndexOf("\\") + 1);
						// User files can be edited by their author or by developer profiles;
						// everyone else gets them read-only.
						if(enforceReadOnly)   parameterFile.Editable = false;
						else if(parameterFile.Author ==loggedIn.Login)
						{
							parameterFile.Editable = true;
						}
						else if(loggedIn.Profile==RALRIRA.Utils.Constants.Profile.developer || loggedIn.Profile==RALRIRA.Utils.Constants.Profile.superDeveloper)
								parameterFile.Editable = true;
						else parameterFile.Editable = false;
										
						// The Apply button is hooked after the page is created, so applying
						// changes refreshes the Save buttons through SetEnableSave.
						TabPageParameter paramPage = new TabPageParameter( this, filename, stream, parameterFile);
										
						CreateNewTabPage(paramPage, true);
										
						paramPage.TabPageParameterForm.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
						TabPagesCountChanged();
					}
				
				catch(Exception ex)
				{
					//inner exception sometimes contains valuable stacktrace
					if(ex.InnerException!=null)
						RALRIRA.Utils.Functions.ShowError("Unable to open parameter file. "+ex.InnerException.Message, this);
					else
						RALRIRA.Utils.Functions.ShowError("Unable to open parameter file. "+ex.Message, this);
					// On a failed read the stream is closed here, because no page took ownership
					// of it.
					stream.Flush();
					stream.Close();
					return;
				}
			}
			else
			{
				try
				{	
					// Developer files are read from the beginning of the stream.
					stream.Position=0;
					DevParameterFile parameterFile =  DevParameterFile.ReadParameterFile(stream);
					parameterFile.FileFullName = filename;
					// Developer files can be edited by their author or by a super developer only;
					// a plain developer gets other authors' files read-only.
					if(enforceReadOnly)   parameterFile.Editable = false;
					else if(parameterFile.Author ==loggedIn.Login)
					{
						parameterFile.Editable = true;
					}
					else if(loggedIn.Profile==RALRIRA.Utils.Constants.Profile.superDeveloper)
						parameterFile.Editable = true;
					
					else parameterFile.Editable = false;
										
					TabPageParameter paramPage = new TabPageParameter( this, filename, stream, parameterFile);
										
					CreateNewTabPage(paramPage, true);
										
					paramPage.TabPageParameterForm.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
					TabPagesCountChanged();
				}
				catch(Exception ex)
				{
					//inner exception sometimes contains valuable stacktrace
					if(ex.InnerException!=null)
						RALRIRA.Utils.Functions.ShowError("Unable to open parameter file. "+ex.InnerException.Message, this);
					else
						RALRIRA.Utils.Functions.ShowError("Unable to open parameter file. "+ex.Message, this);
					stream.Flush();
					stream.Close();
					return;
				}
			}
				TabPagesCountChanged();
		}
		/// <summary>
		/// Result files require pulse definitions, and only one result tab may be open at a time.
		/// </summary>
		public void OpenResultFile()
		{
			if(ctcPc.programPulseDef.Date==null)
				{
					RALRIRA.Utils.Functions.ShowError("Pulse definitions are not defined", this);
					return;
				}
			if (ContainsResultTab())
			{
				RALRIRA.Utils.Functions.ShowError("There is already opened result file. Only one result file can be opened at once.", this);
				return;
			}
			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.InitialDirectory = loggedIn.settings.resultFilePath;
			openFileDialog.Title = "Open result file";

			if(loggedIn.Profile==RALRIRA.Utils.Constants.Profile.developer || loggedIn.Profile==RALRIRA.Utils.Constants.Profile.superDeveloper)
				openFileDialog.Filter = "result file (*.dr)|*.dr| result files (*.ur)|*.ur";
			else
				openFileDialog.Filter = "result file (*.ur)|*.ur";
			openFileDialog.FilterIndex = 1;
			openFileDialog.CheckFileExists=true;
			openFileDialog.CheckPathExists=true;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				readResultFile(openFileDialog.FileName);
			}
		}
		/// <summary>
		/// Like readParameterFile, but the valid extensions come from IsDeveloperMode, and
		/// incomplete results are refused.
		/// </summary>
		public void readResultFile(String filename)
		{	
				Stream stream;
				bool enforceReadOnly=false;
				if(!RALRIRA.Utils.Functions.IsDeveloperMode(loggedIn))
				{
					if (!filename.EndsWith("."+RALRIRA.Utils.Constants.userResultFileExtension))
					{
						RALRIRA.Utils.Functions.ShowError("Selected file " + filename + " is not a valid result file.", this);
						return;
					}
				}
				else
				{
					if (!(filename.EndsWith("."+RALRIRA.Utils.Constants.userResultFileExtension) || filename.EndsWith("."+RALRIRA.Utils.Constants.developerResultFileExtension)))
					{
						RALRIRA.Utils.Functions.ShowError("Selected file " + filename + " is not a valid result file.", this);
						return;
					}
				}
				try
				{
					// Opened exclusively; the result tab keeps the stream and closes it through
					// CloseStream.
					stream = File.Open(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
				}
				catch (Exception ex)
				{
					RALRIRA.Utils.Functions.ShowError("Cannot open the file. " + ex.Message, this);
					return;
				}
		
				try
				{	
					// The logged-in operator is passed to the reader together with the stream and
					// name.
					ResultFile resultFile = ResultFile.ReadResultFile(stream, filename, loggedIn);

					if(enforceReadOnly) resultFile.Editable = false ;
					else if(resultFile.Author == loggedIn.Login)
					{
						resultFile.Editable = true;
					}
					else
					{
						resultFile.Editable = true;
					}

						
					// Only completed results can be viewed; an unfinished experiment has to be
					// finished on the device first, and the stream is closed here.
					if(!resultFile.Completed)
					{
						RALRIRA.Utils.Functions.ShowError("The result file is not completed. Connect the device and complete the experiment first.", this);
						stream.Close();
						return;
					}
					
					// The last argument, false, is passed through to the TabPageResult
					// constructor.
					TabPageResult page = new TabPageResult(filename,  this , stream, resultFile ,ctcPc, false);
					CreateNewTabPage(page, true);
					TabPagesCountChanged();
				}
				catch(Exception ex)
				{
					//inner exception sometimes contains valuable stacktrace
					if(ex.InnerException!=null)
						RALRIRA.Utils.Functions.ShowError("Unable to open result file. "+ex.InnerException.Message, this);
					else
						RALRIRA.Utils.Functions.ShowError("Unable to open result file. "+ex.Message, this);
					stream.Flush();
					stream.Close();
					return;
				}
			TabPagesCountChanged();
		}

		/// <summary>
		/// Closes every parameter tab in turn and stops at the first one the user keeps, returning
		/// false so logout is cancelled.
		/// </summary>
		private bool CloseAllParameterPages(bool askUser)
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (resultTab.IsParameterFile())
				{
					if(!AskToClosePage(resultTab, askUser))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Closes the page's file stream before removing the tab, and disables the file commands
		/// when no tab remains.
		/// </summary>
		private void CloseParameterPage(TabPageParameter page)
		{
			page.TabPageParameterForm.CloseStream();

			tabControlFiles.TabPages.Remove(page);
			if(tabControlFiles.TabPages.Count==0)
				FileSaveCloseEnable(false);

			// Closing any parameter page resets the manual-run counter, so the next start request
			// after a reconnection asks for a result file name again.
			concurrentManualRuns = 0;
		}
		/// <summary>
		/// Removes the result tab, closing its stream first, and hides a visible download box.
		/// Logout uses it to drop the result page without any question.
		/// </summary>
		public void CloseResultTabPage_StartRequest()
		{
			LogDebug("In function CloseResultTabPage_StartRequest, "+RALRIRA.Utils.Functions.CurrentTimeForLog());
			TabPageResult page = GetResultTabPage();
			if(page!=null)
			{
				page.TabPageResultForm.CloseStream();
				tabControlFiles.TabPages.Remove(page);
				if(tabControlFiles.TabPages.Count==0)
					FileSaveCloseEnable(false);
			}
			if(messageBoxDownloading!=null && messageBoxDownloading.Visible)
			{
				LogDebug("In function CloseResultTabPage_StartRequest - hide messageBoxDownloading");
				messageBoxDownloading.Hide();
			}
			else
				LogDebug("In function CloseResultTabPage_StartRequest - WILL NOT hide messageBoxDownloading");
		}
		/// <summary>
		/// Closes the result tab's stream, then removes the tab.
		/// </summary>
		private void CloseResultPage(TabPageResult page)
		{
			page.TabPageResultForm.CloseStream();

			tabControlFiles.TabPages.Remove(page);
			if(tabControlFiles.TabPages.Count==0)
				FileSaveCloseEnable(false);
		}

		/// <summary>
		/// Closes the result file's stream but leaves its tab open.
		/// </summary>
		public void CloseResultFile()
		{
			TabPageResult page = GetResultTabPage(); 

			if (page != null)
			{
				page.TabPageResultForm.CloseStream();
			}
		}

		/// <summary>
		/// Lets other code add a tab through the window's message handler. SendMessage is
		/// synchronous, so the tab exists when this returns.
		/// </summary>
		public void SendMessageToAddTabPage(AbstractTabPage newPage)
		{
			newPageToAdd = newPage;
			LogDebug("Sending message to add TabPage, time="+DateTime.Now + " millis="+DateTime.Now.Millisecond);
			// Sent to the window's own handle; if the caller is not the window thread, the call
			// waits until that thread has added the page.
			SendMessage(this.Handle.ToInt32(), MSG_ADD_TABPAGE,0,0);
			LogDebug("Create TabPage message sent, time="+DateTime.Now + " millis="+DateTime.Now.Millisecond);
		}
		/// <summary>
		/// The new page is selected, which raises SelectedIndexChanged and so refreshes the Save
		/// buttons.
		/// </summary>
		private void CreateNewTabPage(AbstractTabPage newPage, bool addContectMenu)
		{
			if(addContectMenu)
				AddContextMenuToTabPage(newPage);
			tabControlFiles.TabPages.Add(newPage);
			tabControlFiles.SelectedTab = newPage;
		}
		/// <summary>
		/// Builds a right-click menu with Close, plus Plot for result files that have valueTransfer
		/// set. Both items act on the selected tab.
		/// </summary>
		public void AddContextMenuToTabPage(AbstractTabPage newPage)
		{
			ContextMenu contextMenu = new ContextMenu();
			MenuItem menuItemTabClose = new MenuItem();
			contextMenu.MenuItems.AddRange(
				new System.Windows.Forms.MenuItem[] { menuItemTabClose});
			menuItemTabClose.Index = 0;
			menuItemTabClose.Text = "Close";
			if(!newPage.IsParameterFile())
			{
				TabPageResult tabResult =(TabPageResult)newPage;
				// Plot is inserted as the second item. The menuItemPlot field is replaced each
				// time such a menu is built.
				if(tabResult.TabPageResultForm.resultFile.valueTransfer)
				{
					this.menuItemPlot = new System.Windows.Forms.MenuItem();
					
					menuItemPlot.Index = 1;
					menuItemPlot.Text = "Plot";
					contextMenu.MenuItems.Add(1, menuItemPlot);
					menuItemPlot.Click += new System.EventHandler(this.menuItemPlot_Click);
				}
			}
			menuItemTabClose.Click += new System.EventHandler(this.menuItemClose_Click);
			newPage.ContextMenu = contextMenu;
		}
		
		
		#endregion
		#region PROCESSES
		
		/// <summary>
		/// A failure only resets the state if it belongs to the current activity, so a late failure
		/// from a replaced process changes nothing.
		/// </summary>
		public void ProcessFailed(RALRIRA.Utils.Constants.MainState failedProcess)
		{
			LogDebug("\nGuiMain ProcessFailed - "+failedProcess +" state "+mainState +"\n");
			if(mainState==failedProcess)
			{
				SetStatusBarRun("");
				mainState=RALRIRA.Utils.Constants.MainState.initial;
			}
		}
        
		private void RecoveryDownloading()
		{
		}
		/// <summary>
		/// Picks up an experiment that was running when the connection dropped, using data from the
		/// reconnect process. Any path that cannot match the running experiment to the open result
		/// leaves the state at initial.
		/// </summary>
		private void RecoveryExecuting(string filePath)
		{
			LogDebug("RecoveryExecuting - "+filePath);
			if(filePath==null)
			{
				LogDebug("unable to continue filePath==null");
				mainState = RALRIRA.Utils.Constants.MainState.initial;
				return;
			}
			// If the process already running uses the same file, it is kept: the state goes back
			// to executing if the open result tab shows that file, and a tab is built from the
			// recovered data if none is open.
			if(processExecutingExperiment!=null &&filePath.Equals(processExecutingExperiment.FilePath))
			{
				LogDebug("process executing exists, contains proper result file");
				TabPageResult page = GetResultTabPage();
				if(page!=null)
				{
					LogDebug("process executing exists, tabPage result file is opened");
					if(page.TabPageResultForm.resultFile.fileFullName.Equals(processExecutingExperiment.FilePath))
					{
						LogDebug("process executing exists, tabPage result file is opened, contains proper resultFile");
						this.mainState = RALRIRA.Utils.Constants.MainState.executingExperiment;
						return;
					}
					else
					{
						LogDebug("process executing exists, incorrect tabPageResult opened "+page.TabPageResultForm.resultFile.fileFullName);
					}
				}
				else
				{
					LogDebug("result file is not opened - create a new one");
					// No result tab is open, so one is created from the file path, stream and
					// result recovered during reconnection.
					TabPageResult newPage = new TabPageResult(processReconnecting.RecoveryFilePath, this,  processReconnecting.RecoveryStream, processReconnecting.RecoveryResultFile, ctcPc);
					CreateNewTabPage(newPage, true);
					LogDebug("Result tab page created");
					this.mainState = RALRIRA.Utils.Constants.MainState.executingExperiment;
					return;
				}
			}
			else
			{
				//if empty result file do recovery only - second recovery regular way
				if(!ContainsResultTab())
				{
					// Without a result tab there is nothing to match against, so a new executing
					// process is started from the recovered result with the recovery flag set.
					mainState = RALRIRA.Utils.Constants.MainState.executingExperiment;
					processExecutingExperiment= new RALRIRA.Processes.ProcessExecutingExperiment(processReconnecting.RecoveryResultFile,
						processReconnecting.RecoveryStream,
						this, true);
					return;

				}
					
				TabPageResult page = GetResultTabPage();

				// Both experiment ids have to be present and equal for the device's run to count
				// as the one in the open tab.
				byte[] firstId = page.TabPageResultForm.resultFile.GetResultFileId();
				LogDebug("Process reconnecting tabPage exists, contains experimentId="+ RALRIRA.Utils.Functions.ExperimentIdToString(firstId));
				byte[] secondId = processReconnecting.RecoveryResultFile.GetResultFileId();
				LogDebug("Process reconnectingm, experimentId at the device="+  RALRIRA.Utils.Functions.ExperimentIdToString(secondId));
				if(firstId!=null && secondId!=null)
				{						
					// Compares byte by byte over the device id's length. Example: {1,2,3} against
					// {1,2,4} differs at index 2 and the state goes back to initial.
					for(int i=0;i< secondId.Length;i++)
					{
						if(firstId[i]!=secondId[i])
						{
							mainState = RALRIRA.Utils.Constants.MainState.initial;
							LogDebug("RecoveryExecuting failed, experiment id doesn't match");
							return;
						}
					}
				}
				else 
				{
					mainState = RALRIRA.Utils.Constants.MainState.initial;
					LogDebug("RecoveryExecuting failed, experiment id doesn't match, experimentId is null");
					return;
				}
				// Matching ids resume execution only when the reconnect process says executing is
				// next; otherwise the final lines give up.
				if(processReconnecting.NextState == RALRIRA.Utils.Constants.MainState.executingExperiment)
				{
					processExecutingExperiment= new RALRIRA.Processes.ProcessExecutingExperiment(processReconnecting.RecoveryResultFile,
						processReconnecting.RecoveryStream,
						this, false);
					mainState = RALRIRA.Utils.Constants.MainState.executingExperiment;
					return;
				}
			}
			// Reached when the same-file branch finds a result tab showing another file, or when
			// the ids match but the next state is not executing.
			LogDebug("Execute recovery failed, unknown reason, next should be="+processReconnecting.NextState);
			mainState = RALRIRA.Utils.Constants.MainState.initial;
		}

		/// <summary>
		/// Moves to the next activity once a process reports success. A report from a process that
		/// is not the current one is logged and ignored.
		/// </summary>
		public void ProcessFinished(RALRIRA.Utils.Constants.MainState finishedProcess)
		{
			LogDebug("\nGuiMain - ProcessFinished : "+finishedProcess);
			if(mainState !=finishedProcess)
			{
				LogDebug("ProcessFinished error - current state "+ mainState);
				return;
			}
			SetStatusBarRun("");
			// After reconnecting, NextState from the reconnect process decides whether to resume a
			// download, resume execution or serve a start request.
			if(finishedProcess == RALRIRA.Utils.Constants.MainState.reconnecting)
			{
				string recoveryFilePath = processReconnecting.RecoveryFilePath;
				switch(processReconnecting.NextState)
				{
					// A download resumes only if the open result tab is the file being recovered;
					// with no path, or another file open, the state stays initial.
					case RALRIRA.Utils.Constants.MainState.downloading:
						mainState = RALRIRA.Utils.Constants.MainState.initial;
						if(recoveryFilePath == null)    return;
						TabPageResult page = GetResultTabPage();
						if(page!=null)
						{
							LogDebug("tabPage result file is opened");
							if(page.TabPageResultForm.resultFile.fileFullName.Equals(processReconnecting.RecoveryFilePath))
							{
								LogDebug("tabPage result file is opened, contains proper resultFile");
								mainState = RALRIRA.Utils.Constants.MainState.downloading;
								// The download process gets the tab's result file, the recovered
								// stream and initial as a further state argument.
								processDownload = new RALRIRA.Processes.ProcessDownload(this, page.TabPageResultForm.resultFile, processReconnecting.RecoveryStream, RALRIRA.Utils.Constants.MainState.initial);  		
								processDownload.StartDownloading();
								return;
							}
							else
							{
								LogDebug("incorrect tabPageResult opened, unable do download result "+page.TabPageResultForm.resultFile.fileFullName);
								return;
							}
						}
						break;
					case RALRIRA.Utils.Constants.MainState.executingExperiment:
						mainState = RALRIRA.Utils.Constants.MainState.initial;
						RecoveryExecuting(recoveryFilePath);
						break;
					// A start request waiting across the reconnection is served now. It needs an
					// open parameter tab, because the file type is chosen from it.
					case RALRIRA.Utils.Constants.MainState.servicingStartRequest:
						mainState = RALRIRA.Utils.Constants.MainState.servicingStartRequest;

						// At zero manual runs the user must name a new result file, and cancelling
						// that dialog drops the start request.
						if(concurrentManualRuns==0)
						{
                            SaveFileDialog saveDialog = new SaveFileDialog();
                            saveDialog.InitialDirectory = LoggedIn.settings.resultFilePath;
                            saveDialog.Title = "New result file";
							if(GetParameterTabPage()==null)
								{mainState=RALRIRA.Utils.Constants.MainState.initial; return;}
                            if(GetParameterTabPage().TabPageParameterForm.ParameterFile.IsDeveloperMode())
                                saveDialog.Filter = "developer result files (*.dr)|*.dr";
                            else
                                saveDialog.Filter = "result files (*.ur)|*.ur";
                            saveDialog.FilterIndex = 1;
                            saveDialog.AddExtension=true;
							DialogResult drr =saveDialog.ShowDialog();
							if(drr!=DialogResult.OK)
							{
								LogDebug("start request failed due to no result filename choosen by user");
								mainState = RALRIRA.Utils.Constants.MainState.initial;
								return;
							}
							
							specifiedResultFileName =saveDialog.FileName;
						}
						
						// Started with the recovered file path, like the start request in
						// ServiceCallbackStatus.
						processStartRequest = new RALRIRA.Processes.ProcessStartRequest(recoveryFilePath, this);
						break;
					default:
						mainState = RALRIRA.Utils.Constants.MainState.initial;
						break;
				}
				return;
			}
			else if (finishedProcess == RALRIRA.Utils.Constants.MainState.uploadingExperiment)
			{
				// The upload reason decides what follows: uploadAndStart moves on to execution,
				// with the result tab the upload prepared; uploadOnly ends in the initial state
				// with a success message.
				if(processUpload.UploadReason == RALRIRA.Processes.UploadReason.uploadAndStart)
				{
					LogDebug("\nGuiMain - succesfully uploaded experiment (upload and start)");
					
					
					mainState = RALRIRA.Utils.Constants.MainState.executingExperiment;
					processExecutingExperiment = new RALRIRA.Processes.ProcessExecutingExperiment(processUpload, this, processUpload.TabPageResultToAdd);
				}
				else if(processUpload.UploadReason==RALRIRA.Processes.UploadReason.uploadOnly)
				{
					mainState = RALRIRA.Utils.Constants.MainState.initial;
					LogDebug("\nGuiMain - succesfully uploaded experiment (upload only)");
					RALRIRA.Utils.Functions.PostStringMessage(this, RALRIRA.Utils.Constants.RALRIRAMessage.WM_SHOW_MESSAGE, "", "The experiment was successfully uploaded to the device");
				}
			}			
			else if(finishedProcess == RALRIRA.Utils.Constants.MainState.executingExperiment)
			{
				// When execution ends, the results are downloaded into the same result file and
				// stream.
				mainState = RALRIRA.Utils.Constants.MainState.downloading;
				GetResultTabPage().TabPageResultForm.ExperimentDownloadStarted();
				processDownload = new RALRIRA.Processes.ProcessDownload(this, processExecutingExperiment.resultFile, processExecutingExperiment.stream, RALRIRA.Utils.Constants.MainState.initial);  		
				processDownload.StartDownloading();
			}
			else if(finishedProcess == RALRIRA.Utils.Constants.MainState.downloading)
			{
				// A finished download is recorded and saved in the result tab, reported in a
				// message box, and the tab's stream is closed.
				SetStatusBarRun("");
				addResultEvent("Download completed");
				RALRIRA.Utils.Functions.PostStringMessage(this, RALRIRA.Utils.Constants.RALRIRAMessage.WM_DOWNLOAD_SHOW_MSG, "Finished", "Download completed.");

				GetResultTabPage().TabPageResultForm.ExperimentFinished();
				GetResultTabPage().TabPageResultForm.CloseStream();
				mainState = RALRIRA.Utils.Constants.MainState.initial;
			}
			else if(finishedProcess == RALRIRA.Utils.Constants.MainState.servicingStartRequest)
			{
				// A served start request continues as an executing experiment built from that
				// request.
				mainState = RALRIRA.Utils.Constants.MainState.executingExperiment;
				processExecutingExperiment = new RALRIRA.Processes.ProcessExecutingExperiment(processStartRequest, this);
			}
		}

		/// <summary>
		/// Appends msg to the event text of each result tab and saves that tab; save errors are
		/// shown, not thrown.
		/// </summary>
		public void addResultEvent(string msg)
		{
			// The DLL's answers call this on their own threads; the result tab belongs to the window's.
			if(InvokeRequired)
			{
				Invoke(new Action<string>(addResultEvent), msg);
				return;
			}
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (!resultTab.IsParameterFile())
				{
					TabPageResult page = (TabPageResult)resultTab;
					page.TabPageResultForm.CallbackTextMsg(msg);
					SaveResultFile(page);
				}
			} 
		}


		/// <summary>
		/// Deletes the files starting with "tmp_" in the result folder; files that cannot be
		/// deleted are skipped.
		/// </summary>
		private void deleteTemporaries()
		{
			String [] files = Directory.GetFiles(loggedIn.settings.resultFilePath, "tmp_*.*");
			for(int i=0;i<files.Length;i++)
			{
				try
				{
					File.Delete(files[i]);
				}
				catch(Exception){}
			}
		}
		/// <summary>
		/// Saves every result tab. Unlike the overload that takes a page, it logs a failure and
		/// throws it to the caller.
		/// </summary>
		public void SaveResultFile()
		{
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (!resultTab.IsParameterFile())
				{
					TabPageResult page = (TabPageResult)resultTab;
					try
					{
						page.TabPageResultForm.Save();
					}
					catch (Exception ex)
					{
						LogDebug("Failed to save result file: "+ex.Message);
						throw;
					}
				}
			}
		}


		/// <summary>
		/// Switches Save, Save as and Close together.
		/// </summary>
		private void FileSaveCloseEnable(bool enable)
		{
			toolBarButtonSave.Enabled = enable;
			menuItemSave.Enabled = enable;
			menuItemSaveAs.Enabled = enable;
			menuItemClose.Enabled = enable;
			

		}

		/// <summary>
		/// Asks for a new parameter file name, creates the file and opens it in a new tab. The
		/// extension has to match the profile: developer profiles create developer files, others
		/// user files.
		/// </summary>
		private void NewParameterFile()
		{
			if(ctcPc.programPulseDef.Date==null)
				{
					RALRIRA.Utils.Functions.ShowError("Pulse definitions are not defined", this);
					return;
				}
			if(ParameterFilesCount() == RALRIRA.Utils.Constants.maxOpenedParameterFiles)
			{
				
				RALRIRA.Utils.Functions.ShowError("You cannot open more than "+RALRIRA.Utils.Constants.maxOpenedParameterFiles +" parameter files.", this);
				return;
			}
			// A new dialog is made on each call, so filters and folders from earlier calls do not
			// carry over.
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.InitialDirectory = loggedIn.settings.paramFilePath;
			saveFileDialog.Title = "New parameter file";


		if(loggedIn.Profile==RALRIRA.Utils.Constants.Profile.developer || loggedIn.Profile==RALRIRA.Utils.Constants.Profile.superDeveloper)
				saveFileDialog.Filter = "developer parameter files (*.dp)|*.dp";
			else
				saveFileDialog.Filter = "parameter files (*.up)|*.up";
			saveFileDialog.FilterIndex = 1;
			saveFileDialog.AddExtension=true;
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				// The extension is checked again after the dialog, because a name typed by the
				// user can bypass the filter.
				if (!RALRIRA.Utils.Functions.IsDeveloperMode(loggedIn) && !saveFileDialog.FileName.EndsWith("."+RALRIRA.Utils.Constants.userParamFileExtension))
				{
					RALRIRA.Utils.Functions.ShowError("Incorrect file name!", this);
					return;
				}
				if (RALRIRA.Utils.Functions.IsDeveloperMode(loggedIn) && !saveFileDialog.FileName.EndsWith("."+RALRIRA.Utils.Constants.developerParamFileExtension))
				{
					RALRIRA.Utils.Functions.ShowError("Incorrect file name!", this);
					return;
				}
				
				Stream stream;
				try{
					// FileMode.Create empties an existing file of the same name.
					stream = File.Open(saveFileDialog.FileName, FileMode.Create,  
						FileAccess.ReadWrite, FileShare.None);
				}
				catch(Exception e)
				{
					RALRIRA.Utils.Functions.ShowError("Unable to open the file. " +e.Message, this);
					return;
				}
								//************ 01-02-2006 added to the remind File name when saving
								lastParamFileName = saveFileDialog.FileName.Substring(saveFileDialog.FileName.LastIndexOf("\\") + 1);
								TabPageParameter page;
				// The last constructor argument tells the page whether to create a developer or a
				// user parameter file.
				if(RALRIRA.Utils.Functions.IsDeveloperMode(loggedIn))
					page = new TabPageParameter( this, saveFileDialog.FileName, stream ,true );
				else
					page = new TabPageParameter( this, saveFileDialog.FileName, stream ,false );
				CreateNewTabPage(page, true);

				// newPageToAdd is also set here.
				newPageToAdd =page;
                
				// The empty page is saved at once, so the new file on disk holds a readable
				// parameter file from the start.
				page.TabPageParameterForm.Save();
				page.TabPageParameterForm.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
				TabPagesCountChanged(); 

			}

			
		}

		/// <summary>
		/// Like NewParameterFile, but the file goes into the template folder with the ".tp"
		/// extension, and the page uses the constructor without a developer flag.
		/// </summary>
		private void NewTemplateParameterFile()
		{
			if(ctcPc.programPulseDef.Date==null)
				{
					RALRIRA.Utils.Functions.ShowError("Pulse definitions are not defined", this);
					return;
				}
			if(ParameterFilesCount() == RALRIRA.Utils.Constants.maxOpenedParameterFiles)
			{
				
				RALRIRA.Utils.Functions.ShowError("You cannot open more than "+RALRIRA.Utils.Constants.maxOpenedParameterFiles +" parameter files.", this);
				return;
			}
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.InitialDirectory = templateDir;
			saveFileDialog.Title = "New template parameter file";

			saveFileDialog.Filter = "template parameter files (*.tp)|*.tp";

			saveFileDialog.FilterIndex = 1;
			saveFileDialog.AddExtension=true;
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				
				if (!saveFileDialog.FileName.EndsWith(".tp"))
				{
					RALRIRA.Utils.Functions.ShowError("Incorrect file name!", this);
					return;
				}
				Stream stream;
				try{
					stream = File.Open(saveFileDialog.FileName, FileMode.Create,  
						FileAccess.ReadWrite, FileShare.None);
				}
				catch(Exception e)
				{
					RALRIRA.Utils.Functions.ShowError("Unable to open the file. " +e.Message, this);
					return;
				}
			
				TabPageParameter page = new TabPageParameter( this, saveFileDialog.FileName, stream );
				CreateNewTabPage(page, true);

				page.TabPageParameterForm.Save();
				page.TabPageParameterForm.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
				TabPagesCountChanged();
				
				
			}	
		}
        
		/// <summary>
		/// Turns the template open in tabPageForm into a new user parameter file: the target file
		/// is created first, then the template's tab is closed, and the same ParameterFile object
		/// is converted and shown in a new tab.
		/// </summary>
		public void CreateParameterFileBasedOnTemplate(TabPageForm tabPageForm)
		{
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.InitialDirectory = loggedIn.settings.paramFilePath;
			saveFileDialog.Title = "New parameter file";

			saveFileDialog.InitialDirectory = loggedIn.settings.paramFilePath;
			saveFileDialog.Filter = "parameter files (*.up)|*.up";

			saveFileDialog.FilterIndex = 1;
			saveFileDialog.AddExtension=true;
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				if (!saveFileDialog.FileName.EndsWith("."+RALRIRA.Utils.Constants.userParamFileExtension))
				{
					RALRIRA.Utils.Functions.ShowError("Incorrect file name!", this);
					return;
				}
				Stream stream;
				try{
					stream = File.Open(saveFileDialog.FileName, FileMode.Create,  
						FileAccess.ReadWrite, FileShare.None);
				}
				catch(Exception e)
				{
					RALRIRA.Utils.Functions.ShowError("Unable to open the file. " +e.Message, this);
					return;
				}
    
				//first try to close the tabPage of the template parameter file
				int i=0;
				// Only the tab whose form is tabPageForm is closed, which also closes the template
				// file's stream.
				for(; i < tabControlFiles.TabPages.Count;i++)
				{
					AbstractTabPage tabPage = (AbstractTabPage) tabControlFiles.TabPages[i];
					if(tabPage.IsParameterFile())
					{
						TabPageParameter paramPage = (TabPageParameter)  tabPage;
						if(paramPage.TabPageParameterForm.Equals(tabPageForm))
						{
							CloseParameterPage(paramPage);
							break;
						}
					}
				}
				// The conversion gets the new file name and the logged-in operator.
				ParameterFile paramF = (ParameterFile) tabPageForm.ParameterFile;
				paramF.ConvertFromTemplateToParameterFile(saveFileDialog.FileName,loggedIn);
				TabPageParameter page = new TabPageParameter( this, saveFileDialog.FileName, stream, paramF );
				CreateNewTabPage(page, true);

				page.TabPageParameterForm.Save();
				page.TabPageParameterForm.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
				TabPagesCountChanged();
				
				
			}
		}
		/// <summary>
		/// Creates an empty result file for parameterFile and opens it in a tab. Its type,
		/// developer or user, follows the parameter file, not the operator's profile.
		/// </summary>
		private void NewResultFile(AbstractParameterFile parameterFile)
		{
			if(ParameterFilesCount() == RALRIRA.Utils.Constants.maxOpenedParameterFiles)
			{
				
				RALRIRA.Utils.Functions.ShowError("You cannot open more than "+RALRIRA.Utils.Constants.maxOpenedParameterFiles +" parameter files.", this);
				return;
			}
		
			// Created before the dialog and passed to the result page.
			HardSoftInfo hsi = new HardSoftInfo(this);
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.InitialDirectory = loggedIn.settings.resultFilePath;
			saveFileDialog.Title = "New result file";

			if(parameterFile.IsDeveloperMode())
				saveFileDialog.Filter = "developer result files (*.dr)|*.dr";
			else
				saveFileDialog.Filter = "result files (*.ur)|*.ur";
			saveFileDialog.FilterIndex = 1;
			saveFileDialog.AddExtension=true;
			

			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				if (!parameterFile.IsDeveloperMode() && !saveFileDialog.FileName.EndsWith("."+RALRIRA.Utils.Constants.userResultFileExtension))
				{
					RALRIRA.Utils.Functions.ShowError("Incorrect file name!", this);
					return;
				}
				if (parameterFile.IsDeveloperMode() && !saveFileDialog.FileName.EndsWith("."+RALRIRA.Utils.Constants.developerResultFileExtension))
				{
					RALRIRA.Utils.Functions.ShowError("Incorrect file name!", this);
					return;
				}
				Stream stream;
				try{
					stream = File.Open(saveFileDialog.FileName, FileMode.Create,  
						FileAccess.ReadWrite, FileShare.None);
				}
				catch(Exception e)
				{
					RALRIRA.Utils.Functions.ShowError("Unable to open the file. " +e.Message, this);
					return;
				}
				TabPageResult page;			
				if(parameterFile.IsDeveloperMode())
					page = new TabPageResult(saveFileDialog.FileName, loggedIn ,  stream , parameterFile, this, hsi );
				else
					page = new TabPageResult(saveFileDialog.FileName, loggedIn ,  stream , parameterFile, this, hsi);

				// The page is saved before it is added, so the file on disk is valid even if
				// adding the tab fails.
				page.TabPageResultForm.Save();
				CreateNewTabPage(page, true);
				TabPagesCountChanged();		
				
			}
		}

		/// <summary>
		/// The Report command is enabled whenever any tab is open.
		/// </summary>
		private void setEnableReport()
		{
			if(tabControlFiles.TabPages.Count > 0)
			{
				toolBarButtonReport.Enabled = true;
				menuItemReport.Enabled = true;
			}
			else
			{	
				toolBarButtonReport.Enabled = false;
				menuItemReport.Enabled = false;
			}
		}

		public void ShowAsModified()
		{
			SetEnableSave();
		}
		/// <summary>
		/// Save needs an editable, modified parameter tab selected, and Save as needs a parameter
		/// tab; a selected result tab disables both and enables Report.
		/// </summary>
		public void SetEnableSave()
		{
			if(tabControlFiles.TabPages.Count > 0)
			{
				menuItemSaveAs.Enabled = true;
				AbstractTabPage page = (AbstractTabPage)tabControlFiles.SelectedTab; 
				if(page.IsParameterFile())
				{
					TabPageParameter resultTab =(TabPageParameter) tabControlFiles.SelectedTab;
					if(resultTab.TabPageParameterForm.Modified &&resultTab.TabPageParameterForm.Editable)
					{
						menuItemSave.Enabled = true;
						toolBarButtonSave.Enabled = true;
					}
					else
					{
						menuItemSave.Enabled = false;
						toolBarButtonSave.Enabled =false;
					}
				}
				else
				{
					menuItemSaveAs.Enabled = false;
					menuItemSave.Enabled = false;
					toolBarButtonSave.Enabled =false;
					menuItemReport.Enabled = true;
					toolBarButtonReport.Enabled = true;
				}
			}
			else 
			{
				menuItemSaveAs.Enabled = false;
				menuItemSave.Enabled = false;
				toolBarButtonSave.Enabled =false;
			}
		}

		/// <summary>
		/// Save errors are shown in a message instead of being thrown, and Save stays enabled since
		/// SetEnableSave is skipped.
		/// </summary>
		private void SaveParameterFile(TabPageParameter page)
		{

			
			try
			{
				page.TabPageParameterForm.Save();
			}
			catch (Exception ex)
			{
				RALRIRA.Utils.Functions.ShowError("File save error. " + ex.Message, this);
				return;
			}
			
			SetEnableSave();
		}

		/// <summary>
		/// Same as SaveParameterFile, for the result tab.
		/// </summary>
		private void SaveResultFile(TabPageResult page)
		{
			try
			{
				page.TabPageResultForm.Save();
			}
			catch (Exception ex)
			{
				RALRIRA.Utils.Functions.ShowError("File save error. " + ex.Message, this);
				return;
			}
			SetEnableSave();
		}

		/// <summary>
		/// Serializes the pulse definitions into the cell-type code file through the stream kept
		/// open for the session.
		/// </summary>
		private void SaveProgramPulseDef(CtcPc ctc)
		{
			IFormatter formatter = new BinaryFormatter();
			if(ctcPcStreamFile==null)
			{
				// If the file was never opened, it is created write-only and kept as the session
				// stream.
				ctcPcStreamFile = new FileStream(System.Windows.Forms.Application.StartupPath + "//"+RALRIRA.Utils.Constants.ctcPcFileName, FileMode.Create, FileAccess.Write,FileShare.None);
			}
				
			// Writing starts at offset 0, so the new data overwrites the file from its start.
			ctcPcStreamFile.Position=0;
			formatter.Serialize(ctcPcStreamFile , ctc);
		}

		/// <summary>
		/// Same checks as for parameter files, then opens a ".tp" file from the template folder.
		/// </summary>
		private void OpenTemplateParameterFile()
		{
			if(ctcPc.programPulseDef.Date==null)
				{
					RALRIRA.Utils.Functions.ShowError("Pulse definitions are not defined", this);
					return;
				}
			if(ParameterFilesCount() == RALRIRA.Utils.Constants.maxOpenedParameterFiles)
			{
				
				RALRIRA.Utils.Functions.ShowError("You cannot open more than "+RALRIRA.Utils.Constants.maxOpenedParameterFiles +" parameter files.", this);
				return;
			}
			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.InitialDirectory = templateDir;
			openFileDialog.Title = "Open template parameter file";

			openFileDialog.Filter = "template files (*.tp)|*.tp";

			openFileDialog.FilterIndex = 1;
			openFileDialog.CheckFileExists=true;
			openFileDialog.CheckPathExists=true;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				readTemplateFile(openFileDialog.FileName);
			}
		}
		/// <summary>
		/// Reads a template into a tab. A completed template opens read-only, and a file not marked
		/// as a template is refused and its stream closed.
		/// </summary>
		private void readTemplateFile(String filename)
		{	
				Stream stream;
				bool enforceReadOnly=false;
				
				if (!filename.EndsWith(".tp"))
				{
					RALRIRA.Utils.Functions.ShowError("Selected file " + filename + " is not a valid template parameter file.", this);
					return;
				}
				
				try
				{
					stream = File.Open(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
				}
				catch (Exception ex)
				{
					RALRIRA.Utils.Functions.ShowError("Cannot open the file. " + ex.Message, this);
					return;
				}
		
				if(filename.EndsWith(".tp"))
				{
					try
					{	
						ParameterFile parameterFile =  ParameterFile.ReadParameterFile(stream);
						parameterFile.FileFullName = filename;
						// TemplateCompleted is checked before authorship, so even the author
						// cannot edit a completed template.
						if(enforceReadOnly)   parameterFile.Editable = false;
						
						else if(parameterFile.TemplateCompleted)   parameterFile.Editable = false;

						else if(parameterFile.Author ==loggedIn.Login)
						{
							parameterFile.Editable = true;
						}
						else if(loggedIn.Profile==RALRIRA.Utils.Constants.Profile.developer || loggedIn.Profile==RALRIRA.Utils.Constants.Profile.superDeveloper)
							parameterFile.Editable = true;
						else parameterFile.Editable = false;
						
						// The check throws inside the try, so the catch below shows the message
						// and closes the stream.
						if(!parameterFile.TemplateFile)
						{
							throw new Exception("The file doesn't contain template parameter file!");
						}
						
						TabPageParameter paramPage = new TabPageParameter( this, filename, stream, parameterFile);
						
						CreateNewTabPage(paramPage, true);
						
						paramPage.TabPageParameterForm.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
					}
					
					catch(Exception ex)
					{
						//inner exception sometimes contains valuable stacktrace
						if(ex.InnerException!=null)
							RALRIRA.Utils.Functions.ShowError("Unable to open parameter file. "+ex.InnerException.Message, this);
						else
							RALRIRA.Utils.Functions.ShowError("Unable to open parameter file. "+ex.Message, this);
						stream.Flush();
						stream.Close();
						return;
					}
					TabPagesCountChanged();
					return;
				}
				else
				{
					RALRIRA.Utils.Functions.ShowError("Please enter the file name with template parameter file extension!", this);
				}
			
		}



		#endregion
		#region GUI_EVENTS_FUNCTIONS
		/// <summary>
		/// Exits only if LogOut succeeded, so refusing a save prompt or a running-process warning
		/// keeps the application open.
		/// </summary>
		private void Quit_Click(object sender, System.EventArgs e)
		{
			if(LogOut())
				CloseApplication();
		}

		/// <summary>
		/// Asks for confirmation when logging out would interrupt execution, download, a start
		/// request or an upload. Reconnecting and idle states need none.
		/// </summary>
		private bool VerifyStateToLogout()
		{
			DialogResult result;

			switch(mainState)
			{
				case RALRIRA.Utils.Constants.MainState.executingExperiment:
					result = RALRIRA.Utils.Functions.ShowMessageYesNo(this, "The experiment is being processed. The Nucleofector is running. Logging off will cause lost of data. Do you want to continue?");
					if(result == DialogResult.Yes)
						return true;
					else
						return false;
					
				case RALRIRA.Utils.Constants.MainState.downloading:
					result = RALRIRA.Utils.Functions.ShowMessageYesNo(this, "The experiment is being downloaded. Logging out will cause lost of data. Do you want to continue?");
					if(result == DialogResult.Yes)
						return true;
					else
						return false;
						
					
				case RALRIRA.Utils.Constants.MainState.reconnecting:
					return true; //recovery process shouldn't be canceled, data saved into the file
				case RALRIRA.Utils.Constants.MainState.servicingStartRequest:
					if( RALRIRA.Utils.Functions.ShowMessageYesNo(this, "The experiment is in the starting process. Do you really want to logout?")== DialogResult.Yes)
						return true;
					
					return false;
				case RALRIRA.Utils.Constants.MainState.uploadingExperiment:
					result = RALRIRA.Utils.Functions.ShowMessageYesNo(this, "The experiment is being uploaded. Do you really want to logout?");
					if(result == DialogResult.Yes)
						return true;
					else
						return false;
				case RALRIRA.Utils.Constants.MainState.initial:
					return true;
				default:
					return true;
			}
		}

		/// <summary>
		/// A second, explicit confirmation comes before LogOut's own prompts; after a successful
		/// logout the login dialog appears again.
		/// </summary>
		private void Logout_Click(object sender, System.EventArgs e)
		{
			DialogResult result = RALRIRA.Utils.Functions.ShowMessageYesNo(this, "Do you really want to logout?");
			if(result == DialogResult.Yes)
			{
				if(LogOut())
					LoginUser();
			}
		}
		
		/// <summary>
		/// Closes parameter pages and checks the state, asking the user as needed, then unregisters
		/// the native callbacks and clears the session. Returns false if anything was refused.
		/// </summary>
		private bool LogOut()
		{
			// Cleared before the dialogs; if the connection callback sets it while they are open,
			// logout is cancelled, because the device state may have changed.
			logOutConnectionStatusChanged = false;
			if(CloseAllParameterPages(true))
			{
				if(!VerifyStateToLogout())
					return false;
				else
				{
					if(logOutConnectionStatusChanged==true)
					{
						RALRIRA.Utils.Functions.ShowMessage("Logout operation cancelled, due to change in connection to the devices.", this);
						return false;
					}
					else
					{
						mainState = RALRIRA.Utils.Constants.MainState.initial;
						// Set before unregistering, so callbacks already posted are ignored by
						// CanServiceDllCall and the connection callback while the session is torn
						// down.
						loggingOut = true;
						// Null unregisters each native callback, so no more device events arrive
						// without a session.
						CALLABEX_SetConnectionStatusCallback(null);
						CALLABEX_SetStatusCallback(null);
						CALLABEX_SetResultCallback(null);
						CALLABEX_SetMessageCallback(null);
						CALLABEX_SetProgressCallback(null);
						
				
						
						// The result tab is removed without a question, whatever the state of its
						// download.
						CloseResultTabPage_StartRequest();
						loggedIn = null;
						menuItemNucleofector.Enabled=false;
						dllLayer = null;
						acceptedDevice=null;
						acceptedDeviceStatus=null;
						statusBarLogin.Text = "(not logged in)";
						statusBarProfile.Text = "";
						if(ctcPcStreamFile!=null)
						{
							try{	
								ctcPcStreamFile.Flush();
							ctcPcStreamFile.Close();}
							catch(Exception){}
						}
						loggingOut = false;
						logOutConnectionStatusChanged=false;
				
						return true;
					}
				}
			}
			else return false;
		}


		/// <summary>
		/// Same teardown as LogOut but with no question: parameter pages are saved and closed, and
		/// the connection-change check is skipped.
		/// </summary>
		private void LogoutForce()
		{
				loggingOut = true;
				CloseAllParameterPages(false);
				mainState = RALRIRA.Utils.Constants.MainState.initial;
				CALLABEX_SetConnectionStatusCallback(null);
				CALLABEX_SetStatusCallback(null);
				CALLABEX_SetResultCallback(null);
				CALLABEX_SetMessageCallback(null);
				CALLABEX_SetProgressCallback(null);
						
				
						
				CloseResultTabPage_StartRequest();
				loggedIn = null;
				menuItemNucleofector.Enabled=false;
				dllLayer = null;
				acceptedDevice=null;
				acceptedDeviceStatus=null;
				statusBarLogin.Text = "(not logged in)";
				statusBarProfile.Text = "";
				if(ctcPcStreamFile!=null)
				{
					Console.Out.WriteLine("Closing ctcPCFile - LogoutForce");
					ctcPcStreamFile.Flush();
					ctcPcStreamFile.Close();
				}
				loggingOut = false;
				logOutConnectionStatusChanged=false;
				
				return;
		}
		




		private void menuItemNewParameterFle_Click(object sender, System.EventArgs e)
		{
			NewParameterFile();
		}




		//called when quitting application, 
		//if paramFile modified -> ask to save
		//if experiment running and result file not finished -> ask
		public void MainForm_Closing(object sender,CancelEventArgs args)
		{
			// Closing the window is cancelled whenever LogOut refuses, for example when the user
			// keeps an unsaved file.
			if(LogOut())
				args.Cancel = false;
			else
				args.Cancel=true;
		}
		
		/// <summary>
		/// Expects a parameter tab to be selected; the Save item is enabled only then.
		/// </summary>
		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			
			TabPageParameter page = (TabPageParameter)tabControlFiles.SelectedTab;
			SaveParameterFile(page);
		}
		
		/// <summary>
		/// Switching tabs changes which file the Save, Save as and Report commands refer to.
		/// </summary>
		private void tabControlFiles_SelectedIndexChanged(object source, System.EventArgs args)
		{
			SetEnableSave();
			TabPagesCountChanged();
			toolbar1.Refresh();
		} 

		private void menuItemReport_Click(object sender, System.EventArgs e)
		{
			ShowReport();
		}

		private void tabControlFiles_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
		
		}


		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			AskToClosePage((AbstractTabPage)tabControlFiles.SelectedTab, true);
		}

		private void menuItemPlot_Click(object sender, System.EventArgs e)
		{
			ShowPlot((AbstractTabPage)tabControlFiles.SelectedTab);
		}

		

		

		private void menuItemOpenParameterF_Click(object sender, System.EventArgs e)
		{
			OpenParameterFile();
		}

		private void menuItem1_Click_1(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Applying changes in a parameter page can change whether Save is enabled.
		/// </summary>
		private void buttonApply_Click(object source, System.EventArgs args)
		{
			SetEnableSave();
		}
		

		private void menuItemOpenResultF_Click(object sender, System.EventArgs e)
		{
			OpenResultFile();
		}

		/// <summary>
		/// Save follows the selected tab's type.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == toolBarButtonOpen)
				OpenParameterFile();
			else if (e.Button == toolBarButtonNew)
				NewParameterFile();
			else if (e.Button==toolBarButtonSave)
			{
				AbstractTabPage page =(AbstractTabPage)tabControlFiles.SelectedTab;
				if(page.IsParameterFile())
					SaveParameterFile((TabPageParameter)page);
				else
					SaveResultFile((TabPageResult)page);
			}
			else if (e.Button == toolBarButtonReport)
				ShowReport();
			
		}

		/// <summary>
		/// Edits deep copies of the profiles, so cancelling or a failed save leaves alOperators
		/// untouched.
		/// </summary>
		private void profilesManagement_Click(object sender, System.EventArgs e)
		{
			
			ArrayList tempSupportContainer =new ArrayList();
			foreach (OperatorProfile op in alOperators)
				tempSupportContainer.Add(op.Clone());
			
			ProfilesManagementForm pmf = new ProfilesManagementForm(loggedIn.Profile, loggedIn.Login, tempSupportContainer);
			if (pmf.ShowDialog() == DialogResult.OK)
			{
				if(RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, tempSupportContainer))
					alOperators = tempSupportContainer;
			}
		}

		/// <summary>
		/// The password form works on the operator list. On commit the copied list is saved, and
		/// alOperators becomes that copy only when the save succeeds.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			ArrayList tempSupportContainer =(ArrayList)alOperators.Clone();
			ChangePasswordForm cpf = new ChangePasswordForm(alOperators, loggedIn.Login);
			cpf.ShowDialog();
			
			if (cpf.Commit)
			{
				if (!RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, tempSupportContainer))
				{
					RALRIRA.Utils.Functions.ShowError("Unable to save settings. Password hasn't been changed", this);
				}
				else 
				{
					alOperators = tempSupportContainer;
				}
			}	
		}
		
		/// <summary>
		/// Stopping and starting the timer restarts it with the new interval. With autosave on but
		/// no editable file, the timer is left as it is.
		/// </summary>
		private void UpdateAutoSaveTimer()
		{
			timerAutoSave.Interval = loggedIn.settings.autosaveInterval * 60 * 1000;
			if(loggedIn.settings.autosave&&HasAnyEditableFiles())
			{
				timerAutoSave.Stop();
				timerAutoSave.Start();
			}
			else if(!loggedIn.settings.autosave)
				timerAutoSave.Stop();
		}

		/// <summary>
		/// The settings form edits the settings of a copy of the current profile; after a
		/// successful save they are also given to the live profile and the timer.
		/// </summary>
		private void menuItemSettings_Click(object sender, System.EventArgs e)
		{
			ArrayList tempSupportContainer =new ArrayList();
			for(int i=0;i<alOperators.Count;i++)
			{
				OperatorProfile op = (OperatorProfile)alOperators[i];
				tempSupportContainer.Add(op.Clone());
			}
			SettingsForm sf = new SettingsForm(RALRIRA.Utils.Functions.GetProfile(tempSupportContainer, loggedIn.Login).settings,  loggedIn.Login, RALRIRA.Utils.Constants.SettingMode.modeChange);
			if (sf.ShowDialog() == DialogResult.OK)
			{
				if (!RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, tempSupportContainer))
				{
					RALRIRA.Utils.Functions.ShowError("Unable to save settings", this);
				}
				else 
				{
					// The new settings are given to the live profile too, because loggedIn is an
					// object from the previous list.
					loggedIn.settings = sf.settings;
					timerAutoSave.Interval = loggedIn.settings.autosaveInterval * 60 * 1000;
					UpdateAutoSaveTimer();
					alOperators = tempSupportContainer;
				}
			}
		}

		/// <summary>
		/// Importing is refused while any parameter file can be edited, since those pages use the
		/// current definitions.
		/// </summary>
		private void menuItemCTCImport_Click(object sender, System.EventArgs e)
		{
			if(HasAnyEditableFiles())
			{
				RALRIRA.Utils.Functions.ShowError("You have to close all opened parameter files first", this);
				return;
			}
			else
			{

				openFileDialog = new System.Windows.Forms.OpenFileDialog();
				openFileDialog.Filter = RALRIRA.Utils.Constants.importPulseDefFileFilter;
				openFileDialog.CheckFileExists=true;
				openFileDialog.CheckPathExists=true;
				openFileDialog.Title="Import program definitions";
				openFileDialog.InitialDirectory = Application.StartupPath;

				if (openFileDialog.ShowDialog(this) ==DialogResult.OK)
				{
					PulseDefParser parser =  new PulseDefParser();
					ProgramPulseDef tempProgramPulseDef;
					// The parsed definitions go into a clone that is saved first, so ctcPc changes
					// only after both parsing and writing succeed.
					CtcPc tempSupportCtcPc = ctcPc.Clone();
					try
					{
						tempProgramPulseDef = parser.Parsefile(openFileDialog.FileName);
						tempSupportCtcPc.UpdateProgramPulseDef(tempProgramPulseDef);
						SaveProgramPulseDef(tempSupportCtcPc);
					}
					catch (Exception ex)
					{
						RALRIRA.Utils.Functions.ShowError("Failed to import new pulse definitions. " + ex.Message, this);
						return;
					}
					ctcPc = tempSupportCtcPc;
					RALRIRA.Utils.Functions.ShowError("New pulse definitions successfully imported.", this);
				}
				
	
			}
		}

		/// <summary>
		/// Like the import, the editor works on a clone that replaces ctcPc only after it has been
		/// saved.
		/// </summary>
		private void menuItemCTCEdit_Click(object sender, System.EventArgs e)
		{
			if(HasAnyEditableFiles())
			{
				RALRIRA.Utils.Functions.ShowError("You have to close all opened parameter files first", this);
				return;
			}
			CtcPc tempSupportCtcPc = ctcPc.Clone();
			CustomizeCellTypeCodeForm ctcForm =new CustomizeCellTypeCodeForm(tempSupportCtcPc, loggedIn.Login);
			if(ctcForm.ShowDialog(this)==DialogResult.OK)
			{
				try
				{
					SaveProgramPulseDef(tempSupportCtcPc);
				}
				catch(Exception ex)
				{
					RALRIRA.Utils.Functions.ShowError("Failed to import new pulse definitions. " + ex.Message, this);
					return;
				}
				ctcPc = tempSupportCtcPc;
			}
		}
        

		/// <summary>
		/// Expects a parameter tab. Templates are offered the template folder and ".tp"; other
		/// files get the parameter folder and the extension of their mode.
		/// </summary>
		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			TabPageParameter page =(TabPageParameter) tabControlFiles.SelectedTab;

			try
			{
				if(page.TabPageParameterForm.ParameterFile.TemplateFile)
				{
					saveFileDialog.InitialDirectory = templateDir;
					saveFileDialog.Title = "Save template parameter file";
					saveFileDialog.Filter = "template files (*.tp)|*.tp";
				}
				else
				{
					saveFileDialog.InitialDirectory = loggedIn.settings.paramFilePath;
					saveFileDialog.Title = "Save parameter file";
					if (page.TabPageParameterForm.IsDeveloperMode())
					{
						saveFileDialog.Filter = "developer parameter files (*.dp)|*.dp";
					}
					else
					{
						saveFileDialog.Filter = "parameter files (*.up)|*.up";

					}	
				}
				saveFileDialog.FilterIndex = 1;
				saveFileDialog.AddExtension= true;
				// Keeps the name from the last backslash on, with that backslash. Example:
				// "C:\p\a.up" gives "\a.up", appended to the parameter folder.
				int pos = page.TabPageParameterForm.FileName.LastIndexOf("\\");
				string onlyFileName = page.TabPageParameterForm.FileName;
				if(pos>=0)
					onlyFileName = page.TabPageParameterForm.FileName.Substring(pos);
				saveFileDialog.FileName =loggedIn.settings.paramFilePath+ onlyFileName;
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					
					// Choosing the current name saves in place; another name saves a copy there
					// and retitles the tab.
					if(saveFileDialog.FileName.Equals(page.TabPageParameterForm.FileName))
						page.TabPageParameterForm.Save();
					else
					{
						page.TabPageParameterForm.SaveAs(saveFileDialog.FileName);
						page.SetTabTitle(saveFileDialog.FileName);
					}
				}
			}
			catch (Exception ex)
			{
				RALRIRA.Utils.Functions.ShowError("File save error. " + ex.Message, this);
				return;
			}
			SetEnableSave();
		}

		

		private void menuItemExperimentStore_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuItemExperimentRun_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Edits the error-handling settings in the operator's profile from a copy of the list;
		/// that copy replaces alOperators only if the save succeeds.
		/// </summary>
		private void menuItemErrHandPos1_Click(object sender, System.EventArgs e)
		{
			ArrayList tempSupportContainer =(ArrayList)alOperators.Clone();
			OperatorProfile op = RALRIRA.Utils.Functions.GetProfile(tempSupportContainer, loggedIn.Login);
			ErrorHandlingForm form = new ErrorHandlingForm(op);
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (!RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, tempSupportContainer))
				{
					RALRIRA.Utils.Functions.ShowError("Unable to save error handling", this);
				}
				else 
				{
					alOperators = tempSupportContainer;
				}
			}
		}

		private void menuItemErrHand_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuItemNewTemplateParameterFile_Click(object sender, System.EventArgs e)
		{
			NewTemplateParameterFile();
		}

		private void menuItemOpenTemplatePFile_Click(object sender, System.EventArgs e)
		{
			OpenTemplateParameterFile();
		}

		/// <summary>
		/// Reconnecting can be started by hand only when idle or already reconnecting.
		/// </summary>
		private void menuItemReconnect_Click(object sender, System.EventArgs e)
		{
			if(mainState == RALRIRA.Utils.Constants.MainState.initial || mainState==RALRIRA.Utils.Constants.MainState.reconnecting)
			{
				LogDebug("handle menuItemReconnect_Click");
				StartProcessReconnect();
			}
		}
		#endregion

		/// <summary>
		/// Sizes owner-drawn menu items to their text in the system menu font, wrapping at 1000
		/// pixels, and rounds up to whole pixels.
		/// </summary>
		private void MeasureMenuItem(object obj, MeasureItemEventArgs miea)
		{
			MenuItem mi = obj as MenuItem;
			if (mi == null) return;

			Font fnt = SystemInformation.MenuFont;
			StringFormat sf = new StringFormat();
			SizeF size = miea.Graphics.MeasureString(mi.Text, fnt, 1000, sf);

			miea.ItemWidth = (int)Math.Ceiling(size.Width);
			miea.ItemHeight = (int)Math.Ceiling(size.Height);
			Console.Out.WriteLine("menu size: "+miea.ItemWidth +", height "+miea.ItemHeight + " text="+mi.Text );
		}

		/// <summary>
		/// Draws a menu item white with black text, dark blue with white text when selected, or
		/// white with grey text when disabled.
		/// </summary>
		private void DrawMenuItem(object sender, 
			System.Windows.Forms.DrawItemEventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi == null) return;

			Font fnt = SystemInformation.MenuFont;
			SolidBrush brush;
			SolidBrush textBrush = null;
			if (!mi.Enabled)
			{
				brush = new SolidBrush(Color.White);
				textBrush = new SolidBrush(Color.Gray);
			}
			else
			{
				if ((e.State & DrawItemState.Selected) != 0)
				{
					brush = new SolidBrush(Color.DarkBlue);
					textBrush = new SolidBrush(Color.White);
				}
				else
				{
					brush = new SolidBrush(Color.White);
					textBrush = new SolidBrush(Color.Black);
				}
			}

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Near;
			Rectangle rc = e.Bounds;
			e.Graphics.FillRectangle(brush, rc);
			// Centres the text vertically with integer division. Example: bounds height 20 and
			// font height 13 give a top offset of 3.
			e.Graphics.DrawString(mi.Text, fnt, textBrush, 
				e.Bounds.Left, e.Bounds.Top + (e.Bounds.Height - fnt.Height) /2, sf);
		}

		private void DrawMenuItemMain(object sender, 
			System.Windows.Forms.DrawItemEventArgs e)
		{
			RALRIRA.Utils.Functions.CommonDrawMenuItem(sender, e);
		}

		public void ResetState()
		{
			mainState = RALRIRA.Utils.Constants.MainState.initial;
		}

		public void ExperimentPaused()
		{
			if (RALRIRA.Utils.Constants.MainState.executingExperiment ==mainState)
			{
				TabPageResult page =GetResultTabPage();
				if(page!=null)
				{
					page.TabPageResultForm.ExperimentPaused();
				}
			}
		}




		/// <summary>
		/// Accepts the only device found when none is accepted yet, builds the DllLayer and asks
		/// for its status. Later lists only refresh the accepted device and refuse a different
		/// serial; zero or several devices mean no connection.
		/// </summary>
		private bool SetConnectionStatus(ArrayList devices, bool success)
		{
			connectedDevicesCount= devices.Count;
			if(!success) 
			{
				connectedHtnSerial=null;
				SetConnectionStatusBarText("No connection");
				return false;
			}

			// A first device is accepted only when exactly one is found. Example: two devices fall
			// to the final else and show no connection.
			if(acceptedDevice==null&&devices.Count==1)
			{
				SetConnectionStatusBarText("Detecting device status...");
				connectedHtnSerial = ((DllInterface.Device)devices[0]).htn_serial;
				acceptedDevice =(DllInterface.Device)devices[0];
				acceptedDeviceStruct.c164 = acceptedDevice.c164;
				acceptedDeviceStruct.capabilities = (uint)acceptedDevice.capabilities;
				acceptedDeviceStruct.dsp = acceptedDevice.dsp;
				acceptedDeviceStruct.htn_serial = acceptedDevice.htn_serial;
				acceptedDeviceStruct.m16c = acceptedDevice.m16c;
				acceptedDeviceStruct.mwa = acceptedDevice.mwa;
				acceptedDeviceStruct.pic = acceptedDevice.pic;
				acceptedDeviceStruct.vt_enabled = acceptedDevice.vt_enabled;
				acceptedDeviceStruct.name = acceptedDevice.name;
				acceptedDeviceStruct.mwa_serial = acceptedDevice.mwa_serial;
				// The struct takes a new 3-byte array and copies the first three bytes of the
				// device's rf_addr into it.
				acceptedDeviceStruct.rf_addr = new byte[3];
				for(int i=0; i< acceptedDeviceStruct.rf_addr.Length; i++)
					acceptedDeviceStruct.rf_addr[i] = acceptedDevice.rf_addr[i];

				// The DllLayer is built with the struct copy and the form as the receiver of its
				// answers.
				dllLayer = new DllLayer(acceptedDeviceStruct, this);
				menuItemNucleofector.Enabled=true;
				dllLayer.QueryStatus();
				return true;
			}
			
			else if (devices.Count==1)
			{
				DllInterface.Device device =(DllInterface.Device)devices[0];
				connectedHtnSerial = device.htn_serial;
				// The same serial updates the stored device's fields in place, so other code
				// holding acceptedDevice sees the new values.
				if(connectedHtnSerial.Equals(acceptedDevice.htn_serial))
				{
					acceptedDevice.c164 = device.c164;
					acceptedDevice.capabilities = device.capabilities;
					acceptedDevice.capabilities_old = device.capabilities_old;
					acceptedDevice.dsp = device.dsp;
					acceptedDevice.m16c = device.m16c;
					acceptedDevice.mwa = device.mwa;
					acceptedDevice.mwa_serial = device.mwa_serial;
					acceptedDevice.pic = device.pic;
					acceptedDevice.rf_addr = device.rf_addr;
					acceptedDevice.vt_enabled = device.vt_enabled;
					dllLayer.QueryStatus();
					SetConnectionStatusBarText("Detecting device status...");
					return true;
				}
				else
				{
					SetConnectionStatusBarText("Incorrect device");
					return false;

				}
				
			}
			else
			{
				// With several devices no serial is kept and the status shows no connection.
				connectedHtnSerial = null;
				SetConnectionStatusBarText("No connection");
				return false;
			}
		}

		#region RESPONSES
		/// <summary>
		/// Maps the state to the process that receives device answers. The initial and pulse-table
		/// upload states get null, so answers arriving then are dropped by the callers.
		/// </summary>
		private RALRIRA.Processes.ProcessInterface GetProcessByState()
		{
			switch(mainState)
			{
				case RALRIRA.Utils.Constants.MainState.uploadingExperiment:
					return processUpload;
				case RALRIRA.Utils.Constants.MainState.reconnecting:
					return processReconnecting;
				case RALRIRA.Utils.Constants.MainState.servicingStartRequest:
					return processStartRequest;
				case RALRIRA.Utils.Constants.MainState.executingExperiment:
					return processExecutingExperiment;
				case RALRIRA.Utils.Constants.MainState.downloading:
					return processDownload;
				case RALRIRA.Utils.Constants.MainState.uploadingSoftware:
					return processUploadSoftware;
				default:
					return null;
			}
		}
		/// <summary>
		/// Exits the application without logging out.
		/// </summary>
		public void LoginForced()
		{
			
			Application.Exit();
		}
		public void SaveOperatorsFile()
		{
			RALRIRA.Utils.Functions.SaveOperatorsProfiles(usersStreamFile, alOperators);
		}
		
		public object GetLockObjectDeviceStatusCallback()
		{
			return lockDeviceStatusCallback;
		}
		/// <summary>
		/// Writes a numbered line to a log file named after the current date, unless
		/// versionDisabledDevAndLogs turns logging off. Locking the form keeps lines from different
		/// threads whole and in order.
		/// </summary>
		public void LogDebug(string info)
		{
			if(RALRIRA.Utils.Constants.versionDisabledDevAndLogs)
				return;
			lock(this)
			{
				Console.Out.WriteLine(info);
				// The file is opened on first use; if that fails the line goes only to the
				// console, and the next call tries again.
				if(logDebug==null)
				{
					string logsFileName ="log "+RALRIRA.Utils.Functions.CurrentDate()+".txt";
					//replacing forbidden chars in file name
					for(int i=0;i < RALRIRA.Utils.Constants.notAllowedCharsFileSystem.Length;i++)
					{
						logsFileName=logsFileName.Replace(RALRIRA.Utils.Constants.notAllowedCharsFileSystem[i],'_');
					}
					try{
						
						logDebug = new StreamWriter(logsFileName, false);
						logDebug.WriteLine("RALRIRA log - release 2006.03.29");
						}
						catch(Exception){return;}
						}
				try
				{
					// "\n" is replaced with the platform newline before writing. Example: entry 1
					// "a\nb" becomes "1 a" and "b" on the next line.
					info =info.Replace("\n",System.Environment.NewLine);
					logDebug.WriteLine(debugEntry + " "+info);
					debugEntry++;
					logDebug.Flush();
				}
				catch(Exception){}
			}
		}

		/// <summary>
		/// Month and day are not zero-padded.
		/// </summary>
		private string makeDateString()
		{
			return DateTime.Now.Year+"."+DateTime.Now.Month+"."+DateTime.Now.Day;
		}

		#endregion

		#region RESP_FROM_DLL
		/// <summary>
		/// Called with the device list. Besides updating the connection, it posts
		/// MSG_RESP_AVAILABLE_DEVICES so the current process is told on the window thread.
		/// </summary>
		public void RespGetAvailableDevices(ArrayList devices, bool success)
		{
			LogDebug("GuiMain RespGetAvailableDevices: result "+success+ " state "+mainState);
			if(compatibilityFailed)
				return;
			if(loggingOut)
				return;

			// A failed query clears the serial and posts (0,0), which keeps the reconnect box open
			// and reports failure.
			if(!success)
			{
				connectedHtnSerial=null;
				SetConnectionStatusBarText("No connection");
				LogDebug("RespGetAvailableDevices - communication with the Nucleofector failed");
				PostMessage(this.Handle.ToInt32(), MSG_RESP_AVAILABLE_DEVICES,0,0);
				return;
			}
			// SetConnectionStatus decides acceptance: an accepted device posts (1,1), a refused
			// one (0,1).
			if(SetConnectionStatus(devices, success))
			{
				dllLayer.QueryStatus();
				PostMessage(this.Handle.ToInt32(), MSG_RESP_AVAILABLE_DEVICES, 1, 1);
			}
			else 
				PostMessage(this.Handle.ToInt32(), MSG_RESP_AVAILABLE_DEVICES, 0, 1);	
		}

		/// <summary>
		/// Passed on only while answers can be served; the process for the current state gets it.
		/// </summary>
		public void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter)
		{
			LogDebug("GuiMain RespSetDeviceParameter: result "+success+ " parameter "+parameter +" state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespSetDeviceParameter(success, parameter);
			}
		}
		
		public void RespSetExperimentId(bool success)
		{
			LogDebug("GuiMain RespSetExperimentId: result "+success+ " state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespSetExperimentId(success);
			}
		}
		
		public void RespSetPulseParameter(bool success,uint wellId)
		{
			LogDebug("GuiMain RespSetPulseParameter: result "+success + " wellId "+wellId +" state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespSetPulseParameter(success, wellId);
			}
		}

		
		/// <summary>
		/// Only logged.
		/// </summary>
		public void RespGetDeviceParameter(bool success,DllInterface.CALLABEX_DEV_PRM parameter, uint val)
		{
			LogDebug("GuiMain RespGetDeviceParameter: result "+success+ " parameter "+parameter + " value "+val + " state "+mainState);
			if(!CanServiceDllCall())
				return;
		}
		
		/// <summary>
		/// Stored without checks, since it comes right after login, before any device is accepted.
		/// </summary>
		public void RespQueryPSoftwareVersion(bool success,uint major,uint minor)
		{
			LogDebug("RespQueryPSoftwareVersion: "+success+ " major:" +major+ " minor:"+minor);
			dllVersion = new RALRIRA.Storage.DllVersion(success, major, minor);
		}
        
		public void RespQueryCompatibility(bool success, uint compatibility)
		{
			LogDebug("GuiMain RespQueryCompatibility: result "+success+ " compatibility "+compatibility +" state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespQueryCompatibility(success, compatibility);
			}
		}
		public void RespClearPulseList(bool success)
		{
			LogDebug("GuiMain RespClearPulseList: "+success+ " state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespClearPulseList(success);
			}
		}
    
		public void RespClearResultPulseList(bool success)
		{
			LogDebug("GuiMain RespClearResultPulseList: "+success+ " state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespClearResultPulseList(success);
			}
		}
		/// <summary>
		/// Moved to the window thread, then passed on to the current process.
		/// </summary>
		public void RespGetExperimentId(bool result, byte[] experimentId)
		{
			// The first answer of a process can come before the window's thread has stored the process.
			if(InvokeRequired)
			{
				Invoke(new Action<bool, byte[]>(RespGetExperimentId), result, experimentId);
				return;
			}
			if(!CanServiceDllCall())
				return;
			// The id is logged as bytes, each followed by "|". Example: {1,2} gives "1|2|".
			string idstring ="";
			if(experimentId==null)
				idstring = "null";
			else
			{
				for(int i=0;i< experimentId.Length;i++)
				{
					idstring=idstring+ experimentId[i] +"|";
				}
			}
			LogDebug("GuiMain RespGetExperimentId: result "+result+ " expId "+idstring +" state "+mainState);
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespGetExperimentId(result, experimentId);
			}
		}
        
		/// <summary>
		/// Closes the pulse-table form and returns to initial only while a pulse-table upload is
		/// running; the success flag is not read.
		/// </summary>
		public void RespUploadPulseTable(bool success)
		{
			if(mainState == RALRIRA.Utils.Constants.MainState.uploadingPulseTable)
			{
				if (processUploadPulseTable!=null)    
					processUploadPulseTable.closeForm();    
				mainState = RALRIRA.Utils.Constants.MainState.initial;
			}
			
		}
        
		/// <summary>
		/// Run on the window thread, like RespGetExperimentId.
		/// </summary>
		public void RespExistResultPulseList(bool result, bool exists)
		{
			if(InvokeRequired)
			{
				Invoke(new Action<bool, bool>(RespExistResultPulseList), result, exists);
				return;
			}
			LogDebug("GuiMain RespExistResultPulseList: result "+result+" exists " + exists + " state "+mainState);
			if(!CanServiceDllCall())
				return;
			LogDebug("\nGuiMain - RespExistResultPulseList result "+result + " exists "+exists);
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespExistResultPulseList(result, exists);
			}
		}

		public void RespUploadSoftware (bool success)
		{
			LogDebug("GuiMain RespUploadSoftware: result "+success+" state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespUploadSoftware(success);
			}
		}

		public void RespStartPulseProcess(bool success)
		{
			LogDebug("GuiMain RespStartPulseProcess: result "+success+" state "+mainState);
			if(!CanServiceDllCall())
				return;
			LogDebug("RespStartPulseProcess (GUImain), GetProcessByState(), "+RALRIRA.Utils.Functions.CurrentTimeForLog());
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespStartPulseProcess(success);
			}
			LogDebug("RespStartPulseProcess handled (GUImain),"+RALRIRA.Utils.Functions.CurrentTimeForLog());
		}

		/// <summary>
		/// The event is written to the result tab before CanServiceDllCall, so it is recorded even
		/// when the answer is not passed on.
		/// </summary>
		public void RespResumePulseProcess(bool success)
		{
			LogDebug("GuiMain RespResumePulseProcess: result "+success+" state "+mainState);
			addResultEvent("Experiment resumed");
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespResumePulseProcess(success);
			}
		}

		/// <summary>
		/// As with resume, the stop is recorded in the result tab before the checks.
		/// </summary>
		public void RespStopPulseProcess(bool success)
		{
			LogDebug("GuiMain RespStopPulseProcess: result "+success+" state "+mainState);
			addResultEvent("Experiment stopped");
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespStopPulseProcess(success);
			}

		}

		public void RespSetExperimentReference(bool success)
		{
			LogDebug("GuiMain RespSetExperimentReference: result "+success+" state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespSetExperimentReference(success);
			}
			else
			{
				LogDebug("RespSetExperimentReference  - Error process "+mainState +" not found.");
			}
		}
		
		public void RespQueryResult(bool success, DllInterface.Result result, uint wellId)
		{
			LogDebug("GuiMain RespQueryResult: success "+success+ " wellId "+wellId+" state "+mainState);
			if(!CanServiceDllCall())
				return;
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespQueryResult(success,result,wellId);
			}
		}
        
		/// <summary>
		/// status is read in the log line, so it must not be null. When serving is allowed, the
		/// stored status, status bar and current process are all updated from it.
		/// </summary>
		public void RespQueryStatus(DllInterface.DeviceStatus status, bool success)
		{
			LogDebug("\nGuiMain RespQueryStatus: result "+success+" htn "+status.htn + " mwa "+status.retainer + " state "+mainState);
			if(!CanServiceDllCall())
				return;
			// Stored even if the query failed; only the status-bar text depends on success.
			acceptedDeviceStatus = status;

			if(!success)
				SetConnectionStatusBarText("Connection error");
			else
			{
				if(acceptedDeviceStatus!=null)
				{
					statusBarRetainer.Text = "Retainer " + acceptedDeviceStatus.retainer;
					if(acceptedDeviceStatus.retainer== DllInterface.MWA_STATUS.OFF)
					{
						SetConnectionStatusBarText("96-well Shuttle not connected");
					}
					else
						SetConnectionStatusBarText("Connected");
				}
			}
			RALRIRA.Processes.ProcessInterface pi = GetProcessByState();
			if(pi!=null)
			{
				pi.RespQueryStatus(success, status);
			}
		}
        
		/// <summary>
		/// Answers are refused after a compatibility failure, during logout, or when no device is
		/// accepted; the last check keeps acceptedDevice from being null in the callers.
		/// </summary>
		private bool CanServiceDllCall()
		{
			if(compatibilityFailed || loggingOut || acceptedDevice ==null)
			{
				LogDebug("Error CanServiceDllCall returns false");
				return false;
			}
			else
				return true;
		}
		public void SetConnectionStatusBarText(string text)
		{
			statusBarConnectionStatus.Text=text;
		}
        
		/// <summary>
		/// Closes the upload forms and posts the close message, which shows the success text, logs
		/// out and exits.
		/// </summary>
		public void UploadSoftwareDone()
		{
			processUploadSoftware.CloseAllForms();
			updateFinished=true;
			RALRIRA.Utils.Functions.PostStringMessage(this ,RALRIRA.Utils.Constants.RALRIRAMessage.WM_SHOW_MESSAGE_AND_CLOSE,"Update Succeeded. Please, restart the Nucleofector and the 96-well Shuttle.","");
		}
		
		/// <summary>
		/// The static flag makes callbacks and answers ignored for the rest of the run, then the
		/// close message shows the reason and exits.
		/// </summary>
		public void CompatibilityFailed(string message)
		{
			if(processUploadSoftware!=null)
				processUploadSoftware.CloseAllForms();
			compatibilityFailed = true;
			RALRIRA.Utils.Functions.PostStringMessage(this ,RALRIRA.Utils.Constants.RALRIRAMessage.WM_SHOW_MESSAGE_AND_CLOSE, message,"");
		}
		#endregion



		public void SetStatusBarRun(string text)
		{
			statusBarRunStatus.Text=text;
		}
		public string ConnectedHtnSerial
		{
			get{return connectedHtnSerial;}
		}

		public OperatorProfile LoggedIn
		{
			get {return loggedIn;}
		}
		/// <summary>
		/// Saves the editable, modified parameter files; if any were saved, the status bar shows a
		/// notice that the other timer clears.
		/// </summary>
		private void timerAutoSave_Tick(object sender, System.EventArgs e)
		{
			bool modified=false;
			foreach(AbstractTabPage resultTab in tabControlFiles.TabPages)
			{
				if (resultTab.IsParameterFile())
				{
					TabPageParameter paramPage = (TabPageParameter)resultTab;
					if(paramPage.TabPageParameterForm.Editable && paramPage.TabPageParameterForm.Modified)
					{
						paramPage.TabPageParameterForm.Save();
						modified=true;
					}
				}
			}
			if(modified)
			{
				statusBarAutoSave.Text="Autosaving....";
				timerAutoSaveProgress.Start();
				SetEnableSave();
			}
		}

		/// <summary>
		/// One-shot: stops itself, so the notice is shown for one interval, 3000 ms, set when the
		/// controls are built.
		/// </summary>
		private void timerAutoSaveProgress_Tick(object sender, System.EventArgs e)
		{
			timerAutoSaveProgress.Stop();
			statusBarAutoSave.Text="";
		}
		/// <summary>
		/// Also used by the Reconnect menu; like a connection change, it reuses the existing
		/// reconnect process.
		/// </summary>
		public void StartProcessReconnect()
		{
			LogDebug("GUImaim, StartProcessReconnect called");
			mainState=RALRIRA.Utils.Constants.MainState.reconnecting;
			if(processReconnecting==null)
				processReconnecting = new RALRIRA.Processes.ProcessReconnecting(mainState, this);
			else
				processReconnecting.ResetReconnecting(mainState);
		}
		
		/// <summary>
		/// Refuses when a result tab is already open, keeping to the one-result-tab rule.
		/// </summary>
		private void CreateExperimentResult(AbstractParameterFile parameterFile)
		{
			if(ContainsResultTab())
			{
				RALRIRA.Utils.Functions.ShowError("There is already opened result file. Only one result file can be opened at once.", this);
				return;
			}
			NewResultFile(parameterFile);
		}
		/// <summary>
		/// Checks the state, the result tab and the device in that order, then starts an upload
		/// whose reason tells ProcessFinished to stop after uploading.
		/// </summary>
		public void UploadExperimentOnly(AbstractParameterFile parameterFile)
		{
			if(mainState !=RALRIRA.Utils.Constants.MainState.initial)
			{
				switch(mainState)
				{
					case RALRIRA.Utils.Constants.MainState.executingExperiment:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Another experiment is currently being executed.", this);
						break;
					case RALRIRA.Utils.Constants.MainState.servicingStartRequest:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Start request should be serviced first.", this);
						break;
					case RALRIRA.Utils.Constants.MainState.uploadingExperiment:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Another experiment is being uploaded.", this);
						break;
					case RALRIRA.Utils.Constants.MainState.reconnecting:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. The application is trying to re-connect to the device.", this);
						break;
					default:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Reason unknown.", this);
						break;
				}
				return;
			}
			if(ContainsResultTab())
			{
				RALRIRA.Utils.Functions.ShowError("There is already opened result file. Only one result file can be opened at once.", this);
				return;
			}
			if(acceptedDevice==null)
			{
				RALRIRA.Utils.Functions.ShowError("The Nucleofector is disconnected.", this);
				return;
			}
			// The device accepted at connection has to be the one connected now; another serial is
			// refused.
			if(!acceptedDevice.htn_serial.Equals(connectedHtnSerial))
			{
				RALRIRA.Utils.Functions.ShowError("Improper device connected Please connect the previously connected device ("+
					acceptedDevice.htn_serial +")", this);
				return;
			}
			this.mainState = RALRIRA.Utils.Constants.MainState.uploadingExperiment;
			processUpload = new RALRIRA.Processes.ProcessUpload(this, parameterFile, RALRIRA.Processes.UploadReason.uploadOnly);
		}

		/// <summary>
		/// The door-open parameter is sent before the stop command.
		/// </summary>
		public void StopExperiment()
		{
			dllLayer.SetDeviceParameter(DllInterface.CALLABEX_DEV_PRM.OPEN_DOOR, 1);
			dllLayer.StopPulseProcess(DllInterface.CALLABEX_STOP_ERROR.STOPPED);
		}

		/// <summary>
		/// Only records the pause; the result tab learns of it from the PAUSED status.
		/// </summary>
		public void RespPausePulseProcess(bool success)
		{
			LogDebug("GuiMain RespPausePulseProcess: result "+success+" state "+mainState);
			addResultEvent("Experiment paused");
			if(compatibilityFailed)
				return;
			if(loggingOut)
				return;
		}

		/// <summary>
		/// Sends the start command only while an experiment is executing.
		/// </summary>
		public void StartExperiment()
		{
			if(mainState==RALRIRA.Utils.Constants.MainState.executingExperiment)
				dllLayer.StartPulseProcess();
		}

		/// <summary>
		/// Same checks as UploadExperimentOnly, but the upload reason makes ProcessFinished start
		/// execution after the upload.
		/// </summary>
		public void StartExperiment(AbstractParameterFile parameterFile)
		{
			
			if(mainState !=RALRIRA.Utils.Constants.MainState.initial)
			{
				switch(mainState)
				{
					case RALRIRA.Utils.Constants.MainState.executingExperiment:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Another experiment is currently being executed.", this);
						break;
					case RALRIRA.Utils.Constants.MainState.servicingStartRequest:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Start request should be serviced first.", this);
						break;
					case RALRIRA.Utils.Constants.MainState.uploadingExperiment:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Another experiment is being uploaded.", this);
						break;
					case RALRIRA.Utils.Constants.MainState.reconnecting:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. The application is trying to re-connect to the device.", this);
						break;
					default:
						RALRIRA.Utils.Functions.ShowError("The application is not ready to start a new experiment. Reason unknown.", this);
						break;
				}
				return;
			}
			if(ContainsResultTab())
			{
				RALRIRA.Utils.Functions.ShowError("There is already opened result file. Only one result file can be opened at once.", this);
				return;
			}
			if(acceptedDevice==null)
			{
				RALRIRA.Utils.Functions.ShowError("The Nucleofector is disconnected.", this);
				return;
			}
			if(!acceptedDevice.htn_serial.Equals(connectedHtnSerial))
			{
				RALRIRA.Utils.Functions.ShowError("Improper device connected Please connect the previously connected device ("+
					acceptedDevice.htn_serial +")", this);
				return;
			}
			mainState = RALRIRA.Utils.Constants.MainState.uploadingExperiment;
			processUpload = new RALRIRA.Processes.ProcessUpload(this, parameterFile, RALRIRA.Processes.UploadReason.uploadAndStart);
		}

		/// <summary>
		/// Offers a move effect so files can be dropped on the tab area.
		/// </summary>
		private void panel3_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Only the first dropped file is opened, chosen by its extension.
		/// </summary>
		private void panel3_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			if(files!=null && files.Length>0)
			{
				string fileName = files[0];
				analyzeAndOpenSuppliedFile(fileName);
			}
		}

		private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
		}

		private void panel3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// Makes the last, empty menu item half the window width wide, e.g. 508 for a client width
		/// of 1016, with the height of one text line.
		/// </summary>
		private void MeasureDummyItem(object sender, MeasureItemEventArgs miea)
		{
			MenuItem mi = (MenuItem)sender;
			Font fnt = SystemInformation.MenuFont;
			StringFormat sf = new StringFormat();
			SizeF size = miea.Graphics.MeasureString("dummy", fnt, 1000, sf);
			Console.Out.WriteLine("dummy X:"+miea.Graphics.VisibleClipBounds.X);
			miea.ItemWidth = this.ClientRectangle.Width/2;
			miea.ItemHeight = (int)Math.Ceiling(size.Height);
		}

		/// <summary>
		/// Refuses a pulse-table update while any other activity runs, naming that activity;
		/// otherwise uploads the chosen ".npd" file.
		/// </summary>
		private void menuItemNucleofector_Click(object sender, System.EventArgs e)
		{
			if(mainState!=RALRIRA.Utils.Constants.MainState.initial)
			{
				string reason = "";
				if(mainState==RALRIRA.Utils.Constants.MainState.downloading)
					reason = "the software is trying to download results.";
				else if(mainState==RALRIRA.Utils.Constants.MainState.executingExperiment)
					reason = "the software is processing an experiment.";
				else if(mainState==RALRIRA.Utils.Constants.MainState.reconnecting)
					reason = "the software is trying to re-connect to the Nucleofector";
				else if(mainState==RALRIRA.Utils.Constants.MainState.servicingStartRequest)
					reason = "the software is servicing a start request.";
				else if(mainState==RALRIRA.Utils.Constants.MainState.uploadingExperiment)
					reason = "the software is uploading an experiment.";
				else if(mainState==RALRIRA.Utils.Constants.MainState.uploadingPulseTable)
					reason = "RALRIRA is already uploading pulse table.";
				else if(mainState==RALRIRA.Utils.Constants.MainState.uploadingSoftware)
					reason = "the software is being updated";
				else
					reason = "Reason unknown";
				RALRIRA.Utils.Functions.ShowError("Update of program table failed: "+reason, this);
				return;
			}
			openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.InitialDirectory = Application.StartupPath;
			openFileDialog.Title = "Open nucleofector pulse definition";
			openFileDialog.Filter = "nucleofector pulse definition (*.npd)|*.npd";
			openFileDialog.FilterIndex = 1;
			openFileDialog.CheckFileExists=true;
			openFileDialog.CheckPathExists=true;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				// The state and process are set before the upload starts, so its answer finds
				// them.
				mainState = RALRIRA.Utils.Constants.MainState.uploadingPulseTable;
				processUploadPulseTable = new RALRIRA.Processes.ProcessUploadPulseTable(this);
				// Posted, not sent: the progress form opens only after this handler returns, by
				// which time UploadPulseTable has been called.
				PostMessage(this.Handle.ToInt32(), MSG_SHOW_UPLOAD_PULSE_TABLE_FORM, 0, 0);
				dllLayer.UploadPulseTable(openFileDialog.FileName);
			}
		}

		private void menuItem7_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			RALRIRA.Utils.Functions.CommonDummyDrawItem(sender, e);
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			RALRIRA.GuiForms.VersionWindow versionWindow = new RALRIRA.GuiForms.VersionWindow(this);
			versionWindow.ShowDialog(this);
		}

		private void menuItemEnrcyptFile_Click(object sender, System.EventArgs e)
		{
			EncryptFilePulseDef encryptForm = new EncryptFilePulseDef();
			encryptForm.ShowDialog(this);
		}

		private void menuItemNewParameter_Click(object sender, System.EventArgs e)
		{
			NewParameterFile();
		}

		private void menuItemNewTemplParameter_Click(object sender, System.EventArgs e)
		{
			NewTemplateParameterFile();
		}

		/// <summary>
		/// Carries a file name between instances with WM_COPYDATA; only Data is read on the
		/// receiving side.
		/// </summary>
		public struct CopyDataStruct
		{
			public string ID;
			public int Length;
			public string Data;
		}
	}
}
