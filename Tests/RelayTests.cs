/*
 * Drives the relay end to end over real sockets: a listener takes SMTP sessions and forwards each
 * accepted mail to a local sink, and the tests read what the sink received. The listener and sink
 * live in one class fixture shared by all tests. The relay's configuration sits in the static
 * Parameters, which the test constructor resets before every test and each test then adjusts.
 * Replies are checked by their SMTP codes and exact texts, and forwarded mail by its envelope
 * recipients and data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Common.Socket;
using Xunit;

namespace MireRex.Tests
{
    /// <summary>The relay's listener on port 2601, forwarding to a sink on port 2602.</summary>
    public class RelayFixture
    {
        /// <summary>
        /// Clients connect here; Parameters.REAL_SMTP_PORT points the relay's onward delivery at
        /// the sink's port.
        /// </summary>
        public const int Port = 2601;
        public readonly SmtpSink Sink = new SmtpSink(2602);
        public readonly SMTPListener Listener = new SMTPListener(Port);
        /// <summary>
        /// Exceptions the listener reports; tests read the list under the same lock, so adds and
        /// reads never interleave.
        /// </summary>
        public readonly List<Exception> Errors = new List<Exception>();

        public RelayFixture()
        {
            // Hooked before start, so exceptions from the earliest sessions are caught too.
            Listener.onException += error => { lock (Errors) Errors.Add(error); };
            Listener.start();
        }
    }

    public class RelayTests : IClassFixture<RelayFixture>
    {
        private readonly RelayFixture _relay;

        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the static settings that
        /// earlier tests changed. Delivery goes to the sink without SSL or login, and sender
        /// control, destination control and logging are all off.
        /// </summary>
        public RelayTests(RelayFixture relay)
        {
            _relay = relay;
            Parameters.REAL_SMTP_SENDER = "relay@localhost";
            Parameters.REAL_SMTP_SERVER = "localhost";
            Parameters.REAL_SMTP_PORT = 2602;
            Parameters.REAL_SMTP_SSL = false;
            Parameters.REAL_SMTP_USER = "";
            Parameters.REAL_SMTP_PASSWORD = "";
            Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL = false;
            Parameters.PERMISSION_ACTIVATE_DESTINATION_CONTROL = false;
            Parameters.LOG_ACTIVATE_LOG = false;
        }

        /// <summary>
        /// Runs a whole session with the given login and a fixed envelope sender; the tests treat
        /// the result as the relay's reply to the message data.
        /// </summary>
        private static string Send(string login, string data, params string[] recipients)
        {
            return Smtp.Send(RelayFixture.Port, login, "alice@example.org", recipients, data);
        }

        /// <summary>Takes a session as alice (AUTH LOGIN with the login on its line) to DATA's 354, each command word written by words.</summary>
        private static Smtp OpenData(Func<string, string> words, string recipient)
        {
            var smtp = Smtp.Connect(RelayFixture.Port);
            smtp.Expect("220");
            // EHLO must answer with exactly three lines: two continuation lines marked 250- and a
            // last one marked 250 and a space.
            smtp.Command(words("EHLO") + " tests"); smtp.Expect("250-"); smtp.Expect("250-"); smtp.Expect("250 ");
            // The login goes on the AUTH LOGIN line itself, so 334 asks only for the password and
            // 235 confirms it.
            smtp.Command(words("AUTH LOGIN") + " YWxpY2U="); smtp.Expect("334");
            smtp.Command("c2VjcmV0"); smtp.Expect("235");
            smtp.Command(words("MAIL FROM:") + "<alice@example.org>"); smtp.Expect("250");
            smtp.Command(words("RCPT TO:") + "<" + recipient + ">"); smtp.Expect("250");
            // The caller then writes the data and its closing dot line.
            smtp.Command(words("DATA")); smtp.Expect("354");
            return smtp;
        }

        /// <summary>
        /// Lines end in bare LF; the assertions on forwarded data show the relay sending them on
        /// with CRLF.
        /// </summary>
        private static string Mail(string subject)
        {
            return "From: Alice <alice@example.org>\nTo: Bob <bob@example.com>\nSubject: " + subject + "\n\nHello Bob.\n";
        }

        [Fact]
        public void PlainMailIsForwardedIntact()
        {
            // No Content-Type and no Content-Transfer-Encoding, with To before From (as swaks sends it).
            string answer = Send("alice", "To: bob@example.com\nFrom: alice <alice@example.org>\nSubject: plain one\n\nHello Bob\nsecond line\n", "bob@example.com");

            Assert.StartsWith("250 ", answer);
            var message = _relay.Sink.WaitFor("plain one");
            // Bare LF line endings arrive at the sink as CRLF.
            Assert.Contains("Hello Bob\r\nsecond line", message.Data);
            Assert.Contains("To: bob@example.com", message.Data);
            // The relay adds no X-Mailer header of its own.
            Assert.DoesNotContain("X-Mailer", message.Data);

            // A one-letter display name: the mail still goes out from the configured sender.
            Assert.StartsWith("250 ", Send("alice", "From: J <j@example.org>\nTo: bob@example.com\nSubject: one letter\n\nHi\n", "bob@example.com"));
            // The configured REAL_SMTP_SENDER appears in the forwarded data, whatever address the
            // From header held.
            Assert.Contains("relay@localhost", _relay.Sink.WaitFor("one letter").Data);
        }

        [Fact]
        public void BlindCopyRecipientsStayOutOfTheHeaders()
        {
            string answer = Send("alice", "From: Alice <alice@example.org>\nTo: Bob <bob@example.com>\nCc: Carol <carol@example.net>\nSubject: to cc bcc\n\nHello all.\n",
                "bob@example.com", "carol@example.net", "dave@example.com");

            Assert.StartsWith("250 ", answer);
            var message = _relay.Sink.WaitFor("to cc bcc");
            // All three envelope recipients reach the sink, though only two of them are named in
            // the headers.
            Assert.Equal(new[] { "bob@example.com", "carol@example.net", "dave@example.com" }, message.Recipients.OrderBy(r => r));
            // The Cc header is rebuilt with its display name in quotes.
            Assert.Contains("Cc: \"Carol\" <carol@example.net>", message.Data);
            // The third recipient is only in the envelope, so its address must appear nowhere in
            // the data.
            Assert.DoesNotContain("dave", message.Data);
        }

        [Fact]
        public void InlineImageOfHtmlMailIsForwardedWithItsBytes()
        {
            // Bytes 0 to 199 in base64: 200 bytes make 67 groups of four, 268 characters.
            string image = Convert.ToBase64String(Enumerable.Range(0, 200).Select(i => (byte)i).ToArray());
            string answer = Send("alice", "From: Alice <alice@example.org>\nTo: Bob <bob@example.com>\nSubject: html inline\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/related; boundary=\"----=_rel\"\n\n------=_rel\nContent-Type: text/html; charset=\"utf-8\"\nContent-Transfer-Encoding: 7bit\n\n" +
                "<html><body><img src=\"cid:logo@id\"></body></html>\n\n------=_rel\nContent-Type: image/png; name=\"logo.png\"\nContent-Transfer-Encoding: base64\n" +
                "Content-ID: <logo@id>\nContent-Disposition: inline; filename=\"logo.png\"\n\n" + image + "\n\n------=_rel--\n", "bob@example.com");

            Assert.StartsWith("250 ", answer);
            var message = _relay.Sink.WaitFor("html inline");
            // The relay rewrites both the cid reference in the HTML and the Content-ID to the
            // attachment's file name.
            Assert.Contains("cid:logo.png", message.Data);
            Assert.Contains("<logo.png>", message.Data);
            // The first 60 characters fit inside one 76-character line, so line wrapping can't
            // split the checked text.
            Assert.Contains(image.Substring(0, 60), message.Data);
        }

        [Fact]
        public void BodyEndsAtTheDelimiterOfItsPartOrAtTheEndOfAPlainMail()
        {
            // As Python's email package builds it: text and HTML alternatives and an attachment.
            string pdf = Convert.ToBase64String(Enumerable.Range(0, 60).Select(i => (byte)i).ToArray());
            string answer = Send("alice", "From: Alice <alice@example.org>\nTo: Bob <bob@example.com>\nSubject: python multipart\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"===============111==\"\n\n--===============111==\nContent-Type: multipart/alternative;\n boundary=\"===============222==\"\n\n" +
                "--===============222==\nContent-Type: text/plain; charset=\"utf-8\"\nContent-Transfer-Encoding: 7bit\n\nPlain version.\n\n" +
                "--===============222==\nContent-Type: text/html; charset=\"utf-8\"\nContent-Transfer-Encoding: 7bit\nMIME-Version: 1.0\n\n<p>HTML version.</p>\n\n--===============222==--\n\n" +
                "--===============111==\nContent-Type: application/pdf\nContent-Transfer-Encoding: base64\nContent-Disposition: attachment; filename=\"report.pdf\"\nMIME-Version: 1.0\n\n" +
                pdf + "\n\n--===============111==--\n", "bob@example.com");

            Assert.StartsWith("250 ", answer);
            var message = _relay.Sink.WaitFor("python multipart");
            Assert.Contains("<p>HTML version.</p>", message.Data);
            // Of the two alternatives only the HTML one is forwarded.
            Assert.DoesNotContain("Plain version.", message.Data);
            // The Python boundaries are gone; the relay writes the parts with boundaries of its
            // own.
            Assert.DoesNotContain("===============", message.Data);
            // 60 bytes give 80 base64 characters, which leave the relay as a 76-character line and
            // a 4-character line, each ending in CRLF.
            Assert.Contains(pdf.Substring(0, 76) + "\r\n" + pdf.Substring(76) + "\r\n", message.Data);

            Assert.StartsWith("250 ", Send("alice", Mail("plain reply") + "\n-----Original Message-----\nFrom: Bob\nearlier text\n", "bob@example.com"));
            // In a mail without parts the body runs to the end of the data, so a quoted earlier
            // message after a blank line is kept whole.
            Assert.Contains("Hello Bob.\r\n\r\n-----Original Message-----\r\nFrom: Bob\r\nearlier text", _relay.Sink.WaitFor("plain reply").Data);
        }

        [Fact]
        public void CommandWordsAreReadInAnyCase()
        {
            // Every command word goes lower case, while the recipient keeps its mixed case.
            using (var smtp = OpenData(word => word.ToLower(), "Bob@Example.com"))
            {
                smtp.Command("From: alice@example.org\r\nTo: Bob@Example.com\r\nSubject: lower case\r\n\r\nHello.\r\n.");
                smtp.Expect("250");
                smtp.Command("quit"); smtp.Expect("221");
                // The relay ends the session: the connection is closed.
                Assert.Null(smtp.ReadLine());
            }

            // The envelope recipient reaches the sink exactly as written, case kept.
            Assert.Equal(new[] { "Bob@Example.com" }, _relay.Sink.WaitFor("lower case").Recipients);
        }

        [Fact]
        public void MailTheRealServerDoesNotTakeIsAnsweredAsAnError()
        {
            // The fixture runs no sink on this port, and the test expects the failed onward
            // delivery to come back as this 500 reply.
            Parameters.REAL_SMTP_PORT = 2609;

            Assert.Equal("500 An error was found trying to process the e-mail.", Send("alice", Mail("not forwarded"), "bob@example.com"));
        }

        [Fact]
        public void SenderOnTheUserListPassesAndAnotherIsRefused()
        {
            Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL = true;
            Parameters.PERMISSION_ALLOW_USERS_FROM_DOMAIN = false;
            Parameters.PERMISSION_LIST_USERS = new List<string> { "alice" };

            // A login with a domain part passes for a list entry that holds only the user name.
            Assert.StartsWith("250 ", Send("alice@example.org", Mail("listed"), "bob@example.com"));
            // A login not on the list is refused with 535 once the message is sent.
            Assert.Equal("535 Authentication Failed", Send("mallory", Mail("unlisted"), "bob@example.com"));
        }

        [Fact]
        public void SenderInDomainModeIsCheckedInTheDirectory()
        {
            // The directory file holds a single entry for example.local; domain mode checks logins
            // against it.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "directory.users"), "example.local|carol|Carol Jones\n");
            Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL = true;
            Parameters.PERMISSION_ALLOW_USERS_FROM_DOMAIN = true;
            Parameters.PERMISSION_DOMAIN_NAME = "example.local";

            Assert.StartsWith("250 ", Send("carol", Mail("in directory"), "bob@example.com"));
            Assert.Equal("535 Authentication Failed", Send("alice", Mail("not in directory"), "bob@example.com"));
        }

        [Fact]
        public void DestinationsOutsideTheAllowedOrInsideTheDeniedListAreRefused()
        {
            Parameters.PERMISSION_ACTIVATE_DESTINATION_CONTROL = true;
            Parameters.PERMISSION_ACTIVATE_ALLOWED_DOMAIN_LIST = true;
            Parameters.PERMISSION_ALLOWED_DOMAINS = new List<string> { "example.com", "evil.com" };
            Parameters.PERMISSION_ACTIVATE_DENIED_DOMAIN_LIST = true;
            // evil.com is on both lists, and the denied list wins.
            Parameters.PERMISSION_DENIED_DOMAINS = new List<string> { "evil.com" };

            Assert.StartsWith("250 ", Send("alice", Mail("allowed"), "bob@example.com"));
            // One denied recipient refuses the whole message, even with an allowed one beside it.
            Assert.Equal("500 Destination Recipeint Denied.", Send("alice", Mail("denied"), "bob@example.com", "eve@evil.com"));
            // example.net is on neither list; with the allowed list active, that alone refuses it.
            Assert.Equal("500 Destination Recipeint Denied.", Send("alice", Mail("not allowed"), "bob@example.net"));
        }

        [Fact]
        public void MessageWithAttachmentsIsLoggedToXml()
        {
            // A new folder for each run keeps files from earlier runs out of the search below.
            string folder = Path.Combine(Path.GetTempPath(), "mirerex-xmllog-" + Guid.NewGuid().ToString("N"));
            Parameters.LOG_ACTIVATE_LOG = true;
            Parameters.LOG_TYPE_SQL = false;
            Parameters.LOG_SAVE_ATTACHMENTS = true;
            Parameters.LOG_XML_PATH = folder;

            string answer = Send("logger", "From: Alice <alice@example.org>\nTo: Bob <bob@example.com>\nSubject: two attachments\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"----=_mix\"\n\n------=_mix\nContent-Type: text/plain; charset=ISO-8859-1; format=flowed\n" +
                "Content-Transfer-Encoding: 7bit\n\nSee the two files.\n\n------=_mix\nContent-Type: text/plain; name=\"notes.txt\"\nContent-Transfer-Encoding: base64\n" +
                "Content-Disposition: attachment; filename=\"notes.txt\"\n\nZmlyc3Q=\n\n------=_mix\n" +
                "Content-Type: application/octet-stream; name=\"=?ISO-8859-1?Q?relat=F3rio_de=20vendas.txt?=\"\nContent-Transfer-Encoding: base64\n" +
                "Content-Disposition: attachment; filename=\"=?ISO-8859-1?Q?relat=F3rio_de=20vendas.txt?=\"\n\nc2Vjb25k\n\n------=_mix--\n", "bob@example.com");

            Assert.StartsWith("250 ", answer);
            // Logs are filed under a day folder and an hour folder named from local time. The
            // search below is polled because the test can't count on the file existing when the
            // 250 arrives.
            string hourFolder = Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("HH"));
            // The file is named after the login ("logger" in base64).
            Wait.Until(() => Directory.Exists(hourFolder) && Directory.GetFiles(hourFolder, "*_bG9nZ2Vy.xml").Any());
            // The folder is new for this test and only one message is sent with this login, so
            // exactly one file must match.
            var mailer = XElement.Load(Directory.GetFiles(hourFolder, "*_bG9nZ2Vy.xml").Single()).Element("Library").Element("Mailer");
            Assert.Equal("two attachments", mailer.Element("Subject").Value);
            // The second name is an RFC 2047 encoded word in ISO-8859-1: underscore and =20 both
            // become spaces, and =F3 becomes ó.
            Assert.Equal(new[] { "notes.txt", "relatório de vendas.txt" }, mailer.Element("Attachments").Elements("Attachment").Select(a => a.Element("Name").Value).OrderBy(n => n));
            Assert.Equal("bob@example.com", mailer.Element("Recipients").Element("Recipient").Element("Address").Value);
        }

        [Fact]
        public void SqlLogWithNoServerLeavesTheRelayRelaying()
        {
            Parameters.LOG_ACTIVATE_LOG = true;
            Parameters.LOG_TYPE_SQL = true;
            // The .invalid top-level domain never resolves, so the log's connection to SQL Server
            // fails.
            Parameters.LOG_SQL_SERVER = new MireRex.Library.SQL.ConnectionString { Server = "sqlserver.invalid", Database = "MireRexLog", TrustedConnection = true };

            // The failed log doesn't hold the mail back: it still gets 250 and reaches the sink,
            // and the next message is accepted too.
            Assert.StartsWith("250 ", Send("alice", Mail("sql logged"), "bob@example.com"));
            _relay.Sink.WaitFor("sql logged");
            Assert.StartsWith("250 ", Send("alice", Mail("after sql log"), "bob@example.com"));
        }

        [Fact]
        public void ClientThatDropsDuringDataEndsItsSession()
        {
            using (var smtp = OpenData(word => word, "bob@example.com"))
            {
                // Leaving the using block closes the connection in the middle of DATA, before any
                // end-of-data line.
                smtp.Command("Subject: cut short");
            }

            // The dropped session must show up through onException as an exception wrapping an
            // IOException.
            Assert.True(Wait.Until(() => { lock (_relay.Errors) return _relay.Errors.Any(e => e.InnerException is IOException); }));
        }
    }
}
