/*
 * Gives every instrument test a fresh temporary install folder and a cleared instrument registry
 * tree, plus helpers that write application configs and external-app registry keys, load a
 * configuration, start licensing and the application finder, capture Trace output and poll for a
 * condition. Dispose then clears the registered services and static state and deletes the folder,
 * so a test depends only on what it sets up.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Agilent.Sa.SystemBase;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseHandler;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.SystemApplication;
using Agilent.SA.SystemInternal;
using Keysight.SA.InstConfInterfaces;
using Microsoft.Win32;
using Xsa.InstConfiguration.Shared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Instrument.Tests
{
    /// <summary>
    /// Each test gets its own install folder and configuration, an empty instrument registry and, at
    /// its end, no services and no loaded configuration.
    /// </summary>
    public abstract class InstrumentTest : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each test's folder apart; the "N" format gives 32 hex digits
        /// without hyphens.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "instrument-test-" + Guid.NewGuid().ToString("N"));
        protected LicenseHandler Handler;

        protected InstrumentTest()
        {
            Directory.CreateDirectory(Folder);
            // Passing false makes the call do nothing, rather than throw, when the tree does not
            // exist.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Agilent", false);
        }

        public void Dispose()
        {
            // Handler is set only by Start, so it stays null in tests that never call it.
            if (Handler != null)
                Handler.Dispose();
            StaticResetHandler.ResetAll();
            // Each service the tests may register is set to null, so the next test starts with an
            // empty provider.
            InstrumentServiceProvider.AddService<IxSAConfiguration>(null);
            InstrumentServiceProvider.AddService<IPresentation>(null);
            InstrumentServiceProvider.AddService<ISystemDataService>(null);
            InstrumentServiceProvider.AddService<ILicenseHandler>(null);
            InstrumentServiceProvider.AddService<IApplicationFinder>(null);
            InstrumentServiceProvider.AddService<IApplicationContainer>(null);
            InstrumentServiceProvider.AddService<IMessageService>(null);
            InstrumentServiceProvider.AddService<ISAResourceManagerFactory>(null);
            // The recursive delete also removes the application configs and the copied license.
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Writes appSettings from "key=value" pairs; a later pair overrides an earlier one.
        /// </summary>
        protected static void WriteConfig(string path, params string[] settings)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Splitting with a count of 2 keeps any further '=' inside the value; every setting
            // must contain an '='.
            new XElement("configuration", new XElement("appSettings",
                settings.Select(s => s.Split(new[] { '=' }, 2))
                    .Select(kv => new XElement("add", new XAttribute("key", kv[0]), new XAttribute("value", kv[1]))))).Save(path);
        }

        /// <summary>
        /// Loads a configuration of model N9020B with real hardware options, and the given settings.
        /// </summary>
        protected void Configure(params string[] settings)
        {
            string path = Path.Combine(Folder, "Instrument.exe.config");
            // The test's settings are appended after the model and physics defaults, so, for
            // example, a PhysicsImplementation setting replaces Hardware.
            WriteConfig(path, new[] { "Model=N9020B", "PhysicsImplementation=Hardware" }.Concat(settings).ToArray());
            xSAConfiguration.CreateInstance("Test", path);
        }

        /// <summary>
        /// A built-in application licensed by the hardware option of its own name, growing by
        /// growthGB when loaded and by 0.5 GB more when running.
        /// </summary>
        protected void AddApp(string name, double growthGB = 1, params string[] settings)
        {
            // AddApp("A", 1) writes Applications\A\A.exe.config with a growth of 1073741824 and a
            // max usage of 1610612736 bytes; extra settings follow the defaults, so they can
            // replace them.
            WriteConfig(Path.Combine(Folder, "Applications", name, name + ".exe.config"), new[]
            {
                "AppName=" + name, "ScpiName=" + name, "Title=" + name + " title",
                "LogicalLicense=AppLogicalLicense.dll", "PhysicalLicense=N9020B-" + name,
                "EstimatedMemoryGrowthX64=" + (long)(growthGB * GB), "EstimatedMemoryMaxUsageX64=" + (long)((growthGB + 0.5) * GB),
            }.Concat(settings).ToArray());
        }

        /// <summary>
        /// 2^30 bytes, so 1 GB here means 1073741824.
        /// </summary>
        protected const long GB = 1L << 30;

        /// <summary>
        /// An external application whose module exists.
        /// </summary>
        protected void AddExternalApp(string name, params object[] namesAndValues)
        {
            // CreateSubKey opens the key when it already exists.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Xsa.InstConfiguration.RegistryKeys.ExternalApp + @"\" + name))
            {
                // The test assembly's own path is used so that the module file exists on disk.
                key.SetValue("ExternalModule", typeof(InstrumentTest).Assembly.Location);
                key.SetValue("ScpiName", name);
                // The pairs are written after the defaults, so a pair can replace ExternalModule
                // or ScpiName, as the empty-module test does.
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    key.SetValue((string)namesAndValues[i], namesAndValues[i + 1]);
            }
        }

        /// <summary>
        /// Starts licensing and finds the applications as the program does; when options is not
        /// null, the platform database publishes them as the instrument's hardware options.
        /// </summary>
        protected ApplicationFinder Start(params string[] options)
        {
            // Tests that called Configure keep their own settings; the others get the defaults.
            if (!xSAConfiguration.IsLoaded)
                Configure();
            SystemDataService systemData = new SystemDataService();
            // Start() with no arguments passes an empty array, which publishes no options; only an
            // explicit null leaves PlatformDatabase out.
            if (options != null)
                systemData.DataDictionary["PlatformDatabase"] = new Hashtable { { "Options", options } };
            InstrumentServiceProvider.AddService<ISystemDataService>(systemData);
            Handler = new LicenseHandler("N9020B");
            InstrumentServiceProvider.AddService<ILicenseHandler>(Handler);
            InstallLicense();

            ApplicationFinder finder = new ApplicationFinder();
            finder.Initialize(Folder);
            // The container is built from this finder's licensed applications, for code that asks
            // for IApplicationContainer.
            InstrumentServiceProvider.AddService<IApplicationContainer>(new ApplicationContainer(finder.LicensedApplications));
            return finder;
        }

        protected void InstallLicense()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "Licenses"));
            // AppLogicalLicense.dll is the file every AddApp config names as LogicalLicense; it is
            // copied from the test output folder, and File.Copy throws if it is already there.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppLogicalLicense.dll"), Path.Combine(Folder, "Licenses", "AppLogicalLicense.dll"));
        }

        protected static string CaptureTrace(Action action)
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                // The listener is removed even if the action throws, so captured output never
                // leaks into later tests.
                Trace.Listeners.Remove(listener);
            }
            return log.ToString();
        }

        protected static void WaitUntil(Func<bool> condition)
        {
            // Polls up to 200 times at 10 ms, about two seconds, then asserts once more so that a
            // condition that never holds fails the test.
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(10);
            Assert.True(condition());
        }
    }
}
