/*
 * Names twelve version and serial-number entries, indexed 0 to 11, covering the PC software,
 * device serials and firmware, and the pulse definition.
 */
namespace RALRIRA.GuiForms
{
    public enum versionItems : int
    {
        pcSoftVersion = 0,
        nufeSerial = 1,
        nufeSoftVersion = 2,
        shuttleSerial = 3,
        shuttleSoftVersion = 4,
        nufeM16cVersion = 5,
        nufeC164Version = 6,
        nufePicVersion = 7,
        nufeDSPVersion = 8,
        pcAppVersion = 9,
        pcDllVersion = 10,
        pulseDefintionVersion = 11,
    }
}
