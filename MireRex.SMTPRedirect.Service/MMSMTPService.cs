using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using MireRex.Library.Configuration;
using MireRex.Library.Diagnostics;
using MireRex.Library.Security;
using MireRex.SMTPRedirect.Common.Enum;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Common.Socket;

namespace MireRex.SMTPRedirect.Service
{
	/// <summary>
	/// MMSMTPService
	/// </summary>
	public class MMSMTPService : ServiceBase
	{
		#region Constructor

		public MMSMTPService()
		{
			InitializeComponent();

			// ServiceName is only set inside InitializeComponent, so the event logger must be
			// created after it to use the correct source name.
			_eventLogger = new WidnowsEvent(this.ServiceName);
		}

		#endregion

		#region Interne Methoden

		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			//
			// MMSMTPService
			//
			this.ServiceName = "MireRex SMTP Redirect";

		}

		#endregion

		#region Externe Methoden

		protected override void OnStart(string[] args)
		{
			try
			{
				// Erstellen und konfigurieren des neuen Hauptthreads (Mainthread) des Dienstes
				thrMain					= new Thread(new ThreadStart(MainThread));
				// A background thread does not keep the process alive, so the service can end
				// while this loop is still sleeping.
				thrMain.IsBackground	= true;
				// The start timestamp in the thread name tells threads from separate starts apart,
				// e.g. main_thread_2024-01-31_08-15-00-123.
				thrMain.Name			= string.Format("main_thread_{0:yyyy-MM-dd_HH-mm-ss-fff}",DateTime.Now);

				// Starten des neuen Hauptthreads (Mainthread) des Dienstes
				thrMain.Start();
			}
			catch (Exception Error)
			{
                _eventLogger.Write(Error);
			}
		}

		protected override void OnStop()
		{
			try
			{
				// Kontrolle ob der Hauptthread vorhanden ist
				if (thrMain != null)
				{
					// Stoppen des Hauptthread
					thrMain.Abort();
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Interne Methoden

		private WidnowsEvent _eventLogger = null;

		private Thread thrMain = null;

		/// <summary>
		/// Each pass reloads the settings, replaces the listener and sleeps until GetNextLoop's
		/// time is reached. Any exception that escapes ends the loop for good: it is logged and no
		/// new listener is started until the service is restarted.
		/// </summary>
		private void MainThread()
		{
			// Kept outside the loop so the next pass can stop the listener from the previous pass
			// before it opens the port again.
			SMTPListener Listener = null;

			try
			{
				// The wait is polled in 1 second steps, so a reload time in the past or equal to
				// now starts the next pass at once.
				while (true)
				{
                    // Kontrolle ob das Debugging im DEBUG Ordner aktiviert werden soll.
                    if (Program.IsDebug())
                        System.Diagnostics.Debugger.Launch();

					// Laden der Konfiguration
					LoadConfiguration();

					// Kontrolle ob der Listener läuft, um zu stoppen
					if ((Listener != null) && (Listener.Open))
						Listener.stop();

					//
					// Erstellen eines neuen Lisitenes zum Empfang der Outlookanfragen
					//
					Listener = new SMTPListener(Parameters.SERVICE_LISTENING_PORT.Value);

					// Setzen des Events für die Fehlerbehandlung
					Listener.onException += OnException;

					// Starten des Listeners
					Listener.start();

					// Die Zeit ermitteln, wann der Listener gestoppt werden soll, um die Konfiguration neu zu laden
					DateTime NextLoop = GetNextLoop();

					// Schleife, so lange warten bis der Zeitpunkt erreicht ist, um den Listener zu stoppen und die Konfiguration neu zu laden
					while (NextLoop.Subtract(DateTime.Now).TotalMilliseconds > 0)
					{
						// Wartet für 1 Sekunde
						Thread.Sleep(1000);
					}
				}
			}
			catch (Exception Error)
			{
				_eventLogger.Write(Error);
			}
			finally
			{
				// The listener of the last pass ends with the thread, when the service stops.
				if ((Listener != null) && (Listener.Open))
					Listener.stop();
			}
		}

		/// <summary>
		/// All values are written straight into the shared Parameters. If one key fails, the keys
		/// after it keep their values from the previous load, and the failure is only logged.
		/// </summary>
		private void LoadConfiguration()
		{
			MMConfigurationManager ConfigurationManager = null;
			TextMachineEncrypter Encrypter = null;

			try
			{
				// Erstellen einer neuen Instanz des Konfigurationsverwaltung
				ConfigurationManager = new MMConfigurationManager();

				// Setzen aus der Konfiguration die realen SMTP Einstieullungen für die weitere Umleitung der SMTP Anfragen
				Parameters.REAL_SMTP_SENDER				= ConfigurationManager.GetItem("RealSMTP").GetSubItem("sender").Value;
				Parameters.REAL_SMTP_SERVER				= ConfigurationManager.GetItem("RealSMTP").GetSubItem("server").Value;
				// Convert.ToInt32 and Convert.ToBoolean turn a null string into 0 or false, but
				// throw on text they cannot parse.
				Parameters.REAL_SMTP_PORT				= Convert.ToInt32(ConfigurationManager.GetItem("RealSMTP").GetSubItem("port").Value);
				Parameters.REAL_SMTP_SSL				= Convert.ToBoolean(ConfigurationManager.GetItem("RealSMTP").GetSubItem("ssl").Value);
				Parameters.REAL_SMTP_USER				= ConfigurationManager.GetItem("RealSMTP").GetSubItem("user").Value;
				Parameters.REAL_SMTP_PASSWORD			= ConfigurationManager.GetItem("RealSMTP").GetSubItem("password").Value;

				// Kontrolle ob ein Kennwort angegeben wurde zum entschlüsseln
				if (Parameters.REAL_SMTP_PASSWORD.Length > 0)
				{
					// Entschlüsseln des konfigurierten Kennwortes mit dem Absender als Schlüssel
					Encrypter						= new TextMachineEncrypter();
					// The sender is the decryption key, so it must be read before this line.
					// Changing the configured sender also means the stored password has to be
					// encrypted again.
					Parameters.REAL_SMTP_PASSWORD	= Encrypter.DecryptFromString(Parameters.REAL_SMTP_PASSWORD, Parameters.REAL_SMTP_SENDER);
				}

				// Serviceeinstellungen auslesen
				Parameters.SERVICE_AUTO_RELOAD_CONFIGURATION		= Convert.ToBoolean(ConfigurationManager.GetItem("Service").GetSubItem("AutoReloadConfiguration").Value);
				Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY		= Convert.ToInt32(ConfigurationManager.GetItem("Service").GetSubItem("AutoReloadServiceEvery").Value);
				Parameters.SERVICE_RELOAD_INTERVAL					= Convert.ToInt32(ConfigurationManager.GetItem("Service").GetSubItem("ReloadInterval").Value);
				Parameters.SERVICE_LISTENING_PORT					= Convert.ToInt32(ConfigurationManager.GetItem("Service").GetSubItem("ListeningPort").Value);

				// Allgemeine Berechtigungen der eingeschalteten SMTP Anfragen auslesen
				Parameters.PERMISSION_ACTIVATE_SENDER_CONTROL		= Convert.ToBoolean(ConfigurationManager.GetItem("Permission").GetSubItem("ActivateSenderControl").Value);
				// Any value other than "List", including a missing one, means domain mode.
				switch (ConfigurationManager.GetItem("Permission").GetSubItem("AllowUsersFrom").Value)
				{
					case "Domain":
					default:
						Parameters.PERMISSION_ALLOW_USERS_FROM_DOMAIN = true;
						break;

					case "List":
						Parameters.PERMISSION_ALLOW_USERS_FROM_DOMAIN = false;
						break;
				}
				Parameters.PERMISSION_DOMAIN_NAME					= ConfigurationManager.GetItem("Permission").GetSubItem("DomainName").Value;
				// A new list is built on each load, so entries removed from the configuration are
				// gone after the reload.
				Parameters.PERMISSION_LIST_USERS					= new System.Collections.Generic.List<string>();
				foreach (ConfigurationItem ItemSMTPAuthorisation in ConfigurationManager.GetItem("Permission").GetSubItem("ListUsers").SubItem)
				{
					Parameters.PERMISSION_LIST_USERS.Add(ItemSMTPAuthorisation.Value);
				}
				Parameters.PERMISSION_ACTIVATE_DESTINATION_CONTROL	= Convert.ToBoolean(ConfigurationManager.GetItem("Permission").GetSubItem("ActivateDestinationControl").Value);
				Parameters.PERMISSION_ACTIVATE_ALLOWED_DOMAIN_LIST	= Convert.ToBoolean(ConfigurationManager.GetItem("Permission").GetSubItem("ActivateAllowedDomainList").Value);
				Parameters.PERMISSION_ALLOWED_DOMAINS				= new System.Collections.Generic.List<string>();
				foreach (ConfigurationItem itemAllowedDestinatiom in ConfigurationManager.GetItem("Permission").GetSubItem("AllowedDomains").SubItem)
				{
					Parameters.PERMISSION_ALLOWED_DOMAINS.Add(itemAllowedDestinatiom.Value);
				}
				Parameters.PERMISSION_ACTIVATE_DENIED_DOMAIN_LIST	= Convert.ToBoolean(ConfigurationManager.GetItem("Permission").GetSubItem("ActivateDeniedDomainList").Value);
				Parameters.PERMISSION_DENIED_DOMAINS				= new System.Collections.Generic.List<string>();
				foreach (ConfigurationItem itemDeniedDestinatiom in ConfigurationManager.GetItem("Permission").GetSubItem("DeniedDomains").SubItem)
				{
					Parameters.PERMISSION_DENIED_DOMAINS.Add(itemDeniedDestinatiom.Value);
				}

				// Allgemeine Protokollfunktionen auslesen
				Parameters.LOG_ACTIVATE_LOG					= Convert.ToBoolean(ConfigurationManager.GetItem("Log").GetSubItem("ActivateLog").Value);
				Parameters.LOG_SAVE_ATTACHMENTS				= Convert.ToBoolean(ConfigurationManager.GetItem("Log").GetSubItem("SaveAttachments").Value);
				// Konvertieren in einen System Wert
				switch (ConfigurationManager.GetItem("Log").GetSubItem("type").Value)
				{
					// Any value other than "XML" selects SQL logging.
					case "SQL":
					default:
						Parameters.LOG_TYPE_SQL				= true;
						break;

					case "XML":
						Parameters.LOG_TYPE_SQL				= false;
						break;
				}
				// SQL Server
				Parameters.LOG_SQL_SERVER					= new MireRex.Library.SQL.ConnectionString();
				Parameters.LOG_SQL_SERVER.Server			= ConfigurationManager.GetItem("Log").GetSubItem("SQLServer").Value;
                Parameters.LOG_SQL_SERVER.Port              = Convert.ToInt32(ConfigurationManager.GetItem("Log").GetSubItem("SQLPort").Value);
				Parameters.LOG_SQL_SERVER.Instance			= ConfigurationManager.GetItem("Log").GetSubItem("SQLInstance").Value;
				Parameters.LOG_SQL_SERVER.Database			= ConfigurationManager.GetItem("Log").GetSubItem("SQLDatabase").Value;

				switch (ConfigurationManager.GetItem("Log").GetSubItem("SQLAuthenticationType").Value)
				{
					// Any value other than "SQL" selects the trusted connection.
					case "TrustedConnection":
					default:
						Parameters.LOG_SQL_SERVER.TrustedConnection	= true;
						break;

					case "SQL":
						Parameters.LOG_SQL_SERVER.TrustedConnection	= false;
						break;
				}
				Parameters.LOG_SQL_SERVER.SQLUser				= ConfigurationManager.GetItem("Log").GetSubItem("SQLLogin").Value;
				// Try Catch notwendig, weil zuerst das Kennwort geändert wird im Service
				try
				{
					// A failure here is swallowed so that XMLPath below is still read.
					Parameters.LOG_SQL_SERVER.SQLUserEncryptedPassword	= ConfigurationManager.GetItem("Log").GetSubItem("SQLPassword").Value;
				}
				catch (Exception)
				{
				}

				// XML Datei
				Parameters.LOG_XML_PATH							= ConfigurationManager.GetItem("Log").GetSubItem("XMLPath").Value;
			}
			catch (Exception Error)
			{
				_eventLogger.Write(Error);
			}
		}

		/// <summary>
		/// Liefert den nächsten Zeitpunkt zurück, um den Listener zu stoppen und die Konfiguration neu zu laden
		/// </summary>
		/// <returns>Der nächste Zeitpunkt zum stoppen des Listeners, um die Konfiguration neu zu laden</returns>
		private DateTime GetNextLoop()
		{
			// Starts at now. If an exception occurs, now is returned and the main loop reloads at
			// once.
			DateTime	NextLoop = DateTime.Now;

			try
			{
				// Kontrolle ob die Konfiguration automatisch beim Start des Dienstes neu geladen werden soll
				// (with auto reload off, only at the start)
				switch (Parameters.SERVICE_AUTO_RELOAD_CONFIGURATION == true ? Parameters.SERVICE_RELOAD_INTERVAL : (int)BackgroundIntervals.OnStart)
				{
					case (int)BackgroundIntervals.OnStart:
						// Die Konfiguration wird nur beim Start des Dienstes geladen
						NextLoop = Convert.ToDateTime("9999-12-31 23:59:59");
						break;

					case (int)BackgroundIntervals.EverySecond:
						// Kontrolle ob der Service in einem speziellen Intervall die Konfiguration neu geladen
						NextLoop = NextLoop.AddSeconds(Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY.Value);
						break;

					case (int)BackgroundIntervals.EveryMinute:
						// Kontrolle ob der Service in einem speziellen Intervall die Konfiguration neu geladen
						NextLoop = NextLoop.AddMinutes(Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY.Value);
						break;

					case (int)BackgroundIntervals.EveryHour:
						// Kontrolle ob der Service in einem speziellen Intervall die Konfiguration neu geladen
						NextLoop = NextLoop.AddHours(Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY.Value);
						break;

					case (int)BackgroundIntervals.EveryDay:
						// Kontrolle ob der Service in einem speziellen Intervall die Konfiguration neu geladen
						NextLoop = NextLoop.AddDays(Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY.Value);
						break;

					case (int)BackgroundIntervals.EveryMonth:
						// Kontrolle ob der Service in einem speziellen Intervall die Konfiguration neu geladen
						NextLoop = NextLoop.AddMonths(Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY.Value);
						break;

					case (int)BackgroundIntervals.EveryYear:
					// Any unknown interval value is treated as years.
					default:
						// Kontrolle ob der Service in einem speziellen Intervall die Konfiguration neu geladen
						NextLoop = NextLoop.AddYears(Parameters.SERVICE_AUTO_RELOAD_SERVICE_EVERY.Value);
						break;
				}
			}
			catch (Exception Error)
			{
				_eventLogger.Write(Error);
			}
			return NextLoop;
		}

		/// <summary>
		/// Raised by the listener. Errors from logging are swallowed so they never reach the
		/// listener.
		/// </summary>
		private void OnException(Exception Error)
		{
			try
			{
                _eventLogger.Write(Error);
			}
			catch(Exception)
			{
			}
		}

		#endregion
	}
}
