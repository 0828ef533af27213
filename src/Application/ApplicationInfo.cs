/*
 * Holds one application's settings as plain properties, along with its parsed list settings, its
 * measurements and its license state. Each list setting arrives as a single string, and its Set
 * method turns it into an array through SplitList. LicenseHandler also uses SplitList to split a
 * license setting into features. Measurements only grow, through AddMeasurementInfo. Enabled
 * changes only through the handler that SubscribeToLogicalLicense attaches to a logical license.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.Application
{
	/// <summary>
	/// What the application finder knows of one installed application: its settings, its order and
	/// its license state.
	/// </summary>
	public class ApplicationInfo : IApplicationInfo
	{
		#region Settings

		public string Name { get; set; }
		public string LegacyName { get; set; }
		public string Key { get; set; }
		public string Codebase { get; set; }
		public bool BuiltIn { get; set; }
		public bool InstrumentControl { get; set; }
		public string AssemblyName { get; set; }
		public string ViewAssemblyName { get; set; }
		public string ViewAssemblyNameWpf { get; set; }
		public string Title { get; set; }
		public string Titles { get; set; }
		public string ScpiName { get; set; }
		public string ScpiLongName { get; set; }
		public string ApplicationImplementor { get; set; }
		public string ViewImplementor { get; set; }
		public string ViewImplementorWpf { get; set; }
		public int ApplicationID { get; set; }
		public string LogicalLicense { get; set; }
		public string PhysicalLicense { get; set; }
		public string HelpFileName { get; set; }
		public string HelpWindowTitle { get; set; }
		public int HelpContext { get; set; }
		public long EstimatedMemoryGrowth { get; set; }
		public long EstimatedMemoryMaxUsage { get; set; }
		public string ExternalModule { get; set; }
		public string ExternalModuleArgs { get; set; }
		public int Order { get; set; }

		/// <summary>
		/// Each of these arrays stays null until its Set method is called; after a call with a null
		/// or empty string it is an empty array, not null.
		/// </summary>
		public string[] PhysicalLicenses { get; private set; }
		public string[] LogicalLicenses { get; private set; }
		public string[] PhysicalLicenseFactories { get; private set; }
		public string[] RequiredHwCapabilities { get; private set; }
		public string[] DependentApps { get; private set; }

		public void SetPhysicalLicenses(string list)
		{
			PhysicalLicenses = SplitList(list);
		}

		public void SetLogicalLicenses(string list)
		{
			LogicalLicenses = SplitList(list);
		}

		public void SetPhysicalLicenseFactories(string list)
		{
			PhysicalLicenseFactories = SplitList(list);
		}

		public void SetRequiredHwCapabilities(string list)
		{
			RequiredHwCapabilities = SplitList(list);
		}

		public void SetDependentApps(string list)
		{
			DependentApps = SplitList(list);
		}

		/// <summary>
		/// Splits a setting's list at commas and semicolons; trimmed, without empty entries.
		/// </summary>
		public static string[] SplitList(string list)
		{
			// A null list is treated as empty; for example " SA1; SA2,," gives ["SA1", "SA2"],
			// since the blank entries after the separators are trimmed to "" and dropped.
			return (list ?? "").Split(',', ';').Select(entry => entry.Trim()).Where(entry => entry != "").ToArray();
		}

		#endregion

		#region Measurements

		public List<string> Measurements { get; } = new List<string>();
		public string ActiveMeasurement { get; set; }

		public void AddMeasurementInfo(IEnumerable<string> measurements)
		{
			// Entries are appended, not replaced, so adding the same measurements twice lists them
			// twice; a null sequence makes AddRange throw.
			Measurements.AddRange(measurements);
		}

		#endregion

		/// <summary>
		/// Whether scpiName is the short or the long SCPI name, ignoring case.
		/// </summary>
		public bool HasScpiName(string scpiName)
		{
			return string.Equals(ScpiName, scpiName, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(ScpiLongName, scpiName, StringComparison.OrdinalIgnoreCase);
		}

		#region Licenses

		public bool PhysicalLicensesInitialized { get; set; }
		public bool LogicalLicensesInitialized { get; set; }
		public string Feature { get; set; }
		public string Label { get; set; }

		/// <summary>
		/// Whether the application's logical license is valid; it follows the license's events.
		/// </summary>
		public bool Enabled { get; private set; }

		public void SubscribeToLogicalLicense(IAppInfoLogicalLicense license)
		{
			// IsValid is read once here so that Enabled is right before any event arrives. The
			// handler reads IsValid again on every LicenseChanged instead of using the event
			// arguments. Each call adds another handler, and the license's event keeps this object
			// referenced.
			Enabled = license.IsValid;
			license.LicenseChanged += delegate { Enabled = license.IsValid; };
		}

		#endregion
	}
}
