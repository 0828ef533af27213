using System.Diagnostics;
using Agilent.SA.Utils;
using Keysight.SA.InstConfInterfaces;

namespace Xsa.InstConfiguration
{
	/// <summary>
	/// Registry keys under HKEY_LOCAL_MACHINE.
	/// </summary>
	public static class RegistryKeys
	{
		public const string ExternalApp = @"SOFTWARE\Agilent\SA\ExternalApplications";
		public const string SECPreload = @"SOFTWARE\Agilent\SA\SECPreload";
	}

	public static class XsaConfigUtil
	{
		/// <summary>
		/// The app settings of the loaded configuration.
		/// </summary>
		public static AssemblySettings AppSettings
		{
			get { return XsaConfigInstanceBase.TheInstance.AppSettings; }
		}
	}

	/// <summary>
	/// Reports configuration status to Trace.
	/// </summary>
	public class LaunchHxaConfigRacHelper : IRacHelper
	{
		public void ReportStatus(string status)
		{
			Trace.WriteLine(status, "InstConfiguration");
		}
	}
}
