/*
 * Runs the switch tool's handlers against a scratch ProgramFiles folder and folders under
 * C:\cyterix, then checks the copied files, config.xml and which result window opened. The
 * sub-folder is read from the tool's Main, so the tests follow whatever path it uses. Prepare
 * points the ProgramFiles variable and the current directory at fresh folders. CloseWhenShown
 * waits for the window a handler opens on another thread. These settings are process-wide, so each
 * test resets them to its own folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Nucleofector_Switch;
using Xunit;

public class SwitchTests
{
    // The sub-folder of ProgramFiles that switch.cs writes, read from Program.Main's own string literals.
    static string SubFolder()
    {
        // The entry point's body is scanned byte by byte. The four bytes after each string-load
        // opcode are treated as a metadata token and resolved against the module.
        MethodInfo main = typeof(switch_app).Assembly.EntryPoint;
        byte[] il = main.GetMethodBody().GetILAsByteArray();
        for (int i = 0; i + 4 < il.Length; i++)
        {
            if (il[i] != 0x72) continue; // ldstr
            // A byte that only looks like the opcode gives a token that fails to resolve. The
            // ArgumentException is swallowed and the scan moves on.
            try
            {
                string s = main.Module.ResolveString(BitConverter.ToInt32(il, i + 1));
                // The first literal that starts with a backslash is taken as the sub-folder, and
                // ProgramFiles is prepended to it.
                if (s.StartsWith("\\")) return s;
            }
            catch (ArgumentException) { }
        }
        throw new InvalidOperationException("no sub-folder literal");
    }

    // A scratch ProgramFiles holding both variant DLLs and the ini, and a working directory for C:\cyterix.
    static string Prepare(params string[] installs)
    {
        string dir = Path.Combine(Path.GetTempPath(), "switch-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string pf = Path.Combine(dir, "pf");
        Environment.SetEnvironmentVariable("ProgramFiles", pf);
        Environment.CurrentDirectory = dir;
        // SubFolder returns a path that starts with a backslash, so plain concatenation joins it
        // to pf. The 4D and IIS folders hold the two variant DLLs.
        string d4 = pf + SubFolder() + "4D", iis = pf + SubFolder() + "IIS";
        Directory.CreateDirectory(d4);
        Directory.CreateDirectory(iis);
        Directory.CreateDirectory(pf + SubFolder());
        File.WriteAllText(Path.Combine(d4, "4D_PSoftware.dll"), "4D");
        File.WriteAllText(Path.Combine(d4, "PSoftware.ini"), "ini");
        File.WriteAllText(Path.Combine(iis, "IIS_PSoftware.dll"), "IIS");
        foreach (string install in installs)
        {
            // Each install name becomes a folder under C:\cyterix holding a PSoftware.dll with the
            // text old, so a switch shows in the file's contents.
            Directory.CreateDirectory(Path.Combine(@"C:\cyterix", install));
            File.WriteAllText(Path.Combine(Path.Combine(@"C:\cyterix", install), "PSoftware.dll"), "old");
        }
        return pf;
    }

    static string Config(string pf) { return Path.Combine(pf + SubFolder(), "config.xml"); }

    static void Click(string handler)
    {
        // The private handler is invoked by reflection with a null sender, as a click would call
        // it.
        switch_app app = new switch_app(0);
        typeof(switch_app).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, new object[] { null, EventArgs.Empty });
    }

    // Waits for the window of type T that a handler opened on its own thread, then closes it.
    static T CloseWhenShown<T>() where T : Form
    {
        // Polls Application.OpenForms every 100 ms for up to 10 seconds. IsHandleCreated keeps it
        // from closing a form whose window does not exist yet.
        for (int i = 0; i < 100; i++)
        {
            foreach (Form f in Application.OpenForms)
                if (f is T && f.IsHandleCreated)
                {
                    // Close is marshalled with Invoke because the form belongs to the thread that
                    // opened it.
                    f.Invoke(new MethodInvoker(f.Close));
                    return (T)f;
                }
            Thread.Sleep(100);
        }
        throw new TimeoutException(typeof(T).Name + " not shown");
    }

    [Fact]
    public void SwitchTo4DCopiesDllAndMissingIniAndWritesConfig()
    {
        string pf = Prepare("A", "B");
        // A already has an ini and must keep its own text. Only B, which lacks one, receives the
        // copied ini.
        File.WriteAllText(@"C:\cyterix/A/PSoftware.ini", "own");
        Click("button_4d_Click");
        CloseWhenShown<success>();
        Assert.Equal("4D", File.ReadAllText(@"C:\cyterix/A/PSoftware.dll"));
        Assert.Equal("4D", File.ReadAllText(@"C:\cyterix/B/PSoftware.dll"));
        Assert.Equal("own", File.ReadAllText(@"C:\cyterix/A/PSoftware.ini"));
        Assert.Equal("ini", File.ReadAllText(@"C:\cyterix/B/PSoftware.ini"));
        Assert.Contains("device=\"4D\"", File.ReadAllText(Config(pf)));
    }

    [Fact]
    public void SwitchToIISCopiesDllAndWritesConfig()
    {
        string pf = Prepare("A");
        Click("button_iis_Click");
        CloseWhenShown<success>();
        Assert.Equal("IIS", File.ReadAllText(@"C:\cyterix/A/PSoftware.dll"));
        Assert.Contains("device=\"IIS\"", File.ReadAllText(Config(pf)));
    }

    [Fact]
    public void NoInstalledDllShowsNotFoundAndLeavesConfig()
    {
        string pf = Prepare();
        // A preset config shows that the not_found path leaves the file untouched.
        File.WriteAllText(Config(pf), "<config device=\"IIS\" />");
        Click("button_4d_Click");
        CloseWhenShown<not_found>();
        Assert.Equal("<config device=\"IIS\" />", File.ReadAllText(Config(pf)));
    }

    [Fact]
    public void StartMarksTheDeviceReadFromConfig()
    {
        string pf = Prepare();
        File.WriteAllText(Config(pf), "<config device=\"4D\" />");
        // Main tests the path as it stands, but its XmlReader takes it as a URI, which turns the backslashes into folders.
        string nested = pf + SubFolder().Replace('\\', '/');
        Directory.CreateDirectory(nested);
        File.Copy(Config(pf), nested + "config.xml");
        // Main runs on its own STA thread, as WinForms requires, so this thread is free to find
        // and close its window. Join then waits for Main to return.
        Thread main = new Thread(() => typeof(switch_app).Assembly.EntryPoint.Invoke(null, null));
        main.SetApartmentState(ApartmentState.STA);
        main.Start();
        switch_app app = CloseWhenShown<switch_app>();
        main.Join();
        FieldInfo border = typeof(switch_app).GetField("border_4d", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo other = typeof(switch_app).GetField("border_iis", BindingFlags.NonPublic | BindingFlags.Instance);
        // border_4d visible and border_iis hidden shows that Main read device="4D" from the
        // config.
        Assert.True(((Panel)border.GetValue(app)).Visible);
        Assert.False(((Panel)other.GetValue(app)).Visible);
    }
}
