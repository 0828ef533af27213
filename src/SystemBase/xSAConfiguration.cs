/*
 * Wraps the shared X configuration base in static accessors: CreateInstance reuses an existing
 * instance of this type or builds one, optionally registering its public interface as a service,
 * and Reset clears the base statics.
 */
using Xsa.InstConfiguration;
using Xsa.InstConfiguration.Shared;
using Keysight.SA.InstConfInterfaces;
using Agilent.SA.InstInterfaces;


namespace Agilent.Sa.SystemBase
{
	/// <summary>
	/// Instantiate the X configuration.
	/// </summary>
	internal class xSAConfiguration : XsaConfigInstanceBase
	{
		/// <summary>
		/// Registering Reset lets the central static reset handler clear this type's shared state.
		/// </summary>
		static xSAConfiguration()
		{
			StaticResetHandler.Register(typeof(xSAConfiguration), Reset);
		}

		xSAConfiguration(string currentConfig, string configFile, IRacHelper statusReporter)
			: base(currentConfig, configFile, statusReporter)
		{
		}


		internal static xSAConfiguration CreateInstance(string currentConfig, string configFile = null, bool addService = true)
		{
			// The as-cast yields null both when no instance exists and when it is another
			// subclass, so either case builds a new one.
			var xSAInstance = TheInstance as xSAConfiguration;
			if (xSAInstance == null)
			{
				xSAInstance = new xSAConfiguration(currentConfig, configFile, new LaunchHxaConfigRacHelper());
			}

			// Only the next line is conditional; registration runs on every call with addService
			// true, even when an existing instance is reused.
			if (addService)
			InstrumentServiceProvider.AddService<IxSAConfiguration>(xSAInstance.PublicInterface);
			return xSAInstance;
		}

		internal static IxSAConfiguration Instance
		{
			get { return TheInstance.PublicInterface; }
		}

		internal static IxSAConfigMaintenance MaintenanceInstance
		{
			get { return TheInstance.MaintenanceInterface; }
		}

		internal static bool IsLoaded
		{
			get
			{
				return XsaConfigInstanceBase.ConfigIsLoaded;
			}
		}

		internal static void Reset()
		{
			ResetStatics();
		}

	}

}
