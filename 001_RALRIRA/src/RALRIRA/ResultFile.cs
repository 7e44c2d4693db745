/*
 * Holds the outcome of one 96-well experiment: per-well ResultWell objects built from a parameter
 * file, an event log, author and hardware information, and run flags. Save writes the object with
 * BinaryFormatter through a Rijndael CryptoStream. ReadResultFile decrypts and deserializes it
 * with the same eight-character key, and the ISerializable constructor restores the fields that
 * GetObjectData wrote. Well numbers 1 to 96 map to wells[(n-1)%8][(n-1)/8]. The upload, download,
 * count and progress methods consider only wells that are Defined and have a program other than
 * no_program_control.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using RALRIRA.Utils;

namespace RALRIRA
{
	[Serializable()]
	public class ExperimentEvents
	{
		public string msg;  // !!! IS USED IN SERIALISATION !!!
		public string date; // !!! IS USED IN SERIALISATION !!!

		public ExperimentEvents(string msgArg) // !!! FORMAT IS USED BY SOME OTHER MODULES !!!
		{
			msg		= msgArg;
			// The event is stamped with the local time, formatted by the current culture, when it
			// is created rather than when it is saved.
			date	= DateTime.Now.ToString();
		}
	}



	[Serializable()]
	public class ResultFile : ISerializable
	{
		public ArrayList		eEvents;	  // !!! IS USED IN SERIALISATION !!!
		private		string		author;		  // !!! IS USED IN SERIALISATION !!!
		public		string		htnSerial;    // !!! IS USED IN SERIALISATION !!!
		private		Constants.Profile authorProfile; // !!! IS USED IN SERIALISATION !!!
		public		bool		developerMode;// !!! IS USED IN SERIALISATION !!!
		public		FileSettings fileSettings;// !!! IS USED IN SERIALISATION !!!
		public		string		lastModified; // !!! IS USED IN SERIALISATION !!!
		private		string		creationDate; // !!! IS USED IN SERIALISATION !!!
		public		ResultWell[][] wells;	  // !!! IS USED IN SERIALISATION !!!
		public		HardSoftInfo hsInfo;	  // !!! IS USED IN SERIALISATION !!!
		public		bool		valueTransfer;// !!! IS USED IN SERIALISATION !!!

		[NonSerialized()]
		public string fileFullName ;
		[NonSerialized()]
		private static string passPhrase	= "PLACEHOLDER_PASSPHRASE";
		[NonSerialized()]
		private		bool		editable	= false;
		[NonSerialized()]
		private		bool		modified;
		/// <summary>
		/// completed and stopped are written by GetObjectData. editable and modified are not, so a
		/// loaded file has both set to false.
		/// </summary>
		private		bool		completed	= false;
		private bool stopped = false;	// If experiment stopped this flag will be true


		// Constructors
		public ResultFile(OperatorProfile creator, ParameterFile pFile, CtcPc ctcPc, HardSoftInfo hsInfo, string fileFullName ) 
		{
				
			// Builds a fresh result from a parameter file. Each Well becomes a ResultWell bound to
			// ctcPc, keeping the parameter file's jagged shape, and the result takes a Clone of
			// the settings; htnSerial is left null here.
			completed			= false;
			this.fileFullName	= fileFullName;
			eEvents				= new ArrayList();
			valueTransfer		= false;
			modified			= true;
			developerMode		= false;
			this.hsInfo		= hsInfo ;

			author				= creator.Login;
			authorProfile		= creator.Profile;
			creationDate		= DateTime.Now.ToString();
			fileSettings		= (FileSettings) pFile.fileSettings.Clone();
			lastModified		= DateTime.Now.ToString();

			Well[][] temp		= (Well[][])pFile.GetWells();		// from ParameterFile
			wells				= new ResultWell[temp.Length][];
			for(int i=0; i<temp.Length; i++)
			{
				wells[i]		= new ResultWell[ temp[i].Length ];
				for(int j=0; j<temp[i].Length; j++)
				{
					wells[i][j] = new ResultWell(temp[i][j], ctcPc);
				}	
			}
		}
		
		
		///////////////////////////////////////////////////////////////////////
		// Copy-Constructor
		public ResultFile(ResultFile resultFile, string fileFullName, CtcPc ctcPc)
		{
			// From here
			author				= resultFile.author;
			authorProfile		= resultFile.authorProfile;			
			// The copy starts as a new run: not completed, an empty event log, a new creation
			// date, and stopped false from its initializer. Only the configuration and the wells
			// come from the source.
			completed			= false;
			creationDate		= DateTime.Now.ToString();
			developerMode		= resultFile.developerMode;
			editable			= resultFile.editable;
			eEvents				= new ArrayList();
			this.fileFullName	= fileFullName;
			fileSettings		= (FileSettings)resultFile.fileSettings.Clone();
			hsInfo				= new HardSoftInfo(resultFile.hsInfo);
			htnSerial			= resultFile.htnSerial;
			lastModified		= DateTime.Now.ToString();
			modified			= true;
			valueTransfer		= resultFile.valueTransfer;
			// Till here -> can be easily done through Cloning.
			{
				// Each well goes through the ResultWell copy constructor, so the copy holds new
				// well objects rather than the source's instances.
				wells = wells	= new ResultWell[resultFile.wells.Length][];
				for ( int i = 0; i < wells.Length; i++ )
				{
					wells[i]= new ResultWell[resultFile.wells[i].Length];
					for ( int j = 0; j < resultFile.wells[i].Length; j++ )
						wells[i][j]= new ResultWell( resultFile.wells[i][j]);
				}
			}
		}

	//constructor for DEVELOPER mode
	///
	public ResultFile(OperatorProfile creator, DevParameterFile pFile, HardSoftInfo hsInfo, string fileFullName, CtcPc ctcPc ) 
	{
				
			completed			= false;
			this.fileFullName	= fileFullName;
			eEvents				= new ArrayList();
		 	// Unlike the normal constructor, valueTransfer comes from the developer parameter file
		 	// and developerMode is set. ReadResultFile uses that flag to refuse readers who are
		 	// not in developer mode.
		 	valueTransfer		= pFile.valueTransfer;
			modified			= true;
			developerMode		= true;
			this.hsInfo		= hsInfo ;

			
			author				= creator.Login;
			authorProfile		= creator.Profile;
			creationDate		= DateTime.Now.ToString();
			fileSettings		= (FileSettings) pFile.fileSettings.Clone();

			DevWell[][] temp	= (DevWell[][])pFile.GetWells();		// from ParameterFile
			wells				= new ResultWell[temp.Length][];
			for(int i=0; i<temp.Length; i++)
			{
				wells[i]		= new ResultWell[ temp[i].Length ];
				for(int j=0; j<temp[i].Length; j++)
				{
					wells[i][j] = new ResultWell(temp[i][j], ctcPc);
				}	
			}


		}

 // Serialization routine
 //
		public  ResultFile(SerializationInfo info, StreamingContext context) 
		{
			// Rejects a stream whose recorded type name is not exactly RALRIRA.ResultFile before
			// any field is read.
			if (!info.FullTypeName.Equals("RALRIRA.ResultFile"))
				throw new Exception("The specified file is not a valid result file.");
			try 
			{
				author				= info.GetString("author");
				htnSerial			= info.GetString("htnSerial");
				developerMode		= info.GetBoolean("developerMode");//
				valueTransfer		= info.GetBoolean("valueTransfer");

				creationDate		= info.GetString("creationDate");
				completed			= info.GetBoolean("completed");
				stopped				= info.GetBoolean("stopped");
				hsInfo				= (HardSoftInfo) info.GetValue("hsInfo", typeof(HardSoftInfo));
				eEvents				= (ArrayList) info.GetValue("eEvents", typeof(ArrayList));
				wells				= (ResultWell[][]) info.GetValue("wells", typeof(ResultWell[][]));
				fileSettings		= (FileSettings) info.GetValue("fileSettings", typeof(FileSettings));
			}
			catch (Exception) 
			{
				// Any missing or mistyped entry makes the SerializationInfo getters throw, and
				// every such failure is reported as this one generic message, which discards the
				// original exception.
				throw new Exception("The result file is corrupted.");
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// The constructor reads back these same eleven names. authorProfile, lastModified,
			// editable, modified and fileFullName are not among them, so a loaded file holds their
			// defaults until they are set again.
			info.AddValue("htnSerial", htnSerial);
			info.AddValue("author", author);
			info.AddValue("developerMode",developerMode);
			info.AddValue("valueTransfer", valueTransfer);
			info.AddValue("completed", completed);
			info.AddValue("stopped", stopped);
			info.AddValue("creationDate", creationDate);
			info.AddValue("eEvents", eEvents);

			info.AddValue("hsInfo", hsInfo);
			info.AddValue("wells", wells);
			info.AddValue("fileSettings", fileSettings);
		}

		public void Save(OperatorProfile modifierProfile, Stream stream)
		{
			// step 1: check if the current author can save this ResultFile
			if(!CanSave(modifierProfile))
				throw new Exception("You have no permissions to save this file!");

			// Writing starts from position 0, so the stream must be seekable.
			stream.Position = 0;
			
			string pass = passPhrase ;

			// The key is always exactly 8 characters. Longer phrases are cut, and shorter ones get
			// the loop counter appended, so a 5-character phrase gains "012". ReadResultFile
			// repeats this derivation, and the two must stay identical.
			if(pass.Length>8)
				pass=pass.Substring(0,8);
			else
				if(pass.Length<8)
				{
					int k=8-pass.Length;
					for(int i=0;i<k;i++)
						pass+=i;
				}
			UnicodeEncoding encoding=new UnicodeEncoding(); 
			// UnicodeEncoding gives 2 bytes per character, so the 8 characters become 16 bytes,
			// which serve as both the 128-bit key and the 16-byte IV.
			byte[] passData=encoding.GetBytes(pass);
			
			RijndaelManaged rijndaelCSP = new RijndaelManaged();
			// Zero padding fills the last block with zero bytes. BinaryFormatter stops at the end
			// of its object graph, so it does not read those zeros back.
			rijndaelCSP.Padding=PaddingMode.Zeros;
			CryptoStream stream2 = new CryptoStream(stream, rijndaelCSP.CreateEncryptor(passData,passData),
				CryptoStreamMode.Write);

			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream2, this);
			// FlushFinalBlock writes the padded last block. The CryptoStream is left unclosed
			// because closing it would also close the caller's stream.
			stream2.FlushFinalBlock();
			stream2.Flush();
		}

		public static ResultFile ReadResultFile(Stream stream, string fileFullName, OperatorProfile loggedIn)
		{
			string pass = passPhrase ;

			if(pass.Length>8)
				pass=pass.Substring(0,8);
			else
				if(pass.Length<8)
				{
					int k=8-pass.Length;
					for(int i=0;i<k;i++)
						pass+=i;
				}
			UnicodeEncoding encoding=new UnicodeEncoding(); 
			byte[] passData=encoding.GetBytes(pass);
			
			RijndaelManaged rijndaelCSP = new RijndaelManaged();
			rijndaelCSP.Padding=PaddingMode.Zeros;
			CryptoStream stream2 = new CryptoStream(stream, rijndaelCSP.CreateDecryptor(passData,passData),
				CryptoStreamMode.Read);

			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new AbstractParameterFile.ParameterFileBinder();
			ResultFile rFile;
			try
			{
				// A wrong key or altered bytes make Deserialize fail. That failure, and the type
				// and corruption errors from the serialization constructor, all surface as this
				// single message.
				rFile=(ResultFile)formatter.Deserialize(stream2);
			}
			catch(Exception)
			{
				throw new Exception("Make sure that the file wasn't modified outside the application.");
			}

			// fileFullName is not serialized, so the caller's path is attached after loading.
			rFile.fileFullName=fileFullName;
			
			// Permission is checked only after the whole file has been decrypted and deserialized.
			if(rFile.DevMode && !Functions.IsDeveloperMode(loggedIn))
				throw new Exception("You have no permission to read developer result file");

			return rFile;
		}

		public ResultWell GetResultWell(int row, int column)
		{
			// Indexes directly by first and then second index. The well-number methods put (n-1)%8
			// in the first index, so callers must use the same order.
			return wells[row][column];
		}



	//////////////////////GETTERs/SETTERs///////////////////////
		public string CreationDate
		{
			get { return creationDate; }
		}
		protected bool CanSave(OperatorProfile modifier)
		{
			// Grants permission to every profile, so the check in Save does not throw.
			return true;
		}

		public void VerifyStrips(ushort strips)
		{
			// Each pair of second-index positions j forms one 2x8 module j/2, so six flags cover
			// second indexes 0 to 11. A module is flagged when its bit in strips is clear and at
			// least one of its wells needs a program.
			bool[] mentionedStrips = new bool[6];
			int usedStrips = 0;

			for (int i = 0; i < mentionedStrips.Length; i++)
				mentionedStrips[i] = false;

			for (int i = 0; i < wells.Length; i++)
			{
				for (int j = 0; j < wells[i].Length; j++)
				{
					// Check if the strip number N is masked out. It means, that the programmable unit N does not have the adapter installed
					if ((strips & DllInterface.DllConstants.maskStrip[j/2]) == 0) 
					{
						// If the well is defined and the program is not "no_program_control", than ask the user to install the programmable unit
						if (wells[i][j].Defined && wells[i][j].Program != TypeOfProgram.no_program_control)
						{
							mentionedStrips[j/2] = true;
						}
					}
				}
			}

			foreach (bool s in mentionedStrips)
				if (s) usedStrips++;

			if (usedStrips > 0)
			{
				string No = "";
				if (usedStrips == 1) No = "Unable to start as the 2x8 module <";
				else No = "Unable to start as the 2x8 modules <";
				for (int i = 0; i < mentionedStrips.Length; i++)
				{
					// Modules are reported 1-based. For example, flags at 0 and 2 build "modules
					// <1, 3, ", and the trailing ", " is cut before "> are missing." is added.
					if (mentionedStrips[i]) No += (i +1).ToString() + ", ";
				}
				No = No.Remove(No.Length - 2, 2); // Remove last two chars ' ' and ','
				if (usedStrips == 1) No+="> is missing.";
				else No+="> are missing.";

				// The caller learns which modules are missing only through this message; returning
				// normally means no required module is masked out.
				throw new Exception(No);
			}
		}

		public byte[] GetResultFileId()
		{
			// Serializes the author, settings, hardware info, valueTransfer and fourteen per-well
			// values into memory in a fixed order, then hashes them. Files with equal values get
			// equal ids whatever their dates, events or run flags, and changing the order changes
			// every id.
			MemoryStream mStream=new MemoryStream();
			
			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(mStream, Author);
			formatter.Serialize(mStream, fileSettings);
			formatter.Serialize(mStream, hsInfo);
			formatter.Serialize(mStream, valueTransfer);

			for (int i = 0; i < wells.Length; i++)
			{
				for (int j = 0; j < wells[i].Length; j++)
				{
					formatter.Serialize(mStream,wells[i][j].T1);
					formatter.Serialize(mStream,wells[i][j].I2);
					formatter.Serialize(mStream,wells[i][j].KValue);
					formatter.Serialize(mStream,wells[i][j].ProgramCode1);
					formatter.Serialize(mStream,wells[i][j].ProgramCode2);
					formatter.Serialize(mStream,wells[i][j].Solution);
					formatter.Serialize(mStream,wells[i][j].Substrate);
					formatter.Serialize(mStream,wells[i][j].SubstrateAmount);
					formatter.Serialize(mStream,wells[i][j].T1Max);
					formatter.Serialize(mStream,wells[i][j].T1Pause);
					formatter.Serialize(mStream,wells[i][j].T2);
					formatter.Serialize(mStream,wells[i][j].T2Lim);
					formatter.Serialize(mStream,wells[i][j].U1);
					formatter.Serialize(mStream,wells[i][j].Volume);
				}
			}
			mStream.GetBuffer();
			
			byte[] data=Functions.CalculateMD5(mStream.GetBuffer());

			// Only the first experimentIdLength bytes of the hash are kept, so data must hold at
			// least that many bytes.
			byte[] resultid=new byte[Constants.experimentIdLength];
			for(int i=0; i<resultid.Length; i++)
			{
				resultid[i]=data[i];
			}
			return resultid;
		}

		public ResultWell GetNextWellToUpload(uint lastUploaded, out int wellId)
		{
			// Numbers are 1-based: lastUploaded 0 starts at well 1, and lastUploaded 10 starts at
			// well 11, which is index 10 and wells[2][1].
			for (int wellNumber = (int)lastUploaded + 1; wellNumber <= 96; wellNumber++)
			{
				int index = wellNumber - 1;
				int row = index / 8;
				int column = index % 8;

				if (wells[column][row].Defined && wells[column][row].Program != TypeOfProgram.no_program_control)
				{
					wellId = wellNumber;
					return wells[column][row];
				}
			}

			// When no later well qualifies, wellId is set to 96 and null is returned.
			wellId = 96;
			return null;
		}

		public int GetWellCountToUpload()
		{
			int wellCount = 0;
			for (int i = 0; i < wells.Length; i++)
			{
				for (int j = 0; j < wells[i].Length; j++)
				{
					int wellNumber = 8*j+i+1;

					if (wells[i][j].Defined && wells[i][j].Program != TypeOfProgram.no_program_control)
					{
						wellCount++;
					}
				}
			}
			return wellCount;
		}

		public float GetProgress(uint wellId)
		{
			int count = 0;
			int curr = 0;
			for(int i=0; i<wells.Length; i++)
			{
				for(int j=0; j<wells[i].Length; j++)
				{
					int wellNumber = 8*j+i+1;
					if(wells[i][j].Defined && wells[i][j].Program != TypeOfProgram.no_program_control)
					{
						count ++; 
						if(wellNumber <= wellId)
							curr++;
					}
				}
			}
			// Eligible wells 2, 5, 9 and 20 with wellId 9 give 3/4 = 0.75. With no eligible wells
			// this is 0f/0, which is NaN.
			return (float)curr/count;
		}

		// returns 0 if there are no wells left
		// returns first well index (staring from 1) if currentWellId = 0
		public uint GetNextWellIdToDownload(uint currentWellId)
		{
			// 96 is the last well, so nothing follows it. Any other value, including 0, starts the
			// search at the next number.
			if(currentWellId == 96)
				return 0;

			currentWellId++;
			for (uint wellId = currentWellId; wellId <= 96; wellId++)
			{
				uint well = wellId - 1;
				uint row = well / 8;
				uint column = well % 8;

				if (wells[column][row].Defined && wells[column][row].Program != TypeOfProgram.no_program_control)
				{
					// well + 1 equals wellId, the 1-based number of the qualifying well.
					return well + 1;
				}
			}

			// no more wells
			return 0;
		}

		////////////////////////
		//      GETTER        //
		////////////////////////
		// DevMode getter
		public bool DevMode
		{
			get
			{
				return developerMode;
			}
		}
		// author GETTER
		public string Author
		{
			get { return	author;}
		}
		// modified GETTER and SETTER
		public bool Modified
		{
			get { return modified; }
			set { modified = value; }
		}
		// editable GETTER and SETTER
		public bool Editable
		{
			get { return editable; }
			set { editable = value; }
		}
		// completed GETTER and SETTER
		public bool Completed
		{
			get { return completed; }
			set { completed = value; }
		}
		// stopped GETTER and SETTER
		public bool Stopped
		{
			get { return stopped; }
			set { stopped = value; }
		}
	}
}
