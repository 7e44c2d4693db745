/*
 * Holds the program's shared constants: version numbers, data file names, enums for profiles, main
 * states and other modes, window message IDs, the well grid size, file extensions, registry names,
 * colors and length limits. Other classes read these static readonly fields and enum members.
 */
using System.Drawing;
using RALRIRA;

namespace RALRIRA.Utils
{
	public class Constants
	{

    public static readonly bool versionDisabledDevAndLogs = false;
    public static readonly int ralriraVersionMajor = 2;
    public static readonly int ralriraVersionMinor = 16;

    public static readonly string usersFileName = "users.dat";
		public static readonly string ctcPcFileName = "ctcPc.dat";

	  public enum Profile
		{
			user  = 0,
			developer = 1,
      administrator = 2,
      superDeveloper = 3
		}	
    /// <summary>
    /// Phases of the main form; executingExperiment is the value ProcessExecutingExperiment passes
    /// when it finishes or fails.
    /// </summary>
    public enum MainState
    {
      initial                 = 0,
      uploadingExperiment     = 1,
      servicingStartRequest   = 2,
      executingExperiment     = 3,
      reconnecting            = 4,
      downloading             = 5,
      uploadingSoftware       = 6,
      uploadingPulseTable     = 7
    }
    public enum PrintingResultFileState
    {
      general = 0,
      hsInfo  = 1,
      history = 2,
			config  = 3,
			monit		= 4
    }
    public enum SettingMode
    {
      modeInit  = 0,
      modeChange = 1
    }
    public enum ExperimentRunningState
    {
      selectingDevice     = 0,
      verifyingDevice     = 1,
      creatingFile        = 2,
      uploadingWells      = 3,
      experimentUploaded  = 4
    }

		public enum RALRIRAMessage : int
		{
			/// <summary>
			/// Each message is WM_USER (0x0400, which is 1024) plus an offset, the range Windows
			/// leaves for a program's own messages. For example, WM_ADD_TABPAGE is 1024 + 4 = 1028.
			/// The offsets in use are 2 and 4 through 19, each used once, so a new message needs an
			/// unused offset.
			/// </summary>
			WM_USER                                   = 0x0400,
			// WM_USER + 1 and WM_USER + 3 are Mono's own messages (mouse enter, asynchronous calls)
			WM_RECONNECTING_SHOW_MSG			  		      = WM_USER + 18,
			/// <summary>
			/// The hide message sits at offset 2, apart from its show counterpart at 18.
			/// </summary>
			WM_RECONNECTING_HIDE_MSG					        = WM_USER + 2,
			WM_UPLOADING_SHOW_MSG			  					    = WM_USER + 19,
			WM_ADD_TABPAGE					  							  = WM_USER + 4,
			WM_RECONNECT						  	  				  = WM_USER + 5,
      WM_RECEIVED_RESP_AVAILABLE_DEVICES   			= WM_USER + 6,
      WM_DEVICE_STATUS_CHANGED                  = WM_USER + 7,
      WM_SHOW_MESSAGE                           = WM_USER + 8,
      WM_RESULT_CALLBACK                        = WM_USER + 9,
      WM_DOWNLOAD_SHOW_MSG                      = WM_USER + 10,
      WM_TEXTMSG_CALLBACK                       = WM_USER + 11,
      WM_SHOW_MESSAGE_AND_CLOSE                 = WM_USER + 12,
      WM_PROGRESS_CALLBACK                      = WM_USER + 13,
      WM_CREATE_AND_SHOW_DOWNLOAD_FORM          = WM_USER + 14
      , WM_SET_DOWNLOAD_PROGRESS_AT_FORM        = WM_USER + 15
			, WM_CREATE_AND_SHOW_UPLOAD_PULSE_TABLE_FORM							= WM_USER + 16
			, WM_CREATE_AND_SHOW_UPLOAD_EXPERIMENT_FORM								= WM_USER + 17
		}
		public static readonly int maxOpenedParameterFiles = 3;

    /// <summary>
    /// Twelve columns by eight rows make a grid of 96 wells; WellsControlPlot sizes its arrays and
    /// labels from these two values.
    /// </summary>
    public static readonly int columnsNumber = 12;
    public static readonly int rowsNumber = 8;	
		public static readonly string userParamFileExtension = "up";
		public static readonly string userResultFileExtension = "ur";
		public static readonly string developerParamFileExtension = "dp";
		public static readonly string developerResultFileExtension = "dr";
    public static readonly string importPulseDefFileExtension = "pd";
    /// <summary>
    /// Filter in the file dialog's description|pattern form, matching only *.pd files.
    /// </summary>
    public static readonly string importPulseDefFileFilter = "program definiton files (*.pd)|*.pd";
	  
		/// <summary>
		/// Registry subkey path; the doubled backslash is a C# escape for a single separator.
		/// </summary>
		public static readonly string regDirectory	= "Software\\RALRIRA";
    public static readonly string regKey				= "justInstalled";
    public static readonly string regExpectedValue	= "True";
		
		/// <summary>
		/// Has no initializer, so it holds 0.
		/// </summary>
		public static readonly int defaultVolume;
    public static readonly Color wellColorSelected = Color.Yellow;
		public static readonly Color wellColorCopy = Color.Purple;
    /// <summary>
    /// Dark blue, RGB 21, 35, 91, which WellsControlPlot uses to fill defined wells.
    /// </summary>
    public static readonly Color wellColorDefined = Color.FromArgb(21, 35, 91);
    public static readonly Color wellColorNotDefined = RALRIRAColors.bgColorPaleBlue;
    public static readonly Color wellColor3D = Color.Gray;

    public static readonly int minLoginLength = 4;
    public static readonly int minPasswordLength = 4;

    public static readonly Color ctcCyterixColor = Color.White;
    public static readonly Color ctcPrivateListColor = Color.FromArgb(196,210,229);
    public static readonly Color ctcPublicListColor = Color.FromArgb(255,0,0);

    public static readonly int toolTipAutoPopDelay = 5000;
    public static readonly int toolTipInitialDelay = 1000;
    public static readonly int toolTipReshowDelay = 500;

    public static readonly string pulseDefPassword = "PULSE_DEF_PASSWORD";
    /// <summary>
    /// Eight of the characters that Windows does not allow in file names.
    /// </summary>
    public static readonly char[] notAllowedCharsFileSystem = new char[]{':','/','\\','*','?','<','>','"'};
    public static readonly int experimentIdLength = 12;
	}
}
