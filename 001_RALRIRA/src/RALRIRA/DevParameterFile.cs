/*
 * Holds a developer-mode parameter file: a grid of wells plus author, modification and settings
 * metadata, stored as a BinaryFormatter graph inside a Rijndael-encrypted stream. Save copies the
 * wells currently in the wells control into DevWell snapshots, stamps the modifier and time, and
 * encrypts. ReadParameterFile decrypts and deserializes through the ISerializable constructor,
 * which restores the fields but not the wells control. After loading, SetWellsControl attaches a
 * control and pushes the stored wells into it. Both directions derive the same key from
 * passPhrase.
 */
namespace RALRIRA
{
	using System;
	using System.IO;
	using System.Text;
	using System.Security.Cryptography;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;

	[ Serializable() ]
	public class DevParameterFile : AbstractParameterFile, ISerializable
	{
		/// <summary>
		/// Jagged grid of well snapshots; it stays null until deserialization, Save or
		/// UpdateFileUsingWells fills it.
		/// </summary>
		protected DevWell[][] wells;
		public bool valueTransfer;

		public DevParameterFile(OperatorProfile creator, WellsControl wellsControl, bool editable, string fileFullName)
		{
			this.fileFullName = fileFullName;
			// A new file starts marked modified until Save clears the flag.
			modified = true;
			this.author = creator.Login;
			this.authorProfile = creator.Profile;
			this.wellsControl = wellsControl;
			this.editable = editable;
			lastModifier = creator.Login;
			lastModified = DateTime.Now.ToString();
			fileSettings = new FileSettings(creator.settings);
			valueTransfer = false;
		}

		public static DevParameterFile ReadParameterFile(Stream stream)
		{
			string key = passPhrase;

			// Forces the key to exactly 8 characters: longer phrases are cut, and shorter ones get
			// the digits 0, 1, 2 and so on appended, so a 5-character phrase gains "012". UTF-16
			// then gives 16 bytes, used as both the key and the IV.
			if (key.Length > 8)
				key = key.Substring(0, 8);
			else if (key.Length < 8) 
			{
				int less = 8 - key.Length;
				for (int i = 0; i < less; ++i)
					key += i;
			}

			UnicodeEncoding UE = new UnicodeEncoding();
			byte[] encryptionKey = UE.GetBytes(key);
			RijndaelManaged RMCrypto = new RijndaelManaged();
			RMCrypto.Padding = PaddingMode.Zeros;

			CryptoStream csDecryptor = new CryptoStream (stream, RMCrypto.CreateDecryptor (encryptionKey, encryptionKey), CryptoStreamMode.Read);
			BinaryFormatter bF = new BinaryFormatter ();
			bF.Binder = new ParameterFileBinder ();
			DevParameterFile devP;
			try 
			{
				devP = (DevParameterFile)bF.Deserialize (csDecryptor);
			} 
			catch (Exception) 
			{
				// Any failure, including the type-check and corruption exceptions from the
				// serialization constructor, surfaces as this one message.
				throw new Exception ("Make sure that the file wasn't modified outside the application.");
			}
			return devP;
		}

		#region ISerializable Members

		public DevParameterFile(SerializationInfo info, StreamingContext context)
		{
			// Rejects a graph whose serialized type name differs, so another type is not read as
			// this class.
			if (!info.FullTypeName.Equals ("RALRIRA.DevParameterFile"))
				throw new Exception("The specified file is not a developer parameter file.");

			try 
			{
				author = info.GetString ("author");
				authorProfile = (Utils.Constants.Profile)info.GetValue ("authorProfile", typeof (Utils.Constants.Profile));
				lastModifier = info.GetString ("lastModifier");
				lastModified = info.GetString ("lastModified");
				// wellsControl is not part of the stored data; SetWellsControl attaches it after
				// loading.
				wells = (DevWell[][])info.GetValue("wells", typeof(DevWell[][]));
				fileSettings = (FileSettings)info.GetValue ("fileSettings", typeof(FileSettings));
				valueTransfer = info.GetBoolean ("valueTransfer");
			} 
			catch (Exception) 
			{
				throw new Exception ("The developer parameter file is corrupted.");
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("author", author);
			info.AddValue("authorProfile", authorProfile);
			info.AddValue("lastModifier", lastModifier);
			info.AddValue("lastModified", lastModified);
			info.AddValue("wells", wells);
			info.AddValue("fileSettings", fileSettings);
			info.AddValue ("valueTransfer", valueTransfer);
		}

		#endregion

		public override void Save(OperatorProfile modifierProfile, Stream stream) 
		{
			if (!CanSave(modifierProfile))
				throw new Exception("You have no permissions to save this file!");

			// Writing starts at the beginning of the stream, over any earlier content.
			stream.Position = 0;
		
			string key = passPhrase;

			if (key.Length > 8)
				key = key.Substring(0, 8);
			else if (key.Length < 8) 
			{
				int less = 8 - key.Length;
				for (int i = 0; i < less; ++i)
					key += i;
			}

			UnicodeEncoding UE = new UnicodeEncoding();
			byte[] encryptionKey = UE.GetBytes (key);
			RijndaelManaged RMCrypto = new RijndaelManaged();
			RMCrypto.Padding = PaddingMode.Zeros;

			CryptoStream csEncryptor = new CryptoStream(stream, RMCrypto.CreateEncryptor(encryptionKey,encryptionKey),
				CryptoStreamMode.Write);

			// Metadata is stamped before serializing so that the saved file carries it.
			lastModifier = modifierProfile.Login;
			lastModified = DateTime.Now.ToString() == null ? "" : DateTime.Now.ToString();

			// Row lengths are copied per row, so a ragged grid keeps its shape.
			LabelWell[][] allWells = wellsControl.GetAllWells();
			wells = new DevWell[allWells.Length][];
			for (int i = 0; i < allWells.Length; i++) {
				wells[i] = new DevWell[allWells[i].Length];
				for (int j = 0; j < allWells[i].Length; j++) {
					wells[i][j] = new DevWell (allWells[i][j]);
				}
			}

			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(csEncryptor, this);

			// Writes the last zero-padded block; without it, the tail of the serialized graph
			// would stay buffered and unwritten.
			csEncryptor.FlushFinalBlock();
			modified = false;
		}

		/// <summary>
		/// Takes the same snapshot as Save without writing, so GetWells reflects the control's
		/// current state.
		/// </summary>
		public override void UpdateFileUsingWells()
		{
			LabelWell[][] allWells = wellsControl.GetAllWells();
			wells = new DevWell[allWells.Length][];
			for (int i = 0; i < allWells.Length; i++) {
				wells[i] = new DevWell[allWells[i].Length];
				for (int j = 0; j < allWells[i].Length; j++) {
					wells[i][j] = new DevWell (allWells[i][j]);
				}
			}
		}

		private bool CanSave(OperatorProfile modifier)
		{
			return true;
		}

		public override bool ValueTransfer 
		{
			get 
			{
				return valueTransfer;
			}
		}

		public override void SetWellsControl (WellsControl wellsCon, CtcPc ctcPc)
		{
			this.wellsControl = wellsCon;
			// Passes whatever wells holds, which is null if the file was never loaded, saved or
			// updated.
			wellsControl.SetAllWells (wells, ctcPc);
		}

		public override AbstractWell[][] GetWells ()
		{
			// Returns the internal array itself, so changes made by callers reach this file.
			return wells;
		}

		public override bool IsDeveloperMode()
		{
			return true;
		}

		private static readonly string passPhrase = "<PASSPHRASE_PLACEHOLDER>";
	}
}
