using System;
using System.ServiceProcess;
using MireRex.Library.Diagnostics;
using System.IO;
using System.Reflection;

namespace MireRex.SMTPRedirect.Service
{
	static class Program
	{
		#region Externe Methoden

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		static void Main()
		{
			ServiceBase[] ServicesToRun;
			ServicesToRun = new ServiceBase[] 
			{ 
				new MMSMTPService()
			};

			// Erstellen des Eventloggers
			_eventLogger = new WidnowsEvent(ServicesToRun[0].ServiceName);

			// Kontrolle ob der Events bereits existiert
			if (!WidnowsEvent.Exists(_eventLogger.ApplicationName))
			{
				// Festlegen des Laufwerks wo die Log Datei gespeichert werden soll
				_eventLogger.LogFilePath = GetServicePath();

				// Anlegen einer neuen Eventlogquelle
				_eventLogger.Create();
			}

			ServiceBase.Run(ServicesToRun);			
		}

		public static bool IsDebug()
		{
			bool ReturnValue	= false;
			string DirName		= null;

			try
			{
				DirName = GetServicePath();
				// True when the last folder of the executable's path is "Debug" in any letter
				// case, e.g. C:\svc\bin\Debug.
				if (DirName.Substring(DirName.LastIndexOf("\\")+1).ToUpper() == "DEBUG")
				{
					ReturnValue = true;
				}
				else
				{
					ReturnValue = false;
				}
			}
			catch (Exception Error)
			{
				_eventLogger.Write(Error);
			}
			return ReturnValue;
		}

		public static string GetServicePath()
		{
			string	ReturnValue	= null;

			try
			{
				// Returns null on failure. IsDebug then gets an exception on that null, logs it
				// and returns false.
				ReturnValue = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			}
			catch (Exception Error)
			{
				_eventLogger.Write(Error);
			}

			return ReturnValue;
		}

		#endregion

		#region Eigenschaften

		private static WidnowsEvent _eventLogger = null;

		#endregion
	}
}
