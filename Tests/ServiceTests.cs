using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using MireRex.SMTPRedirect.Common.Service;
using MireRex.SMTPRedirect.Service;
using Xunit;

namespace MireRex.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void StartReadsShippedSettingsAndGreetsClient()
        {
            // Main as the service host runs it (it registers the event source), then the start.
            typeof(MMSMTPService).Assembly.EntryPoint.Invoke(null, null);
            var service = new MMSMTPService();
            typeof(MMSMTPService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(service, new object[] { new string[0] });

            using (var client = Smtp.Connect(2525))
            {
                Assert.StartsWith("220 ", client.ReadLine());
            }
            Assert.Equal("localhost", Parameters.REAL_SMTP_SERVER);
            Assert.False(Parameters.LOG_TYPE_SQL);
        }
    }
}
