using System;
using System.Collections;
using RALRIRA;
using RALRIRA.Utils;
using Xunit;

public class StartTests
{
    internal static emu.Device Device(string name, string serial, bool connected)
    {
        emu.Device d = new emu.Device();
        d.devname = name;
        d.htnSerial = serial;
        d.mwaSerial = "M" + serial;
        d.devConnected = connected;
        return d;
    }

    [Fact]
    public void AvailableDevicesReachMainFormFromTheEmulatorThroughTheDeviceDll()
    {
        emu.DevForm emulator = new emu.DevForm();
        emulator.devicesList.Clear();
        emulator.devicesList.Add(Device("off", "11111111", false));
        emulator.devicesList.Add(Device("on", "22222222", true));
        MainForm mainForm = new MainForm(null);

        DllLayer.GetAvailableDevices(mainForm);
        Ui.Pump(() => mainForm.acceptedDevice != null);

        Assert.NotNull(mainForm.acceptedDevice);
        Assert.Equal("on", mainForm.acceptedDevice.name);
        Assert.Equal("22222222", mainForm.connectedHtnSerial);
    }

    [Fact]
    public void TheAcceptedDevicesStatusFollowsTheEmulator()
    {
        emu.Device device = Device("on", "33333333", true);
        emu.DevForm emulator;
        MainForm mainForm = Ui.Connected(Ui.Operator("admin", Constants.Profile.administrator), device, out emulator);
        Assert.Equal(DllInterface.MWA_STATUS.CLOSED, mainForm.acceptedDeviceStatus.retainer);

        device.mwaStatus = DllInterface.MWA_STATUS.OPEN;
        device.htnStatus = DllInterface.HTN_STATUS.DEFINED;
        Ui.Get<emu.DataExport>(emulator, "dataExport").STATUS_CALLBACK(device);
        Ui.Pump(() => mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.OPEN);
        Assert.Equal(DllInterface.MWA_STATUS.OPEN, mainForm.acceptedDeviceStatus.retainer);
        Assert.Equal(DllInterface.HTN_STATUS.DEFINED, mainForm.acceptedDeviceStatus.htn);
    }

    [Fact]
    public void LoginNeedsTheRightPasswordAndThreeFailuresLockTheAccount()
    {
        ArrayList operators = new ArrayList();
        OperatorProfile admin = new OperatorProfile("admin", Functions.CalculateMD5("secret12"), Constants.Profile.administrator, new Sett());
        operators.Add(admin);

        Assert.True(Functions.VerifyPassword(operators, "admin", "secret12"));
        Assert.False(Functions.VerifyPassword(operators, "admin", "secret13"));
        Assert.False(Functions.VerifyPassword(operators, "nobody", "secret12"));
        for (int i = 0; i < 2; i++)
            admin.LoginFailed();
        Assert.False(Functions.IsLockedAccont(operators, "admin"));
        admin.LoginFailed();
        Assert.True(Functions.IsLockedAccont(operators, "admin"));
    }
}
