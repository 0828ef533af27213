using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Text;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Instrument;
using Agilent.SA.Utils;
using Agilent.SA.WindowsAPI;
using Keysight.SA.InstConfInterfaces;
using Xsa.InstConfiguration;

namespace Agilent.SA.IACUI
{
    public class ApplicationPreloadConfig : IApplicationPreloadConfig
    {
        #region Constructor
        public ApplicationPreloadConfig()
        {
            _iac = InstrumentServiceProvider.GetService<IApplicationContainer>();
            AssertUtil.DebugAssert("ApplicationPreloadConfig constructor", _iac != null, "failed to get IApplicationContainer", "");

            _powerOnMode = RegHelper.PowerOnMode;
            _installedAndLicensedInternalApps = GetLicensedInternalApps();

            // We need to get a list of licensed applications that are both in the registry and have preload setting from registry.
            // In addition, some licensed may not in the registry due to newly added into the instrument installation after 
            // the instrument user interface had been saved before.
            // Those licensed apps that are not in the registry will be appeneded to the end of applictions list.

            GetLicensedAppsFromRegistry(_installedAndLicensedInternalApps, out _appsInRegistry, out _orderedLicensedApps,
                out _preloadApps);

            // When the saved power-on app is no longer licensed, it falls back to the first
            // preload app, then to the first licensed app. If both lists are empty, the stale
            // value is kept and is not added to the preload list.
            if (_powerOnMode != "NONE")
            {
                if (!_orderedLicensedApps.Contains(_powerOnMode))
                {
                    if (_preloadApps.Count > 0)
                        _powerOnMode = _preloadApps[0];
                    else if (_orderedLicensedApps.Count > 0)
                        _powerOnMode = _orderedLicensedApps[0];
                }

                // The power-on app must always be preloaded, even if that pushes the estimate past
                // the limit.
                if (_orderedLicensedApps.Contains(_powerOnMode) && !_preloadApps.Contains(_powerOnMode))
                    _preloadApps.Add(_powerOnMode);
            }
        }
        #endregion


        #region Public Interface
        public Dictionary<string, IApplicationInfo> InstalledAndLicensedInternalApps
        {
            get { return _installedAndLicensedInternalApps; }
        }

        /// <summary>
        /// IApplicationInfo.ScpiName or IApplicationInfo.ScpiLongName
        /// </summary>
        public List<string> OrderedLicensedApps
        {
            get { return _orderedLicensedApps; }
        }

        /// <summary>
        /// IApplicationInfo.ScpiName or IApplicationInfo.ScpiLongName
        /// </summary>
        public List<string> PreloadApps
        {
            get { return _preloadApps; }
        }
        
        /// <summary>
        /// IApplicationInfo.ScpiName or IApplicationInfo.ScpiLongName
        /// </summary>
        public string PowerOnMode
        {
            get { return _powerOnMode; } 
            set
            {
                // Values that are neither a licensed app nor "NONE" are ignored silently, and no
                // event is raised.
                if (_orderedLicensedApps.Contains(value) || value == "NONE")
                {
                    if (_powerOnMode != value)
                    {
                        _powerOnMode = value;
                        if (PowerOnModeChanged != null)
                            PowerOnModeChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler AppSelectionOverflowValueChanged;

        public event EventHandler PowerOnModeChanged;


        /// <summary>
        /// Return estimate virtual memory needed by just the base instrument
        /// </summary>
        /// <returns></returns>
        public long GetVirtualMemoryBaseInst()
        {
            long result = 0;
            if (Environment.Is64BitProcess)
                result = VIRTUAL_MEMORY_BASE_INST_x64;
            else if (Environment.OSVersion.Version.Major >= 6)
                result = VIRTUAL_MEMORY_BASE_INST_W7x86;
            else
                result = VIRTUAL_MEMORY_BASE_INST_XPx86;

            if (IoUtils.BbiqIsLicensed)
                result += BBIQ_ADDITIONAL_MEMORY;

            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns>Upper limit of virtual memory that can be used in a given machine</returns>
        public long GetVirtualMemoryUpperLimit()
        {
            long result;

            // Use disk space, max still virtual memory size
            // Note: for consistency this must be equal to sum of (BaseVmSize + app maxUsage)
            //       for all app combination which ends up having the highest
            if (LicenseUtil.IsDiskAccessAllowed)
                result = GetVirtualMemoryUpperLimitWithSwapSpace();
            else
            {
                // No disk space, calulate out physical memory
                long commitLimit = WinNtDll.GetTotalCommitLimitBytes();         // Physical RAM + swapping space
                long committed = WinNtDll.GetTotalCommittedBytes();
                long availBytes = commitLimit - committed;

                long oursUsage;
                using (var curProcess = Process.GetCurrentProcess())
                    oursUsage = curProcess.PrivateMemorySize64;

                // 400MB reserved
                long reserved = 419430400;
                result = availBytes + oursUsage - reserved;
                result = Math.Min(result, GetVirtualMemoryUpperLimitWithSwapSpace());
            }

            // An optional signed byte offset from app settings; a missing or non-numeric value
            // leaves the limit unchanged.
            string virtualMemoryOffset = XsaConfigUtil.AppSettings["MemoryUpperLimitAdjustment"];
            long offset = 0;
            if (Int64.TryParse(virtualMemoryOffset, out offset))
                result += offset;

            // Give a safety-guard, make sure return result is always a non-negative value.
            result = Math.Max(0, result);

            return result;
        }

        private long GetVirtualMemoryUpperLimitWithSwapSpace()
        {
            long result;
            if (Environment.Is64BitProcess)
                result = VIRTUAL_MEMORY_UPPER_LIMIT_x64;
            else if (Environment.OSVersion.Version.Major >= 6)
                result = VIRTUAL_MEMORY_UPPER_LIMIT_W7x86;
            else
                result = VIRTUAL_MEMORY_UPPER_LIMIT_XPx86;
            return result;
        }

        /// <summary>
        /// Shrinks the limit by any RAM shortfall below the platform standard and by 1 GB for each
        /// extra enabled instance. Example: a 64-bit process with 6 GB installed against an 8 GB
        /// standard, running 2 instances, loses 2 GB + 1 GB. The result is not clamped and can go
        /// negative.
        /// </summary>
        public long GetVirtualMemoryUpperLimitForSpeed()
        {
            long oneG = 1073741824;
            long result = GetVirtualMemoryUpperLimit();                          /* take out the ram to work with */
            long standardSize = GetStandardPhysicalMemorySize();
            long actualSize = GetActualPhysicalMemorySize();
            int numInst = GetNumEnabledXsaInstances();

            if (actualSize < standardSize)
            {
                long installedRamDiff = standardSize - actualSize;
                result -= installedRamDiff;
            }

            if (numInst > 1)
            {
                result -= (numInst - 1) * oneG;
            }

            return result;
        }

        /// <summary>
        /// Sum of all physical memory modules in bytes.
        /// If there are any errors query physical memory modules, platform standard memory should be returned.
        /// </summary>
        private long GetActualPhysicalMemorySize()
        {
            long result = 0;

            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_PhysicalMemory"))
                using (ManagementObjectCollection moc = mc.GetInstances())
                foreach (ManagementObject mo in moc)
                {
                    // Capacity comes back from WMI boxed as an unsigned 64-bit value, so it is
                    // unboxed to ulong before being widened to long.
                    using (mo)
                        result += (long)(ulong)mo["Capacity"];
                }
            }
            catch (Exception e)
            {
                // On any WMI failure the platform's standard size is returned, so no RAM
                // shortfall is seen.
                AssertUtil.DebugAssert("GetActualPhysicalMemory", false, "failed to get actualSize.", string.Empty, e);
                result = GetStandardPhysicalMemorySize();
            }

            return result;
        }

        private long GetStandardPhysicalMemorySize()
        {
            long result;
            if (Environment.Is64BitProcess)
                result = STANDARD_PHYSICAL_MEMORY_x64;
            else if (Environment.OSVersion.Version.Major >= 6)
                result = STANDARD_PHYSICAL_MEMORY_W7x86;
            else
                result = STANDARD_PHYSICAL_MEMORY_XPx86;
            return result;
        }

        private int GetNumEnabledXsaInstances()
        {
            int result;
            IxSAConfiguration config = InstrumentServiceProvider.GetService<IxSAConfiguration>();
            AssertUtil.DebugAssert("GetNumXsaInstancesOnMachine", config != null, "Cannot find IxSAConfiguration!", "");

            // In single-instance mode the count is 1 even if several configurations are enabled.
            if (config.AllowMultiInstance)
            {
                string[] configNames = config.GetEnabledConfigurationNames();
                result = configNames.Length;
            }
            else
            {
                result = 1; // Single instance
            }

            return result;
        }

        /// <summary>
        /// Return memory growth (in Bytes) that the given app would add to base virtual memory
        /// when loaded but not running in background.
        /// </summary>
        /// <param name="scpiName"></param>
        public long GetMemoryGrowthByApp(string scpiName)
        {
            long result = 0;

            IApplicationInfo appInfo;
            // Unknown or unlicensed names contribute zero, so they add nothing to the estimate.
            if (_installedAndLicensedInternalApps.TryGetValue(scpiName, out appInfo))
            {
                result = appInfo.EstimatedMemoryGrowth;
            }

            return result;
        }

        /// <summary>
        /// Return maximum value of (Variable) virtual memory that the given app can use when loaded and running in background.
        /// </summary>
        /// <param name="scpiName"></param>
        public long GetMemoryMaxUsageByApp(string scpiName)
        {
            long result = 0;

            IApplicationInfo appInfo;
            if (_installedAndLicensedInternalApps.TryGetValue(scpiName, out appInfo))
            {
                result = appInfo.EstimatedMemoryMaxUsage;
            }

            return result;
        }

        public long GetVirtualMemoryUsedByAllPreloadApps()
        {
            long result = GetTotalVirtualMemoryEstimate(_preloadApps);
            return result;
        }

        /// <summary>
        /// Return estimated total virtual memory of the instrument when the given apps are pre-loaded in background.
        /// The total estimated virtual memory is highly depending on the applications loading sequence.
        /// This function is using loading sequence as same as the given order of the applications names.
        /// </summary>
        /// <param name="scpiNames"></param>
        /// <returns></returns>
        public long GetTotalVirtualMemoryEstimate(List<string> scpiNames)
        {
            ReportMemoryStatus("Calculate memory usage", scpiNames, TraceLevel.Verbose);

            long result = GetVirtualMemoryBaseInst();
            ReportMemoryStatus("Calculate memory usage", "BaseInst", result);

            // First one provides difference between max usage and growth
            long maxDiffOfMaxUsageAndGrowth = MIN_DIFF_OF_MAXUSAGE_AND_GROWTH;

            foreach (string scpiName in scpiNames)
            {
                long growth = GetMemoryGrowthByApp(scpiName);
                result += growth;

                long maxUsage = GetMemoryMaxUsageByApp(scpiName);
                long diff = maxUsage - growth;

                // Finding the application which has the most different between max and growth
                if (maxDiffOfMaxUsageAndGrowth < diff)
                    maxDiffOfMaxUsageAndGrowth = diff;

                ReportMemoryStatus("Calculate memory usage", scpiName, growth, maxUsage, maxDiffOfMaxUsageAndGrowth);
            }

            // Add the most memory variance
            long totalEstimate = result + maxDiffOfMaxUsageAndGrowth;
            ReportMemoryStatus("Calculate memory usage", "Total", totalEstimate);

            return totalEstimate;
        }

        public long GetVirtualMemoryAvailable()
        {
            long memory = GetVirtualMemoryUpperLimit();
            long result = memory - GetVirtualMemoryUsedByAllPreloadApps();
            result = Math.Max(result, 0);
            return result;
        }

        public Dictionary<string, IApplicationInfo> InstalledInternalApps
        {
            get { return _installedInternalApps; }
        }

        public List<string> AppsInRegistry
        {
            get { return _appsInRegistry; }
        }
        #endregion

        #region privates
        private Dictionary<string, IApplicationInfo> GetLicensedInternalApps()
        {
            Dictionary<string, IApplicationInfo> result = new Dictionary<string, IApplicationInfo>();

            foreach (object obj in _iac.Catalog.Values)
            {
                IApplicationInfo appInfo = obj as IApplicationInfo;
                if (appInfo.BuiltIn && appInfo.Enabled)
                {
                    // The long SCPI name is the key when one is present. When two apps share a
                    // key, the first one in catalog order wins.
                    string scpiName = string.IsNullOrEmpty(appInfo.ScpiLongName) ? appInfo.ScpiName : appInfo.ScpiLongName;
                    if (!result.ContainsKey(scpiName))
                        result.Add(scpiName, appInfo);
                }
            }

            ReportMemoryStatus("Licensed Internal App", result.Keys);

            return result;
        }

        /// <summary>
        /// Get a sub list from registry which all of the items are within the given list of installed apps
        /// </summary>
        private void GetLicensedAppsFromRegistry(Dictionary<string, IApplicationInfo> licensedApps,
            out List<string> allAppsInRegistry, out List<string> orderedApps, out List<string> preloadApps)
        {
            allAppsInRegistry = new List<string>();
            orderedApps = new List<string>();
            preloadApps = new List<string>();

            foreach (string appData in RegHelper.ApplicationList)
            {
                // appData = "scpi_name, preload_status"
                string[] appInfo = appData.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (appInfo.Length == 2)
                {
                    string scpiName = appInfo[0].Trim();
                    if (!allAppsInRegistry.Contains(scpiName))
                        allAppsInRegistry.Add(scpiName);

                    if (licensedApps.ContainsKey(scpiName))
                    {
                        if (!orderedApps.Contains(scpiName))
                            orderedApps.Add(scpiName);

                        bool preloadStatus;
                        if (bool.TryParse(appInfo[1].Trim(), out preloadStatus))
                        {
                            if (preloadStatus && !preloadApps.Contains(scpiName))
                                preloadApps.Add(scpiName);
                        }
                    }
                }
            }

            // Insert powerOnMode app at front of the list, so that it has the best chance at being in the preloaded list
            if (licensedApps.ContainsKey(_powerOnMode))
                PickupApp(_powerOnMode, orderedApps, preloadApps);

            // Pick any apps that aren't in the registry already
            foreach (string scpiName in licensedApps.Keys)
                PickupApp(scpiName, orderedApps, preloadApps);

            ReportMemoryStatus("All Apps in Registry", allAppsInRegistry);
            ReportMemoryStatus("Ordered App List", orderedApps);
            ReportMemoryStatus("Pre-load App List", preloadApps);
        }

        /// <summary>
        /// A app which does not exists in registry will be appended to the end of the ordered list.
        /// After the new app is added to the ordered list, all app's preload status need to be re-evaluated.
        /// This funciton will put the new app into a preload list, and it will be removed inside if
        /// the memory is not enough.
        /// </summary>
        /// <param name="scpiName">New app to be pickup into ordered list and preload list</param>
        /// <param name="orderedAppsList">to which the scpiName will be appended</param>
        /// <param name="preloadAppsList">to which the scpiName will be added if memory usage does not exceeds upper limit</param>
        private void PickupApp(string scpiName, List<string> orderedAppsList, List<string> preloadAppsList)
        {
            if (orderedAppsList.Contains(scpiName))
                return;

            // A case-insensitive match with the power-on mode moves the app to the front; every
            // other new app goes to the end.
            if (string.Compare(scpiName, _powerOnMode, true) == 0)
                orderedAppsList.Insert(0, scpiName);
            else
                orderedAppsList.Add(scpiName);

            // setup a new list to calculate estimated virtual memory
            List<string> newList = new List<string>();
            newList.AddRange(preloadAppsList);
            newList.Add(scpiName);

            // add justPickedUpApp to the list if memory requirements are met
            long totalEstimate = GetTotalVirtualMemoryEstimate(newList);
            // A strict comparison is used, so an estimate exactly equal to the limit is rejected.
            if (totalEstimate < GetVirtualMemoryUpperLimit())
            {
                preloadAppsList.Add(scpiName);
                ReportMemoryStatus("Application fits in memory", scpiName, totalEstimate, GetVirtualMemoryUpperLimit());
            }
            else
            {
                ReportMemoryStatus("No room in memory for application", scpiName, totalEstimate, GetVirtualMemoryUpperLimit(), TraceLevel.Warning);
            }
        }

        /// <summary>
        /// Check whether preload status required to changed. Unlike reading preload configuration
        /// of last time, MaxMemoryUsage is changed.
        /// </summary>
        public void DisablePreloadingIfMemoyOverflows()
        {
            // The power-on app is seeded first and is never removed here, even when it alone
            // exceeds the limit. The remaining preload apps are then admitted greedily in saved
            // order, and an app that does not fit is removed from the preload list while later,
            // smaller apps may still get in.
            List<string> newList = new List<string>();
            if (_orderedLicensedApps.Contains(_powerOnMode) && _preloadApps.Contains(_powerOnMode))
            {
                newList.Add(_powerOnMode);
            }
            for (int i = 0; i < _orderedLicensedApps.Count; ++i)
            {
                string appScpiName = _orderedLicensedApps[i];
                if (_preloadApps.Contains(appScpiName) && string.Compare(appScpiName, _powerOnMode, true) != 0)
                {
                    List<string> tempList = new List<string>(newList);
                    tempList.Add(appScpiName);

                    long totalEstimate = GetTotalVirtualMemoryEstimate(tempList);
                    if (totalEstimate < GetVirtualMemoryUpperLimit())
                    {
                        newList.Add(appScpiName);  // add app if memory still fits
                        ReportMemoryStatus("Application still fits in memory", appScpiName, totalEstimate, GetVirtualMemoryUpperLimit());
                    }
                    else
                    {
                        // don't add app and remove it from preload list because there is not enough memory.
                        _preloadApps.Remove(appScpiName);
                        ReportMemoryStatus("No room in memory for application, removing from Pre-load list", appScpiName, totalEstimate, GetVirtualMemoryUpperLimit(), TraceLevel.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// To save ordered app list to instrument registry.
        /// </summary>
        public void WriteToRegistry()
        {
            // The renames run before the lists are written, so the saved application list holds
            // only the current names. The power-on app is forced into the preload list here
            // regardless of memory.
            lock (_syncLock)
            {
                // BWC tweaks
                AdjustBWCEntries(_orderedLicensedApps);
                AdjustBWCEntries(_preloadApps);

                // Make sure power on mode is in preload list
                if (!_preloadApps.Contains(_powerOnMode) && _powerOnMode != "NONE")
                    _preloadApps.Add(_powerOnMode);

                // Set Application List
                string[] appList = new string[_orderedLicensedApps.Count];
                for (int i = 0; i < _orderedLicensedApps.Count; ++i)
                {
                    string appScpiName = _orderedLicensedApps[i];
                    bool isPreload = _preloadApps.Contains(appScpiName);
                    appList[i] = appScpiName + "," + isPreload.ToString();
                }
            
                RegHelper.PowerOnMode = _powerOnMode;
                RegHelper.ApplicationList = appList;

                // The stored flag is 1 when no memory is left, including the case where the
                // estimate equals the limit exactly.
                int overflow = (GetVirtualMemoryAvailable() > 0) ? 0 : 1;
                RegHelper.SetKeyValue<int>(RegistryKeys.SECPreload, "PreloadVMOverflow", overflow);
            }

            ISAResourceManagerFactory resManFactory = InstrumentServiceProvider.GetService<ISAResourceManagerFactory>();
            IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();

            if (resManFactory != null && messageService != null)
            {
                ISAResourceManager resMan = resManFactory.GetResourceManager("BaseInstrument");
                messageService.PostAdvisoryMsg(resMan.GetMessage("SystemApp.ConfigAppSaved"));
            }
        }

        private void AdjustBWCEntries(List<string> scpiNames)
        {
            // Each pair maps an old application name to its current one: if both names are
            // present, the old entry is dropped so the list has no duplicate, otherwise the old
            // entry is renamed in place and keeps its position. EMI replaces RECeiver, IFANalyzer
            // and APD in turn, so the order of these blocks decides which entry survives when
            // several are present.
            // substitution order is important
            // A <- B
            int indexOfGSM = scpiNames.IndexOf("GSM");
            if (indexOfGSM >= 0)
            {
                int indexOfEDGEGSM = scpiNames.IndexOf("EDGEGSM");

                if (indexOfEDGEGSM >= 0)
                    scpiNames.RemoveAt(indexOfGSM);
                else
                    scpiNames[indexOfGSM] = "EDGEGSM";
            }

            int indexOfSANalyzer = scpiNames.IndexOf("SANalyzer");
            if (indexOfSANalyzer >= 0)
            {
                int indexOfSCPILC = scpiNames.IndexOf("SCPILC");

                if (indexOfSCPILC >= 0)
                    scpiNames.RemoveAt(indexOfSANalyzer);
                else
                    scpiNames[indexOfSANalyzer] = "SCPILC";
            }

            int indexOfRECeiver = scpiNames.IndexOf("RECeiver");
            if (indexOfRECeiver >= 0)
            {
                int indexOfEMI = scpiNames.IndexOf("EMI");

                if (indexOfEMI >= 0)
                    scpiNames.RemoveAt(indexOfRECeiver);
                else
                    scpiNames[indexOfRECeiver] = "EMI";
            }

            int indexOfIFANalyzer = scpiNames.IndexOf("IFANalyzer");
            if (indexOfIFANalyzer >= 0)
            {
                int indexOfEMI = scpiNames.IndexOf("EMI");

                if (indexOfEMI >= 0)
                    scpiNames.RemoveAt(indexOfIFANalyzer);
                else
                    scpiNames[indexOfIFANalyzer] = "EMI";
            }

            int indexOfAPD = scpiNames.IndexOf("APD");
            if (indexOfAPD >= 0)
            {
                int indexOfEMI = scpiNames.IndexOf("EMI");

                if (indexOfEMI >= 0)
                    scpiNames.RemoveAt(indexOfAPD);
                else
                    scpiNames[indexOfAPD] = "EMI";
            }

            // The LTE and LTETDD renames happen only when the catalog has no LTEVSA or TDDLTEVSA
            // entry respectively; when that entry exists, the old name is left unchanged.
            int indexOfLTE = scpiNames.IndexOf("LTE");
            if (indexOfLTE >= 0 && !_iac.Catalog.ContainsKey("LTEVSA"))
            {
                int indexOfLTEAFDD = scpiNames.IndexOf("LTEAFDD");

                if (indexOfLTEAFDD >= 0)
                    scpiNames.RemoveAt(indexOfLTE);
                else
                    scpiNames[indexOfLTE] = "LTEAFDD";
            }

            int indexOfLTETDD = scpiNames.IndexOf("LTETDD");
            if (indexOfLTETDD >= 0 && !_iac.Catalog.ContainsKey("TDDLTEVSA"))
            {
                int indexOfLTEATDD = scpiNames.IndexOf("LTEATDD");

                if (indexOfLTEATDD >= 0)
                    scpiNames.RemoveAt(indexOfLTETDD);
                else
                    scpiNames[indexOfLTETDD] = "LTEATDD";
            }
        }

        /// <summary>
        /// Local copy of overflow.  Separate from the one recorded in the registry because we don't want it to takee effect until the instrument is restarted.
        /// </summary>
        public bool SelectionOverflow
        {
            get { return _selectionOverflow; }
            set
            {
                lock (_syncLock)
                {
                    if (_selectionOverflow != value)
                    {
                        _selectionOverflow = value;
                        if (AppSelectionOverflowValueChanged != null)
                            AppSelectionOverflowValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public object SyncLock
        {
            get { return _syncLock; }
        }

        private string _powerOnMode = string.Empty;
        private string _instrumentType = string.Empty;
        private object _syncLock = new object();
        #endregion

        private IApplicationContainer _iac;
        private Dictionary<string, IApplicationInfo> _installedAndLicensedInternalApps;
        private List<string> _orderedLicensedApps;
        private List<string> _preloadApps;
        private bool _selectionOverflow = false;
        private Dictionary<string, IApplicationInfo> _installedInternalApps;
        private List<string> _appsInRegistry;

        #region constants to represent the virtual memory baseline on various platform versions
        // Platform virtual memory baseline is based on a selected 9 preload applications
        private static long VIRTUAL_MEMORY_BASE_INST_XPx86 = 1502646272;
        private static long VIRTUAL_MEMORY_BASE_INST_W7x86 = 1502646272;
        private static long VIRTUAL_MEMORY_BASE_INST_x64 = 2437477171;

        // Platform virtual memory upper limits are base on a selected 9 preload applications
        private static long VIRTUAL_MEMORY_UPPER_LIMIT_XPx86 = 2726297600;
        private static long VIRTUAL_MEMORY_UPPER_LIMIT_W7x86 = 2726297600;
        private static long VIRTUAL_MEMORY_UPPER_LIMIT_x64 = 12884901888;

        // standard physical memories on xp and win7 vs-sa n9041a and n9081a
        private static long STANDARD_PHYSICAL_MEMORY_XPx86 = 4294967296;
        private static long STANDARD_PHYSICAL_MEMORY_W7x86 = 4294967296;
        private static long STANDARD_PHYSICAL_MEMORY_x64 = 8589934592;

        // BBIQ app does not in the regular application catalog.
        private static long BBIQ_ADDITIONAL_MEMORY = 0;

        //The minimum value of MaxUsage - MinUsge to make room when pre-loading apps.
        //This must equal to value in DsaSystemApplications.cs
        private static long MIN_DIFF_OF_MAXUSAGE_AND_GROWTH = 157286400;  // 150 Mbytes
        #endregion
        
        #region debug
        public static TraceSwitch DebugSwitch
        {
            get { return _debugSwitch; }
        }

        public static void ReportMemoryStatus(string msg, string paramInfo = "", TraceLevel level = TraceLevel.Info)
        {
            if (level > _debugSwitch.Level)
                return;

            IDiagRuntimeData iDiagRuntimeData = InstrumentServiceProvider.GetService<IDiagRuntimeData>();
            if (iDiagRuntimeData != null)
            {
                iDiagRuntimeData.AddCodeMarker(DiagRuntimeCategory.CodeMarker, DebugSwitch.DisplayName + " - " + msg, paramInfo);
            }
            else // Best effort log when IDiagRuntimeData is not available
            {
                if (string.IsNullOrEmpty(paramInfo))
                {
                    Trace.WriteLine(msg, _debugSwitch.DisplayName);
                    return;
                }

                // Quoted so that commas in the parameter text stay one field in comma-separated
                // trace output.
                if (paramInfo.Contains(","))
                    paramInfo = "\"" + paramInfo + "\"";

                Trace.WriteLine(msg + ", " + paramInfo, _debugSwitch.DisplayName);
            }
        }
        
        public static void ReportMemoryStatus(string msg, IEnumerable<string> appList, TraceLevel level = TraceLevel.Info)
        {
            if (level > _debugSwitch.Level)
                return;

            StringBuilder sb = new StringBuilder();
            foreach (string s in appList)
            {
                if (sb.Length > 0)
                    sb.Append(", ");

                sb.Append(s);
            }

            // The list is already filtered at this call's level. Off, the lowest level, makes sure
            // the inner overload never filters it a second time.
            ReportMemoryStatus(msg, sb.ToString(), TraceLevel.Off);
        }

        public static void ReportMemoryStatus(string msg, string scpiName, long totalEstimate, long memoryLimit, TraceLevel level = TraceLevel.Info)
        {
            if (level > _debugSwitch.Level)
                return;

            ReportMemoryStatus(msg, string.Format("Cummulative memory usage including {0} = {1}, limit = {2}",
                scpiName, totalEstimate, memoryLimit), TraceLevel.Off);
        }

        public static void ReportMemoryStatus(string msg, string valueName, long value, TraceLevel level = TraceLevel.Verbose)
        {
            if (level > _debugSwitch.Level)
                return;

            ReportMemoryStatus(msg, string.Format("{0} = {1}", valueName, value), TraceLevel.Off);
        }

        public static void ReportMemoryStatus(string msg, string scpiName, long growth, long maxUsage, long maxDiffOfMaxUsageAndGrowth, TraceLevel level = TraceLevel.Verbose)
        {
            if (level > _debugSwitch.Level)
                return;

            ReportMemoryStatus(msg, string.Format("Application={0}, growth={1}, maxUsage={2}, maxDiff={3}", scpiName, growth, maxUsage, maxDiffOfMaxUsageAndGrowth), TraceLevel.Off);
        }

        private static TraceSwitch _debugSwitch = 
            new DiagTraceSwitch("AppMemoryConfig", "Control debug output verbosity for computing application memory demands", "2");

        #endregion
    }
}
