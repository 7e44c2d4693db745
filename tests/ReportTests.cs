/*
 * Checks the CSV exports of the parameter and result report windows, and the refusal of an
 * unfinished result file. Each test builds a logged-in main window and a saved parameter file with
 * two defined wells. It then drives a handler through Ui, with Messages typing a temporary CSV
 * path into the save dialog, and reads the file back.
 */
using System;
using System.IO;
using RALRIRA;
using RALRIRA.Utils;
using Xunit;

public class ReportTests
{
    // A saved user parameter file with two defined wells, as the parameter tab holds it.
    static TabPageForm Parameters(MainForm main)
    {
        string path = ParameterFileTests.TempFile(".up");
        TabPageForm tab = new TabPageForm(main, File.Open(path, FileMode.Create, FileAccess.ReadWrite), path, false);
        // Positions (0,0) and (1,0) are expected to appear as wells A1 and B1 in the reports.
        ParameterFileTests.Define(tab, 0, 0, "Cells A", "HeLa");
        ParameterFileTests.Define(tab, 1, 0, "Cells B", "Jurkat");
        tab.Save();
        return tab;
    }

    [Fact]
    public void AParameterReportExportsItsWells()
    {
        OperatorProfile op = Ui.Operator("admin", Constants.Profile.administrator);
        TabPageForm tab = Parameters(Ui.LoggedIn(op));
        ParameterReportForm report = new ParameterReportForm(tab.ParameterFile, Ui.Get<WellsControl>(tab, "wellsControl"), op);
        string csv = ParameterFileTests.TempFile(".csv");

        // Passing csv makes Messages fill the save dialog. An empty list means no message box
        // appeared during the export.
        Assert.Empty(Ui.Messages(() => Ui.Call(report, "menuItem5_Click"), csv));

        string[] lines = File.ReadAllLines(csv);
        Assert.Equal("Parameter file report", lines[0]);
        Assert.Contains(lines, l => l.Contains("Cells A") && l.Contains("A1") && l.Contains("HeLa"));
        Assert.Contains(lines, l => l.Contains("Cells B") && l.Contains("B1") && l.Contains("Jurkat"));
    }

    [Fact]
    public void AResultReportExportsTheResultsAndTheVersions()
    {
        OperatorProfile op = Ui.Operator("admin", Constants.Profile.administrator);
        MainForm main = Ui.LoggedIn(op);
        TabPageForm tab = Parameters(main);
        ResultFile results = new ResultFile(op, (ParameterFile)tab.ParameterFile, main.ctcPc, new HardSoftInfo(main), ParameterFileTests.TempFile(".ur"));
        DllInterface.CALLABEX_RESULT result = new DllInterface.CALLABEX_RESULT();
        // Well 1 maps to wells[0][0], the HeLa well, which gets a finished NO_ERR result with time
        // 42. The Jurkat well stays without a result, so its line must lack OK.
        result.well = 1;
        result.resultDSP = (byte)DllInterface.DSP_ERR.NO_ERR;
        result.time = 42;
        result.finished = true;
        results.wells[0][0].UpdateResult(new DllInterface.Result(result), true);
        ResultReportForm report = new ResultReportForm(results, op);
        string csv = ParameterFileTests.TempFile(".csv");

        Assert.Empty(Ui.Messages(() => Ui.Call(report, "menuItemExport_Click"), csv));

        string[] lines = File.ReadAllLines(csv);
        Assert.Equal("Result file report", lines[0]);
        Assert.Contains(lines, l => l.Contains("HeLa") && l.Contains("OK") && l.Contains("42"));
        Assert.Contains(lines, l => l.Contains("Jurkat") && !l.Contains("OK"));
        // The version line joins major and minor with a dot; for example, major 2 and minor 5 give
        // 2.5.
        Assert.Contains("PC software version," + Constants.ralriraVersionMajor + "." + Constants.ralriraVersionMinor, lines);
    }

    [Fact]
    public void AResultFileThatIsNotCompletedIsRefusedAndLeftFree()
    {
        OperatorProfile op = Ui.Operator("admin", Constants.Profile.administrator);
        MainForm main = Ui.LoggedIn(op);
        string path = ParameterFileTests.TempFile(".ur");
        ResultFile results = new ResultFile(op, (ParameterFile)Parameters(main).ParameterFile, main.ctcPc, new HardSoftInfo(main), path);
        // The file is saved before any result is recorded, so what is written is an unfinished
        // result file.
        using (Stream s = File.Open(path, FileMode.Create, FileAccess.ReadWrite))
            results.Save(op, s);

        Assert.Equal(new[] { "The result file is not completed. Connect the device and complete the experiment first." },
            Ui.Messages(() => main.readResultFile(path)));
        // Opening with FileShare.None succeeds only if readResultFile released the file after
        // refusing it.
        File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
    }
}
