using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MireRex.Tests
{
    /// <summary>A line-based SMTP client for the tests.</summary>
    public sealed class Smtp : IDisposable
    {
        private readonly TcpClient _client;
        private readonly StreamReader _reader;
        private readonly StreamWriter _writer;

        private Smtp(TcpClient client)
        {
            _client = client;
            _client.ReceiveTimeout = 20000;
            _reader = new StreamReader(client.GetStream());
            _writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
        }

        /// <summary>Connects to a listener on this machine, waiting up to 10 s for it to open.</summary>
        public static Smtp Connect(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                try { return new Smtp(new TcpClient("localhost", port)); }
                catch (SocketException) when (attempt < 100) { Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// Sends one mail as a client of the relay does (EHLO, AUTH LOGIN, MAIL FROM, RCPT TO,
        /// DATA), and returns the answer to the end of the data.
        /// </summary>
        public static string Send(int port, string login, string from, string[] recipients, string data)
        {
            using (var smtp = Connect(port))
            {
                smtp.Expect("220");
                smtp.Command("EHLO tests"); smtp.Expect("250-"); smtp.Expect("250-"); smtp.Expect("250 ");
                smtp.Command("AUTH LOGIN"); smtp.Expect("334");
                smtp.Command(Convert.ToBase64String(Encoding.ASCII.GetBytes(login))); smtp.Expect("334");
                smtp.Command(Convert.ToBase64String(Encoding.ASCII.GetBytes("secret"))); smtp.Expect("235");
                smtp.Command("MAIL FROM:<" + from + ">"); smtp.Expect("250");
                foreach (var recipient in recipients) { smtp.Command("RCPT TO:<" + recipient + ">"); smtp.Expect("250"); }
                smtp.Command("DATA"); smtp.Expect("354");
                smtp._writer.Write(data.Replace("\n", "\r\n").Replace("\r\r\n", "\r\n"));
                // The end of the data comes on its own, as a client that flushes its body first sends it.
                Thread.Sleep(100);
                smtp.Command(".");
                string answer = smtp.ReadLine();
                if (answer.StartsWith("250")) { smtp.Command("QUIT"); smtp.Expect("221"); }
                return answer;
            }
        }

        public void Command(string line)
        {
            _writer.WriteLine(line);
        }

        public void Expect(string start)
        {
            string line = ReadLine();
            if (line == null || !line.StartsWith(start))
                throw new InvalidOperationException("Expected " + start + ", got: " + line);
        }

        public string ReadLine()
        {
            return _reader.ReadLine();
        }

        public void Dispose()
        {
            _client.Close();
        }
    }
}
