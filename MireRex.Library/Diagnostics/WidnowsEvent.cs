using System;
using System.Diagnostics;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.IO;
using System.Text;

namespace MireRex.Library.Diagnostics
{
    /// <summary>
    /// Use this class to get access to Windows Event classe that is incorporated into Widows operating system.
    /// </summary>
    public class WidnowsEvent
    {
        #region "  TYPES  "

        /// <summary>
        /// Indicates what type of event should be wrote into the log file.
        /// </summary>
        public enum EventType
        {
            Error,
            Information,
            Warning
        }

        #endregion

        #region "  VARIABLES  "

        private string _applicationName = null;
        private string _logFilePath = null;

        #endregion

        #region "  CONSTRUCTORS  "

        /// <summary>
        /// Constructur for the class.
        /// </summary>
        /// <param name="ApplicationName">The name of the application which will be included into the Windows Log files system.</param>
        public WidnowsEvent(string ApplicationName)
        {
            _applicationName = ApplicationName;
        }
        /// <summary>
        /// Constructur for the class.
        /// </summary>
        /// <param name="ApplicationName">The name of the application which will be included into the Windows Log files system.</param>
        /// <param name="LogFilePath">The directory where the log file will be wrote into.</param>
        public WidnowsEvent(string ApplicationName, string LogFilePath)
        {
            _applicationName = ApplicationName;
            _logFilePath = LogFilePath;
        }

        #endregion

        #region "  PROPERTIES  "

        /// <summary>
        /// The name of the application which will be included into the Windows Log files system.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
            }
        }
        /// <summary>
        /// The directory where the log file will be wrote into.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                return _logFilePath;
            }
            set
            {
                _logFilePath = value;
            }
        }

        #endregion

        #region "  METHODS  "

        /// <summary>
        /// Use this function to create the Event on Windows operating system.
        /// </summary>
        /// <exception cref="System.Exception">Exception throw if the Application Name or Log File Path liens property are not filled.</exception>
        public void Create()
        {
            RegistryKey TopRegistry = null;
            RegistryKey ApplicationRegistry = null;

            try
            {
                // Both values must be set before the registry is touched. Empty text passes these
                // checks.
                if (_applicationName == null)
                {
                    throw new Exception("You must define a name for the application.");
                }
                if (_logFilePath == null)
                {
                    throw new Exception("You must define a path where the log file will be saved.");
                }

                // This opens the event log key for writing, which needs rights on HKLM. If the key
                // is missing, the open returns null and the next line throws.
                TopRegistry = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\EventLog", true);

                ApplicationRegistry = TopRegistry.OpenSubKey(ApplicationName);

                // An existing application key is left exactly as it is, so calling this again does
                // not change its values.
                if (ApplicationRegistry == null)
                {
                    ApplicationRegistry = TopRegistry.CreateSubKey(ApplicationName);

                    // The log file name is the application name plus ".evt", inside the given
                    // folder.
                    ApplicationRegistry.SetValue("File", Path.Combine(_logFilePath, string.Format("{0}.evt", _applicationName)), RegistryValueKind.ExpandString);
                    ApplicationRegistry.SetValue("MaxSize", 0, RegistryValueKind.DWord);
                    ApplicationRegistry.SetValue("Retention", 0, RegistryValueKind.DWord);
                    // Two sources are registered. For example, "My App" registers "My App" and
                    // "MyApp.exe".
                    ApplicationRegistry.SetValue("Sources", new string[] { _applicationName, string.Format("{0}.exe", _applicationName.Replace(" ", "")) }, RegistryValueKind.MultiString);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (ApplicationRegistry != null) ApplicationRegistry.Close();
                if (TopRegistry != null) TopRegistry.Close();
            }
        }

        /// <summary>
        /// Using this function you can write an event into the Event Viewer on Windows with an error type.
        /// </summary>
        /// <param name="Error">The exception you're willing to add into the Event Viewer. It will be treated as "Error".</param>
        public void Write(Exception Error)
        {
            Write(Error, WidnowsEvent.EventType.Error);
        }
        /// <summary>
        /// Using this function you can write an event into the Event Viewer on Windows.
        /// </summary>
        /// <param name="Error">The exception you're willing to add into the Event Viewer.</param>
        /// <param name="Type">The default state of this exception message.</param>
        public void Write(Exception Error, EventType Type)
        {
            StringBuilder InnerExceptions = null;
            string ExceptionMessage = null;
            string MessageToWrite = null;

            Exception ChildException = null;
            try
            {
                InnerExceptions = new StringBuilder();

                ExceptionMessage = Error.Message;
                ChildException = Error;
                // Only inner exception messages are collected, one per line, from the nearest
                // inner exception to the deepest. Stack traces are not included.
                while ((ChildException = ChildException.InnerException) != null)
                {
                    InnerExceptions.Append(ChildException.Message);
                    InnerExceptions.Append("\r\n");
                }

                // When there are no inner exceptions, the text "N/A." is written so that the
                // section is never empty.
                if (InnerExceptions.ToString().Length == 0)
                {
                    InnerExceptions.Append("N/A.\r\n");
                }

                MessageToWrite = string.Format("An error was found in the application: {0}\r\nException Message:\r\n{1}\r\nInner Exceptions:\r\n{2}",
                    ApplicationName,
                    ExceptionMessage,
                    InnerExceptions.ToString());

                Write(MessageToWrite, Type);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Write(string ErrorMessage)
        {
            Write(ErrorMessage, WidnowsEvent.EventType.Error);
        }
        public void Write(string ErrorMessage, EventType Type)
        {
            EventLog EventWriter = null;

            try
            {
                // The log name is the application name, and so is the source: the first of the
                // two sources that Create registers.
                EventWriter = new EventLog(ApplicationName, ".", ApplicationName);

                switch (Type)
                {
                    case WidnowsEvent.EventType.Information:
                        EventWriter.WriteEntry(ErrorMessage, EventLogEntryType.Information);
                        break;
                    case WidnowsEvent.EventType.Warning:
                        EventWriter.WriteEntry(ErrorMessage, EventLogEntryType.Warning);
                        break;
                    // Any type other than Information or Warning is written as an Error.
                    default:
                        EventWriter.WriteEntry(ErrorMessage, EventLogEntryType.Error);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (EventWriter != null) EventWriter.Dispose();
            }
        }

        /// <summary>
        /// Verify if a particula applicaiton exists on Windows log files.
        /// </summary>
        /// <param name="ApplicationName">The name of the application you're willing to verify its existence.</param>
        /// <returns>Returns Yes or No if the application was found.</returns>
        public static bool Exists(string ApplicationName)
        {
            bool appFound = false;
            RegistryKey TopRegistry = null;
            RegistryKey ApplicationRegistry = null;

            try
            {
                // This opens the key read-only, so administrator rights are not needed.
                TopRegistry = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\EventLog", false);

                ApplicationRegistry = TopRegistry.OpenSubKey(ApplicationName);

                if (ApplicationRegistry != null)
                {
                    appFound = true;
                }
            }
            catch (Exception)
            {
                appFound = false;
            }
            finally
            {
                if (ApplicationRegistry != null) ApplicationRegistry.Close();
                if (TopRegistry != null) TopRegistry.Close();
            }

            return appFound;
        }

        #endregion
    }
}
