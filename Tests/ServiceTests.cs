/*
 * Drives the relay service through its non-public OnStart and OnStop by reflection, after running
 * the service's executable once in the test domain so its Main has run, then checks the service
 * over a live SMTP connection. A static flag keeps Main to a single run per test process, since
 * later starts only need a new service object. One test checks the values loaded from the shipped
 * settings. The theory rewrites binary.mmcfg, changes the listening port while the service runs,
 * and checks which port the static Parameters hold after the reload wait. The file is written back
 * in finally, so later tests read it as shipped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using MireRex.Library.Configuration;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Service;
using Xunit;

namespace MireRex.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Static, so Main runs only on the first Start call in the process; it is set after
        /// ExecuteAssembly returns, so a Main that throws leaves it false.
        /// </summary>
        private static bool _hostStarted;

        /// <summary>Starts the service as the service host does: Main (which registers the event source), run with the
        /// service's exe as the entry assembly, then OnStart.</summary>
        private static MMSMTPService Start()
        {
            if (!_hostStarted)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(MMSMTPService).Assembly.Location);
            _hostStarted = true;
            var service = new MMSMTPService();
            // OnStart receives the service arguments; an empty array stands for a start with none.
            Invoke(service, "OnStart", new object[] { new string[0] });
            return service;
        }

        private static void Invoke(MMSMTPService service, string method, object[] arguments)
        {
            // Only non-public instance methods are searched, so a public or misspelt name yields
            // null here; exceptions thrown by the invoked method arrive wrapped in
            // TargetInvocationException.
            typeof(MMSMTPService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, arguments);
        }

        [Fact]
        public void StartReadsShippedSettingsAndGreetsClient()
        {
            var service = Start();
            using (var client = Smtp.Connect(2525))
            {
                Assert.StartsWith("220 ", client.ReadLine());
            }
            // These are read after the greeting, so they show what OnStart loaded from the shipped
            // file.
            Assert.Equal("localhost", Parameters.REAL_SMTP_SERVER);
            Assert.False(Parameters.LOG_TYPE_SQL);
            Invoke(service, "OnStop", new object[0]);
        }

        /// <summary>
        /// Each row uses its own pair of ports, apart from 2525 and from the other row.
        /// </summary>
        [Theory]
        [InlineData(true, 2611, 2612)]
        [InlineData(false, 2613, 2614)]
        public void SettingsAreReloadedOnTheIntervalOnlyWhenAutoReloadIsOn(bool autoReload, int firstPort, int changedPort)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "binary.mmcfg");
            string shipped = File.ReadAllText(file);
            try
            {
                var settings = new MMConfigurationManager();
                settings.GetItem("Service").GetSubItem("AutoReloadConfiguration").Value = autoReload.ToString();
                // Both interval settings are set to 1; the 2500 ms sleep below is the time the
                // running service gets to see the port change.
                settings.GetItem("Service").GetSubItem("AutoReloadServiceEvery").Value = "1";
                settings.GetItem("Service").GetSubItem("ReloadInterval").Value = "1";
                settings.GetItem("Service").GetSubItem("ListeningPort").Value = firstPort.ToString();
                // Saved before Start, so OnStart reads these values and listens on firstPort.
                settings.Save();
                var service = Start();
                using (var client = Smtp.Connect(firstPort)) Assert.StartsWith("220 ", client.ReadLine());

                settings.GetItem("Service").GetSubItem("ListeningPort").Value = changedPort.ToString();
                settings.Save();
                Thread.Sleep(2500);
                Invoke(service, "OnStop", new object[0]);

                // Parameters is static and read after OnStop; for the first row it must be 2612,
                // because reloading is on, and for the second it must still be 2613.
                Assert.Equal(autoReload ? changedPort : firstPort, Parameters.SERVICE_LISTENING_PORT);
            }
            finally
            {
                File.WriteAllText(file, shipped);
            }
        }
    }
}
