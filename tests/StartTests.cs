using System;
using System.Collections;
using System.Threading;
using RALRIRA;
using RALRIRA.Utils;
using Xunit;

public class StartTests
{
    static emu.Device Device(string name, string serial, bool connected)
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
        for (int i = 0; i < 50 && mainForm.acceptedDevice == null; i++)
            Thread.Sleep(100);

        Assert.NotNull(mainForm.acceptedDevice);
        Assert.Equal("on", mainForm.acceptedDevice.name);
        Assert.Equal("22222222", mainForm.connectedHtnSerial);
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
