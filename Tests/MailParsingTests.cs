using MireRex.SMTPRedirect.Common.Mail;
using Xunit;

namespace MireRex.Tests
{
    public class MailParsingTests
    {
        [Fact]
        public void QuotedPrintableBodyKeepsLineBreaksAndDecodesEachEscapeOnce()
        {
            var mailer = new Mailer();
            mailer.ParseData("From: Alice <alice@example.org>\r\nTo: Bob <bob@example.com>\r\nSubject: qp\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: text/plain; charset=ISO-8859-1; format=flowed\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\n" +
                "Ol=E1 Bob,\r\na long line wrapped with a soft=\r\n break.\r\nEquals: =3D41\r\n\r\n.\r\n");

            Assert.Equal("Olá Bob,\r\na long line wrapped with a soft break.\r\nEquals: =41\r\n", mailer.Body);

            // A charset outside the parser's own list is decoded as named.
            mailer = new Mailer();
            mailer.ParseData("From: Alice <alice@example.org>\r\nTo: Bob <bob@example.com>\r\nSubject: qp\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: text/plain; charset=windows-1252\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\nCaf=E9 =80 5\r\n\r\n.\r\n");

            Assert.Equal("Café € 5\r\n", mailer.Body);

            // And with no charset at all, as UTF-8.
            mailer = new Mailer();
            mailer.ParseData("From: Alice <alice@example.org>\r\nTo: Bob <bob@example.com>\r\nSubject: qp\r\nMIME-Version: 1.0\r\n" +
                "Content-Type: text/plain\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\nCaf=C3=A9\r\n\r\n.\r\n");

            Assert.Equal("Café\r\n", mailer.Body);
        }

        [Fact]
        public void HeadersGiveTheSenderAddressAndTheReadReceiptRequest()
        {
            var mailer = new Mailer();
            mailer.ParseData("From: alice <alice@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: receipt\r\n" +
                "Disposition-Notification-To: alice@example.com\r\n\r\nHello Bob, please confirm.\r\n.\r\n");

            Assert.Equal("alice@example.com", mailer.RealSender.Address);
            Assert.Equal("alice", mailer.RealSender.DisplayName);
            Assert.True(mailer.RequestReadNotification);
        }
    }
}
