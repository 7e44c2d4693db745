/*
 * Tests the account, password and settings dialogs. Each test fills a dialog's named controls,
 * invokes its click handler, and checks the operator list or settings object that the dialog was
 * given. Each test starts from its own one-administrator list, so no state passes between tests.
 */
using System.Collections;
using System.Windows.Forms;
using RALRIRA;
using RALRIRA.Utils;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// The only account is the administrator "admin", whose stored hash comes from "secret12".
    /// </summary>
    static ArrayList Operators()
    {
        ArrayList operators = new ArrayList();
        operators.Add(new OperatorProfile("admin", Functions.CalculateMD5("secret12"), Constants.Profile.administrator, new Sett()));
        return operators;
    }

    [Fact]
    public void ProfilesManagementAddsAnAccountThatLogsInAndLocksIt()
    {
        ArrayList operators = Operators();
        ProfilesManagementForm form = new ProfilesManagementForm(Constants.Profile.administrator, "admin", operators);
        Ui.Set(form, "textBoxNewLogin", "dev1");
        Ui.Set(form, "textBoxNewPassword1", "devpass1");
        Ui.Set(form, "textBoxNewPassword2", "devpass1");
        // The assertions below expect index 1 to give the developer profile.
        Ui.Get<ComboBox>(form, "comboNewProfile").SelectedIndex = 1;
        Assert.Empty(Ui.Messages(() => Ui.Call(form, "buttonAdd_Click")));

        OperatorProfile dev = Functions.GetProfile(operators, "dev1");
        Assert.Equal(Constants.Profile.developer, dev.Profile);
        // A new account must get settings with a positive autosave interval.
        Assert.True(dev.settings.autosaveInterval > 0);
        Assert.True(Functions.VerifyPassword(operators, "dev1", "devpass1"));
        // Passwords are stored salted: the same password is stored differently for another account.
        Ui.Set(form, "textBoxNewLogin", "dev2");
        Ui.Set(form, "textBoxNewPassword1", "devpass1");
        Ui.Set(form, "textBoxNewPassword2", "devpass1");
        Assert.Empty(Ui.Messages(() => Ui.Call(form, "buttonAdd_Click")));
        Assert.NotEqual(dev.HashPassword, Functions.GetProfile(operators, "dev2").HashPassword);
        Assert.True(Functions.VerifyPassword(operators, "dev2", "devpass1"));

        // The form is shown so the list selection and the check box raise their events. Items[1]
        // is expected to be dev1, after admin.
        form.Show();
        Ui.Get<ListView>(form, "listViewAccounts").Items[1].Selected = true;
        Ui.Get<CheckBox>(form, "checkBoxLocked").Checked = true;
        // Locking takes effect when the box is checked, with no OK step.
        Assert.True(Functions.IsLockedAccount(operators, "dev1"));
        form.Close();
    }

    [Fact]
    public void ProfilesManagementRefusesABadOrExistingLogin()
    {
        ArrayList operators = Operators();
        ProfilesManagementForm form = new ProfilesManagementForm(Constants.Profile.administrator, "admin", operators);
        Ui.Set(form, "textBoxNewLogin", "dev1");
        Ui.Set(form, "textBoxNewPassword1", "devpass1");
        Ui.Set(form, "textBoxNewPassword2", "devpass2");
        // The dialog reports mismatched passwords first, then an existing login.
        Assert.Equal(new[] { "Both passwords must be equal!" }, Ui.Messages(() => Ui.Call(form, "buttonAdd_Click")));
        Ui.Set(form, "textBoxNewLogin", "admin");
        Ui.Set(form, "textBoxNewPassword2", "devpass1");
        Assert.Equal(new[] { "Account admin already exists!" }, Ui.Messages(() => Ui.Call(form, "buttonAdd_Click")));
        Ui.Set(form, "textBoxNewLogin", "abc");
        Assert.Single(Ui.Messages(() => Ui.Call(form, "buttonAdd_Click")));
        // None of the three refused attempts added an account.
        Assert.Single(operators);
    }

    [Fact]
    public void ChangePasswordNeedsMatchingAcceptedEntries()
    {
        ArrayList operators = Operators();
        ChangePasswordForm form = new ChangePasswordForm(operators, "admin");
        Ui.Set(form, "oldPassword", "secret12");
        Ui.Set(form, "newPassword1", "abc");
        Ui.Set(form, "newPassword2", "abc");
        // The short password is refused first, then the mismatch between "secret34" and "abc".
        // Commit stays false, and the old password still verifies.
        Assert.Single(Ui.Messages(() => Ui.Call(form, "buttonOK_Click")));
        Ui.Set(form, "newPassword1", "secret34");
        Assert.Single(Ui.Messages(() => Ui.Call(form, "buttonOK_Click")));
        Assert.False(form.Commit);
        Assert.True(Functions.VerifyPassword(operators, "admin", "secret12"));

        Ui.Set(form, "newPassword2", "secret34");
        Assert.Empty(Ui.Messages(() => Ui.Call(form, "buttonOK_Click")));
        Assert.True(form.Commit);
        Assert.True(Functions.VerifyPassword(operators, "admin", "secret34"));
    }

    [Fact]
    public void SettingsAndErrorHandlingKeepTheEditsMadeInTheirDialogs()
    {
        OperatorProfile op = (OperatorProfile)Operators()[0];
        new SettingsForm(op.settings, "admin", Constants.SettingMode.modeInit);
        SettingsForm settings = new SettingsForm(op.settings, "admin", Constants.SettingMode.modeChange);
        // Settings are applied only by buttonOK_Click on the modeChange form.
        Ui.Set(settings, "numericRunInterrErr", "2");
        Ui.Set(settings, "numericRunNonInterrErr", "3");
        Ui.Set(settings, "numericExperCompleted", "300");
        Ui.Set(settings, "numericAutosaveInterval", "7");
        Ui.Get<CheckBox>(settings, "checkBoxRetainer").Checked = true;
        Ui.Call(settings, "buttonOK_Click");
        // Typing 300 yields 255, so volumes are held to the byte range.
        Assert.Equal(new byte[] { 2, 3, 255, 7 }, new[] { op.settings.runInterrErrVolume, op.settings.runNonInterrErrVolume, op.settings.experCompletedVolume, op.settings.autosaveInterval });
        Assert.True(op.settings.retainerAutOpens);

        ErrorHandlingForm errors = new ErrorHandlingForm(op);
        // Unchecking item 1 clears interrupError for that error only, and error 0 stays set.
        Ui.Get<CheckedListBox>(errors, "checkedListBoxErrors").SetItemChecked(1, false);
        Ui.Call(errors, "buttonOK_Click");
        Assert.False(((DevError)op.errorHandling.errors[1]).interrupError);
        Assert.True(((DevError)op.errorHandling.errors[0]).interrupError);
    }

    [Fact]
    public void FileSoundSettingsKeepTheVolumesTypedInTheirDialog()
    {
        FileSettingsForm form = new FileSettingsForm(new FileSettings(new Sett()), true);
        Ui.Set(form, "numericInterrErr", "4");
        Ui.Set(form, "numericNonInterrErr", "5");
        Ui.Set(form, "numericCompleted", "999");
        Ui.Call(form, "buttonOK_Click");
        // As in the settings dialog, 999 typed is kept as 255.
        Assert.Equal(new byte[] { 4, 5, 255 }, new[] { form.fileSettings.runInterrErrVolume, form.fileSettings.runNonInterrErrVolume, form.fileSettings.experCompletedVolume });
    }
}
