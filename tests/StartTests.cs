/*
 * Covers start-up and connection through the emulator, plus password checks and account locking in
 * the last test. Device builds the emulated devices that the experiment tests also use. The tests
 * follow device lists, selection and status from emu.DevForm into MainForm through DllLayer and
 * the emulator's DataExport. Two tests set the static waitTime of emu.DataExport to 10 ms and
 * restore it afterwards.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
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
        // mwaSerial is the htnSerial with an "M" in front.
        d.mwaSerial = "M" + serial;
        d.devConnected = connected;
        return d;
    }

    [Fact]
    public void TheEmulatorSelectsTheDeviceSelectedLastAgainAfterARestart()
    {
        emu.DevForm emulator = new emu.DevForm();
        // The list is cleared so only the devices added here exist, whatever the form loaded.
        emulator.devicesList.Clear();
        emulator.devicesList.Add(Device("one", "11111111", false));
        emulator.devicesList.Add(Device("two", "22222222", false));
        Ui.Invoke(emulator, "FillDevices");
        ComboBox devices = Ui.Get<ComboBox>(emulator, "comboBoxDevices");
        devices.SelectedIndex = 1;
        // The closing handler is called directly with a null sender and is expected to store the
        // current choice.
        Ui.Invoke(emulator, "DevForm_Closing", null, new System.ComponentModel.CancelEventArgs());
        devices.SelectedIndex = 0; // after the close, so only what was saved can bring "two" back

        // A new DevForm must show "two", which it can only get from what was stored at closing.
        Assert.Equal("two", Ui.Get<ComboBox>(new emu.DevForm(), "comboBoxDevices").Text);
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
        // acceptedDevice is checked only after this condition holds, because it is filled in after
        // GetAvailableDevices returns.
        Ui.Pump(() => mainForm.acceptedDevice != null);

        Assert.NotNull(mainForm.acceptedDevice);
        // Of the two devices, only "on" has devConnected set, and it is the one accepted.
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
        // Changing the device fields has no effect on MainForm until STATUS_CALLBACK is fired with
        // the device.
        Ui.Get<emu.DataExport>(emulator, "dataExport").STATUS_CALLBACK(device);
        Ui.Pump(() => mainForm.acceptedDeviceStatus.retainer == DllInterface.MWA_STATUS.OPEN);
        Assert.Equal(DllInterface.MWA_STATUS.OPEN, mainForm.acceptedDeviceStatus.retainer);
        Assert.Equal(DllInterface.HTN_STATUS.DEFINED, mainForm.acceptedDeviceStatus.htn);
    }

    [Fact]
    public void ConnectingShowsTheRetainerAtOnce()
    {
        emu.Device device = Device("on", "66666666", true);
        device.mwaStatus = DllInterface.MWA_STATUS.OPEN;
        emu.DevForm emulator;
        MainForm mainForm = Ui.Connected(Ui.Operator("user1", Constants.Profile.user), device, out emulator);
        StatusBarPanel retainer = Ui.Get<StatusBarPanel>(mainForm, "statusBarRetainer");
        // statusBarRetainer starts empty. Once any text appears it must already say "Retainer
        // OPEN", so the first status after connecting carries the retainer.
        Ui.Pump(() => retainer.Text != "");
        Assert.Equal("Retainer OPEN", retainer.Text);
    }

    [Fact]
    public void AfterASoftwareUpdateTheDeviceConnectsWithoutAnother()
    {
        FieldInfo step = typeof(emu.DataExport).GetField("waitTime", BindingFlags.NonPublic | BindingFlags.Static);
        object oneSecond = step.GetValue(null);
        step.SetValue(null, TimeSpan.FromMilliseconds(10));
        try
        {
            emu.Device device = Device("on", "77777777", true);
            // The device starts with compatibility 2, and the wait below lasts until the software
            // upload has brought it to 0.
            device.compatibility = 2;
            emu.DevForm emulator;
            MainForm mainForm = Ui.Connected(Ui.Operator("user1", Constants.Profile.user), device, out emulator);
            mainForm.dllLayer.UploadSoftware();
            Ui.Pump(() => device.compatibility == 0);

            Ui.Messages(() =>
            {
                Ui.Call(mainForm, "menuItemReconnect_Click");
                Ui.Pump(() => mainForm.MainState == Constants.MainState.initial);
            });
            // A null processUploadSoftware and "Connected" show that the reconnect finished
            // without starting a second software upload.
            Assert.Null(Ui.Get<object>(mainForm, "processUploadSoftware"));
            Assert.Equal("Connected", Ui.Get<StatusBarPanel>(mainForm, "statusBarConnectionStatus").Text);
        }
        finally { step.SetValue(null, oneSecond); }
    }

    [Fact]
    public void LoginNeedsTheRightPasswordAndThreeFailuresLockTheAccount()
    {
        ArrayList operators = new ArrayList();
        // The profile stores the hash from Functions.CalculateMD5, while VerifyPassword is given
        // the plain text.
        OperatorProfile admin = new OperatorProfile("admin", Functions.CalculateMD5("secret12"), Constants.Profile.administrator, new Sett());
        operators.Add(admin);

        Assert.True(Functions.VerifyPassword(operators, "admin", "secret12"));
        Assert.False(Functions.VerifyPassword(operators, "admin", "secret13"));
        // An unknown user name fails even with a correct password.
        Assert.False(Functions.VerifyPassword(operators, "nobody", "secret12"));
        for (int i = 0; i < 2; i++)
            admin.LoginFailed();
        Assert.False(Functions.IsLockedAccount(operators, "admin"));
        // Two failures leave the account open, and this third one locks it.
        admin.LoginFailed();
        Assert.True(Functions.IsLockedAccount(operators, "admin"));
    }
}
