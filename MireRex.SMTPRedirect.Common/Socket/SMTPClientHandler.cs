/*
 * Runs one SMTP conversation per accepted TcpClient on its own background thread: greeting, EHLO,
 * AUTH, MAIL FROM, RCPT TO and DATA, then relays the parsed message through Mailer.Send and
 * replies with the outcome. Each step reads whatever chunk the client has sent through readAnswers
 * and matches commands by substring, so several pipelined commands arriving together must be split
 * out, which parseRecipient does for recipient lines. Errors are wrapped by treatException and
 * raised through the listener's ErrorListener event instead of being thrown, and the connection is
 * always closed when the dialog ends. Call start once after construction; every handler owns one
 * fresh Mailer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using MireRex.Library.Streams;
using MireRex.SMTPRedirect.Common.Log;
using MireRex.SMTPRedirect.Common.Mail;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Common.SMTPCommands;

namespace MireRex.SMTPRedirect.Common.Socket {
    internal class SMTPClientHandler {
        /// <summary>
        /// Object name placed in the text of exceptions raised through _onException.
        /// </summary>
        private readonly string _className = "ClientHandler";
        private TcpClient _client = null;
        private Mailer _message = null;
        private event SMTPListener.ErrorListener _onException;

        /// <summary>
        /// Creates the Mailer that the whole dialog fills; a failure here is reported through the
        /// event just stored.
        /// </summary>
        internal SMTPClientHandler(ref TcpClient Client, ref SMTPListener.ErrorListener ExceptionEvent) {
            try {
                this._client = Client;
                this._onException = ExceptionEvent;
                this._message = new Mailer();
            } catch (Exception ex) {
                this.treatException(ex, "ClientHandler(TcpClient, ErrorListener)");
            }
        }

        /// <summary>
        /// The thread name includes the remote endpoint, so start must run while the socket is
        /// still connected or the name lookup throws and is reported instead.
        /// </summary>
        internal void start() {
            Thread thread = null;
            try {
                thread = new Thread(new ThreadStart(this.handler));
                thread.Name = string.Format("clientHandler_{0}_{1:yyyy-MM-dd_HH-mm-ss}", this._client.Client.RemoteEndPoint.ToString(), DateTime.Now);
                thread.IsBackground = true;
                thread.Start();
            } catch (Exception ex) {
                this.treatException(ex, "start()");
            }
        }

        internal string ClientIPAddess {
            get {
                string ipEndpoint = null;
                try {
                    ipEndpoint = this._client.Client.RemoteEndPoint.ToString();
                    if (ipEndpoint.Contains(":")) {
                        ipEndpoint = ipEndpoint.Split(':')[0];
                    }
                } catch (Exception) {
                    ipEndpoint = null;
                }
                return ipEndpoint;
            }
        }

        /// <summary>
        /// Host name joined to the machine's DNS domain with a dot; null on failure, which formats
        /// as empty text in the greeting.
        /// </summary>
        private string ServerDomain {
            get {
                string serverDomain = null;
                try {
                    serverDomain = string.Format("{0}.{1}", Dns.GetHostName(), IPGlobalProperties.GetIPGlobalProperties().DomainName);
                } catch (Exception) {
                    serverDomain = null;
                }
                return serverDomain;
            }
        }

        /// <summary>
        /// Drives the whole SMTP exchange; every branch ends in the finally block that closes the
        /// client.
        /// </summary>
        private void handler() {
            short sTryConnect = 0;

            NetworkStream ntsServer = null;
            string clientAnswer = null;
            string serverAnswer = null;
            StringBuilder mimeMessage = null;
            try {
                // Waits for the socket up to ten times 100 ms, about one second, before giving up.
                while (this._client.Connected == false && sTryConnect < 10) {
                    sTryConnect++;
                    Thread.Sleep(100);
                }
                // The dialog runs unless all ten waits passed without the socket being connected.
                if (this._client.Connected == true || sTryConnect < 10) {
                    ntsServer = this._client.GetStream();
                    this.writeMessage(ref ntsServer, string.Format(ExtendedSMTPCommands.DEFAULT_HANDSHAKE, this.ServerDomain));

                    this.readAnswers(ref ntsServer, out clientAnswer);
                    // Only EHLO is answered; any other greeting gets no reply and the connection
                    // is closed in the finally block.
                    if (clientAnswer.ToUpper().Contains("EHLO")) {
                        this.writeMessage(ref ntsServer, new string[] { string.Format(ExtendedSMTPCommands.DEFAULT_COMMUNICATION_INITIATION, this.ServerDomain, this.ClientIPAddess),
                                                                        ExtendedSMTPCommands.DEFAULT_AUTHENTICAITON_REQUEST,
                                                                        ExtendedSMTPCommands.DEFAULT_HELP });

                        this.readAnswers(ref ntsServer, out clientAnswer);
                        // Both AUTH mechanisms go through the same path, and a client that sends
                        // no AUTH gets 535 below.
                        if (clientAnswer.ToUpper().Contains("AUTH LOGIN") == true || clientAnswer.ToUpper().Contains("AUTH PLAIN") == true) {
                            // Removes the command words so only an initial response remains, for
                            // example AUTH LOGIN abc leaves abc; Trim also drops the trailing
                            // CRLF.
                            clientAnswer = clientAnswer.Replace("AUTH", "").Replace("auth", "");
                            clientAnswer = clientAnswer.Replace("LOGIN", "").Replace("login", "");
                            clientAnswer = clientAnswer.Replace("PLAIN", "").Replace("plain", "");
                            clientAnswer = clientAnswer.Trim();
                            // With an initial response, that value is stored as Base64User and
                            // echoed back in a single 334 round trip.
                            if (clientAnswer.Length > 0) {
                                this._message.Base64User = clientAnswer;
                                this.writeMessage(ref ntsServer, string.Format(ExtendedSMTPCommands.DEFAULT_LOGIN_CONFIRMATION, this._message.Base64User));
                                this.readAnswers(ref ntsServer, out clientAnswer);
                            } else {
                                // Without one, the user name and then the password are asked for
                                // in two 334 prompts.
                                this.writeMessage(ref ntsServer, string.Format(ExtendedSMTPCommands.DEFAULT_LOGIN_CONFIRMATION, ExtendedSMTPCommands.LOGIN_QUESTION));

                                this.readAnswers(ref ntsServer, out clientAnswer);
                                if (clientAnswer.Trim().Length > 0) {
                                    // Prefixes and line breaks are stripped so Base64User holds
                                    // only the encoded value; it is also used in the XML log file
                                    // name.
                                    clientAnswer = clientAnswer.Replace("USER:", "").Replace("user:", "").Replace("User:", "").Replace("\r", "").Replace("\n", "").Trim();
                                    this._message.Base64User = clientAnswer;

                                    this.writeMessage(ref ntsServer, string.Format(ExtendedSMTPCommands.DEFAULT_LOGIN_CONFIRMATION, ExtendedSMTPCommands.PASSWORD_QUESTION));
                                    this.readAnswers(ref ntsServer, out clientAnswer);
                                    if (clientAnswer.Trim().Length > 0) {
                                    }
                                }
                            }
                            // 235 is sent once the AUTH exchange is over; whether the message is
                            // accepted is decided after DATA through IsAuthenticated.
                            this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_AUTHENTICATION_SUCCESS);
                            this.readAnswers(ref ntsServer, out clientAnswer);
                            if (clientAnswer.ToUpper().Contains("MAIL FROM:") == true) {
                                serverAnswer = clientAnswer.Substring(clientAnswer.ToUpper().IndexOf("FROM:") + 5);
                                if (serverAnswer.Contains("\r\n")) {
                                    serverAnswer = serverAnswer.Substring(0, serverAnswer.IndexOf("\r\n"));
                                }
                                serverAnswer = serverAnswer.Trim().Replace("<", "").Replace(">", "");
                                this._message.RealSender = new MireRex.Library.Mail.Recipient(serverAnswer);
                                // The same chunk is passed on so RCPT TO lines pipelined with MAIL
                                // FROM are acknowledged; their 250 replies are written before the
                                // sender confirmation.
                                this.parseRecipient(ref ntsServer, clientAnswer);
                                this.writeMessage(ref ntsServer, string.Format(ExtendedSMTPCommands.DEFAULT_CONFIRMATION_FROM, this._message.RealSender.Address));

                                this.readAnswers(ref ntsServer, out clientAnswer);
                                // Recipient chunks are read until one without RCPT TO arrives,
                                // which should be DATA.
                                while (clientAnswer.ToUpper().Contains("RCPT TO:") == true) {
                                    this.parseRecipient(ref ntsServer, clientAnswer);
                                    this.readAnswers(ref ntsServer, out clientAnswer);
                                }
                                if (clientAnswer.ToUpper().Contains("DATA") == true) {
                                    this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_CONTENT_REQUEST);

                                    mimeMessage = new StringBuilder();
                                    // Appends chunks until the buffer ends with CRLF dot CRLF, the
                                    // five-character end-of-data marker; the first check avoids
                                    // reading a range shorter than five characters.
                                    while (mimeMessage.Length < 5 || mimeMessage.ToString(mimeMessage.Length - 5, 5) != "\r\n.\r\n") {
                                        this.readAnswers(ref ntsServer, out clientAnswer);
                                        // A zero-length read means the client closed the stream,
                                        // which would otherwise loop forever.
                                        if (clientAnswer.Length == 0) {
                                            throw new System.IO.IOException("The client closed the connection before the end of DATA.");
                                        }
                                        mimeMessage.Append(clientAnswer);
                                    }
                                    this._message.ParseData(mimeMessage.ToString());
                                    this._message.Validate();
                                    if (this._message.IsValid == true) {
                                        // The client is told the mail is accepted only once the real SMTP server took it.
                                        try {
                                            this._message.Send();
                                            this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_FINALIZE);
                                        } catch (Exception ex) {
                                            // Marks the message inconsistent so the log records
                                            // that the relay failed, then sends 500 instead of
                                            // 250.
                                            this._message.IsConsistent = false;
                                            this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_EXCEPTION);
                                            this.treatException(ex, "handler()");
                                        }
                                        this.readAnswers(ref ntsServer, out clientAnswer);
                                        if (clientAnswer.ToUpper().Contains("QUIT")) {
                                            this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_QUIT);
                                        }
                                    } else {
                                        // The failure reply is chosen in order: authentication
                                        // first, then recipients, otherwise a syntax error.
                                        if (this._message.IsAuthenticated == false) {
                                            this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_AUTHENTICATION_FAILED);
                                        } else {
                                            if (this._message.IsRecipientsAllowed == false) {
                                                this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_RECIPIENT_DENIED);
                                            } else {
                                                this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_SINTAX_ERROR);
                                            }
                                        }
                                    }
                                    // Logs both accepted and rejected messages once the reply is
                                    // sent; the Logger runs on its own thread and is not kept.
                                    if (Parameters.LOG_ACTIVATE_LOG == true) {
                                        new Logger(this._message);
                                    }
                                }
                            } else {
                                // A chunk after 235 without MAIL FROM ends the dialog with 500.
                                this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_SINTAX_ERROR);
                            }
                        } else {
                            this.writeMessage(ref ntsServer, ExtendedSMTPCommands.DEFAULT_AUTHENTICATION_FAILED);
                        }
                    }
                }
            } catch (Exception ex) {
                this.treatException(ex, "handler()");
            } finally {
                // The client is closed on every path, including the early returns when the client
                // does not send EHLO or AUTH.
                this._client.Close();
            }
        }

        /// <summary>
        /// Handles every line of one chunk as a recipient: CRs are removed, lines split on LF and a
        /// trailing empty line dropped, then RCPT TO is stripped without regard to case.
        /// </summary>
        private void parseRecipient(ref NetworkStream ntsServer, string clientAnswer) {
            List<string> currentRecipients = null;
            try {
                if (clientAnswer.ToUpper().Contains("RCPT TO:") == true) {
                    currentRecipients = new List<string>();
                    currentRecipients.AddRange(clientAnswer.Replace("\r", "").Split('\n'));
                    if (currentRecipients[currentRecipients.Count - 1].Trim().Length == 0) {
                        currentRecipients.RemoveAt(currentRecipients.Count - 1);
                    }
                    for (int iIdn = 0; iIdn < currentRecipients.Count; iIdn++) {
                        currentRecipients[iIdn] = Regex.Replace(currentRecipients[iIdn], "RCPT TO:", "", RegexOptions.IgnoreCase).Trim();
                        // Addresses are compared without angle brackets, so a repeated recipient
                        // is stored once but still acknowledged; every stored recipient is typed
                        // BCC.
                        if (this._message.Recipients.Find(item => item.Address == currentRecipients[iIdn].Replace("<", "").Replace(">", "")) == null) {
                            this._message.Recipients.Add(new MireRex.Library.Mail.Recipient(currentRecipients[iIdn].Trim().Replace("<", "").Replace(">", ""), MireRex.Library.Mail.Recipient.RecipientType.BCC));
                        }
                        this.writeMessage(ref ntsServer, string.Format(ExtendedSMTPCommands.DEFAULT_RECIPIENT_ADDED, currentRecipients[iIdn]));

                    }
                }
            } catch (Exception ex) {
                this.treatException(ex, "parseRecipient(string)");
            }
        }

        /// <summary>
        /// Reads one chunk as ASCII through NetworkStreamHelper using the client's receive buffer
        /// size; on an exception the output is null and the error is reported.
        /// </summary>
        private void readAnswers(ref NetworkStream ntsServer, out string sOutput) {
            NetworkStreamHelper ntmStream = null;
            try {
                ntmStream = new NetworkStreamHelper();
                sOutput = ntmStream.ReadToEnd(ref ntsServer, this._client.ReceiveBufferSize, Encoding.ASCII);
            } catch (Exception ex) {
                sOutput = null;
                this.treatException(ex, "readAnswers(ref NetworkStream)");
            }
        }

        private void writeMessage(ref NetworkStream ntsServer, string message) {
            try {
                this.writeMessage(ref ntsServer, new string[] { message });
            } catch (Exception ex) {
                this.treatException(ex, "writeMessage(ref NetworkStream, string)");
            }
        }

        /// <summary>
        /// Ends each line with CRLF and sends all lines as one ASCII write, so the three EHLO reply
        /// lines leave together; write errors are reported, not thrown, and the dialog goes on.
        /// </summary>
        private void writeMessage(ref NetworkStream ntsServer, string[] message) {
            StringBuilder sbMessages = null;
            string messageOutput = null;
            byte[] bOutput = null;
            try {
                sbMessages = new StringBuilder();
                foreach (string singleMessage in message) {
                    sbMessages.AppendFormat("{0}\r\n", singleMessage);
                }

                messageOutput = sbMessages.ToString();

                bOutput = Encoding.ASCII.GetBytes(messageOutput);
                ntsServer.Write(bOutput, 0, bOutput.Length);
            } catch (Exception ex) {
                this.treatException(ex, "writeMessage(ref NetworkStream, string[])");
            }
        }

        /// <summary>
        /// Wraps the error with object name, method and message, keeping the original as inner
        /// exception, and raises it only when a listener is attached.
        /// </summary>
        private void treatException(Exception Error, string Method) {
            Exception ex = null;
            try {
                ex = new Exception(string.Format("Object: {0}.\r\nMethod: {1}.\r\nException Message:{2}.\r\n\r\nCheck the inner exception for more details.", this._className, Method, Error.Message), Error);
            } catch (Exception) {
            }
            if (this._onException != null) {
                this._onException(ex);
            }
        }
    }
}
