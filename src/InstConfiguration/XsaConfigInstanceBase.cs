using System;
using Agilent.SA.Utils;
using Keysight.SA.InstConfInterfaces;

namespace Xsa.InstConfiguration
{
	/// <summary>
	/// A configuration loaded from the app settings of a .config file. The last one created is the
	/// shared instance until ResetStatics clears it.
	/// </summary>
	public abstract class XsaConfigInstanceBase : IxSAConfiguration, IxSAConfigMaintenance
	{
		/// <summary>
		/// With no configFile, the program's own .exe.config is read.
		/// </summary>
		protected XsaConfigInstanceBase(string currentConfig, string configFile, IRacHelper statusReporter)
		{
			if (configFile == null)
			{
				configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			}
			AppSettings = new AssemblySettings(configFile);
			TheInstance = this;
			ConfigIsLoaded = true;
			statusReporter.ReportStatus(string.Format("Configuration '{0}' loaded from {1}", currentConfig, configFile));
		}

		public static XsaConfigInstanceBase TheInstance { get; private set; }

		public static bool ConfigIsLoaded { get; private set; }

		protected static void ResetStatics()
		{
			TheInstance = null;
			ConfigIsLoaded = false;
		}

		public AssemblySettings AppSettings { get; private set; }

		public IxSAConfiguration PublicInterface
		{
			get { return this; }
		}

		public IxSAConfigMaintenance MaintenanceInterface
		{
			get { return this; }
		}

		#region IxSAConfiguration Members

		/// <summary>
		/// Disabled when the setting is absent or unknown.
		/// </summary>
		public PhysicsImplementationEnum PhysicsImplementation
		{
			get
			{
				PhysicsImplementationEnum physics;
				Enum.TryParse(AppSettings["PhysicsImplementation"], out physics);
				return physics;
			}
		}

		public bool AllowMultiInstance
		{
			get
			{
				bool allow;
				bool.TryParse(AppSettings["AllowMultiInstance"], out allow);
				return allow;
			}
		}

		/// <summary>
		/// The comma-separated EnabledConfigurations setting.
		/// </summary>
		public string[] GetEnabledConfigurationNames()
		{
			return AppSettings["EnabledConfigurations"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		}

		#endregion
	}
}
