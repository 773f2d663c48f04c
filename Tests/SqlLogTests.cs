/*
 * Checks the console's SQL scripts and the ConnectionString parser of the SQL library. The first
 * test reads, by reflection, every non-public static resource property whose name starts with
 * SCR_. It formats each one with a database name, so any broken placeholder throws
 * FormatException. The other tests parse connection strings written with different key names and
 * casing. They then round-trip the result through ToString.
 */
using System;
using System.Linq;
using System.Reflection;
using MireRex.Library.SQL;
using Xunit;

namespace MireRex.Tests
{
    public class SqlLogTests
    {
        [Fact]
        public void EveryDatabaseScriptOfTheConsoleFormatsWithTheDatabaseName()
        {
            // GetType by name returns null if the Resources class is not found, which makes the
            // next line throw.
            var resources = typeof(MireRex.SMTPRedirect.Console.frmMain).Assembly.GetType("MireRex.SMTPRedirect.Console.Properties.Resources");
            var scripts = resources.GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.Name.StartsWith("SCR_")).ToDictionary(p => p.Name, p => string.Format((string)p.GetValue(null), "MireRexLog"));

            // Pins the exact number of scripts, so adding or removing a script resource fails this
            // test.
            Assert.Equal(19, scripts.Count);
            Assert.All(scripts.Values, script => Assert.False(string.IsNullOrWhiteSpace(script)));
            // The formatted text must match exactly, so the script's placeholder sits where the
            // bracketed name appears.
            Assert.Equal("CREATE DATABASE [MireRexLog];", scripts["SCR_01_CREATE_DATABASE"]);
            Assert.Contains("CREATE PROCEDURE Business.prdLogMail", scripts["SCR_13_Business_prdLogMail"]);
        }

        [Theory]
        [InlineData("Server=db.example.com,1433;Database=MireRexLog;Persist Security Info=True;Integrated Security=SSPI;")]
        [InlineData("server=db.example.com,1433;database=MireRexLog;persist security info=true;integrated security=SSPI")]
        public void ParsedConnectionStringKeepsItsSettings(string text)
        {
            var connection = new ConnectionString();
            connection.Parse(text, false);

            Assert.Equal("db.example.com", connection.Server);
            Assert.Equal("MireRexLog", connection.Database);
            Assert.True(connection.PersistSecurityInfo);
            // Integrated Security=SSPI is expected to surface as TrustedConnection.
            Assert.True(connection.TrustedConnection);
            var again = new ConnectionString();
            again.Parse(connection.ToString(), false);
            Assert.True(again.PersistSecurityInfo);
            Assert.True(again.TrustedConnection);
            // Port is checked only on the reparsed copy; 1433 comes from the comma suffix on the
            // server part of the input.
            Assert.Equal(1433, again.Port);
        }

        [Fact]
        public void NamedInstanceWithoutAPortIsNotSentToTheDefaultPort()
        {
            var connection = new ConnectionString();
            connection.Parse(@"Data Source=db.example.com\SQLEXPRESS;Initial Catalog=MireRexLog;Integrated Security=SSPI;", false);

            // Data Source and Initial Catalog must come back out as server and database, with
            // nothing appended after the instance name.
            Assert.StartsWith(@"server=db.example.com\SQLEXPRESS;database=MireRexLog;", connection.ToString());
        }
    }
}
