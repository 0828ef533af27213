/*
 * Tests for ApplicationFinder. Each test lays out fake installed applications as .exe.config files
 * and registry entries through the InstrumentTest helpers, then calls Start, which runs licensing
 * and Initialize. The tests check the installed, licensed and sorted lists, each application's
 * order and fields, the label rule per UI type, the back-door licensing calls and the name
 * lookups.
 */
using System.IO;
using System.Linq;
using Agilent.Sa.SystemBase;
using Agilent.SA.InstInterfaces;
using Microsoft.Win32;
using Xsa.InstConfiguration;
using Xunit;

namespace Instrument.Tests
{
    public class ApplicationFinderTests : InstrumentTest
    {
        [Fact]
        public void Initialize_OrdersListedAppsFirstAndSkipsConfigsThatAreNoApps()
        {
            // The second entry matches A only through its ScpiLongName, so B gets order 0 and A
            // order 1, while C, absent from the list, follows at 2.
            RegHelper.ApplicationList = new[] { "B,True", "ALONG,False" };
            AddApp("A", 1, "ScpiLongName=ALONG");
            AddApp("B");
            AddApp("C");
            // A second config in C's folder names a different application, and that name must not
            // appear among the installed keys.
            WriteConfig(Path.Combine(Folder, "Applications", "C", "C.cs.C.exe.config"), "AppName=Satellite");
            // An empty AppName means E is not an application, so it is absent from the installed
            // list.
            AddApp("E", 1, "AppName=");
            string broken = Path.Combine(Folder, "Applications", "D", "D.exe.config");
            AddApp("D");
            // A bare ampersand makes D's config invalid XML; the finder is expected to log its
            // path and leave D out.
            File.WriteAllText(broken, File.ReadAllText(broken).Replace("D title", "D & title"));

            ApplicationFinder finder = null;
            // Trace output during Start is collected so the log can be searched for the broken
            // file's path.
            string log = CaptureTrace(() => finder = Start("A", "B", "C"));

            var installed = finder.InstalledApplications;
            Assert.Contains(broken, log);
            Assert.Equal(new[] { "A", "B", "C" }, installed.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "B", "A", "C" }, finder.SortedLicensedApplications.Values.Select(ai => ai.Name));
            Assert.Equal(3, finder.LicensedApplications.Count);
            Assert.Equal(1, installed["A"].Order);
            Assert.Equal(0, installed["B"].Order);
            Assert.Equal(2, installed["C"].Order);
            Assert.Equal("C title", installed["C"].Title);
            // C's growth is AddApp's default of 1 GB.
            Assert.Equal(1 * GB, installed["C"].EstimatedMemoryGrowth);
            // Initialize is expected to register the finder itself as the IApplicationFinder
            // service.
            Assert.Same(finder, InstrumentServiceProvider.GetService<IApplicationFinder>());
        }

        [Fact]
        public void Initialize_ReadsExternalAppsFromTheRegistry()
        {
            AddApp("A");
            AddApp("B");
            // The trailing arguments are name/value pairs written into the application's registry
            // key; "hosted" sets only InstrumentControl.
            AddExternalApp("hosted", "InstrumentControl", 1);
            AddExternalApp("plain", "ScpiID", 7, "InstrumentControl", 0);
            // An empty ExternalModule replaces the default module path, and the application must
            // then be left out.
            AddExternalApp("nomodule", "ExternalModule", "");
            AddExternalApp("noscpi");
            // With its ScpiName value deleted, the external application is still found, with a
            // null SCPI name.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKeys.ExternalApp + @"\noscpi", true))
                key.DeleteValue("ScpiName");

            ApplicationFinder finder = Start("A", "B");

            var hosted = finder.InstalledApplications["hosted"];
            var plain = finder.InstalledApplications["plain"];
            Assert.False(finder.InstalledApplications.ContainsKey("nomodule"));
            Assert.False(hosted.BuiltIn);
            Assert.Equal("HOSTED", hosted.ScpiName);
            // Without a ScpiID value the application ID is expected to be -1.
            Assert.Equal(-1, hosted.ApplicationID);
            Assert.True(hosted.InstrumentControl);
            Assert.Equal("ExternalApp.exe", hosted.AssemblyName);
            Assert.Equal(7, plain.ApplicationID);
            Assert.False(plain.InstrumentControl);
            // Only the InstrumentControl application gets ExternalApp.exe as its assembly; with
            // InstrumentControl 0 it stays null.
            Assert.Null(plain.AssemblyName);
            Assert.Null(finder.InstalledApplications["noscpi"].ScpiName);
            // External apps come after the highest order of the licensed built-in apps.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, finder.SortedLicensedApplications.Keys);
            // Key 1 is the last built-in application and key 2 the first external one.
            Assert.True(finder.SortedLicensedApplications[1].BuiltIn);
            Assert.False(finder.SortedLicensedApplications[2].BuiltIn);
        }

        [Theory]
        [InlineData(UiType.Default, "R&&D tools & more")]
        [InlineData(UiType.CXA, "R&D tools & more")]
        public void Initialize_LabelDoublesTheFirstAmpersandExceptForCxa(UiType uiType, string label)
        {
            // The registered presentation sets the UI type that picks the label rule.
            InstrumentServiceProvider.AddService<IPresentation>(new XPresentation(uiType));
            // The semicolon in the title is expected to become a space in the label, giving "R&D
            // tools & more" before any ampersand doubling.
            AddApp("A", 1, "Title=R&D;tools & more");

            // Start with no arguments publishes an empty options list, so A is installed but has
            // no hardware option.
            ApplicationFinder finder = Start();

            Assert.Equal(label, finder.InstalledApplications["A"].Label);
        }

        [Fact]
        public void Initialize_LoadsMetadataAndKeepsAppsWithAnUnknownProvider()
        {
            // The metadata provider is expected to replace the title from the config ("A title")
            // and to supply the active measurement and the measurement list.
            AddApp("A", 1, "MetadataProvider=Agilent.SA.Metadata.SpectrumAnalyzerMetadata");
            // An unknown provider is only logged, under the method name checked below, and B stays
            // installed.
            AddApp("B", 1, "MetadataProvider=No.Such.Metadata");
            ApplicationFinder finder = null;

            string log = CaptureTrace(() => finder = Start());

            Assert.Equal("Spectrum Analyzer", finder.InstalledApplications["A"].Title);
            Assert.Equal("Swept SA", finder.InstalledApplications["A"].ActiveMeasurement);
            Assert.Contains("Channel Power", finder.InstalledApplications["A"].Measurements);
            Assert.True(finder.InstalledApplications.ContainsKey("B"));
            Assert.Contains("ApplicationFinder::GetInstalledApplications", log);
        }

        [Fact]
        public void FindAppFromConfig_AddsANewAppWithTheDefaultOrder()
        {
            AddApp("A");
            AddApp("B");
            ApplicationFinder finder = Start("A", "B");
            // This config lies outside the Applications folder, so only FindAppFromConfig can add
            // it.
            string config = Path.Combine(Folder, "New", "New.exe.config");
            WriteConfig(config, "AppName=New", "Title=New title", "ScpiName=NEW");
            string duplicate = Path.Combine(Folder, "Dup", "A.exe.config");
            // A second config with the name A must not replace the first; A's title stays "A
            // title".
            WriteConfig(duplicate, "AppName=A", "Title=Other");
            string unnamed = Path.Combine(Folder, "Unnamed", "U.exe.config");
            // A config without AppName adds nothing, so the count stays at three: A, B and New.
            WriteConfig(unnamed, "Title=Unnamed");

            finder.FindAppFromConfig(config);
            finder.FindAppFromConfig(duplicate);
            finder.FindAppFromConfig(unnamed);

            Assert.Equal(3, finder.InstalledApplications.Count);
            Assert.Equal(0, finder.InstalledApplications["New"].Order);
            Assert.Equal("NEW", finder.InstalledApplications["New"].ScpiName);
            Assert.Equal("A title", finder.InstalledApplications["A"].Title);
            // B stays licensed through the option passed to Start.
            Assert.True(finder.LicensedApplications.ContainsKey("B"));
        }

        [Fact]
        public void BackDoor_AddsOnlyValidAppsAndDeletes()
        {
            AddApp("A");
            AddApp("B");
            ApplicationFinder finder = Start("A");

            // Deleting the back-door license removes A even though its hardware option is present.
            finder.DeleteBackDoorLicensedSWApp("A");
            Assert.False(finder.LicensedApplications.ContainsKey("A"));
            finder.AddBackDoorLicensedSWApp("A");
            // Adding A back restores it, while B, installed but not licensed, is expected to stay
            // out of the licensed list.
            finder.AddBackDoorLicensedSWApp("B");

            Assert.True(finder.LicensedApplications.ContainsKey("A"));
            Assert.False(finder.LicensedApplications.ContainsKey("B"));
        }

        [Fact]
        public void NameLookups_AnswerFromTheInstalledList()
        {
            // The lookups are expected to map aliases, padded and lower-case names to application
            // names, and to return an empty string, not null, for unknown names.
            AddApp("SCPILC");
            AddApp("EMI", 1, "ScpiLongName=EMIReceiver");
            AddApp("SA");
            ApplicationFinder finder = Start();

            Assert.Equal("SCPILC", finder.GetAppNameByScpiName("san"));
            Assert.Equal("EMI", finder.GetAppNameByScpiName(" Receiver "));
            Assert.Equal("EMI", finder.GetAppNameByScpiName("emireceiver"));
            Assert.Equal("", finder.GetAppNameByScpiName("GSM"));
            Assert.Equal("EMIReceiver", finder.GetScpiLongNameByAppName("EMI"));
            // Without a ScpiLongName, the long name falls back to the ScpiName, here "SA".
            Assert.Equal("SA", finder.GetScpiLongNameByAppName("SA"));
            Assert.Equal("", finder.GetScpiLongNameByAppName("Missing"));
            Assert.Equal("EMIReceiver", finder.GetScpiLongNameByScpiName("IFAN"));
            Assert.Equal("", finder.GetScpiLongNameByScpiName("Missing"));
            Assert.Equal("SA", finder.GetApplicationInfo("SA").ScpiName);
        }

        [Fact]
        public void ApplicationEnabledForUiType_AsksTheLicenseForTheCurrentPresentation()
        {
            AddApp("A");
            AddApp("B");
            ApplicationFinder finder = Start("A");
            // Before a CXA presentation is registered, the licensed A is reported disabled;
            // afterwards A is enabled, while unlicensed B and unknown names stay disabled.
            Assert.False(finder.ApplicationEnabledForUiType("A"));

            InstrumentServiceProvider.AddService<IPresentation>(new XPresentation(UiType.CXA));

            Assert.True(finder.ApplicationEnabledForUiType("A"));
            Assert.False(finder.ApplicationEnabledForUiType("B"));
            Assert.False(finder.ApplicationEnabledForUiType("Missing"));
        }
    }
}
