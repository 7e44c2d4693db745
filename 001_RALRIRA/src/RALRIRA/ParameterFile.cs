using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using RALRIRA.Utils;
using System.IO;

using System.Windows.Forms;
using System.Drawing.Imaging;

namespace RALRIRA
{
	public abstract class AbstractParameterFile
	{
		#region attributes
		/// <summary>
		/// The name of the author of the parameterFile.
		/// </summary>
		protected string author;

		/// <summary>
        /// The author profile of the parameterFile.
        /// </summary>
        protected Constants.Profile authorProfile;

		/// <summary>
        /// The name of the person that saved this file last time.
        /// </summary>
        protected string lastModifier;
		/// <summary>
		/// The date that the file was last saved on.
		/// </summary>
		protected string lastModified;

		/// <summary>
		/// A field with value true only if this file is a template file.
		/// </summary>
        protected bool templateFile;
		
        public FileSettings fileSettings;
		[NonSerialized]
		/// <summary>
		/// A reference to the class based on UCs that exactly resembles the GUI local to this machine.
		/// </summary>
		protected WellsControl wellsControl;
		[NonSerialized]
		/// <summary>
		/// A field with value true only if there has been made any change to
		/// this parameter file since it was last saved.
		/// </summary>
		protected bool modified;
		[NonSerialized]
		/// <summary>
		/// The editable attribute is only valid for files opened by users that are not 
		/// Supervisors or Developers. It becomes impossible to modify content, save and 
		/// apply a file as soon as the value of this attribute is set to false.
		/// </summary>
		protected bool editable;
        [NonSerialized]
        /// <summary>
        /// The full path of the saved file.
        /// </summary>
        protected string fileFullName;
		#endregion attributes

        public abstract AbstractWell[][] GetWells();
		public abstract bool IsDeveloperMode();
        public abstract void UpdateFileUsingWells();
        public abstract void Save(OperatorProfile modifierProfile, Stream stream);
        public abstract void SetWellsControl(WellsControl wellsCon, CtcPc ctcPc);
        public abstract bool ValueTransfer
        {
            get;
        }

		#region methods
		/// <summary>
		/// This method checks that there is at least one well defined in the file.
		/// </summary>
		/// <returns>
		/// False if there isn't any well defined in the parameter file.
		/// True otherwise.
		/// </returns>
		public bool IsDefinedAnyWell()
		{
			AbstractWell[][] wells = GetWells();
			foreach (AbstractWell[] wellsLine in wells)
				foreach (AbstractWell well in wellsLine)
					if (well.Defined && well.Program != TypeOfProgram.no_program_control)
						return true;
			return false;
		}
		#endregion methods

		#region properties
		public bool Editable
		{
			get { return editable; }
			set { editable = value; }
		}

		/// <resume>
		/// Getter for the templateFile attribute.
		/// </resume>
        public bool TemplateFile
        {
            get { return templateFile; }
        }

        /// <resume>
        /// Getter and setter for the author attribute.
        /// </resume>
        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <resume>
        /// Getter for the authorProfile attribute.
        /// </resume>
        public Constants.Profile AuthorProfile
        {
            get { return authorProfile; }
        }

		/// <resume>
        /// Getter for the lastModified attribute.
        /// </resume>
        public string LastModified
        {
            get { return lastModified; }
        }

        /// <resume>
        /// Getter for the lastModifier attribute.
        /// </resume>
        public string LastModifier
        {
            get { return lastModifier; }
        }

		/// <resume>
        /// Getter and setter for the modified attribute.
        /// </resume>
        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

		/// <resume>
        /// Getter and setter for the fileFullName attribute.
        /// </resume>
        public string FileFullName
        {
            get { return fileFullName; }
            set { fileFullName = value; }
        }

		#endregion properties

		/// <summary>
		/// Lets a parameter or result file's reader build only this program's types, enums,
		/// primitives, strings, dates, decimals and array lists, and arrays of them.
		/// </summary>
		internal sealed class ParameterFileBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				Type inner = type;
				while (inner != null && inner.IsArray)
					inner = inner.GetElementType();
				if (inner == null || !(inner.IsPrimitive || inner.IsEnum || inner == typeof(string) || inner == typeof(DateTime) || inner == typeof(decimal) || inner == typeof(System.Collections.ArrayList)
					|| inner.Assembly == typeof(AbstractParameterFile).Assembly))
					throw new SerializationException("Unexpected type in parameter file: " + typeName);
				return type;
			}
		}
	} // abstract class AbstractParameterFile{} //........................................

    /// <summary>
	/// The class representing the header of a parameter file.
	/// </summary>
	[Serializable]
	public class ParameterFile : AbstractParameterFile, ISerializable
	{
		#region attributes
		/// <summary>
		/// A 2-D matrix storing all the settings for the 96 wells.
		/// </summary>
		protected Well[][] wells;

		/// <summary>
		/// A field with value true only if the content of the template file has been
		/// completed.
		/// </summary>
		private bool templateCompleted;
		#endregion attributes

		#region constructors
		/// <summary>
		/// Creates a new parameter file.
		/// </summary>
		/// <param name="creator">
		/// OperatorProfile of the user who created the file.
		/// </param>
		/// <param name="wellsControl">The UC on the main GUI.</param>
		/// <param name="editable">Whether the file is editable and can be applied.</param>
        /// <param name="fileFullName">File full path.</param>
		public ParameterFile(OperatorProfile creator, 
			RALRIRA.WellsControl wellsControl, bool editable, string fileFullName)
		{
			templateFile = false;
            this.fileFullName = fileFullName;
			modified = true;
			author = creator.Login;
			authorProfile = creator.Profile;
			this.wellsControl = wellsControl;
			this.editable = editable;
			lastModifier = creator.Login;
			lastModified = System.DateTime.Now.ToString();
			fileSettings = new FileSettings(creator.settings);
		}//......................................................

		/// <summary>
		/// Creates a new template parameter file.
		/// </summary>
		/// <param name="creator">The OperatorProfile of the file's author.</param>
		/// <param name="wellsControl">The UC on the main GUI.</param>
        /// <param name="fileFullName">File full path.</param>
        public ParameterFile(OperatorProfile creator,
            RALRIRA.WellsControl wellsControl, string fileFullName)
		{
			templateCompleted = false;
			templateFile = true;
            this.fileFullName = fileFullName;
			modified = true;
			author = creator.Login;
			authorProfile = creator.Profile;
			this.wellsControl = wellsControl;
			editable = true;
			lastModifier = creator.Login;
			lastModified = System.DateTime.Now.ToString();
			fileSettings = new FileSettings(creator.settings);
		}//......................................................
		#endregion constructors

		#region (de)serialization
		/// <summary>
		/// Creates an instance of the class using the information in the info parameter.
		/// </summary>
		/// <param name="info">The object with the serialized data.</param>
		/// <param name="context">The source and destination of the serialized data.</param>
		public ParameterFile(SerializationInfo info, StreamingContext context)
		{
			if (!info.FullTypeName.Equals("RALRIRA.ParameterFile"))
				throw new System.Exception("The specified file is not a parameter file.");
			try
			{
				author = info.GetString("author");
				authorProfile = (Constants.Profile)info.GetValue("authorProfile", typeof(Constants.Profile));
				lastModifier = info.GetString("lastModifier");
				lastModified = info.GetString("lastModified");
				templateFile = info.GetBoolean("templateFile");
				templateCompleted = info.GetBoolean("templateCompleted");
				wells = (Well[][])info.GetValue("wells", typeof(Well[][]));
				fileSettings = (FileSettings)info.GetValue("fileSettings", typeof(FileSettings));
			}
			catch(Exception)
			{
				throw new System.Exception("The parameter file is corrupted.");
			}
		}//......................................................

		#endregion (de)serialization

        #region properties
		/// <resume>
		/// Getter for the templateCompleted attribute.
		/// </resume>
		public bool TemplateCompleted
		{
			get { return templateCompleted; }
		}

		public override bool ValueTransfer
		{
			get { return false; }
		}

		#endregion properties

		#region custom/file <-> software functionality


		public override bool IsDeveloperMode()
		{
			return false;
		}

		/// <summary>
		/// Writes an object of type ParameterFile to the serialization context.
		/// </summary>
		/// <param name="info">
		/// The container for the needed information.
		/// </param>
		/// <param name="context">The source and destination for the serialized data.</param>
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("author", author);
			info.AddValue("authorProfile", authorProfile);
			info.AddValue("lastModifier", lastModifier);
			info.AddValue("lastModified", lastModified);
			info.AddValue("wells", wells);
			info.AddValue("fileSettings", fileSettings);
			info.AddValue("templateFile", templateFile);
			info.AddValue("templateCompleted", templateCompleted);
		}//......................................................

		/// <summary>
		/// When the author of the template file opens that template file again and 
		/// saves it as non-template, the author acquires the control over it.
		/// </summary>
		/// <param name="fileFullName">
		/// the full path of the new parameter file
		/// </param>
		/// <param name="user">
		/// The OperatorProfile assosciated with the author.
		/// </param>
		public void ConvertFromTemplateToParameterFile(string fileFullName, 
			OperatorProfile user)
		{
			templateFile = false;
			FileFullName = fileFullName;
			author = user.Login;
			authorProfile = user.Profile;
			Editable = true;
		}//......................................................

		/// <summary>
		/// Returns a parameter file read from the specified file.
		/// </summary>
		/// <param name="stream">Stream with the file.</param>
		public static ParameterFile ReadParameterFile(Stream stream)
		{
			ParameterFile paramFile;
			BinaryFormatter parser = new BinaryFormatter();
			parser.Binder = new ParameterFileBinder();
			try
			{
				paramFile = (ParameterFile)parser.Deserialize(stream);
			}
			catch(Exception)
			{
				throw new System.Exception("Make sure that the file " + 
					"wasn't modified outside the application.");
			}
			return paramFile;
		}//..........................................................................

		/// <summary>
		/// Saves the file on disk using the given stream.
		/// </summary>
		/// <param name="modifierProfile">
		/// The profile of the modifier of the file.
		/// Can not be null.
		/// </param>
		/// <param name="stream">Stream to the file.</param>
		/// <exception cref="System.Exception">
		/// If the current user is not allowed to save the file.
		/// </exception>
		public override void Save(OperatorProfile modifierProfile, Stream stream)
		{
			if (!CanSave(modifierProfile))
				throw new System.Exception("You have no permissions to save this file!");
			lastModifier = modifierProfile.Login;
			lastModified = System.DateTime.Now.ToString() == null ? "" : 
				System.DateTime.Now.ToString();

            LabelWell[][] wellsCopy = wellsControl.GetAllWells();
			wells = new Well[wellsCopy.Length][];
			for (
                int i = 0; i < wellsCopy.Length; i++)
			{
				wells[i] = new Well[wellsCopy[i].Length];
                for (int j = 0; j < wellsCopy[i].Length; j++)
				{
					wells[i][j] = new Well(wellsCopy[i][j]);
				}
			}
			IFormatter serializer = new BinaryFormatter();
			stream.Position = 0;
			serializer.Serialize(stream, this);
			modified = false;
		}//.......................................................

		/// <summary>
        /// Saves the file on disk using the given stream if the file has been altered.
        /// </summary>
		/// <param name="loggedIn">
		/// The profile of the modifier.
		/// </param>
		/// <param name="stream">Stream to the file.</param>
		public void AutoSave(OperatorProfile loggedIn, Stream stream)
		{
            if (!modified)
                return;
			if (!CanSave(loggedIn))
				return;
			Save(loggedIn, stream);
		}//.......................................................

		/// <summary>
		/// Tells you if you can save the file or not. The file has to be editable
		/// in order to be able to save.
		/// </summary>
		/// <param name="modifier">
		/// The profile of the modifier of the file.
		/// </param>
		/// <returns>
		/// True if the file is editable. False otherwise.
		/// </returns>
		protected bool CanSave(OperatorProfile modifier)
		{
			return editable;
		}//......................................................


		/// <summary>
		/// Makes the given modifier the author of the file.
		/// </summary>
		/// <param name="modifier">
		/// The profile of the modifier of the file.
		/// </param>
		public void SaveAs(OperatorProfile modifier)
		{
			author = modifier.Login;
			authorProfile = modifier.Profile;
		}//......................................................

		/// <summary>
		/// Method to be caled when the content of the template file is completed.
		/// </summary>
		/// <param name="op">
		/// The logged in operator profile.
		/// </param>
		/// <param name="stream">A stream to the file to be saved.</param>
		public void CompleteTemplateParameterFile(OperatorProfile op, Stream stream)
		{
			templateCompleted = true;
			Save(op, stream);
			editable = false;
		}//......................................................
		#endregion custom/file <-> software functionality

		#region logic methods
		public override void UpdateFileUsingWells()
		{
            LabelWell[][] wellsCopy = wellsControl.GetAllWells();
            wells = new Well[wellsCopy.Length][];
            for (
                int i = 0; i < wellsCopy.Length; i++)
            {
                wells[i] = new Well[wellsCopy[i].Length];
                for (int j = 0; j < wellsCopy[i].Length; j++)
                {
                    wells[i][j] = new Well(wellsCopy[i][j]);
                }
            }
		}//.......................................................

		/// <summary>
		/// Sets the wells of this file to the UC of the main GUI.
		/// </summary>
		/// <param name="wellsCon">The UC on the main GUI.</param>
		public override void SetWellsControl (WellsControl wellsCon, CtcPc ctcPc)
		{
			wellsControl = wellsCon;
			wellsControl.SetAllWells(wells, ctcPc);
        }//......................................................

        public override AbstractWell[][] GetWells()
        {
            return wells;
        }
        #endregion logic methods
    } // class ParameterFile{} //....................................
}
