/*
 * Static helpers for the emulator. They show message boxes and save or load the device list and
 * the Settings object by binary serialization. The files, devices.cfg and settings.set, sit in the
 * application's startup folder. Every failure is caught and shown as a message box rather than
 * passed on. The load methods then return null, so their callers must check for null.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace emu
{
	public class Functions
	{
		public Functions()
		{
		}
		//------------------------------------------------------------------------------
		public static void ShowError(string error)
		{
			MessageBox. Show(error);
		}
		//------------------------------------------------------------------------------
		public static void ShowMessage(string msg)
		{
			MessageBox. Show(msg);
		}
		//------------------------------------------------------------------------------
		public static void SaveDevices(ArrayList devicesList)
		{
			// Stream is always null at the check below, so the file is always opened.
			// FileMode.Create overwrites any existing file, and a failed serialize can leave it
			// truncated.
			Stream Stream = null;
			try
			{
				// Define objeto binario
				IFormatter formatter = new BinaryFormatter();
				// Abrir archivo
				if(Stream == null)
					Stream=new FileStream(Application.StartupPath+"//devices.cfg",FileMode.Create,FileAccess.Write,FileShare.None);

				Stream.Position = 0;
				// Serializar y guardar
				formatter.Serialize(Stream, devicesList);
				// Cerrar
				Stream.Close();
			}
			catch (Exception ex)
			{
				ShowMessage(ex.Message);
			}
		}
		//------------------------------------------------------------------------------
		
		// Save Settings
		public static void SaveSettings(Settings settings)
		{
			Stream Stream = null;
			try
			{
				// Define objeto binario
				IFormatter formatter = new BinaryFormatter();
				// Abrir archivo
				if(Stream == null)
					Stream=new FileStream(Application.StartupPath+"//settings.set",FileMode.Create,FileAccess.Write,FileShare.None);

				Stream.Position = 0;
				// Serializar y guardar
				formatter.Serialize(Stream,settings);
				// Cerrar
				Stream.Close();
			}
			catch (Exception ex)
			{
				ShowMessage(ex.Message);
			}
		}
		//------------------------------------------------------------------------------
		public static ArrayList RetrieveDevices()
		{
			Stream Stream = null;
			ArrayList lstrst = null;
			try
			{
				// Opened with FileShare.None, so the call fails while another handle holds the
				// file. A missing file also fails, which gives a message box and a null result.
				Stream = File.Open(Application.StartupPath+"//devices.cfg" ,FileMode.Open, FileAccess.ReadWrite,FileShare.None);

				// Deserializar (y cargar)
				IFormatter formatter = new BinaryFormatter();
				// The file must contain a serialized ArrayList, or the cast throws and the method
				// returns null.
				lstrst = (ArrayList)formatter.Deserialize(Stream);

				// Cerrar
				Stream.Close();

				return lstrst;
			}
			catch (Exception ex)
			{
				ShowMessage(ex.Message);
				return null;
			}
		}
		//------------------------------------------------------------------------------
		public static Settings RetrieveSettings()
		{
			try
			{
				Settings rsettings;
				Stream Stream = File.Open(Application.StartupPath+"//settings.set" ,FileMode.Open, FileAccess.ReadWrite,FileShare.None);
				// Deserializar (y cargar)
				IFormatter formatter = new BinaryFormatter();
				// The file must contain a serialized Settings object, or the cast throws and the
				// method returns null.
				rsettings = (Settings)formatter.Deserialize(Stream);
				Stream.Flush();
				// Cerrar
				Stream.Close();

				return rsettings;
			}
			catch (Exception ex)
			{
				ShowMessage(ex.Message);
				return null;
			}
		}
		//------------------------------------------------------------------------------
	}
}
