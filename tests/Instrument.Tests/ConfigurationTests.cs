/*
 * Tests that run the program's entry point against a test install folder, that check how
 * xSAConfiguration loads, reuses and resets the configuration and registers it as a service, and
 * that round-trip values through RegHelper in the registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Agilent.Sa.SystemBase;
using Agilent.SA.InstInterfaces;
using Keysight.SA.InstConfInterfaces;
using Xsa.InstConfiguration;
using Xunit;

namespace Instrument.Tests
{
    public class ConfigurationTests : InstrumentTest
    {
        [Fact]
        public void Start_PrintsWhatItFoundAndSavesThePreloadConfiguration()
        {
            Configure("PhysicsImplementation=SimulationPlatform");
            AddApp("SA");
            AddExternalApp("ext");
            InstallLicense();
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // The entry point gets the install folder and "save"; its console output goes into
                // the StringWriter until Console.Out is restored.
                typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new[] { Folder, "save" } });
            }
            finally
            {
                Console.SetOut(console);
                // Removes the last ConsoleTraceListener in the list, so that console tracing from
                // the run does not outlast the test.
                Trace.Listeners.Remove(Trace.Listeners.OfType<ConsoleTraceListener>().Last());
            }

            string text = output.ToString();
            Assert.Contains("SA: SCPI name SA, feature SA, label SA title, order 0", text);
            // The newline after ext makes sure no other name follows it on that line.
            Assert.Contains("Licensed applications: ext" + Environment.NewLine, text);
            Assert.Contains("Advisory: The application configuration is saved", text);
            Assert.Contains("Virtual memory (bytes): base instrument 2437477171", text);
            // After saving, the registry application list is expected to stay empty.
            Assert.Empty(RegHelper.ApplicationList);
        }

        [Fact]
        public void CreateInstance_ReusesTheLoadedConfigurationUntilReset()
        {
            Configure("PhysicsImplementation=SimulationPlatform", "AllowMultiInstance=true", "EnabledConfigurations=One,Two");
            string other = Path.Combine(Folder, "Other.config");
            WriteConfig(other, "Model=Other");
            // Instance returns the configuration that Configure has already created.
            IxSAConfiguration first = xSAConfiguration.Instance;

            Assert.True(xSAConfiguration.IsLoaded);
            Assert.Same(first, InstrumentServiceProvider.GetService<IxSAConfiguration>());
            Assert.Equal(PhysicsImplementationEnum.SimulationPlatform, first.PhysicsImplementation);
            Assert.True(first.AllowMultiInstance);
            Assert.Equal(new[] { "One", "Two" }, first.GetEnabledConfigurationNames());
            // While a configuration is loaded, CreateInstance with another file returns the same
            // public interface and leaves Model at N9020B.
            Assert.Same(first, xSAConfiguration.CreateInstance("Other", other).PublicInterface);
            Assert.Equal("N9020B", XsaConfigUtil.AppSettings["Model"]);

            xSAConfiguration.Reset();
            Assert.False(xSAConfiguration.IsLoaded);
            // After Reset the other file is loaded, so its Model wins, and without a
            // PhysicsImplementation setting the physics is Disabled; the registered service is
            // still the first configuration.
            xSAConfiguration.CreateInstance("Other", other, false);

            Assert.Equal("Other", XsaConfigUtil.AppSettings["Model"]);
            Assert.Equal(PhysicsImplementationEnum.Disabled, xSAConfiguration.Instance.PhysicsImplementation);
            Assert.Same(first, InstrumentServiceProvider.GetService<IxSAConfiguration>());
        }

        [Fact]
        public void RegHelper_RoundTripsValuesAndReportsMissingOnes()
        {
            RegHelper.ApplicationList = new[] { "SA,True", "EMI,False" };
            RegHelper.PowerOnMode = "EMI";
            // The value is written under a "tool" subkey of ExternalApp, which TryGetSubKeyValue
            // reads by naming that subkey as a separate argument.
            RegHelper.SetKeyValue(RegistryKeys.ExternalApp + @"\tool", "ScpiID", 5);
            string text;
            int number;
            string[] names;

            Assert.Equal(new[] { "SA,True", "EMI,False" }, RegHelper.ApplicationList);
            Assert.Equal("EMI", RegHelper.PowerOnMode);
            Assert.True(RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "ScpiID", "tool", out number));
            Assert.Equal(5, number);
            Assert.True(RegHelper.TryGetSubKeyNames(RegistryKeys.ExternalApp, out names, ""));
            Assert.Equal(new[] { "tool" }, names);
            // A missing value gives false and leaves the out string null.
            Assert.False(RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "ExternalModule", "tool", out text));
            Assert.Null(text);
            // Listing the subkeys of a path that does not exist returns false.
            Assert.False(RegHelper.TryGetSubKeyNames(RegistryKeys.ExternalApp, out names, "missing"));
        }
    }
}
