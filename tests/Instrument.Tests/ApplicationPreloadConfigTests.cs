/*
 * Tests for ApplicationPreloadConfig, built after Start has found and licensed the applications.
 * They check how it picks preload applications and the power-on mode from the registry and from
 * memory estimates, how it writes them back, when it raises its change events, and how it computes
 * the virtual memory figures.
 */
using System;
using System.Linq;
using Agilent.SA.IACUI;
using Xsa.InstConfiguration;
using Xunit;

namespace Instrument.Tests
{
    /// <summary>
    /// The 64-bit figures: base instrument 2437477171 bytes, upper limit 12 GB, and at least 150 MB
    /// between the growth and the maximum usage of the preload applications.
    /// </summary>
    public class ApplicationPreloadConfigTests : InstrumentTest
    {
        /// <summary>
        /// Start must run first so that the configuration and the licensed applications exist when
        /// the config is constructed.
        /// </summary>
        ApplicationPreloadConfig Preload(params string[] licensedApps)
        {
            Start(licensedApps);
            return new ApplicationPreloadConfig();
        }

        [Fact]
        public void Constructor_PicksUpAppsMissingFromTheRegistryWhileTheyFit()
        {
            // With the margin rule checked in MemoryEstimates, two 4 GB apps need 2437477171 + 8
            // GB + 0.5 GB, about 10.8 GB, within 12 GB; a third adds 4 GB and passes the limit.
            AddApp("A", 4);
            AddApp("B", 4);
            AddApp("C", 4);
            AddApp("Unlicensed");

            ApplicationPreloadConfig config = Preload("A", "B", "C");

            Assert.Equal(new[] { "A", "B", "C" }, config.OrderedLicensedApps.OrderBy(a => a));
            Assert.Equal(2, config.PreloadApps.Count);
            // When the registry names no power-on mode, it is expected to default to the first
            // preload application.
            Assert.Equal(config.PreloadApps[0], config.PowerOnMode);
        }

        [Fact]
        public void PowerOnMode_FallsBackToTheFirstPreloadThenTheFirstLicensedApp()
        {
            AddApp("A");
            AddApp("B");
            // "Gone" is not installed, so the power-on mode must fall back.
            RegHelper.PowerOnMode = "Gone";
            RegHelper.ApplicationList = new[] { "A,False", "B,True" };
            ApplicationPreloadConfig config = Preload("A", "B");
            Assert.Equal("B", config.PowerOnMode);

            RegHelper.ApplicationList = new[] { "A,False", "B,False" };
            // A new config reads the changed registry list without a restart; with nothing marked
            // for preload, the first licensed application A becomes both the power-on mode and the
            // only preload application.
            config = new ApplicationPreloadConfig();

            Assert.Equal("A", config.PowerOnMode);
            Assert.Equal(new[] { "A" }, config.PreloadApps);
        }

        [Fact]
        public void PowerOnApp_StaysPreloadedWhenNothingElseFits()
        {
            // Big grows by 11 GB, which together with the base passes the 12 GB limit on its own,
            // yet as the power-on application it stays preloaded.
            AddApp("Big", 11);
            AddApp("Small");
            RegHelper.PowerOnMode = "Big";
            RegHelper.ApplicationList = new[] { "Small,True", "Big,False" };
            ApplicationPreloadConfig config = Preload("Big", "Small");
            Assert.Equal(new[] { "Small", "Big" }, config.PreloadApps);

            // Overflow removes Small but keeps the power-on application; writing then records the
            // new flags and sets PreloadVMOverflow to 1.
            config.DisablePreloadingIfMemoyOverflows();
            config.WriteToRegistry();

            Assert.Equal(new[] { "Big" }, config.PreloadApps);
            Assert.Equal(new[] { "Small,False", "Big,True" }, RegHelper.ApplicationList);
            Assert.Equal("Big", RegHelper.PowerOnMode);
            int overflow;
            Assert.True(RegHelper.TryGetSubKeyValue(RegistryKeys.SECPreload, "PreloadVMOverflow", "", out overflow));
            Assert.Equal(1, overflow);
        }

        [Fact]
        public void WriteToRegistry_RenamesOldNamesAndDropsDuplicates()
        {
            // The expected result shows SANalyzer renamed to SCPILC and LTETDD to LTEATDD, and GSM
            // dropped as a duplicate of EDGEGSM, so six applications end as five; at 0.1 GB each,
            // all fit.
            string[] apps = { "GSM", "EDGEGSM", "SANalyzer", "LTE", "LTEVSA", "LTETDD" };
            foreach (string app in apps)
                AddApp(app, 0.1);
            RegHelper.PowerOnMode = "NONE";
            ApplicationPreloadConfig config = Preload(apps);

            config.WriteToRegistry();

            Assert.Equal(new[] { "EDGEGSM", "LTE", "LTEATDD", "LTEVSA", "SCPILC" },
                RegHelper.ApplicationList.Select(entry => entry.Split(',')[0]).OrderBy(a => a, StringComparer.Ordinal));
            Assert.All(RegHelper.ApplicationList, entry => Assert.EndsWith(",True", entry));
            int overflow;
            RegHelper.TryGetSubKeyValue(RegistryKeys.SECPreload, "PreloadVMOverflow", "", out overflow);
            Assert.Equal(0, overflow);
        }

        [Fact]
        public void Setters_RaiseTheirEventsOnAChangeOnly()
        {
            AddApp("A");
            AddApp("B");
            ApplicationPreloadConfig config = Preload("A", "B");
            int powerOnChanges = 0, overflowChanges = 0;
            config.PowerOnModeChanged += delegate { powerOnChanges++; };
            config.AppSelectionOverflowValueChanged += delegate { overflowChanges++; };
            // "other" is whichever of A and B is not the current mode, so the first assignment is
            // a real change.
            string other = config.PowerOnMode == "A" ? "B" : "A";

            config.PowerOnMode = other;
            config.PowerOnMode = other;
            // An unknown name is ignored: the mode stays "other" and no event fires.
            config.PowerOnMode = "Unknown";
            config.SelectionOverflow = true;
            config.SelectionOverflow = true;

            Assert.Equal(other, config.PowerOnMode);
            Assert.Equal(1, powerOnChanges);
            // "NONE" is accepted although no application has that name, and raises the second
            // event.
            config.PowerOnMode = "NONE";
            Assert.Equal(2, powerOnChanges);
            Assert.Equal(1, overflowChanges);
        }

        [Fact]
        public void MemoryEstimates_FollowTheAppsAndTheSettings()
        {
            // The adjustment of -1073741824 is minus 1 GB, taking the 12 GB limit down to 11 GB;
            // multi-instance with three configurations means two extra instances.
            Configure("MemoryUpperLimitAdjustment=-1073741824", "AllowMultiInstance=true", "EnabledConfigurations=One,Two,Three");
            AddApp("A", 1);
            AddApp("B", 2, "EstimatedMemoryMaxUsageX64=" + 4 * GB);
            ApplicationPreloadConfig config = Preload("A", "B");
            long baseInst = config.GetVirtualMemoryBaseInst();

            Assert.Equal(2437477171, baseInst);
            Assert.Equal(GB, config.GetMemoryGrowthByApp("A"));
            Assert.Equal(4 * GB, config.GetMemoryMaxUsageByApp("B"));
            Assert.Equal(0, config.GetMemoryGrowthByApp("Missing"));
            // A grows by 1 GB and B by 2 GB; B's maximum exceeds its growth by 2 GB, the larger of
            // the two extras, and that extra is added once.
            Assert.Equal(baseInst + 3 * GB + 2 * GB, config.GetTotalVirtualMemoryEstimate(new[] { "A", "B" }.ToList()));
            // An unknown application adds no growth, and 157286400 bytes, which is 150 MB, is the
            // smallest margin added.
            Assert.Equal(baseInst + 157286400, config.GetTotalVirtualMemoryEstimate(new[] { "Missing" }.ToList()));
            Assert.Equal(11 * GB, config.GetVirtualMemoryUpperLimit());
            Assert.Equal(11 * GB - config.GetVirtualMemoryUsedByAllPreloadApps(), config.GetVirtualMemoryAvailable());
            // Mono has no WMI, so the installed memory is taken as the standard 8 GB; the two
            // extra instances take 1 GB each.
            Assert.Equal(11 * GB - 2 * GB, config.GetVirtualMemoryUpperLimitForSpeed());
        }
    }
}
