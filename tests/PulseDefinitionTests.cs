/*
 * Exercises pulse definition import and custom cell type codes end to end. A plain-text definition
 * from the test data folder is encrypted through the developer dialog into a temporary .pd file
 * and parsed. Codes are then added, changed and deleted through the customize dialog, driven by
 * Ui. Saved state is checked by a BinaryFormatter round trip of CtcPc, and visibility by the list
 * a new dialog fills for each login.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using RALRIRA;
using Xunit;

public class PulseDefinitionTests
{
    /// <summary>
    /// Test data is read from a data folder beside the test assembly, so the files must be copied
    /// to the output directory.
    /// </summary>
    static string Data(string name) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name); }

    // Encrypts a plain-text file with the developer's Encrypt file dialog and parses the result.
    public static ProgramPulseDef EncryptAndImport(string plainText)
    {
        // A fresh GUID name keeps repeated runs from reading each other's encrypted file.
        string pd = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pd");
        EncryptFilePulseDef form = new EncryptFilePulseDef();
        Ui.Set(form, "textBoxSource", Data(plainText));
        Ui.Set(form, "textBoxTarget", pd);
        // Messages closes any message box the encrypt handler opens so that the call returns. The
        // texts of those boxes are not checked here.
        Ui.Messages(() => Ui.Call(form, "buttonEncrypt_Click"));
        return new PulseDefParser().Parsefile(pd);
    }

    [Fact]
    public void AnEncryptedDefinitionImportsItsPulsesSolutionsAndCellTypeCodes()
    {
        ProgramPulseDef def = EncryptAndImport("pulsedef.txt");
        Assert.Equal("1.2", def.Version);
        Assert.Equal(2, def.Program1pulse.Count);
        Assert.Equal(2, def.Program2pulse.Count);
        Assert.Equal(2, def.Solution.Count);
        // Index 1 is the second cell type code in the file. The expected values come from
        // pulsedef.txt in the data folder.
        CellTypeCode cells = (CellTypeCode)def.CellTypeCode[1];
        Assert.Equal("Cells B", cells.ToString());
        Assert.Equal("B1", cells.Program1Pulse);
        Assert.Equal("B22", cells.Program2Pulse);
        Assert.Equal(35, cells.Volume);
        Assert.Equal(300, ((Pulse1)def.Program1pulse[1]).u1);
    }

    [Fact]
    public void AValueOutOfRangeRefusesTheDefinition()
    {
        // ThrowsAny accepts any exception type, so only the message text ties the failure to the
        // U1 range check.
        Exception e = Assert.ThrowsAny<Exception>(() => EncryptAndImport("pulsedef-bad.txt"));
        Assert.Contains("U1 out of range", e.Message);
    }

    // Adds the code "My cells" of login in the Edit dialog, shared with all users or not.
    static CustomizeCellTypeCodeForm AddCode(CtcPc ctcPc, string login, bool shared)
    {
        CustomizeCellTypeCodeForm form = new CustomizeCellTypeCodeForm(ctcPc, login);
        Ui.Call(form, "bNew_Click");
        Ui.Set(form, "textBoxCellTypeCode", "My cells");
        // Indexes 0 and 1 pick the first and second entries of each list. The next tests expect
        // these to be A1, B22 and solution 2.
        Ui.Get<ComboBox>(form, "comboBoxPulse1").SelectedIndex = 0;
        Ui.Get<ComboBox>(form, "comboBoxPulse2").SelectedIndex = 1;
        Ui.Get<ComboBox>(form, "comboBoxSolution").SelectedIndex = 1;
        Ui.Get<CheckBox>(form, "checkBoxAllUsers").Checked = shared;
        // An empty list means Apply opened no message box.
        Assert.Empty(Ui.Messages(() => Ui.Call(form, "bApply_Click")));
        return form;
    }

    [Fact]
    public void ACustomCodeIsSavedWithTheDefinitionsAndShownOnlyToItsCreator()
    {
        CtcPc ctcPc = new CtcPc();
        ctcPc.UpdateProgramPulseDef(EncryptAndImport("pulsedef.txt"));
        AddCode(ctcPc, "dev1", false);

        MemoryStream file = new MemoryStream();
        // Serialising CtcPc and reading it back checks that the custom code survives binary
        // serialisation with all its fields.
        new BinaryFormatter().Serialize(file, ctcPc);
        file.Position = 0;
        CtcPc saved = (CtcPc)new BinaryFormatter().Deserialize(file);
        CellTypeCodeInterface code = saved.GetCtc("My cells", 0);
        Assert.True(code.IsCustomCtc());
        Assert.Equal("A1", code.Program1Pulse);
        Assert.Equal("B22", code.Program2Pulse);
        Assert.Equal(2, code.SolutionId);

        // A new dialog for each login lists only the codes that login may see: one for the creator
        // and none for another user, because the code was not shared.
        Assert.Single(Ui.Get<ListBox>(new CustomizeCellTypeCodeForm(saved, "dev1"), "listBoxCellTypeCodes").Items);
        Assert.Empty(Ui.Get<ListBox>(new CustomizeCellTypeCodeForm(saved, "admin"), "listBoxCellTypeCodes").Items);
    }

    [Fact]
    public void ASharedCodeStaysSharedAndEachUserChangesAndDeletesTheirOwnCodeOfAName()
    {
        CtcPc ctcPc = new CtcPc();
        ctcPc.UpdateProgramPulseDef(EncryptAndImport("pulsedef.txt"));
        CustomizeCellTypeCodeForm form = AddCode(ctcPc, "dev1", true);
        Assert.True(Ui.Get<CheckBox>(form, "checkBoxAllUsers").Checked);
        Ui.Call(form, "Change_Click");
        Ui.Set(form, "textBoxComment", "changed");
        Assert.Empty(Ui.Messages(() => Ui.Call(form, "bApply_Click")));
        CustomizedCellTypeCode code = (CustomizedCellTypeCode)Assert.Single(ctcPc.CustomizedCellTypeCodeList);
        Assert.Equal("changed", code.cTCComment);
        Assert.True(code.cTCAvailableForAll);

        // Clearing the list removes the shared code, so the second half works only with same-named
        // codes of dev2 and dev1.
        ctcPc.CustomizedCellTypeCodeList.Clear();
        AddCode(ctcPc, "dev2", false);
        form = AddCode(ctcPc, "dev1", false);
        Assert.True(Ui.Get<Button>(form, "bDelete").Enabled);
        // Deleting from dev1's dialog must remove only dev1's My cells. That leaves dev2's code of
        // the same name as the single entry.
        Ui.Call(form, "bDelete_Click");
        Assert.Empty(Ui.Messages(() => Ui.Call(form, "bApply_Click")));
        Assert.Equal("dev2", ((CustomizedCellTypeCode)Assert.Single(ctcPc.CustomizedCellTypeCodeList)).cTCCreatedby);
    }
}
