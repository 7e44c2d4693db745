/*
 * Defines wells through the tab page form the way a user does in the editor controls, saves them
 * to temp files and reads them back with ParameterFile or DevParameterFile. TempFile and Define
 * are shared with the experiment tests. Select picks one well by a zero-size area at its centre,
 * and Define applies a cell type code to it and fails if Apply shows any message. Other tests
 * cover developer pulses and volumes, turning a completed template into a parameter file, and the
 * apply error for a well without a program.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RALRIRA;
using RALRIRA.Utils;
using Xunit;

public class ParameterFileTests
{
    /// <summary>
    /// A fresh GUID in N format gives each call its own name in the temp folder, so tests never
    /// share files.
    /// </summary>
    internal static string TempFile(string extension) { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension); }

    static LabelWell Select(TabPageForm tab, int column, int row)
    {
        WellsControl wells = Ui.Get<WellsControl>(tab, "wellsControl");
        LabelWell well = wells.labelWell[column][row];
        // The well is selected with a zero-size area at its centre, the same call a mouse drag
        // makes, so the well under that point is picked once the old selection is cleared.
        Point centre = new Point(well.Location.X + well.Size.Width / 2, well.Location.Y + well.Size.Height / 2);
        wells.DeselectAllWells();
        wells.SelectedAreaChanged(centre, centre);
        return well;
    }

    // Selects one well and defines it with a cell type code, as a user does in the well editors.
    internal static void Define(TabPageForm tab, int column, int row, string ctcName, string cellType)
    {
        Select(tab, column, row);
        ComboBox ctcBox = Ui.Get<ComboBox>(tab, "comboBoxCTC");
        // Items are matched by their ToString text. If none matches, the earlier selection stays,
        // and if there was none the cast below yields null.
        foreach (object item in ctcBox.Items)
            if (item.ToString() == ctcName) ctcBox.SelectedItem = item;
        CellTypeCodeInterface ctc = (CellTypeCodeInterface)ctcBox.SelectedItem;
        Ui.Invoke(tab, "SetSolution", ctc.SolutionId);
        Ui.Invoke(tab, "SetProgramCode2", ctc.Program2Pulse);
        Ui.Invoke(tab, "SetProgramCode1", ctc.Program1Pulse);
        // Only developer-mode files get the two pulse parameter setters and the numeric multiply
        // values before Apply.
        if (tab.ParameterFile.IsDeveloperMode())
        {
            Ui.Invoke(tab, "SetPulse1PhysicalParameters", false);
            Ui.Invoke(tab, "SetPulse2PhysicalParameters", false);
            Ui.Invoke(tab, "SetNumericMultiplyValues");
        }
        Ui.Set(tab, "textBoxCellType", cellType);
        // Setting Text in code leaves TextBox.Modified false, so it is set here to mark the cell
        // type as typed.
        Ui.Get<TextBox>(tab, "textBoxCellType").Modified = true;
        // Apply must show no message at all, so any validation error fails inside this helper.
        Assert.Empty(Ui.Messages(() => Ui.Call(tab, "buttonApply_Click")));
    }

    static void AssertWell(AbstractWell well, string ctc, string pc1, string pc2, string cellType)
    {
        Assert.True(well.Defined);
        Assert.Equal(ctc, well.CellTypeCode);
        Assert.Equal(pc1, well.ProgramCode1);
        Assert.Equal(pc2, well.ProgramCode2);
        Assert.Equal(cellType, well.CellType);
    }

    [Fact]
    public void AUserParameterFileReadsBackItsWells()
    {
        MainForm main = Ui.LoggedIn(Ui.Operator("admin", Constants.Profile.administrator));
        string path = TempFile(".up");
        TabPageForm tab = new TabPageForm(main, File.Open(path, FileMode.Create, FileAccess.ReadWrite), path, false);
        Define(tab, 0, 0, "Cells A", "HeLa");
        Define(tab, 1, 1, "Cells B", "Jurkat");
        tab.Save();
        // The stream is closed before reading, because File.OpenRead shares for reading only and
        // would fail while the tab still holds a read-write handle.
        tab.CloseStream();

        AbstractWell[][] wells;
        using (Stream s = File.OpenRead(path))
            wells = ParameterFile.ReadParameterFile(s).GetWells();
        // The expected program codes are the ones each cell type code carries. wells[2][2] was
        // never defined.
        AssertWell(wells[0][0], "Cells A", "A1", "A22", "HeLa");
        AssertWell(wells[1][1], "Cells B", "B1", "B22", "Jurkat");
        Assert.False(wells[2][2].Defined);
    }

    [Fact]
    public void ADeveloperParameterFileReadsBackItsWellsAndPulses()
    {
        MainForm main = Ui.LoggedIn(Ui.Operator("dev1", Constants.Profile.developer));
        string path = TempFile(".dp");
        TabPageForm tab = new TabPageForm(main, File.Open(path, FileMode.Create, FileAccess.ReadWrite), path, true);
        Define(tab, 3, 2, "Cells A", "HeLa");
        tab.Save();
        tab.CloseStream();

        DevWell well;
        using (Stream s = File.OpenRead(path))
            well = (DevWell)DevParameterFile.ReadParameterFile(s).GetWells()[3][2];
        AssertWell(well, "Cells A", "A1", "A22", "HeLa");
        // These pulse values come from the developer branch of Define.
        Assert.Equal(200f, well.U1);
        Assert.Equal(100f, well.I2);
    }

    [Fact]
    public void ADeveloperParameterFileKeepsACellTypeCodeWhoseVolumeIsNotTheDefault()
    {
        MainForm main = Ui.LoggedIn(Ui.Operator("dev1", Constants.Profile.developer));
        string path = TempFile(".dp");
        // The new parameter page is created at path, which is later read back from disk.
        Ui.Messages(() => Ui.Call(main, "menuItemNewParameter_Click"), path);
        TabPageParameter page = main.GetParameterTabPage();
        Define(page.TabPageParameterForm, 1, 1, "Cells B", "Jurkat");
        Assert.Empty(Ui.Messages(() => Ui.Call(main, "menuItemSave_Click")));
        // The page is closed so the file can be opened for reading.
        Ui.Invoke(main, "CloseParameterPage", page);

        DevWell well;
        using (Stream s = File.OpenRead(path))
            well = (DevWell)DevParameterFile.ReadParameterFile(s).GetWells()[1][1];
        AssertWell(well, "Cells B", "B1", "B22", "Jurkat");
        // 35 must survive the save and read for "Cells B" rather than be replaced by a default.
        Assert.Equal(35f, well.getVolume());

        // Reopening checks that the editor shows the stored code and program code 2, and not only
        // the raw file.
        Ui.Messages(() => Ui.Call(main, "menuItemOpenParameterF_Click"), path);
        page = main.GetParameterTabPage();
        LabelWell opened = Ui.Get<WellsControl>(page.TabPageParameterForm, "wellsControl").labelWell[1][1];
        Ui.Invoke(main, "CloseParameterPage", page);
        Assert.Equal("Cells B", opened.CellTypeCode);
        Assert.Equal("B22", opened.ProgramCode2);
    }

    [Fact]
    public void AVolumeTheDeveloperSetsInTheVolumeBoxStaysAsSet()
    {
        MainForm main = Ui.LoggedIn(Ui.Operator("dev1", Constants.Profile.developer));
        string path = TempFile(".dp");
        TabPageForm tab = new TabPageForm(main, File.Open(path, FileMode.Create, FileAccess.ReadWrite), path, true);
        Define(tab, 1, 1, "Cells B", "Jurkat");
        Form window = new Form();
        window.Controls.Add(tab);
        // The tab is shown in a real window so the box can take focus. The value is then set while
        // it has focus, as when the developer types in it.
        window.Show();
        NumericUpDown volume = Ui.Get<NumericUpDown>(tab, "numericMultiply");
        volume.Focus();
        volume.Value = 40;
        Assert.Equal(40m, volume.Value);
        window.Close();
    }

    [Fact]
    public void ACompletedTemplateBecomesAParameterFileWithItsWells()
    {
        OperatorProfile dev = Ui.Operator("dev1", Constants.Profile.developer);
        MainForm main = Ui.LoggedIn(dev);
        string template = TempFile(".tp");
        // This constructor, without the bool, makes a template tab.
        TabPageForm tab = new TabPageForm(main, File.Open(template, FileMode.Create, FileAccess.ReadWrite), template);
        Define(tab, 0, 2, "Cells A", "HeLa");
        // Completing must show exactly this one message and leave the file not Editable.
        Assert.Equal(new[] { "The template parameter file is completed and it cannot be modified any more." },
            Ui.Messages(() => Ui.Call(tab, "buttonCompleteTemplatePFile_Click")));
        Assert.False(tab.ParameterFile.Editable);

        string path = TempFile(".up");
        ParameterFile file = (ParameterFile)tab.ParameterFile;
        file.ConvertFromTemplateToParameterFile(path, dev);
        // The converted file is saved through a new TabPageParameter on a stream opened at path.
        TabPageParameter page = new TabPageParameter(main, path, File.Open(path, FileMode.Create, FileAccess.ReadWrite), file);
        page.TabPageParameterForm.Save();
        page.TabPageParameterForm.CloseStream();

        using (Stream s = File.OpenRead(path))
        {
            ParameterFile saved = ParameterFile.ReadParameterFile(s);
            // The saved file must no longer be flagged as a template and must keep its well.
            Assert.False(saved.TemplateFile);
            AssertWell(saved.GetWells()[0][2], "Cells A", "A1", "A22", "HeLa");
        }
    }

    [Fact]
    public void AWellWithoutProgramIsNotDefined()
    {
        MainForm main = Ui.LoggedIn(Ui.Operator("admin", Constants.Profile.administrator));
        string path = TempFile(".up");
        TabPageForm tab = new TabPageForm(main, File.Open(path, FileMode.Create, FileAccess.ReadWrite), path, false);
        LabelWell well = Select(tab, 4, 4);
        // The well gets an amount but no program.
        Ui.Set(tab, "textBoxCellAmount", "1000");
        // Apply must report exactly "Apply well error" and leave the well undefined.
        Assert.Equal(new[] { "Apply well error" }, Ui.Messages(() => Ui.Call(tab, "buttonApply_Click")));
        Assert.False(well.Defined);
        tab.CloseStream();
    }
}
