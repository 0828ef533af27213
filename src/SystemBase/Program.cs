/*
 * Runs the instrument's startup steps once from a console. It loads the Default configuration and
 * registers the presentation, data, message and resource services. It then builds the license
 * handler and the application finder, and exposes the licensed catalog as the application
 * container. Every service goes into InstrumentServiceProvider, which keeps one object per
 * interface type, so later code reaches each one by type. The license handler lives in a using
 * block, so it is disposed only after all output has been printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.IACUI;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseHandler;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.SystemApplication;
using Agilent.SA.SystemInternal;
using Xsa.InstConfiguration;

namespace Agilent.Sa.SystemBase
{
	/// <summary>
	/// Finds, licenses and orders the applications of an install folder, works out which of them to
	/// preload and prints what it found. Usage: Instrument.exe [installFolder [save]]; the install
	/// folder is the program's own folder when none is given, and save writes the preload
	/// configuration to the registry.
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			// Added first so that Trace output from every later step appears on the console.
			Trace.Listeners.Add(new ConsoleTraceListener());
			// A relative folder resolves against the current directory, not the program's folder;
			// for example ..\apps run from a shell in D:\work gives D:\apps.
			string installFolder = args.Length > 0 ? Path.GetFullPath(args[0]) : Application.StartupPath;

			xSAConfiguration.CreateInstance("Default");
			UiType uiType;
			// When UiType is absent or names no member of the enum, uiType stays Default; a
			// numeric string such as 1 also parses and gives CXA.
			Enum.TryParse(XsaConfigUtil.AppSettings["UiType"], out uiType);
			InstrumentServiceProvider.AddService<IPresentation>(new XPresentation(uiType));
			InstrumentServiceProvider.AddService<ISystemDataService>(new SystemDataService());
			InstrumentServiceProvider.AddService<IMessageService>(new ConsoleMessageService());
			InstrumentServiceProvider.AddService<ISAResourceManagerFactory>(new SAResourceManagerFactory());

			using (LicenseHandler licenseHandler = new LicenseHandler(XsaConfigUtil.AppSettings["Model"]))
			{
				// Registered before the finder runs, so code that looks the handler up through
				// LicenseHandlerHelper during initialization gets it instead of null.
				InstrumentServiceProvider.AddService<ILicenseHandler>(licenseHandler);
				ApplicationFinder finder = new ApplicationFinder();
				finder.Initialize(installFolder);
				InstrumentServiceProvider.AddService<IApplicationContainer>(new ApplicationContainer(finder.LicensedApplications));

				ApplicationPreloadConfig preloadConfig = new ApplicationPreloadConfig();
				// Only the exact lowercase word save as the second argument writes to the
				// registry, and the write comes after DisablePreloadingIfMemoyOverflows has run on
				// the same object.
				if (args.Length > 1 && args[1] == "save")
				{
					preloadConfig.DisablePreloadingIfMemoyOverflows();
					preloadConfig.WriteToRegistry();
				}

				Console.WriteLine("Installed applications:");
				foreach (ApplicationInfo ai in finder.InstalledApplications.Values)
				{
					Console.WriteLine("  {0}: SCPI name {1}, feature {2}, label {3}, order {4}", ai.Name, ai.ScpiName, ai.Feature, ai.Label, ai.Order);
				}
				// Hashtable keys come in no set order and are typed as objects, so they are cast
				// to string; the sorted list follows for the ordered view.
				Console.WriteLine("Licensed applications: " + string.Join(", ", finder.LicensedApplications.Keys.Cast<string>()));
				Console.WriteLine("Sorted licensed applications: " + string.Join(", ", finder.SortedLicensedApplications.Select(entry => entry.Key + " " + entry.Value.Name)));
				Console.WriteLine();
				Console.WriteLine("Ordered applications: " + string.Join(", ", preloadConfig.OrderedLicensedApps));
				Console.WriteLine("Preload applications: " + string.Join(", ", preloadConfig.PreloadApps));
				Console.WriteLine("Power-on mode: " + preloadConfig.PowerOnMode);
				Console.WriteLine();
				Console.WriteLine("Virtual memory (bytes): base instrument {0}, preload applications {1}, upper limit {2}, upper limit for speed {3}, available {4}",
					preloadConfig.GetVirtualMemoryBaseInst(), preloadConfig.GetVirtualMemoryUsedByAllPreloadApps(), preloadConfig.GetVirtualMemoryUpperLimit(),
					preloadConfig.GetVirtualMemoryUpperLimitForSpeed(), preloadConfig.GetVirtualMemoryAvailable());
			}
		}
	}

	/// <summary>
	/// Prints advisory messages to the console.
	/// </summary>
	class ConsoleMessageService : IMessageService
	{
		public void PostAdvisoryMsg(string message)
		{
			Console.WriteLine("Advisory: " + message);
		}
	}

	/// <summary>
	/// Serves the resources embedded in this program, such as BaseInstrument.resx.
	/// </summary>
	class SAResourceManagerFactory : ISAResourceManagerFactory
	{
		public ISAResourceManager GetResourceManager(string name)
		{
			return new SAResourceManager(new ResourceManager(name, typeof(Program).Assembly));
		}
	}

	class SAResourceManager : ISAResourceManager
	{
		readonly ResourceManager _resources;

		public SAResourceManager(ResourceManager resources)
		{
			_resources = resources;
		}

		/// <summary>
		/// ResourceManager.GetString returns null when the key is missing.
		/// </summary>
		public string GetMessage(string key)
		{
			return _resources.GetString(key);
		}
	}
}
