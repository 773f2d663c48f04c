/*
 * Accepts TCP connections on one port from a background thread and passes each accepted client to
 * its own SMTPClientHandler. Failures in construction, start-up and the accept loop are wrapped
 * with the class and method name and raised through onException. A caller constructs the listener
 * with a port, subscribes to onException, calls start, and later calls stop.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MireRex.SMTPRedirect.Common.Socket
{
    public class SMTPListener
    {
        public delegate void ErrorListener(Exception exception);
        /// <summary>
        /// Also passed to every client handler, so one subscriber receives errors from the listener
        /// and from its connections.
        /// </summary>
        public event ErrorListener onException;
    
        private readonly String _className = "SMTPListener";
        
        /// <summary>
        /// Set by start only after the listening thread has started, and cleared by stop, which
        /// skips all cleanup while it is false.
        /// </summary>
        private Boolean _open = false;

        private Int32 _listeningPort = 1985;
        private TcpListener _serverCommunication = null;

        private Thread thrListening = null;

        public SMTPListener(Int32 ListeningPort)
        {
            try
            {
                _listeningPort = ListeningPort;
                _serverCommunication = new TcpListener(IPAddress.Any, ListeningPort);
            }
            catch (Exception e) 
            {
                treatException(e, "SMTPListener(int)");
            }
        }

        public void start()
        {
            try
            {
                // Thread that is continually listening connection on desired door
                thrListening = new System.Threading.Thread(run);
                thrListening.Name = "Listener_" + _listeningPort.ToString();
                thrListening.IsBackground = true;
                thrListening.Start();

                // Reached only if creating and starting the thread did not throw, so a failed
                // start leaves Open false.
                _open = true;
            }
            catch (Exception e)
            {
                treatException(e, "start()");
            }
        }

        public void stop()
        {
            if (_open)
            {
                // Cleared before cleanup, so a second call to stop does nothing.
                _open = false;

                try
                {
                    // Aborting the thread ends the accept loop through an exception, and run
                    // reports that exception through onException like any other failure.
                    thrListening.Abort();
                }
                catch (Exception) {}
                
                try
                {
                    // Stopping the listener releases the port, and any blocked AcceptTcpClient
                    // call fails.
                    _serverCommunication.Stop();
                }
                catch (Exception) {}
            }
        }

        public Int32 ListeningPort
        {
            get { return  _listeningPort; }
        }

        public Boolean Open
        {
            get { return _open; }
        }

        #region private methods
        /// <summary>
        /// Runs on the listening thread. It starts the listener and then blocks on each accept in
        /// turn, so only one connection is accepted at a time, while each client is served on its
        /// own handler.
        /// </summary>
        private void run()
        {
            TcpClient   clientCommunication = null;
            SMTPClientHandler clientHandler = null;

            try
            {
                // Initiates the server listener
                _serverCommunication.Start();

                while (true)
                {   
                    // Accepts a new client connection
                    clientCommunication = _serverCommunication.AcceptTcpClient();
                    
                    // Assign to a new thread to handle the client commands
                    clientHandler = new SMTPClientHandler(ref clientCommunication, ref onException);
                    clientHandler.start();
                    // Clears the local so the next iteration holds no reference to a client that
                    // was already given to a handler.
                    clientCommunication = null;
                }
            }
            catch(Exception e)
            {
                treatException(e, "run()");
            }
        }

        private void treatException(Exception Error, String Method)
        {
            // Stays null if building the wrapper throws, and in that case subscribers receive
            // null.
            Exception ex = null;
            try
            {
                ex = new Exception(
                        String.Format("Object: {0}.\r\nMethod: {1}.\r\nException Message:{2}.\r\n\r\nCheck the inner exception for more details.",
                        _className, Method, Error.Message), Error);
            }
            catch (Exception)
            {                
            }
            
            // invokes event error calling
            if (onException != null)
            {
                onException(ex);
            }
        }
        #endregion
    }
}
