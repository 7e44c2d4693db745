/*
 * Static settings shared across the emu namespace. They cover the registry path, value name and
 * expected text, the plate size of 12 by 8 wells, the well colours, parameter and result file
 * extensions, an import file filter and login length limits. Every member is static readonly
 * except the nested SettingMode enum.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.Sockets;
using System.Data.OleDb;
using Microsoft.Win32;

namespace emu
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	public class Constants
	{

		public enum SettingMode {modeInit, modeChange}
		public static readonly string usersFileName = "";
		public static readonly string ctcPcFileName = "ctcPc.dat";
		public static readonly int minLoginLength=4;
		public static readonly int minPasswordLength=4;

		public static readonly int defaultVolume = 0;
		/// <summary>
		/// This path is relative to a registry hive, and regKey names the value inside it.
		/// </summary>
		public static readonly string regDirectory = @"Software\RALRIRA";
		public static readonly string regKey = @"justInstalled";
		public static readonly string regExpectedValue = @"True";
		/// <summary>
		/// A 12 by 8 layout gives 96 wells in all.
		/// </summary>
		public static readonly int wellsNumberHorizontally = 12;
		public static readonly int wellsNumberVertically = 8;
		/// <summary>
		/// LabelWell.OnPaint picks among these colours in a fixed order: selected, then processed,
		/// then defined result, then defined param, and otherwise not defined.
		/// </summary>
		public static readonly Color wellColorSelected = Color.Yellow;
		public static readonly Color wellColorDefinedResults = Color.Purple;
		public static readonly Color wellColorDefinedParam = Color.SkyBlue;
		public static readonly Color wellColorProcessed = Color.Orange;
		public static readonly Color wellColorNotDefined = Color.Blue;
		public static readonly int maxOpenedParameterFiles = 3;
		public static readonly string userParamFileExtension = "up";
		public static readonly string userResultFileExtension = "ur";
		public static readonly string developerParamFileExtension = "dp";
		public static readonly string developerResultFileExtension = "dr";
		public static readonly string importPulseDefFileExtension = "pd";
		/// <summary>
		/// The filter follows the dialog filter format of description, then a bar, then a pattern,
		/// and the pattern matches importPulseDefFileExtension.
		/// </summary>
		public static readonly string importPulseDefFileFilter = "pulse definiton files (*.pd)|*.pd";
		public static readonly Color ctcCyterixColor = Color.White;
		public static readonly Color ctcPrivateListColor = Color.LightYellow;
		public static readonly Color ctcPublicListColor = Color.LightCoral;		
		/// <summary>
		/// 0x0400 is the Windows base value for private window messages, and application messages
		/// are offsets above it.
		/// </summary>
		public static readonly uint WM_USER = 0x0400;

		public Constants()
		{
		}
	}
}
