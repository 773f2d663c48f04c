/*
 * Feeds complete raw messages, as the relay reads them after DATA, to the Mailer parser. It then
 * checks the decoded body and the sender and read-receipt flag taken from the headers.
 */
using MireRex.SMTPRedirect.Common.Mail;
using Xunit;

namespace MireRex.Tests
{
    public class MailParsingTests
    {
        /// <summary>The body the relay's parser reads from a quoted-printable mail with the given Content-Type.</summary>
        private static string QuotedPrintableBody(string contentType, string encoded)
        {
            var mailer = new Mailer();
            // Headers and body use CRLF, and the closing lone dot line is the SMTP end-of-data
            // marker, so the parser sees the same text it gets from a socket.
            mailer.ParseData("From: Alice <alice@example.org>\r\nTo: Bob <bob@example.com>\r\nSubject: qp\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: " + contentType + "\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\n" + encoded + "\r\n\r\n.\r\n");
            return mailer.Body;
        }

        [Fact]
        public void QuotedPrintableBodyKeepsLineBreaksAndDecodesEachEscapeOnce()
        {
            // The =\r\n soft break joins the wrapped line back into one, =E1 is read as
            // ISO-8859-1, and =3D41 yields =41 rather than A.
            Assert.Equal("Olá Bob,\r\na long line wrapped with a soft break.\r\nEquals: =41\r\n",
                QuotedPrintableBody("text/plain; charset=ISO-8859-1; format=flowed", "Ol=E1 Bob,\r\na long line wrapped with a soft=\r\n break.\r\nEquals: =3D41"));

            // A charset outside the parser's own list is decoded as named.
            Assert.Equal("Café € 5\r\n", QuotedPrintableBody("text/plain; charset=windows-1252", "Caf=E9 =80 5"));

            // And with no charset at all, as UTF-8.
            Assert.Equal("Café\r\n", QuotedPrintableBody("text/plain", "Caf=C3=A9"));
        }

        [Fact]
        public void HeadersGiveTheSenderAddressAndTheReadReceiptRequest()
        {
            var mailer = new Mailer();
            mailer.ParseData("From: alice <alice@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: receipt\r\n" +
                "Disposition-Notification-To: alice@example.com\r\n\r\nHello Bob, please confirm.\r\n.\r\n");

            // Address and display name are taken apart from the From header.
            Assert.Equal("alice@example.com", mailer.RealSender.Address);
            Assert.Equal("alice", mailer.RealSender.DisplayName);
            // Set because of the Disposition-Notification-To header.
            Assert.True(mailer.RequestReadNotification);
        }
    }
}
