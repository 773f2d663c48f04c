/*
 * Exercises three library pieces directly: the ISO-8859-1 hex escapes, the quoted-printable
 * converter and the Windows event writer. The event writer is checked against the Windows event
 * log and the registry, not through the writer itself.
 */
using System;
using System.Diagnostics;
using System.Linq;
using MireRex.Library.Diagnostics;
using MireRex.Library.Encoding;
using Microsoft.Win32;
using Xunit;

namespace MireRex.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void IsoEscapesAreDecodedOnceAndEncodedTextComesBack()
        {
            var iso = new ISO88591();

            // =3D becomes a literal equals sign and the 41 after it stays text; decoding a second
            // time would have turned =41 into A.
            Assert.Equal("price=41 é", iso.DecodeHexadecimal("price=3D41 =E9"));
            Assert.Equal("f(x)=0,9", iso.DecodeHexadecimal(iso.EncodeHexadecimal("f(x)=0,9")));
        }

        [Fact]
        public void QuotedPrintableKeepsAccents()
        {
            var converter = new QuotedPrintableConverter();

            // á is two UTF-8 bytes, C3 and A1, so it takes two escapes.
            Assert.Equal("Ol=C3=A1", converter.Encode("Olá"));
            Assert.Equal("Olá", converter.Decode("Ol=C3=A1"));
        }

        [Fact]
        public void EventIsWrittenUnderTheSourceThatCreateRegistered()
        {
            var events = new WidnowsEvent("MireRex SMTP Redirect", AppDomain.CurrentDomain.BaseDirectory);
            events.Create();

            events.Write("written by the tests", WidnowsEvent.EventType.Information);

            using (var log = new EventLog("MireRex SMTP Redirect"))
            using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\EventLog\MireRex SMTP Redirect"))
            {
                var entry = log.Entries.Cast<EventLogEntry>().Last();
                Assert.Equal("written by the tests", entry.Message);
                // Sources is a multi-string registry value under the log's key, and the entry's
                // source must be one of its names.
                Assert.Contains(entry.Source, (string[])key.GetValue("Sources"));
            }
        }
    }
}
