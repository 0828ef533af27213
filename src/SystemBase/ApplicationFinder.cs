using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using Agilent.SA.Utils;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Xsa.InstConfiguration;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using System.Collections;
using System.Diagnostics;
using RegistryKeys = Xsa.InstConfiguration.RegistryKeys;
using ProductFamilyEnum = Keysight.SA.InstConfInterfaces.ProductFamilyEnum;
using System.Windows.Forms;
using Agilent.SA.LicenseHandler;
using Agilent.SA.Application;
using Agilent.SA.SystemApplication;
using Keysight.SA.InstConfInterfaces;

namespace Agilent.Sa.SystemBase
{
	/// <summary>
	/// Builds the installed, licensed and display-ordered application lists. Initialize must run
	/// once; FindAppFromConfig can add single applications afterward and rebuilds the licensed and
	/// sorted lists.
	/// </summary>
	public class ApplicationFinder : IApplicationFinder
	{
		const string _fileFilter = @"*.xml";
		Dictionary<string, ApplicationInfo> _installedApplications;
		Hashtable _licensedApplications;
		bool _initialized;
		ArrayList _fileList = new ArrayList();
		public ApplicationFinder()
		{
			_installedApplications = new Dictionary<string, ApplicationInfo>();
			_licensedApplications = new Hashtable();
			_sortedApplications = new SortedList<int, IApplicationInfo>();
		}
		public void Initilaize()
		{
			Initialize();
		}
		/// <summary>
		/// Order matters: the installed list must exist before licenses load, and licenses must be
		/// loaded before IsValid can filter the licensed and sorted lists. Any exception is logged
		/// rather than thrown, so later steps are skipped and the lists may be partly built.
		/// </summary>
		public void Initialize(string appPath = null)
		{
			AssertUtil.DebugAssert("ApplicationFinder.Initialize()", !_initialized, "Initialize() was already done.");
			DiagRuntimeIntervalTimer runtimeInterval = new DiagRuntimeIntervalTimer("App Lic Init (Total)", DiagRuntimeCategory.StartupShutdownTime);
			// Set before the work runs, so a failed initialization still counts as done and a
			// second call trips the debug assert.
			_initialized = true;
			try
			{
				CreateInstalledApplicationList(appPath);
				// Registered before licenses load, so code reached during license loading can
				// already look this finder up.
				InstrumentServiceProvider.AddService<IApplicationFinder>(this);
				InitializeApplicationLicenses(appPath);
				CreateLicensedApplicationList();
				CreateSortedLicensedApplicationList();
			}
			catch (Exception ex)
			{
				MessageLogger.Instance.PublishException(ex);
			}
			runtimeInterval.Stop();
		}
		/// <summary>
		/// Adds one application from an explicit config path. An empty AppName or a name already
		/// installed is ignored. Unlike the directory scan it reads no WPF view settings, dependent
		/// apps or metadata, and it assigns no Order, so the application keeps the default order.
		/// </summary>
		public void FindAppFromConfig(string config)
		{
			var settings = new AssemblySettings(config);
			if (settings != null)
			{
				var ai = new ApplicationInfo();
				ai.Name = settings["AppName"];
				ai.LegacyName = settings["LegacyAppName"];
				if (ai.Name == "")
				{
					return;
				}
				if (_installedApplications.ContainsKey(ai.Name))
				{
					return;
				}

				ai.Key = "";
				// With no backslash in the path, the codebase falls back to the process's current
				// directory.
				int i = config.LastIndexOf("\\");
				if (i != -1)
				{
					ai.Codebase = config.Substring(0, i + 1);
				}
				else
				{
					ai.Codebase = System.Environment.CurrentDirectory;
				}
				ai.BuiltIn = true;
				ai.InstrumentControl = true;
				ai.AssemblyName = settings["Assembly"];
				ai.ViewAssemblyName = settings["UIAssembly"];
				ai.Title = settings["Title"];
				ai.Titles = settings["Titles"];
				ai.ScpiName = settings["ScpiName"];
				ai.ScpiLongName = settings["ScpiLongName"];
				ai.ApplicationImplementor = settings["Interface"];
				ai.ViewImplementor = settings["UIInterface"];
				ai.ApplicationID = settings.GetInt("ID");
				ai.LogicalLicense = settings["LogicalLicense"];
				ai.PhysicalLicense = settings["PhysicalLicense"];
				ai.HelpFileName = settings["HelpFileName"];
				ai.HelpWindowTitle = settings["HelpWindowTitle"];
				GetMemoryEstimates(settings, ai);
				ai.HelpContext = settings.GetInt("HelpContext");
				string physicalLicenses = settings["PhysicalLicenses"];
				string LogicalLicenses = settings["LogicalLicenses"];
				string physicalFactories = settings["PhysicalLicenseFactories"];
				ai.SetPhysicalLicenses(physicalLicenses);
				ai.SetLogicalLicenses(LogicalLicenses);
				ai.SetPhysicalLicenseFactories(physicalFactories);
				string hwCapabilities = settings["RequiredHwCapabilities"];
				ai.SetRequiredHwCapabilities(hwCapabilities);
				try
				{
					_installedApplications.Add(ai.Name, ai);
				}
				catch (Exception ex)
				{
					MessageLogger.Instance.PublishException("ApplicationFinder::FindAppFromConfig", ex);
				}
				// Only applications whose license flags are not yet set get loaded, so earlier
				// applications are not loaded twice. Both derived lists are rebuilt from scratch.
				InitializeApplicationLicenses(null);
				CreateLicensedApplicationList();
				CreateSortedLicensedApplicationList();
			}
		}
		public Dictionary<string, ApplicationInfo> InstalledApplications
		{
			get { return _installedApplications; }
		}
		
		/// <summary>
		/// Returns the first order value not taken by the ApplicationList. For example, with three
		/// list entries, listed apps get 0 to 2 and unlisted apps get 3, 4 and so on. The external
		/// scan continues numbering from the returned value.
		/// </summary>
		private int GetInternalApps(Dictionary<string, ApplicationInfo> table, string appPath)
		{
		   // Reading all of the app.config files from the different directories and save necessary data into ApplicationInfo Object
		   // If any app fails to read, then it continues with the other apps.
			// This makes sure that the first set of apps defined in the ApplicationList 
			// are in that order, following apps will have order higher than any of the app mentioned in the list
			List<string> names = new List<string>();
			int nextAvailableOrder = 0;

			String root;
			if(appPath == null)
            {
				root = Application.StartupPath;
            }
            else
            {
				root = appPath;
            }

			string appsDir = root + @"\Applications";
			DirectoryInfo di = new DirectoryInfo(appsDir);
			if(di.Exists)
            {
				var dirs = di.GetDirectories();
				// Each entry has the form "ScpiName,DllName"; only the first field is kept, and
				// its position sets the display order.
				foreach (string appListEntry in RegHelper.ApplicationList)
				{
					string[] parts = appListEntry.Trim().Split(','); //"ScpiName,DllName"
					names.Add(parts[0].Trim());
				}
				nextAvailableOrder = names.Count;
				//loop through the Directories for App.Configs
				for (int i = 0; i < dirs.Length; i++)
				{
					// Only the top level of each subdirectory under Applications is searched.
					var configFiles = dirs[i].GetFiles("*.exe.config");
					for (int x = 0; x < configFiles.Length; x++)
					{
						string fileName = configFiles[x].Name;
						int index = fileName.IndexOf(".exe.config", StringComparison.OrdinalIgnoreCase);
						string appName = fileName.Substring(0, index);
						// For example, "foo.cs.foo.exe.config" gives "foo.cs", which contains a
						// dot and is skipped.
						if (appName.Contains("."))
						{
							// Do not process App.configs of type appname.cs.appname.exe.config since they are not proper apps
							continue;
						}
					   
						AssemblySettings setting = new AssemblySettings(configFiles[x].FullName);
						if (setting != null) {
							ApplicationInfo ai = new ApplicationInfo();
							ai.Name = setting["AppName"];
							ai.LegacyName = setting["LegacyAppName"];
							if (ai.Name == "") {
								continue;
							}
							// The first config found for a name wins; later duplicates are dropped
							// silently.
							if (table.ContainsKey(ai.Name)) {
								continue;
							}

							ai.Key = "";
							// The configs are not stored in the root directory, so get the full path to the file and substring it
							ai.Codebase = configFiles[x].FullName.Substring(0,
																  configFiles[x].FullName.LastIndexOf(@"\") + 1);
							ai.BuiltIn = true;
							ai.InstrumentControl = true;
							ai.AssemblyName = setting["Assembly"];
							ai.ViewAssemblyName = setting["UIAssembly"];
							ai.ViewAssemblyNameWpf = setting["UIAssemblyWpf"];
							ai.Title = setting["Title"];
							ai.Titles = setting["Titles"];
							ai.ScpiName = setting["ScpiName"];
							ai.ScpiLongName = setting["ScpiLongName"];
							ai.ApplicationImplementor = setting["Interface"];
							ai.ViewImplementor = setting["UIInterface"];
							ai.ViewImplementorWpf = setting["UIInterfaceWpf"];
							ai.ApplicationID = setting.GetInt("ID");
							ai.LogicalLicense = setting["LogicalLicense"];
							ai.PhysicalLicense = setting["PhysicalLicense"];
							ai.HelpFileName = setting["HelpFileName"];
							ai.HelpWindowTitle = setting["HelpWindowTitle"];
							GetMemoryEstimates(setting, ai);
							ai.HelpContext = setting.GetInt("HelpContext");
							string physicalLicenses = setting["PhysicalLicenses"];
							string logicalLicenses = setting["LogicalLicenses"];
							try
							{
								//backwards compatibility -- not defined for most apps
								string dependentApps = setting["DependentApps"];
								if (!string.IsNullOrEmpty(dependentApps)) {
									ai.SetDependentApps(dependentApps);
								}
							}
							catch
							{
							}
							string physicalFactories = setting["PhysicalLicenseFactories"];
							ai.SetPhysicalLicenses(physicalLicenses);
							ai.SetLogicalLicenses(logicalLicenses);
							ai.SetPhysicalLicenseFactories(physicalFactories);
							string hwCapabilities = setting["RequiredHwCapabilities"];
							ai.SetRequiredHwCapabilities(hwCapabilities);

							// Set the order on apps
							if (!string.IsNullOrWhiteSpace(ai.ScpiName) && names.Contains(ai.ScpiName))
							{
								// name given
								ai.Order = names.IndexOf(ai.ScpiName);
							}
							else if (!string.IsNullOrWhiteSpace(ai.ScpiLongName) && names.Contains(ai.ScpiLongName))
							{
								ai.Order = names.IndexOf(ai.ScpiLongName);
							}
							else
							{
								// otherwise give a order
								ai.Order = nextAvailableOrder++;
							}
							try
							{
								// Added to the table before metadata is loaded, so a failure in
								// the metadata provider is logged and still leaves the application
								// installed.
								table.Add(ai.Name, ai);

								string metadataProvider = setting["MetadataProvider"];
                                if (!string.IsNullOrEmpty(metadataProvider))
                                {
#pragma warning disable CS0618 // Type or member is obsolete
                                    // The provider type is created from the MeasMetadata assembly;
                                    // a result that is not AbstractMetadata is ignored.
                                    ObjectHandle value = Activator.CreateInstance("MeasMetadata", metadataProvider);
#pragma warning restore CS0618 // Type or member is obsolete
									if (value != null)
									{
										var result = value.Unwrap() as Agilent.SA.Metadata.AbstractMetadata;
										if (result != null)
										{
											string title = result.GetTitle(null);
											if(!string.IsNullOrEmpty(title))
                                            {
												// Always use the .NET title first, because the app.config may not work
												// when some of the metadata moves into Power apps
												ai.Title = title;
                                            }
											ai.AddMeasurementInfo(result.GetMetadata());
											ai.ActiveMeasurement = result.ActiveMeasurement;
										}
									}
								}
							}
							catch (Exception ex)
							{
								MessageLogger.Instance.PublishException("ApplicationFinder::GetInstalledApplications", ex);
							}
						}
					}
				}
			}
			return nextAvailableOrder;
		}

		private void GetExternalApps(Dictionary<string, ApplicationInfo> table, int nextAvailableOrder)
		{
			// Product families marked NoExternalApps get no registry entries at all.
			if (ProductNames.ProductFamilyHasAttribute(SystemInfo.ProductFamily, XFamilyMisc.NoExternalApps))
            {
				// This product family can't run external apps.
            }
			else
            {
				// Read registry for external app configs
				// We need to check in both the 64bit and 32bit portions of registry.
				if (System.Environment.Is64BitProcess)
				{
					nextAvailableOrder = InternalGetExternalApps(table, nextAvailableOrder, true);
				}
				InternalGetExternalApps(table, nextAvailableOrder);
			}
		}

		/// <summary>
		/// Each registry subkey name becomes both Name and Title. An entry is skipped if its module
		/// path is missing or not on disk, or if its name is already taken, for example by an
		/// internal app.
		/// </summary>
		private static int InternalGetExternalApps(Dictionary<string, ApplicationInfo> table, int nextAvailableOrder, bool searchWow64Apps=false)
        {
			string temp;
			// get a list of external apps that are listed in registry
			string[] external_apps;
			if (RegHelper.TryGetSubKeyNames(RegistryKeys.ExternalApp, out external_apps, "", searchWow64Apps))
			{
				// loop through the list of external app directories looking for config
				for (int i = 0; i < external_apps.Length; i++)
				{
					ApplicationInfo ai = new ApplicationInfo();
					ai.Name = ai.Title = external_apps[i];
					ai.Key = "";
					ai.BuiltIn = false;

					// Get ExternalModule from registry; if it doesn't exist or if it
					// points to a file that doesn't exist, log and skip this one.
					RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "ExternalModule", external_apps[i], out temp, searchWow64Apps);
					ai.ExternalModule = temp;
					if (ai.ExternalModule == null || ai.ExternalModule == "" || !File.Exists(ai.ExternalModule))
					{
						MessageLogger.Instance.Publish("External applications registry key found without external module, application name: " + ai.Name, EventLogEntryType.Warning);
						continue;
					}
					if (table.ContainsKey(ai.Name))
					{
						MessageLogger.Instance.Publish("Duplicate External applications registry key found, application name: " + ai.Name, EventLogEntryType.Warning);
						continue;
					}

					int torf;
					RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "ExternalModuleArgs", external_apps[i], out temp, searchWow64Apps);
					ai.ExternalModuleArgs = temp;
					RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "ScpiName", external_apps[i], out temp, searchWow64Apps);
					// A missing ScpiName value leaves ScpiName null.
					ai.ScpiName = temp == null ? null : temp.ToUpper();
					RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "ScpiID", external_apps[i], out torf, searchWow64Apps);
					ai.ApplicationID = torf;
					// A missing or zero ScpiID is stored as -1.
					if (ai.ApplicationID == 0)
						ai.ApplicationID = -1;
					ai.InstrumentControl = false;

					// Only InstrumentControl == 1 hosts the module through the ExternalApp wrapper
					// from the current directory. Any other value leaves the module unhosted,
					// without instrument control.
					if(RegHelper.TryGetSubKeyValue(RegistryKeys.ExternalApp, "InstrumentControl", external_apps[i], out torf, searchWow64Apps))
					{
						if (torf == 1)
						{
							ai.InstrumentControl = true;
							ai.AssemblyName = "ExternalApp.exe";
							ai.ApplicationImplementor = "Agilent.SA.ExternalApp.ExternalApplication";
							ai.ViewAssemblyName = ai.AssemblyName;
							ai.ViewImplementor = "Agilent.SA.ExternalApp.ExternalApplicationView";
							ai.Codebase = ".\\";
						}
					}
					ai.Order = nextAvailableOrder++;
					table.Add(ai.Name, ai);
				}
			}

			return nextAvailableOrder;
		}

        private void CreateInstalledApplicationList(string appPath)
		{
			DiagRuntimeIntervalTimer runtimeInterval = new DiagRuntimeIntervalTimer("App Lic Init: Create App List", DiagRuntimeCategory.StartupShutdownTime, TraceLevel.Verbose);
			// A full rebuild: internal apps take their names first, so an external app with the
			// same name is rejected as a duplicate.
			_installedApplications.Clear();

			// Making sure there are no internal applications named the same as external applications
			int nextAvailableOrder = 0; // set order to 0

			// get internal apps -- these are the apps that are built into the instrument
			nextAvailableOrder = GetInternalApps(_installedApplications, appPath);

			// get external apps -- apps that are loaded onto the instrument
			GetExternalApps(_installedApplications, nextAvailableOrder);

			runtimeInterval.Stop(TraceLevel.Info);
		}

		
        /// <summary>
        /// Determine the memory estimates.
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="ai"></param>
        private void GetMemoryEstimates(AssemblySettings setting, IApplicationInfo ai)
		{
			// find the application memory size estimates
			// memory estimate buildin journal keys.  produce a stack in the order of priority
			Stack<string> growthKeys = new Stack<string>();
			Stack<string> maxUsageKeys = new Stack<string>();
			//If we're in 64-bit mode OS is irrelevant
			if (Environment.Is64BitProcess)
			{
				growthKeys.Push("EstimatedMemoryGrowthX64");
				maxUsageKeys.Push("EstimatedMemoryMaxUsageX64");
				if (LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.XSeries
					|| LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.M9485XSeries)
				{
					growthKeys.Push("EstimatedMemoryGrowth_OneBoxTesterX64");
					maxUsageKeys.Push("EstimatedMemoryMaxUsage_OneBoxTesterX64");
				}
			}
			else
			{
				growthKeys.Push("EstimatedMemoryGrowth");
				maxUsageKeys.Push("EstimatedMemoryMaxUsage");

				if (Environment.OSVersion.Version.Major >= 6) // windows 7
				{
					if (Environment.Is64BitOperatingSystem) // but the OS is 64 bit
					{
						growthKeys.Push("EstimatedMemoryGrowthW7x86");
						maxUsageKeys.Push("EstimatedMemoryMaxUsageW7x86");
					}
					else // or 32 bit
					{
						growthKeys.Push("EstimatedMemoryGrowthW7x86");
						maxUsageKeys.Push("EstimatedMemoryMaxUsageW7x86");
					}
				}
				if (LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.XSeries
					|| LicenseUtil.InstrumentProductFamily == ProductFamilyEnum.M9485XSeries)
				{
					growthKeys.Push("EstimatedMemoryGrowth_OneBoxTester");
					maxUsageKeys.Push("EstimatedMemoryMaxUsage_OneBoxTester");
					if (Environment.Is64BitOperatingSystem) // but the OS is 64 bit
					{
						growthKeys.Push("EstimatedMemoryGrowth_OneBoxTesterW7x86");
						maxUsageKeys.Push("EstimatedMemoryMaxUsage_OneBoxTesterW7x86");
					}
					else // or 32 bit
					{
						growthKeys.Push("EstimatedMemoryGrowth_OneBoxTesterW7x86");
						maxUsageKeys.Push("EstimatedMemoryMaxUsage_OneBoxTesterW7x86");
					}
				}
			}

			bool gotGrowth = false;
			long growth = 0;
			while (!gotGrowth && growthKeys.Count > 0)
			{
				gotGrowth = setting.TryGetLong(growthKeys.Pop(), out growth);
			}

			AssertUtil.DebugAssert("GetMemoryEstimates", gotGrowth, ai.Name + ": failed to find memory estimates (growth)");
			ai.EstimatedMemoryGrowth = growth;

			bool gotMaxUsage = false;
			long maxUsage = 0;
			while (!gotMaxUsage && maxUsageKeys.Count > 0)
			{
				gotMaxUsage = setting.TryGetLong(maxUsageKeys.Pop(), out maxUsage);
			}
			AssertUtil.DebugAssert("GetMemoryEstimates", gotMaxUsage, ai.Name + ": failed to find memory estimates (maxUsage)");
			ai.EstimatedMemoryMaxUsage = maxUsage;

		}

		/// <summary>
		/// Loads physical and then logical licenses for built-in apps not yet initialized,
		/// activates them, and then sets Feature and Label for apps that lack a Feature. Without a
		/// LicenseHandler instance nothing is loaded or labeled.
		/// </summary>
		private void InitializeApplicationLicenses(string appPath=null)
		{
			DiagRuntimeIntervalTimer runtimeInterval = new DiagRuntimeIntervalTimer("App Lic Init: Init App Licenses", DiagRuntimeCategory.StartupShutdownTime, TraceLevel.Verbose);
			bool bCxaSaApp = false;
			var uiPresentation = InstrumentServiceProvider.GetService<IPresentation>();
			if (uiPresentation != null)
			{
				if (uiPresentation.CurrentPresentation == UiType.CXA)
				{
					bCxaSaApp = true;
				}
			}
			ILicenseHandler lh = LicenseHandlerHelper.GetLicenseHandler();
			LicenseHandler lh1 = lh == null ? null : lh as LicenseHandler;
			if (lh1 != null)
			{
				int num = _installedApplications.Count;
				if (num > 0)
				{
					string[] apps = new string[num];
					foreach (ApplicationInfo ai in _installedApplications.Values) // moved from App.LoadPhysicalLicense
					{
						if (ai.BuiltIn && !ai.PhysicalLicensesInitialized && ai.PhysicalLicense != null)
						{
							string license = ai.PhysicalLicense;
							if (!string.IsNullOrEmpty(license))
							{
								lh1.LoadPhysicalLicenses(ai.ScpiName, license, ai.PhysicalLicenseFactories, appPath);
								ai.PhysicalLicensesInitialized = true;
							}
						}
					}
				}
			}
			// Now do the LogicalLicenses.
			bool seenAppLogicalLicense = false;
			if (lh1 != null && _installedApplications != null)
			{
				int num = _installedApplications.Count;
				if (num > 0)
				{
					string[] apps = new string[num];
					foreach (ApplicationInfo ai in _installedApplications.Values) // moved from App.LoadLogicalLicense
					{
						if (ai.BuiltIn && !ai.LogicalLicensesInitialized && ai.LogicalLicense != null)
						{
							// The shared AppLogicalLicense.dll is loaded once per call, from
							// Licenses under appPath or the current directory. The other apps
							// using it are still marked as initialized.
							if (ai.LogicalLicense == "AppLogicalLicense.dll")
							{
								if (!seenAppLogicalLicense)
								{
									string installLoc = appPath == null?Environment.CurrentDirectory:appPath;
									lh1.LoadLogicalLicense(installLoc + @"\Licenses", ai.LogicalLicense);        // load once
									seenAppLogicalLicense = true;
								}
							}
							else
							{
								lh1.LoadLogicalLicense(ai.Codebase, ai.LogicalLicense);
							}
							ai.LogicalLicensesInitialized = true;
						}
					}
				}
                // Activation must come after all license assemblies are loaded.
                lh1.SetPhysicalLicenses(true);   // isActivated = true -- Should be called after assemblies loaded.
												 // Set "Feature" (license name), and "Label" (display label) for Apps
				foreach (ApplicationInfo ai in _installedApplications.Values)
				{
					if (string.IsNullOrEmpty(ai.Feature))	// For AppProxy, there is no logical license -- so name and feature are provided in registry
					{
						// Find the license logical.
						ILogicalLicenseInfo licInfo = lh1.GetLicenseInfo(ai.Name);
						if (licInfo != null)
						{
							ai.Feature = licInfo.Id;
							// Only the first ampersand is doubled, so that WinForms shows it
							// instead of treating it as a mnemonic. For example, "A&B" becomes
							// "A&&B". The CXA presentation keeps the label unchanged.
							string label = licInfo.DisplayFeature.Replace(";", " ");
							int indexOfAmpersand = label.IndexOf("&");
							if (indexOfAmpersand >= 0 && !bCxaSaApp)
							{
								// double up ampersands in appName (escape ampersands)
								label = label.Insert(indexOfAmpersand, "&");
							}
							ai.Label = label;
							// Subscribe to license events, which should change display label.
							if (licInfo is IAppInfoLogicalLicense)
							{
								ai.SubscribeToLogicalLicense(licInfo as IAppInfoLogicalLicense);
							}
						}
					}
				}
			}
			runtimeInterval.Stop(TraceLevel.Info);
		}




		public Hashtable LicensedApplications
		{
			get { return _licensedApplications; }
		}
		/// <summary>
		/// Licensed built-in apps are added first, then every external app regardless of license.
		/// The list stays empty if there is no license handler or an exception occurs.
		/// </summary>
		private void CreateLicensedApplicationList()
		{
			DiagRuntimeIntervalTimer runtimeInterval = new DiagRuntimeIntervalTimer("App Lic Init: Create Licensed App List", DiagRuntimeCategory.StartupShutdownTime, TraceLevel.Verbose);
			_licensedApplications.Clear();
			Hashtable table = new Hashtable();
			try
			{
				ILicenseHandler lh = LicenseHandlerHelper.GetLicenseHandler();
				if (lh != null)
				{
					// find the entries that are valid for this instrument
					IDictionaryEnumerator entries = (IDictionaryEnumerator)_installedApplications.GetEnumerator();
					while (entries.MoveNext())
					{
						IApplicationInfo ai = entries.Value as IApplicationInfo;
						if (ai != null)
						{
							if (!ai.BuiltIn)
							{
								// Not a built in, always add it
								if (!table.ContainsKey(entries.Key))
								{
									table.Add(entries.Key, entries.Value);
								}
							}
							else
							{
                                if (lh.IsValid(ai.Name))
								{
									if (!_licensedApplications.ContainsKey(entries.Key))
									{ 
										_licensedApplications.Add(entries.Key, entries.Value);
									}
								}
							}
						}
					}

					// We want the licensed apps first followed by the rest
					IDictionaryEnumerator entries2 = table.GetEnumerator();
					while (entries2.MoveNext())
					{
						_licensedApplications.Add(entries2.Key, entries2.Value);
					}
				}
			}
			catch (Exception ex)
			{
				MessageLogger.Instance.PublishException("ApplicationFinder::GetLicensedApplications()", ex);
			}
			runtimeInterval.Stop(TraceLevel.Info);
		}

		SortedList<int, IApplicationInfo> _sortedApplications;
		public SortedList<int, IApplicationInfo> SortedLicensedApplications
		{
			get { return _sortedApplications; }
		}
		/// <summary>
		/// Licensed built-ins are keyed by Order, and a duplicate Order drops the later app.
		/// External apps are keyed max+1, max+2 and so on. For example, with a max order of 4 and
		/// two external apps, they get keys 5 and 6.
		/// </summary>
		private void CreateSortedLicensedApplicationList()
		{
			DiagRuntimeIntervalTimer runtimeInterval = new DiagRuntimeIntervalTimer("App Lic Init: Sort Licensed App List", DiagRuntimeCategory.StartupShutdownTime, TraceLevel.Verbose);
			ArrayList externalList = new ArrayList();
			ILicenseHandler lh = LicenseHandlerHelper.GetLicenseHandler();
			if (lh != null)
			{
				_sortedApplications.Clear();
				int i = 0;
				// Placed external applications at the end of the list
				// extract the external list out - they don't have an order
				foreach (ApplicationInfo ai in _installedApplications.Values)
				{
					if (ai != null)
					{
						if (!ai.BuiltIn)
						{
							externalList.Add(ai);
						}
						else
						{
							if (lh.IsValid(ai.Name))
							{
								if (!_sortedApplications.ContainsKey(ai.Order))
								{
									_sortedApplications.Add(ai.Order, ai);
								}
								i = Math.Max(i, ai.Order);
							}
						}
					}
 				}
				// then we can now add then back so they're at the end
				for (int t = 0; t < externalList.Count; t++)
				{
					_sortedApplications.Add(t + 1 + i, externalList[t] as IApplicationInfo);
				}
			}
			runtimeInterval.Stop(TraceLevel.Info);
		}
		/// <summary>
		/// AppDemoUi automated testing uses API in BackDoorProperty to enable/hide app(s). The code here are used to enable/re-hide 
		/// app either internal or external base on user input of app name
		/// </summary>
		/// <param name="AppName"></param>
		public void AddBackDoorLicensedSWApp(string AppName)
		{
            ILicenseHandler lh = LicenseHandlerHelper.GetLicenseHandler();
            if (lh != null)
            {
                // find the entries that are valid for this instrument
                IDictionaryEnumerator entries = (IDictionaryEnumerator)_installedApplications.GetEnumerator();
                while (entries.MoveNext())
                {
                    IApplicationInfo ai = entries.Value as IApplicationInfo;
                    if (ai != null)
                    {
                        if ((String)entries.Key == AppName)
                        {
                            if (lh.IsValid(ai.Name) &&
                                !_licensedApplications.ContainsKey(entries.Key))
                            {
                               _licensedApplications.Add(entries.Key, entries.Value);
                               break;
                            }
                        }
                    }
                }
			  
            }
        }
        // Remove app from running app list only, it did not delete/remove license from license file.  
        public void DeleteBackDoorLicensedSWApp(string AppName)
        {
            if (_licensedApplications.ContainsKey(AppName))
            {
                _licensedApplications.Remove(AppName);
            }
        }

		/// <summary>
		/// Gets the application info from the installed list.
		/// </summary>
		/// <param name="appName"></param>
		/// <returns></returns>
		public IApplicationInfo GetApplicationInfo(string appName)
		{
			ApplicationInfo ai = null;
			_installedApplications.TryGetValue(appName, out ai);
			return ai;
		}

		/// <summary>
		/// Gets the AppName by ScpiName. 
		/// Hard-coded conversion table is maintained for temporarly compatibility, but 
		/// "ScpiLongName" attribute in configuration file should be introduced and used for this sake in the near future.
		/// The historical search rule is prolonged here.
		/// </summary>
		/// <param name="scpiName"></param>
		/// <returns>AppName, String.Empty when specified AppName is unknown.</returns>
		public string GetAppNameByScpiName(string scpiName)
		{
			// Throws on a null scpiName. Aliases are matched ignoring case, and the first
			// installed app that claims the name wins.
			scpiName = scpiName.Trim();

			var scpiToAppConversion = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
			{
				{"GSM", "EDGEGSM"},
				{"SAN", "SCPILC"},
				{"SANALYZER", "SCPILC"},
				{"REC", "EMI"},
				{"RECEIVER", "EMI"},
				{"IFAN", "EMI"},
				{"IFANALYZER", "EMI"},
				{"APD", "EMI"},
				{"LTE", "LTEAFDD"},
				{"LTETDD", "LTEATDD"},
			};

			if (scpiToAppConversion.ContainsKey(scpiName))
			{
				scpiName = scpiToAppConversion[scpiName];
			}

			foreach (ApplicationInfo ai in this._installedApplications.Values)
			{
				if (ai.HasScpiName(scpiName))
				{
					return ai.Name;
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// Gets the 'long' SCPI name by AppName.
		/// The long SCPI name is defined by "ScpiLongName" attribute in configuration file.
		/// If not defined, short SCPI name ("ScpiName") is utilized.
		/// </summary>
		/// <param name="appName">AppName</param>
		/// <returns>long SCPI name, String.Empty when not found or failed.</returns>
		public string GetScpiLongNameByAppName(string appName)
		{
			ApplicationInfo ai = null;
			_installedApplications.TryGetValue(appName, out ai);
			if (ai == null)
			{
				// Asserts in debug builds only; release builds return an empty string.
				AssertUtil.DebugAssert("GetScpiLongNameByAppName()", false, "Given appName(" + appName + ") is not installed.");
				return String.Empty;
			}

			if (!string.IsNullOrEmpty(ai.ScpiLongName))
			{
				return ai.ScpiLongName;
			}

			if (!string.IsNullOrEmpty(ai.ScpiName))
			{
				return ai.ScpiName;
			}

			return String.Empty;
		}

		/// <summary>
		/// Gets the 'long' SCPI name by short SCPI name.
		/// The long SCPI name is defined by "ScpiLongName" attribute in configuration file.
		/// If not defined, short SCPI name ("ScpiName") is utilized.
		/// </summary>
		/// <param name="scpiName">Short SCPI name</param>
		/// <returns>long SCPI name, String.Empty when not found or failed.</returns>
		public string GetScpiLongNameByScpiName(string scpiName)
		{
			string appName = GetAppNameByScpiName(scpiName);
			if (string.IsNullOrEmpty(appName))
			{
				return String.Empty;
			}

			return GetScpiLongNameByAppName(appName);
		}

		/// <summary>
		/// check if main licesne applies (like "ALLAPR") to current presentation
		/// </summary>
		/// <param name="licName">master licese name associated with app (like "ALLAPR")</param>
		/// <returns></returns>
		public bool ApplicationEnabledForUiType(string licName)
		{
			// get the license
			ILicenseHandler lh = LicenseHandlerHelper.GetLicenseHandler();
			if (lh == null) return false;
			ILogicalLicenseInfo x = lh.GetLicenseInfo(licName);
			if (x == null) return false;
			ILogicalLicense logicalLicense = x as ILogicalLicense;
			if (logicalLicense == null) return false;
			// get the current presentation
			IPresentation pres = InstrumentServiceProvider.GetService<IPresentation>();
			if (pres == null) return false;
			// pass the presentation type into the license, and see if it can run with the current presentation type.
			return ((IAppInfoLogicalLicense)logicalLicense).EnablesForUI(pres.CurrentPresentation);
		}
	}
}
