/*
 * Exercises application licensing on a test instrument: which built-in and external applications
 * end up licensed, how physical option licenses are matched against the platform database, and how
 * queued license actions run. Each test configures the instrument or its system data service
 * before starting the finder or building the cache, because those read the configuration when
 * created. The action-manager tests run a real background queue, so they poll with WaitUntil or
 * sleep rather than asserting at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Agilent.Sa.SystemBase;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseCommonInterfaces;
using Agilent.SA.LicenseHandler;
using Agilent.SA.PhysicalLicenseInterfaces;
using Agilent.SA.SystemInternal;
using Xunit;

namespace Instrument.Tests
{
    public class LicensingTests : InstrumentTest
    {
        [Fact]
        public void Initialize_LicensesBuiltInAppsWithAnInstalledOptionAndAllExternalApps()
        {
            // App A carries an installed option, and its title entry yields the label "App A
            // Basic" checked below, while B has none and so stays unlicensed.
            AddApp("A", 1, "Title=App A;Basic");
            AddApp("B");
            AddExternalApp("ext");

            ApplicationFinder finder = Start("A");

            // The keys are untyped, so they are cast and sorted ordinally to make the comparison
            // independent of dictionary order.
            Assert.Equal(new[] { "A", "ext" }, finder.LicensedApplications.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("A", finder.InstalledApplications["A"].Feature);
            Assert.Equal("App A Basic", finder.InstalledApplications["A"].Label);
            Assert.True(finder.InstalledApplications["A"].Enabled);
            Assert.Equal("B", finder.InstalledApplications["B"].Feature);
            Assert.False(finder.InstalledApplications["B"].Enabled);
            Assert.False(Handler.IsValid("B"));
        }

        [Fact]
        public void SimulatedHardware_LeavesBuiltInAppsUnlicensed()
        {
            // With simulated physics, even a built-in app with an option is not licensed, but
            // external apps still are.
            Configure("PhysicsImplementation=SimulationPlatform");
            AddApp("A");
            AddExternalApp("ext");

            ApplicationFinder finder = Start("A");

            Assert.Equal(new[] { "ext" }, finder.LicensedApplications.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("A", finder.InstalledApplications["A"].Feature);
            Assert.False(Handler.IsValid("A"));
        }

        [Fact]
        public void LicenseActions_ReachTheSubscribedApplicationInfo()
        {
            AddApp("A");
            ApplicationFinder finder = Start(null);
            var appInfo = finder.InstalledApplications["A"];
            Assert.False(appInfo.Enabled);

            // The platform database arrives late: the option list is read again.
            InstrumentServiceProvider.GetService<ISystemDataService>().DataDictionary["PlatformDatabase"] =
                new Hashtable { { "Options", new[] { "A" } } };
            // Replacing the platform database before this call makes the handler see option A when
            // physical licenses are reapplied.
            Handler.SetPhysicalLicenses(true);

            Assert.True(Handler.IsValid("A"));
            // The handler reports A valid straight away, but the subscribed application info is
            // updated later, so it is polled instead of asserted directly.
            WaitUntil(() => appInfo.Enabled);

            Handler.SetPhysicalLicenses(false);

            WaitUntil(() => !appInfo.Enabled);
        }

        [Fact]
        public void PhysicsLicenseCache_StripsTheModelIgnoringCaseAndMatchesOptionsExactly()
        {
            Configure();
            SystemDataService systemData = new SystemDataService();
            systemData.DataDictionary["PlatformDatabase"] = new Hashtable { { "Options", new[] { "JIT", "b25" } } };
            InstrumentServiceProvider.AddService<ISystemDataService>(systemData);
            PhysicsLicenseCache cache = new PhysicsLicenseCache("N9320");

            // The model prefix is stripped ignoring case and with or without a hyphen, so
            // "N9320-JIT" and "n9320JIT" both reduce to "JIT", and a bare option such as "b25"
            // matches as is.
            Assert.True(cache.IsActiveLicense(new PhysicalLicenseKey("N9320-JIT")));
            Assert.True(cache.IsActiveLicense(new PhysicalLicenseKey("n9320JIT")));
            Assert.True(cache.IsActiveLicense(new PhysicalLicenseKey("b25")));
            // The option part must match exactly, so "jit" does not match "JIT"; empty and null
            // keys are never active.
            Assert.False(cache.IsActiveLicense(new PhysicalLicenseKey("N9320-jit")));
            Assert.False(cache.IsActiveLicense(new PhysicalLicenseKey("")));
            Assert.False(cache.IsActiveLicense(null));
        }

        [Theory]
        [InlineData("Disabled")]
        [InlineData("SimulationPlatform")]
        public void PhysicsLicenseCache_HasNoOptionsWithoutHardware(string physics)
        {
            // Both non-hardware physics modes must yield an empty option list even though the
            // database lists "JIT".
            Configure("PhysicsImplementation=" + physics);
            SystemDataService systemData = new SystemDataService();
            systemData.DataDictionary["PlatformDatabase"] = new Hashtable { { "Options", new[] { "JIT" } } };
            InstrumentServiceProvider.AddService<ISystemDataService>(systemData);

            PhysicsLicenseCache cache = new PhysicsLicenseCache("N9320");

            Assert.False(cache.IsActiveLicense(new PhysicalLicenseKey("N9320-JIT")));
            Assert.Empty(cache.GetOptionList());
        }

        [Fact]
        public void ActionManager_RunsActionsInOrderPastAThrowingOne()
        {
            List<int> ran = new List<int>();
            using (QueuedLicenseActionManager manager = new QueuedLicenseActionManager())
            {
                manager.Add(Action(() => ran.Add(1)));
                // The throwing action must not stop the queue: the later actions still run in
                // insertion order.
                manager.Add(Action(() => { throw new InvalidOperationException("test"); }));
                manager.Add(Action(() => ran.Add(3)));
                manager.Add(Action(() => ran.Add(4)));

                WaitUntil(() => ran.Count == 3);
            }
            Assert.Equal(new[] { 1, 3, 4 }, ran);
        }

        [Fact]
        public void ActionManager_DropsWaitingAndLaterActionsOnDispose()
        {
            bool ran = false;
            QueuedLicenseActionManager manager = new QueuedLicenseActionManager();
            manager.Add(Action(() => ran = true));

            // Disposing drops the action still waiting from the previous line, and the action
            // added afterwards is ignored too.
            manager.Dispose();
            manager.Add(Action(() => ran = true));

            Thread.Sleep(200);
            Assert.False(ran);
        }

        [Fact]
        public void AlpActions_WaitForTheBurstToEnd()
        {
            DateTime firstRan = DateTime.MaxValue;
            using (QueuedLicenseActionManager manager = new QueuedLicenseActionManager())
            {
                manager.Add(Action(() => firstRan = DateTime.Now));
                Thread.Sleep(30);
                LicenseInstallAction second = Action(() => { });
                manager.Add(second);

                WaitUntil(() => firstRan != DateTime.MaxValue);
                // The first action is held back by the second arriving within 30 ms; it must run
                // at least 95 ms after the second was created, for example no earlier than 125 ms
                // if the second was created at 30 ms.
                Assert.True(firstRan >= second.CreateTime.AddMilliseconds(95), (firstRan - second.CreateTime).ToString());
            }
        }

        static LicenseInstallAction Action(Action body)
        {
            // Wraps a plain body as an install action that ignores the state and license it is
            // passed.
            return new LicenseInstallAction((state, license) => body(), PhysicalLicenseState.NotInstalled, null);
        }
    }
}
