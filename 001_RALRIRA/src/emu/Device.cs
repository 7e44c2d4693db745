using System;
using System.Collections;
using DllInterface;

namespace emu
{
	/// <summary>
	/// One emulated device, saved with the device list to devices.cfg. DataExport finds it by
	/// devname and answers the DLL's calls from these fields.
	/// </summary>
	[Serializable]
	public class Device
	{
		public int devID;
		public string devname;
		public string htnSerial;
		public string mwaSerial;
		public uint capabilities;
		public uint C164major, C164minor, DSPmajor, DSPminor, PICmajor, PICminor, M16major, M16minor, MWAmajor, MWAminor;
		public bool devConnected = false;

		// device parameters (CALLABEX_DEV_PRM)
		public uint COMPLETE, ERROR, MEASURE_R, MONITOR, OPEN_DONE, OPEN_DOOR, REMOTE, WARNING;

		public HTN_STATUS htnStatus = HTN_STATUS.UNDEFINED;
		public MWA_STATUS mwaStatus = MWA_STATUS.CLOSED;
		public bool strip1Present = true, strip2Present = true, strip3Present = true, strip4Present = true, strip5Present = true;

		public byte[] experimentId = null;
		public string experimentRef;
		public WellPlate plate = new WellPlate();
		public bool resultExists = false;
		public uint compatibility = 0;
		// simulated errors, by ErrorsForm's captions
		public ArrayList errors = new ArrayList();
		public bool settingsResults = false;

		public Device()
		{
		}
	}
}
