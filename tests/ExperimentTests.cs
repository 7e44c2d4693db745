/*
 * Runs experiments end to end against an emulated device and checks the result file saved to disk.
 * Most tests connect an operator to a device from StartTests.Device, define wells in a new
 * parameter tab with ParameterFileTests.Define, start the run from the tab's start button and then
 * read the result tab, MainForm.MainState and the saved file. Private fields are set by reflection
 * to reach states a user cannot cause, such as a result stream that refuses writes or an upload
 * stored after the device has answered. The last two tests cover ErrorManager's error limit and
 * the pulse table upload form without a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RALRIRA;
using RALRIRA.Utils;
using Xunit;

public class ExperimentTests
{
    [Fact]
    public void AnExperimentRunsFromUploadToASavedResultFile()
    {
        OperatorProfile op = Ui.Operator("user1", Constants.Profile.user);
        emu.DevForm emulator;
        // The device has devConnected set, because StartTests.Device copies its last argument into
        // that field.
        MainForm main = Ui.Connected(op, StartTests.Device("on", "55555555", true), out emulator);
        string parameters = ParameterFileTests.TempFile(".up"), results = ParameterFileTests.TempFile(".ur");
        // The tab keeps the parameter stream opened here; false goes with the .up user files,
        // while the developer .dp files in ParameterFileTests pass true.
        TabPageForm tab = new TabPageForm(main, File.Open(parameters, FileMode.Create, FileAccess.ReadWrite), parameters, false);
        // Define takes column then row, so these three wells sit in columns 0 to 2 of row 0. The
        // cellTypes array below is read in that column order.
        ParameterFileTests.Define(tab, 0, 0, "Cells A", "HeLa");
        ParameterFileTests.Define(tab, 1, 0, "Cells B", "Jurkat");
        ParameterFileTests.Define(tab, 2, 0, "Cells A", "K562");

        List<string> messages = Ui.Messages(() =>
        {
            Ui.Call(tab, "buttonStart_Click");
            // The condition holds only once the result tab exists, its file reports Completed and
            // MainState is back to initial. Checking for the tab alone would read the file before
            // the download ends.
            Ui.Pump(() => main.GetResultTabPage() != null && main.GetResultTabPage().TabPageResultForm.resultFile.Completed
                && main.MainState == Constants.MainState.initial);
        }, results);

        Assert.Contains("Download completed.", messages);
        ResultFile saved;
        // The file is read back from disk, so the checks cover what was written rather than the
        // ResultFile still held in memory.
        using (Stream s = File.OpenRead(results))
            saved = ResultFile.ReadResultFile(s, results, op);
        string[] cellTypes = { "HeLa", "Jurkat", "K562" };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(cellTypes[i], saved.wells[i][0].CellType);
            Assert.True(saved.wells[i][0].ResultDownloaded);
            Assert.False(saved.wells[i][0].Result.error);
        }
        // wells is indexed column first, so wells[0][1] is column 0, row 1. That well was never
        // defined and has no result.
        Assert.Null(saved.wells[0][1].Result);
    }

    [Fact]
    public void AResultFileThatCannotBeSavedLeavesTheResultsOnTheDevice()
    {
        emu.DevForm emulator;
        emu.Device device = StartTests.Device("on", "55555555", true);
        MainForm main = Ui.Connected(Ui.Operator("user1", Constants.Profile.user), device, out emulator);
        string parameters = ParameterFileTests.TempFile(".up"), results = ParameterFileTests.TempFile(".ur");
        TabPageForm tab = new TabPageForm(main, File.Open(parameters, FileMode.Create, FileAccess.ReadWrite), parameters, false);
        ParameterFileTests.Define(tab, 0, 0, "Cells A", "HeLa");

        List<string> messages = Ui.Messages(() =>
        {
            Ui.Call(tab, "buttonStart_Click");
            // Only the tab is awaited here, so the stream can be replaced before the save happens.
            Ui.Pump(() => main.GetResultTabPage() != null);
            // The result file's stream refuses the save after the download, as a full disk does.
            typeof(TabPageResultForm).GetField("stream", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main.GetResultTabPage().TabPageResultForm, new MemoryStream(new byte[0], false));
            // The run has to come back to initial while the device still reports resultExists.
            Ui.Pump(() => device.resultExists && main.MainState == Constants.MainState.initial);
        }, results);

        Assert.Contains(messages, m => m.StartsWith("Unable to save the result file."));
        // The failed save must not clear the result on the device, which is what this test is
        // about.
        Assert.True(device.resultExists);
    }

    [Fact]
    public void TheAnswerToAnUploadsFirstRequestReachesItThoughItIsStoredAfterAsking()
    {
        emu.DevForm emulator;
        MainForm main = Ui.Connected(Ui.Operator("user1", Constants.Profile.user), StartTests.Device("on", "55555555", true), out emulator);
        string parameters = ParameterFileTests.TempFile(".up"), results = ParameterFileTests.TempFile(".ur");
        TabPageForm tab = new TabPageForm(main, File.Open(parameters, FileMode.Create, FileAccess.ReadWrite), parameters, false);
        ParameterFileTests.Define(tab, 0, 0, "Cells A", "HeLa");
        Ui.Invoke(tab, "Save");

        // As StartExperiment does, with the device answering before the process is stored.
        List<string> messages = Ui.Messages(() =>
        {
            // MainForm is put in uploadingExperiment directly, because the upload is built here
            // and not through the start button.
            typeof(MainForm).GetField("mainState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, Constants.MainState.uploadingExperiment);
            // The upload is built but not yet stored in processUpload, which opens the gap this
            // test needs.
            object upload = new RALRIRA.Processes.ProcessUpload(main, Ui.Get<AbstractParameterFile>(tab, "parameterFile"), RALRIRA.Processes.UploadReason.uploadAndStart);
            // The 500 ms pause lets the device's first answer arrive while processUpload is still
            // unset.
            Thread.Sleep(500);
            // The process is stored late. The download completion asserted below shows that the
            // early answer still reached it.
            typeof(MainForm).GetField("processUpload", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, upload);
            Ui.Pump(() => main.GetResultTabPage() != null && main.MainState == Constants.MainState.initial);
        }, results);

        Assert.Contains("Download completed.", messages);
    }

    [Fact]
    public void TheResultTabOfARecoveryIsAddedBeforeTheRecoveryThreadGoesOn()
    {
        OperatorProfile op = Ui.Operator("user1", Constants.Profile.user);
        MainForm main = Ui.LoggedIn(op);
        string parameters = ParameterFileTests.TempFile(".up"), results = ParameterFileTests.TempFile(".ur");
        TabPageForm tab = new TabPageForm(main, File.Open(parameters, FileMode.Create, FileAccess.ReadWrite), parameters, false);
        ParameterFileTests.Define(tab, 0, 0, "Cells A", "HeLa");
        Ui.Invoke(tab, "Save");
        // No emulator is set up in this test. The ResultFile is built from the saved parameter
        // file and written to its own stream.
        ResultFile file = new ResultFile(op, Ui.Get<ParameterFile>(tab, "parameterFile"), main.ctcPc, new HardSoftInfo(main), results);
        Stream stream = File.Open(results, FileMode.Create, FileAccess.ReadWrite);

        // ProcessReconnecting's recovery thread makes the process, then RecoveryExecuting asks for the tab.
        bool added = false;
        // The process is constructed off the UI thread, and ContainsResultTab is read right after
        // the constructor returns, so the tab must already be added by then.
        Thread recovery = new Thread(() =>
        {
            new RALRIRA.Processes.ProcessExecutingExperiment(file, stream, main, true);
            added = main.ContainsResultTab();
        });
        recovery.Start();
        // The test goes on only after the thread has finished, so added holds its final value.
        Ui.Pump(() => !recovery.IsAlive);

        Assert.True(added);
        // Assert.Same checks that the tab holds this very ResultFile instance, not a copy.
        Assert.Same(file, main.GetResultTabPage().TabPageResultForm.resultFile);
    }

    [Fact]
    public void AStoppedRunGivesAResultFileWithTheWellsItRan()
    {
        OperatorProfile op = Ui.Operator("user1", Constants.Profile.user);
        emu.DevForm emulator;
        MainForm main = Ui.Connected(op, StartTests.Device("on", "55555555", true), out emulator);
        string parameters = ParameterFileTests.TempFile(".up"), results = ParameterFileTests.TempFile(".ur");
        TabPageForm tab = new TabPageForm(main, File.Open(parameters, FileMode.Create, FileAccess.ReadWrite), parameters, false);
        // i % 8 and i / 8 fill columns 0 to 7 of row 0 and then columns 0 and 1 of row 1. For
        // example, i = 9 gives column 1, row 1.
        for (int i = 0; i < 10; i++)
            ParameterFileTests.Define(tab, i % 8, i / 8, "Cells A", "HeLa");

        List<string> messages = Ui.Messages(() =>
        {
            Ui.Call(tab, "buttonStart_Click");
            // Stop is pressed once column 2 of row 0, the third defined well, has a result.
            Ui.Pump(() => main.GetResultTabPage() != null && main.GetResultTabPage().TabPageResultForm.resultFile.wells[2][0].Result != null);
            Ui.Call(main.GetResultTabPage().TabPageResultForm, "buttonStop_Click");
            Ui.Pump(() => main.GetResultTabPage().TabPageResultForm.resultFile.Completed && main.MainState == Constants.MainState.initial);
        }, results);

        Assert.Contains("Download completed.", messages);
        ResultFile saved;
        using (Stream s = File.OpenRead(results))
            saved = ResultFile.ReadResultFile(s, results, op);
        Assert.True(saved.Completed);
        for (int i = 0; i < 10; i++)
            Assert.Equal(i < 3, saved.wells[i % 8][i / 8].ResultDownloaded);
    }

    [Fact]
    public void ErrorLimitCountsOneErrorInARowAsTheProfileSays()
    {
        OperatorProfile developer = Ui.Operator("dev1", Constants.Profile.developer);
        ErrorManager manager = new ErrorManager(developer);
        bool interrupting = false;
        for (int i = 0; i < 15; i++)
            manager.increaseErr2();
        // The err3 call sits between the err2 calls. The test expects this sequence to stay under
        // the developer profile's limit.
        manager.increaseErr3();
        manager.increaseErr2();
        Assert.False(manager.errorLimit(developer.errorHandling.errors, ref interrupting));
        for (int i = 0; i < 15; i++)
            manager.increaseErr2();
        // Fifteen more err2 calls must reach the limit and also set interrupting through the ref
        // argument.
        Assert.True(manager.errorLimit(developer.errorHandling.errors, ref interrupting));
        Assert.True(interrupting);

        // Replacing the first entry of the profile's error rules with DevError(2, false) changes
        // the rule, and the same counts then no longer reach the limit.
        developer.errorHandling.errors[0] = new DevError(2, false);
        Assert.False(manager.errorLimit(developer.errorHandling.errors, ref interrupting));

        OperatorProfile user = Ui.Operator("user1", Constants.Profile.user);
        manager = new ErrorManager(user);
        // The user profile is checked against exactly ErrorManager.MAX_ERRORS err2 calls.
        for (int i = 0; i < ErrorManager.MAX_ERRORS; i++)
            manager.increaseErr2();
        Assert.True(manager.errorLimit(user.errorHandling.errors, ref interrupting));
    }

    [Fact]
    public void APulseTableUploadShowsTheDevicesProgressUntilTheDeviceDllAnswers()
    {
        // waitTime is a static field of emu.DataExport. It is set to 10 ms for this test and
        // restored in finally, because static state outlives the test.
        FieldInfo step = typeof(emu.DataExport).GetField("waitTime", BindingFlags.NonPublic | BindingFlags.Static);
        object oneSecond = step.GetValue(null);
        step.SetValue(null, TimeSpan.FromMilliseconds(10));
        try
        {
            emu.DevForm emulator;
            MainForm main = Ui.Connected(Ui.Operator("dev1", Constants.Profile.developer), StartTests.Device("on", "55555555", true), out emulator);
            string table = ParameterFileTests.TempFile(".npd");
            // The table's contents are arbitrary text. The table path goes along with the menu
            // click.
            File.WriteAllText(table, "pulse table");

            Ui.Messages(() =>
            {
                Ui.Call(main, "menuItemNucleofector_Click");
                Ui.Pump(() => main.MainState == Constants.MainState.initial);
            }, table);

            // The form is taken from the processUploadPulseTable object that MainForm still holds
            // after the upload.
            Form form = Ui.Get<Form>(Ui.Get<object>(main, "processUploadPulseTable"), "uploadPulseTableForm");
            Assert.False(form.Visible);
            // Although the form is hidden at the end, its progress bar and message label keep the
            // device's last report.
            Assert.True(Ui.Get<ProgressBar>(form, "progressBar1").Value > 0);
            Assert.StartsWith("processing value", Ui.Get<Label>(form, "labelMessage").Text);
        }
        finally { step.SetValue(null, oneSecond); }
    }
}
