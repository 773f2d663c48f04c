/*
 * Acts as the downstream SMTP server on a loopback port. A background thread accepts connections
 * and answers each one with a fixed reply script. It stores a Message for every DATA block it
 * receives. Tests poll the stored messages with WaitFor, under the same lock the server thread
 * holds while adding. The thread loops for the rest of the process, but as a background thread it
 * does not keep the process alive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MireRex.Tests
{
    /// <summary>The real SMTP server the relay forwards to, for the tests: keeps what it receives.</summary>
    public sealed class SmtpSink
    {
        public sealed class Message
        {
            public readonly List<string> Recipients = new List<string>();
            public string Data;
        }

        private readonly List<Message> _messages = new List<Message>();

        public SmtpSink(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            // Connections are served one after another on this single thread, so a second client
            // is not answered until the first sends QUIT or closes.
            new Thread(() => { while (true) Serve(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
        }

        /// <summary>Waits up to 10 s for a message whose data contains the text.</summary>
        public Message WaitFor(string text)
        {
            Message found = null;
            // found is set inside the lambda, so the match seen under the lock is the one
            // returned; Data is filled in before a message is added, so the Contains call never
            // sees null.
            if (Wait.Until(() => { lock (_messages) return (found = _messages.Find(message => message.Data.Contains(text))) != null; }))
                return found;
            throw new TimeoutException("No message with: " + text);
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                var message = new Message();
                writer.WriteLine("220 sink");
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    // The reply to EHLO is multi-line: the "250-" line is a continuation, and the
                    // "250 " line ends it.
                    if (line.StartsWith("EHLO")) { writer.WriteLine("250-sink"); writer.WriteLine("250 8BITMIME"); }
                    else if (line.StartsWith("RCPT TO:")) { message.Recipients.Add(line.Substring(8).Trim('<', '>', ' ')); writer.WriteLine("250 OK"); }
                    else if (line == "DATA")
                    {
                        writer.WriteLine("354 go");
                        var data = new StringBuilder();
                        // Lines are gathered until a lone dot, each ending in CRLF; dot-stuffed
                        // lines are kept exactly as sent.
                        for (string dataLine; (dataLine = reader.ReadLine()) != "."; ) data.Append(dataLine).Append("\r\n");
                        message.Data = data.ToString();
                        lock (_messages) _messages.Add(message);
                        // A new Message after each DATA keeps the recipients of several mails sent
                        // on one connection apart.
                        message = new Message();
                        writer.WriteLine("250 OK");
                    }
                    else if (line == "QUIT") { writer.WriteLine("221 bye"); return; }
                    else writer.WriteLine("250 OK");
                }
            }
        }
    }
}
