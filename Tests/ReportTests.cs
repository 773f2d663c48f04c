/*
 * Checks the report side against an XML log that the relay itself writes. A class fixture runs a
 * listener with XML logging on, sends three messages and waits for their files. The tests then
 * query that log through XMLManager directly, or drive the main form by calling its private
 * handlers. Form tests first rewrite the settings file through the inherited EditSettings so the
 * form reads the fixture's folder. They then check the viewer's data set and the message box texts
 * each handler showed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Common.Socket;
using MireRex.SMTPRedirect.DataAccessLayer;
using MireRex.SMTPRedirect.ResportManager;
using Xunit;

namespace MireRex.Tests
{
    /// <summary>An XML log written by the relay itself: three messages taken by a listener on port 2604.</summary>
    public class ReportLogFixture
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "mirerex-reports-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Starts a sink and a listener on their own ports and points the relay's static settings
        /// at them, with XML logging into Folder.
        /// </summary>
        public ReportLogFixture()
        {
            new SmtpSink(2605);
            var listener = new SMTPListener(2604);
            listener.start();
            Parameters.REAL_SMTP_SENDER = "relay@localhost";
            Parameters.REAL_SMTP_SERVER = "localhost";
            Parameters.REAL_SMTP_PORT = 2605;
            Parameters.REAL_SMTP_USER = "";
            Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL = false;
            Parameters.PERMISSION_ACTIVATE_DESTINATION_CONTROL = false;
            Parameters.LOG_ACTIVATE_LOG = true;
            Parameters.LOG_TYPE_SQL = false;
            Parameters.LOG_SAVE_ATTACHMENTS = true;
            Parameters.LOG_XML_PATH = Folder;

            // The first message has two envelope recipients, one attachment and priority 1. The
            // second has one recipient, and the third comes from another login and domain. All
            // report counts below rest on these three.
            Smtp.Send(2604, "alice", "alice@example.org", new[] { "bob@example.com", "carol@example.net" },
                "From: Alice <alice@example.org>\nTo: Bob <bob@example.com>\nCc: carol@example.net\nSubject: first\nX-Priority: 1 (Highest)\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"----=_mix\"\n\n------=_mix\nContent-Type: text/plain; charset=us-ascii\n\nWith a file.\n\n" +
                "------=_mix\nContent-Type: text/plain; name=\"notes.txt\"\nContent-Transfer-Encoding: base64\nContent-Disposition: attachment; filename=\"notes.txt\"\n\n" +
                "Zmlyc3QgYXR0YWNobWVudA==\n\n------=_mix--\n");
            Smtp.Send(2604, "alice", "alice@example.org", new[] { "dave@example.com" },
                "From: Alice <alice@example.org>\nTo: dave@example.com\nSubject: second\n\nHello Dave.\n");
            Smtp.Send(2604, "mallory", "mallory@other.org", new[] { "eve@other.org" },
                "From: Mallory <mallory@other.org>\nTo: eve@other.org\nSubject: third\n\nHello Eve.\n");

            // The listener is stopped and logging turned back off only once all three files exist.
            Wait.Until(() => Files().Length >= 3);
            listener.stop();
            Parameters.LOG_ACTIVATE_LOG = false;
        }

        public string[] Files()
        {
            // Searches all subfolders, since logs sit in day and hour folders; a missing folder
            // gives an empty array rather than an exception.
            return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.xml", SearchOption.AllDirectories) : new string[0];
        }
    }

    public class ReportTests : SettingsFileTests, IClassFixture<ReportLogFixture>
    {
        private static readonly DateTime Today = DateTime.Today;
        /// <summary>
        /// The last second of today, so a range from Today to here covers the whole day.
        /// </summary>
        private static readonly DateTime EndOfToday = DateTime.Today.AddDays(1).AddSeconds(-1);
        private readonly ReportLogFixture _log;
        private frmMain _form;

        public ReportTests(ReportLogFixture log)
        {
            _log = log;
        }

        /// <summary>
        /// The form is disposed after the base class has cleaned up.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_form != null) _form.Dispose();
        }

        private XMLManager Xml
        {
            // A new manager on each use, always on the fixture's folder.
            get { return new XMLManager(_log.Folder); }
        }

        [Fact]
        public void DescriptiveReportListsEachLoggedMessage()
        {
            var messages = Xml.GetMessages(StartSentDate: Today, EndSentDate: EndOfToday, IncludeAttachments: true, IsSourceXML: true);

            Assert.Equal(new[] { "first", "second", "third" }, messages.Select(m => m.Subject).OrderBy(s => s));
            var first = messages.Single(m => m.Subject == "first");
            Assert.Equal("notes.txt", first.Attachments.Single().Name);
            // Both envelope recipients of the first message become its destinations.
            Assert.Equal(new[] { "bob@example.com", "carol@example.net" }, first.Destinations.Select(d => d.Recipient.EMail).OrderBy(e => e));
        }

        [Fact]
        public void AnalyticalReportCountsMessagesPerSenderAndDay()
        {
            var rows = Xml.GetAnalyticalReport(StartSentDate: Today, EndSentDate: EndOfToday, IsSourceXML: true, IsReportLanguageEN: false);

            // Two messages came from the first sender and one from the other, all on the same day.
            Assert.Equal(new[] { "alice@example.org:2", "mallory@other.org:1" }, rows.Select(r => r.SenderEmail + ":" + r.Quantity).OrderBy(r => r));
            // With IsReportLanguageEN false, the formatted date starts day first.
            Assert.All(rows, r => Assert.Equal(Today.ToString("dd/MM/yyyy"), r.FormatedSentDate.Substring(0, 10)));
        }

        [Fact]
        public void ByDestinationReportCountsMessagesPerDestinationDomain()
        {
            var rows = Xml.GetByDestinationReport(StartSentDate: Today, EndSentDate: EndOfToday, IsSourceXML: true, IsReportLanguageEN: false);

            // example.com counts the first message's To recipient and the second message,
            // example.net the first message's Cc recipient, other.org the third.
            Assert.Equal(new[] { "example.com:2", "example.net:1", "other.org:1" }, rows.Select(r => r.DestinationDomain + ":" + r.Quantity).OrderBy(r => r));
            Assert.All(rows, r => Assert.Equal(Today.ToString("dd/MM/yyyy"), r.FormatedSentDate.Substring(0, 10)));
        }

        [Fact]
        public void UserDomainAndPriorityFiltersNarrowTheXmlReport()
        {
            Func<List<string>, List<string>, List<short>, string[]> subjects = (users, domains, priorities) =>
                Xml.GetMessages(StartSentDate: Today, EndSentDate: EndOfToday, OriginatingUsers: users, DestinationEMailDomains: domains, Priorities: priorities, IsSourceXML: true)
                    .Select(m => m.Subject).OrderBy(s => s).ToArray();

            // Only the listed login's two messages remain.
            Assert.Equal(new[] { "first", "second" }, subjects(new List<string> { "alice" }, null, null));
            // Only the first message has a recipient in example.net.
            Assert.Equal(new[] { "first" }, subjects(null, new List<string> { "example.net" }, null));
            // Only the first message carried X-Priority 1.
            Assert.Equal(new[] { "first" }, subjects(null, null, new List<short> { 1 }));
        }

        [Fact]
        public void MessageIdOfAnXmlMessageCarriesItsOwnSentDate()
        {
            // A message logged on an earlier day, as the relay would have filed it then.
            DateTime earlier = Today.AddDays(-3).AddHours(10);
            // A folder of its own lets an XMLManager read this one copied message alone.
            string folder = Path.Combine(_log.Folder, "earlier");
            string hourFolder = Path.Combine(folder, earlier.ToString("yyyy-MM-dd"), earlier.ToString("HH"));
            Directory.CreateDirectory(hourFolder);
            var logged = XElement.Load(_log.Files().First());
            logged.Element("Library").Element("Mailer").Element("Date").Value = earlier.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            // The file name follows the relay's pattern: date and time to the millisecond, an
            // underscore and a login part.
            logged.Save(Path.Combine(hourFolder, earlier.ToString("yyyy-MM-dd_HH-mm-ss-fff") + "_YWxpY2U=.xml"));

            var message = new XMLManager(folder).GetMessages(StartSentDate: earlier.Date, EndSentDate: earlier.Date.AddDays(1).AddSeconds(-1), IsSourceXML: true).Single();

            // The ID is built from the message's own sent day, not today, followed by a six-digit
            // number, 000001 for the first message of that day.
            Assert.Equal(earlier.ToString("yyyyMMdd") + "000001", message.MessageID);
            // From half past the hour before to ten past its own hour: its hour's folder is read too.
            Assert.Single(new XMLManager(folder).GetMessages(StartSentDate: earlier.AddMinutes(-30), EndSentDate: earlier.AddMinutes(10), IsSourceXML: true));
        }

        /// <summary>
        /// Points the settings file at the fixture's log, applies the test's changes, then builds
        /// the form and runs its Load handler. The texts it showed must equal expectedBoxes, so
        /// with none given the load must show nothing.
        /// </summary>
        private void Open(Action<MireRex.Library.Configuration.MMConfigurationManager> settings, params string[] expectedBoxes)
        {
            EditSettings(s =>
            {
                s.GetItem("Log").GetSubItem("XMLPath").Value = _log.Folder;
                settings(s);
            });
            _form = new frmMain();
            Assert.Equal(expectedBoxes, FormDriver.Call(_form, "frmMain_Load", null, EventArgs.Empty));
        }

        private T Control<T>(string name)
        {
            return FormDriver.Get<T>(_form, name);
        }

        private DataSet Viewed()
        {
            var report = Control<CrystalReportViewer>("crViewer").ReportSource as ReportDocument;
            // Null until a report has been put in the viewer.
            return report == null ? null : report.DataSource;
        }

        [Theory]
        [InlineData("rdoDescriptive", "Messages", 3)]
        [InlineData("rdoAnalytical", "Analytical", 2)]
        [InlineData("rdoByDestination", "ByDestination", 3)]
        public void GeneratedReportIsShownInTheViewer(string reportType, string table, int rows)
        {
            Open(s => { });
            // The checked radio button picks the report type.
            Control<RadioButton>(reportType).Checked = true;

            var boxes = FormDriver.Call(_form, "btnGenerate_Click", null, EventArgs.Empty);

            Assert.Single(boxes);
            // Three messages, two senders and three destination domains, matching the direct
            // queries above.
            Assert.Equal(rows, Viewed().Tables[table].Rows.Count);
        }

        [Fact]
        public void EmptyRangeSaysThereIsNoData()
        {
            Open(s => { });
            // A range in a year with no logged messages.
            Control<TextBox>("txtDatesStartDate").Text = "01/01/2001";
            Control<TextBox>("txtDatesEndDate").Text = "01/31/2001";

            Assert.Contains("There is no data with passed filter.", FormDriver.Call(_form, "btnGenerate_Click", null, EventArgs.Empty));
            Assert.Null(Viewed());
        }

        [Fact]
        public void BadDateIsReportedWithItsBoxInRed()
        {
            Open(s => { });
            // No order of day and month gives a valid date from this text.
            Control<TextBox>("txtDatesStartDate").Text = "13/45/2026";

            Assert.Contains("must have a valid Date", FormDriver.Call(_form, "btnGenerate_Click", null, EventArgs.Empty).Single());
            // The failing box is coloured with the library's error colour.
            Assert.Equal(MireRex.Library.Color.Constants.ERROR, Control<TextBox>("txtDatesStartDate").BackColor);
        }

        [Theory]
        [InlineData("en-US", "3/17/2026", 3, 17)]
        [InlineData("pt-BR", "5/12/2026", 12, 5)]
        public void DatesAreReadInTheLanguagesOrder(string language, string text, int month, int day)
        {
            // en-US reads the month first and pt-BR the day first, so 5/12 is the twelfth of May
            // under pt-BR.
            Open(s => s.GetItem("Language").Value = language);
            var date = Control<TextBox>("txtDatesStartDate");
            var hour = Control<TextBox>("txtDatesStartHour");
            date.Text = text;

            // GetDate is private, so it is reached by reflection and given the date and hour
            // boxes.
            var read = (DateTime?)_form.GetType().GetMethod("GetDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(_form, new object[] { date, hour });

            Assert.Equal(new DateTime(2026, month, day), read.Value.Date);
        }

        [Fact]
        public void CheckedUsersOfTheUserListFilterTheReport()
        {
            Open(s =>
            {
                s.GetItem("Permission").GetSubItem("ActivateSenderControl").Value = "True";
                s.GetItem("Permission").GetSubItem("ListUsers").SubItem.Add(new MireRex.Library.Configuration.ConfigurationItem { Name = "user", Value = "alice" });
                s.GetItem("Permission").GetSubItem("ListUsers").SubItem.Add(new MireRex.Library.Configuration.ConfigurationItem { Name = "user", Value = "mallory" });
            });
            var users = Control<CheckedListBox>("chkListOrigitingUsers");
            // Unchecking a user drops that user's message from the report.
            users.SetItemChecked(users.Items.IndexOf("mallory"), false);

            FormDriver.Call(_form, "btnGenerate_Click", null, EventArgs.Empty);

            Assert.Equal(new[] { "first", "second" }, Viewed().Tables["Messages"].Rows.Cast<DataRow>().Select(r => (string)r["Subject"]).OrderBy(s => s));
        }

        [Fact]
        public void DomainModeListsTheDirectoryUsers()
        {
            // The same directory file the relay tests write, with one user for example.local.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "directory.users"), "example.local|carol|Carol Jones\n");
            Open(s =>
            {
                s.GetItem("Permission").GetSubItem("ActivateSenderControl").Value = "True";
                s.GetItem("Permission").GetSubItem("AllowUsersFrom").Value = "Domain";
            });

            // Each directory user is listed as its user name, a dash and its full name.
            Assert.Equal(new object[] { "carol - Carol Jones" }, Control<CheckedListBox>("chkListOrigitingUsers").Items.Cast<object>());
        }

        [Fact]
        public void WithLoggingOffTheFormIsDisabledWithAWarning()
        {
            Open(s => s.GetItem("Log").GetSubItem("ActivateLog").Value = "False",
                "Some errors were found:\r\nYou need to activate the Log to allow reports generation.");

            // Both the filters and the viewer are disabled.
            Assert.False(Control<GroupBox>("grbFilter").Enabled);
            Assert.False(Control<CrystalReportViewer>("crViewer").Enabled);
        }

        [Fact]
        public void SqlReportWithNoServerShowsTheFailure()
        {
            Open(s =>
            {
                s.GetItem("Log").GetSubItem("type").Value = "SQL";
                s.GetItem("Log").GetSubItem("SQLServer").Value = "sqlserver.invalid";
            });

            // The message box names the SQL report method that failed.
            Assert.Contains(FormDriver.Call(_form, "btnGenerate_Click", null, EventArgs.Empty), box => box.Contains("GetDescriptiveReportSQL"));
            Assert.Null(Viewed());
        }
    }
}
