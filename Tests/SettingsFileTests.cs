/*
 * Base for tests that edit binary.mmcfg: the constructor keeps the file's text, EditSettings
 * loads, changes and saves it, and Dispose writes the kept text back after each test, because
 * xUnit creates a new instance for every test.
 */
using System;
using System.IO;
using MireRex.Library.Configuration;

namespace MireRex.Tests
{
    /// <summary>Tests that change the programs' binary.mmcfg: it is put back as shipped after each test.</summary>
    public abstract class SettingsFileTests : IDisposable
    {
        protected readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "binary.mmcfg");
        private readonly string _shippedSettings;

        protected SettingsFileTests()
        {
            _shippedSettings = File.ReadAllText(SettingsFile);
        }

        protected static void EditSettings(Action<MMConfigurationManager> edit)
        {
            var settings = new MMConfigurationManager();
            edit(settings);
            // Save writes the edited settings back to the file, so code started afterwards reads
            // the change.
            settings.Save();
        }

        public virtual void Dispose()
        {
            File.WriteAllText(SettingsFile, _shippedSettings);
        }
    }
}
