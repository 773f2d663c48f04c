using System;
using System.IO;
using System.Net.Sockets;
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
