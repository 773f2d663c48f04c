/*
 * Drives the real frmMain on the settings that SettingsFileTests provides, with no user involved.
 * Open builds the form through FormDriver.Run. Each test then sets controls by name and calls the
 * form's private handlers through FormDriver.Call, checking the messages they return. EditSettings
 * must run before Open because the form reads the stored settings when it is built. Saved results
 * are checked in the settings file, through MMConfigurationManager, or by loading them into the
 * static Parameters the way the service does.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MireRex.Library.Configuration;
using MireRex.Library.SQL;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Console;
using MireRex.SMTPRedirect.Service;
using Xunit;

namespace MireRex.Tests
{
    /// <summary>The configuration console, driven through the real frmMain on the shipped settings.</summary>
    public class ConsoleTests : SettingsFileTests
    {
        /// <summary>
        /// One SmtpSink shared by every test in the class and started only when first needed. Its
        /// port 2603 must match the text that the mail test types into txtSMTPPort.
        /// </summary>
        private static readonly Lazy<SmtpSink> RealSmtp = new Lazy<SmtpSink>(() => new SmtpSink(2603));
        /// <summary>
        /// Assigned by Open and released in Dispose. The Control helper needs it to be set.
        /// </summary>
        private frmMain _form;

        public override void Dispose()
        {
            // The null check covers a test that failed before Open could assign the form.
            base.Dispose();
            if (_form != null) _form.Dispose();
        }

        private frmMain Open()
        {
            // The form is assigned inside the lambda, so it is created inside FormDriver.Run. The
            // empty assertion requires that building it produces no message at all.
            Assert.Empty(FormDriver.Run(() => _form = new frmMain()));
            return _form;
        }

        /// <summary>
        /// Looks up a control by name on the current form. A wrong name or type fails inside
        /// FormDriver.
        /// </summary>
        private T Control<T>(string name)
        {
            return FormDriver.Get<T>(_form, name);
        }

        [Fact]
        public void OpensWithTheStoredSettings()
        {
            Open();

            Assert.Equal("localhost", Control<TextBox>("txtSMTPServer").Text);
            Assert.Equal("2525", Control<TextBox>("txtServiceListeningPort").Text);
            // SelectedValue holds the boxed item value, so it is compared with the int 3 and not
            // with the displayed text.
            Assert.Equal(3, Control<ComboBox>("cboReloadInterval").SelectedValue);
            Assert.True(Control<RadioButton>("rdoLogByXML").Checked);
        }

        [Fact]
        public void SwitchingLanguageRelabelsTheForm()
        {
            Open();
            // Checking a language radio button is enough to relabel the form. Applying the change
            // is not needed.
            Control<RadioButton>("rdoDefaultLanguagePT").Checked = true;
            Assert.Equal("Serviço", Control<TabPage>("tabService").Text);

            Control<RadioButton>("rdoDefaultLanguageEN").Checked = true;
            Assert.Equal("Service", Control<TabPage>("tabService").Text);
        }

        [Fact]
        public void TestMailArrivesAtTheRealSmtpServer()
        {
            var sink = RealSmtp.Value;
            Open();
            // Sends to the shared sink instead of the stored server port.
            Control<TextBox>("txtSMTPPort").Text = "2603";
            Control<TextBox>("txtEMailTestAddess").Text = "tester@example.com";

            // The handler is called with a null sender. Its one and only message must be the
            // success text.
            Assert.Equal(new[] { "Message successfully sent." }, FormDriver.Call(_form, "btnTestRealMail_Click", null, EventArgs.Empty));
            // Waits for the message with the subject "E-Mail Test" and checks that its only
            // recipient is the typed address.
            Assert.Equal(new[] { "tester@example.com" }, sink.WaitFor("E-Mail Test").Recipients);
        }

        [Fact]
        public void TestLoginAnswersFromTheDirectory()
        {
            // Writes a pipe-separated entry for carol in example.local into directory.users beside
            // the test binaries, before the form opens.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "directory.users"), "example.local|carol|Carol Jones\n");
            Open();
            Control<CheckBox>("chkActivateSenderControl").Checked = true;
            Control<RadioButton>("rdoAllowOnlyDomainUsers").Checked = true;
            Control<TextBox>("txtPermissionDomainName").Text = "example.local";

            Control<TextBox>("txtPermissionTestUser").Text = "carol";
            // The expected substring matches the form's own spelling exactly. carol is found in
            // the file, while zed below is not.
            Assert.Contains("sucessfully validated", FormDriver.Call(_form, "btnPermissionTestDomainLogin_Click", null, EventArgs.Empty).Single());
            Control<TextBox>("txtPermissionTestUser").Text = "zed";
            Assert.Contains("WAS NOT validated", FormDriver.Call(_form, "btnPermissionTestDomainLogin_Click", null, EventArgs.Empty).Single());
        }

        [Fact]
        public void UsersAreAddedAndRemoved()
        {
            Open();
            Control<CheckBox>("chkActivateSenderControl").Checked = true;
            Control<RadioButton>("rdoAllowUsersList").Checked = true;
            var grid = Control<DataGridView>("lstPermissionAddedUsers");

            Control<TextBox>("txtPermissionUserLogin").Text = "Alice";
            // "Alice" is stored lowercased as "alice" in the first grid row, and no message is
            // shown.
            Assert.Empty(FormDriver.Call(_form, "btnPermissionAddUserLogin_Click", null, EventArgs.Empty));
            Assert.Equal("alice", grid.Rows[0].Cells[0].Value);

            Control<TextBox>("txtPermissionUserLogin").Text = "";
            // An empty login produces exactly one message and adds no row, so the count stays at
            // 1.
            Assert.Single(FormDriver.Call(_form, "btnPermissionAddUserLogin_Click", null, EventArgs.Empty));
            Assert.Equal(1, grid.Rows.Count);

            // A content click on column 1 of row 0 removes that row.
            FormDriver.Call(_form, "lstPermissionAddedUsers_CellContentClick", null, new DataGridViewCellEventArgs(1, 0));
            Assert.Equal(0, grid.Rows.Count);
        }

        [Theory]
        [InlineData("Allowed", "btnDestinationPermissionAddAllwedDomain_Click", "lstDestinationPermissionAddedAllowedDomains")]
        [InlineData("Denied", "btnDestinationPermissionAddDeniedDomain_Click", "lstDestinationPermissionAddedDeniedDomains")]
        public void DomainsAreAddedAndRemovedAndShortOnesRefused(string list, string addHandler, string gridName)
        {
            Open();
            Control<CheckBox>("chkActivateDestinationControl").Checked = true;
            // Control names are built from the list argument. For example, "Allowed" gives
            // chkActivateDestinationPermissionAllowedDomainList.
            Control<CheckBox>("chkActivateDestinationPermission" + list + "DomainList").Checked = true;
            var input = Control<TextBox>("txtDestinationPermission" + list + "Domain");
            var grid = Control<DataGridView>(gridName);

            input.Text = "a.c";
            // "a.c" has 3 characters and is refused with the "at least 4" message, while
            // "example.com" with 11 characters is accepted below.
            Assert.Contains("at least 4", FormDriver.Call(_form, addHandler, null, EventArgs.Empty).Single());
            input.Text = "example.com";
            Assert.Empty(FormDriver.Call(_form, addHandler, null, EventArgs.Empty));
            Assert.Equal("example.com", grid.Rows[0].Cells[0].Value);

            // The removal handler's name is the grid name plus "_CellContentClick".
            FormDriver.Call(_form, gridName + "_CellContentClick", null, new DataGridViewCellEventArgs(1, 0));
            Assert.Equal(0, grid.Rows.Count);
        }

        [Fact]
        public void XmlLogFolderIsPickedInTheFolderDialog()
        {
            Open();
            // The test presets the dialog's SelectedPath and expects btnLogXMLFind_Click to copy
            // it into txtLogXMLPath.
            FormDriver.Get<FolderBrowserDialog>(_form, "fbdOpen").SelectedPath = "/var/tmp";

            FormDriver.Call(_form, "btnLogXMLFind_Click", null, EventArgs.Empty);

            Assert.Equal("/var/tmp", Control<TextBox>("txtLogXMLPath").Text);
        }

        [Fact]
        public void SqlTestAndDatabaseCreationShowTheirFailureWithNoServer()
        {
            Open();
            Control<RadioButton>("rdoLogBySQL").Checked = true;
            // A name that does not resolve (a server that answers nothing makes Mono's client wait for the whole 100 s timeout).
            Control<TextBox>("txtLogSQLServer").Text = "sqlserver.invalid";

            // Each handler returns a single message: the test reports a failed final result, and
            // the database creation reports that no connection opened.
            Assert.Contains("Final Result: Fail.", FormDriver.Call(_form, "btnLogTestSQLConfiguration_Click", null, EventArgs.Empty).Single());
            Assert.Contains("can not open an conneciton", FormDriver.Call(_form, "btnLogCreateDatabase_Click", null, EventArgs.Empty).Single());
        }

        [Fact]
        public void ApplyAllWritesSettingsTheServiceReads()
        {
            Open();
            Control<TextBox>("txtSMTPPassword").Text = "smtp-secret";
            Control<CheckBox>("chkActivateSenderControl").Checked = true;
            Control<RadioButton>("rdoAllowUsersList").Checked = true;
            Control<TextBox>("txtPermissionUserLogin").Text = "alice";
            FormDriver.Call(_form, "btnPermissionAddUserLogin_Click", null, EventArgs.Empty);
            Control<CheckBox>("chkActivateDestinationControl").Checked = true;
            Control<CheckBox>("chkActivateDestinationPermissionDeniedDomainList").Checked = true;
            Control<TextBox>("txtDestinationPermissionDeniedDomain").Text = "evil.com";
            FormDriver.Call(_form, "btnDestinationPermissionAddDeniedDomain_Click", null, EventArgs.Empty);
            Control<RadioButton>("rdoLogSQLAuthenticationBySQL").Checked = true;
            Control<TextBox>("txtLogSQLLogin").Text = "sa";
            Control<TextBox>("txtLogSQLLoginPassword").Text = "sql-secret";
            Control<TextBox>("txtLogXMLPath").Text = "/var/tmp/console-test-log";

            // Saves every tab at once. Apart from the SQL and log settings, the values set above
            // come from the user and domain handlers run earlier in this test.
            Assert.Equal(new[] { "Configuration Saved with success." }, FormDriver.Call(_form, "btnApplayAllChanges_Click", null, EventArgs.Empty));

            // Neither password may appear in plain text in the saved file.
            string saved = File.ReadAllText(SettingsFile);
            Assert.DoesNotContain("smtp-secret", saved);
            Assert.DoesNotContain("sql-secret", saved);
            // Runs the service's private LoadConfiguration on a fresh MMSMTPService, which fills
            // the static Parameters from the file just written. The plain passwords coming back
            // shows they were stored in a form that can be read back.
            typeof(MMSMTPService).GetMethod("LoadConfiguration", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new MMSMTPService(), null);
            Assert.Equal("smtp-secret", Parameters.REAL_SMTP_PASSWORD);
            Assert.True(Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL);
            // The users-list choice means domain users are not allowed.
            Assert.False(Parameters.PERMISSION_ALLOW_USERS_FROM_DOMAIN);
            Assert.Equal(new[] { "alice" }, Parameters.PERMISSION_LIST_USERS);
            Assert.Equal(new[] { "evil.com" }, Parameters.PERMISSION_DENIED_DOMAINS);
            // Nothing in this test sets the log switch, so this value comes from the stored
            // settings carried through the save.
            Assert.True(Parameters.LOG_ACTIVATE_LOG);
            Assert.Equal("/var/tmp/console-test-log", Parameters.LOG_XML_PATH);
            Assert.Equal("sql-secret", Parameters.LOG_SQL_SERVER.SQLUserPassword);
        }

        [Fact]
        public void LogTabStoresItsOwnLogSwitch()
        {
            Open();
            // The sender-control switch is changed too, but only the Log item's own ActivateLog is
            // checked after applying the log tab.
            Control<CheckBox>("chkActivateSenderControl").Checked = true;
            Control<CheckBox>("chkActivateLog").Checked = false;

            FormDriver.Call(_form, "btnLogApplyChanges_Click", null, EventArgs.Empty);

            Assert.Equal("False", new MMConfigurationManager().GetItem("Log").GetSubItem("ActivateLog").Value);
        }

        [Fact]
        public void LogTabKeepsTheStoredSqlPasswordWhenSwitchedToWindowsAuthentication()
        {
            // Encrypts "sql-secret" through ConnectionString, with the same Server and Database
            // used when decrypting below.
            string stored = new ConnectionString { Server = "localhost", Database = "MireRexSMTPRedirect", SQLUserPassword = "sql-secret" }.SQLUserEncryptedPassword;
            // Stores SQL authentication with that encrypted password before the form loads.
            EditSettings(settings =>
            {
                settings.GetItem("Log").GetSubItem("SQLAuthenticationType").Value = "SQL";
                settings.GetItem("Log").GetSubItem("SQLLogin").Value = "sa";
                settings.GetItem("Log").GetSubItem("SQLPassword").Value = stored;
            });
            Open();
            Control<RadioButton>("rdoLogSQLAuthenticationByWindows").Checked = true;

            Assert.Equal(new[] { "Configuration Saved with success." }, FormDriver.Call(_form, "btnLogApplyChanges_Click", null, EventArgs.Empty));

            var log = new MMConfigurationManager().GetItem("Log");
            Assert.Equal("TrustedConnection", log.GetSubItem("SQLAuthenticationType").Value);
            // After switching to Windows authentication and saving, the stored value is still
            // encrypted, and decrypting it returns the original password, so it was kept.
            Assert.NotEqual("sql-secret", log.GetSubItem("SQLPassword").Value);
            Assert.Equal("sql-secret", new ConnectionString { Server = "localhost", Database = "MireRexSMTPRedirect", SQLUserEncryptedPassword = log.GetSubItem("SQLPassword").Value }.SQLUserPassword);
        }

        [Fact]
        public void ControlsUnderASwitchThatIsOffAreDisabled()
        {
            // Sets Domain users and turns the log off before Open, so the form starts from these
            // values.
            EditSettings(settings =>
            {
                settings.GetItem("Permission").GetSubItem("AllowUsersFrom").Value = "Domain";
                settings.GetItem("Log").GetSubItem("ActivateLog").Value = "False";
            });
            Open();

            // The domain controls, the allowed-domain input and every log control are disabled
            // while their switches are off.
            Assert.False(Control<TextBox>("txtPermissionDomainName").Enabled);
            Assert.False(Control<Button>("btnPermissionTestDomainLogin").Enabled);
            Assert.False(Control<TextBox>("txtDestinationPermissionAllowedDomain").Enabled);
            Assert.False(Control<RadioButton>("rdoLogBySQL").Enabled);
            Assert.False(Control<RadioButton>("rdoLogByXML").Enabled);
            Assert.False(Control<TextBox>("txtLogXMLPath").Enabled);

            // Toggling chkActivateLog enables its controls at once, and turning it off again
            // disables them.
            Control<CheckBox>("chkActivateLog").Checked = true;
            Assert.True(Control<RadioButton>("rdoLogBySQL").Enabled);
            Assert.True(Control<TextBox>("txtLogXMLPath").Enabled);
            Control<CheckBox>("chkActivateLog").Checked = false;
            Assert.False(Control<RadioButton>("rdoLogByXML").Enabled);
        }
    }
}
