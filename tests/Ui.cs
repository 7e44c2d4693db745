using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Drives the program's forms as a user would, without showing them: their controls and
// handlers are reached by name, and the message boxes they open are read and closed.
static class Ui
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static T Get<T>(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    public static void Set(object form, string control, string text)
    {
        Get<Control>(form, control).Text = text;
    }

    public static void Call(object o, string handler)
    {
        Invoke(o, handler, null, EventArgs.Empty);
    }

    public static object Invoke(object o, string method, params object[] args)
    {
        Type[] types = Array.ConvertAll(args, a => a == null ? typeof(object) : a.GetType());
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(method, Any | BindingFlags.DeclaredOnly, null, types, null);
            if (m != null) return m.Invoke(o, args);
        }
        throw new MissingMethodException(o.GetType().Name, method);
    }

    // An account as Profiles management makes it: initial settings and the password secret12.
    public static RALRIRA.OperatorProfile Operator(string login, RALRIRA.Utils.Constants.Profile profile)
    {
        RALRIRA.Sett settings = new RALRIRA.Sett();
        new RALRIRA.SettingsForm(settings, login, RALRIRA.Utils.Constants.SettingMode.modeInit);
        return new RALRIRA.OperatorProfile(login, RALRIRA.Utils.Functions.CalculateMD5("secret12"), profile, settings);
    }

    // The main window as it stands after op logged in, with the sample pulse definitions.
    public static RALRIRA.MainForm LoggedIn(RALRIRA.OperatorProfile op)
    {
        RALRIRA.MainForm main = new RALRIRA.MainForm(null);
        Messages(() => Invoke(main, "OperatorLoggedIn", op));
        main.errorManager = new RALRIRA.ErrorManager(op);
        main.ctcPc = new RALRIRA.CtcPc();
        main.ctcPc.UpdateProgramPulseDef(PulseDefinitionTests.EncryptAndImport("pulsedef.txt"));
        return main;
    }

    // Handles this thread's window messages until done, for a minute at most.
    public static void Pump(Func<bool> done)
    {
        for (int i = 0; i < 1200 && !done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }
        Application.DoEvents();
    }

    // The main window of op, logged in and connected through the device DLL to an emulator
    // that holds the one device given.
    public static RALRIRA.MainForm Connected(RALRIRA.OperatorProfile op, emu.Device device, out emu.DevForm emulator)
    {
        emulator = new emu.DevForm();
        emulator.devicesList.Clear();
        emulator.devicesList.Add(device);
        Invoke(emulator, "FillDevices");
        emulator.Show();
        RALRIRA.MainForm main = LoggedIn(op);
        RALRIRA.DllLayer.GetAvailableDevices(main);
        Pump(() => main.acceptedDeviceStatus != null);
        return main;
    }

    // Runs action; each modal window it opens is closed, and the texts of its message boxes
    // (the caption of any other window) are returned. Given a file name, a file dialog takes it,
    // and of the other windows only message boxes are closed.
    public static List<string> Messages(Action action, string fileName = null)
    {
        List<string> texts = new List<string>();
        bool done = false;
        Thread closer = new Thread(() =>
        {
            while (!Volatile.Read(ref done))
            {
                foreach (Form f in new List<Form>(OpenForms()))
                    if (f.Modal && f.IsHandleCreated && fileName != null && f.GetType().Name == "DialogForm")
                        f.Invoke(new MethodInvoker(() =>
                        {
                            object dialog = Get<object>(f, "owner");
                            Get<Control>(dialog, "fileNameComboBox").Text = fileName;
                            Get<Button>(dialog, "openSaveButton").PerformClick();
                        }));
                    else if (f.Modal && f.IsHandleCreated && (fileName == null || f is RALRIRA.MessageBoxes.MessageBoxOK))
                        f.Invoke(new MethodInvoker(() => { lock (texts) texts.Add(f is RALRIRA.MessageBoxes.MessageBoxOK ? f.Controls[1].Text : f.Text); f.Close(); }));
                Thread.Sleep(50);
            }
        });
        closer.Start();
        try { action(); }
        finally { Volatile.Write(ref done, true); closer.Join(); }
        return texts;
    }

    static IEnumerable<Form> OpenForms()
    {
        List<Form> forms = new List<Form>();
        try { foreach (Form f in Application.OpenForms) forms.Add(f); }
        catch (InvalidOperationException) { }
        return forms;
    }
}
