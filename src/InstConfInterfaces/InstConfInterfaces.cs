namespace Keysight.SA.InstConfInterfaces
{
	public enum PhysicsImplementationEnum
	{
		Disabled,
		SimulationPlatform,
		Hardware
	}

	public enum ProductFamilyEnum
	{
		XSeries,
		M9485XSeries
	}

	/// <summary>
	/// The loaded instrument configuration.
	/// </summary>
	public interface IxSAConfiguration
	{
		PhysicsImplementationEnum PhysicsImplementation { get; }
		bool AllowMultiInstance { get; }
		string[] GetEnabledConfigurationNames();
	}

	public interface IxSAConfigMaintenance
	{
	}

	/// <summary>
	/// Reports the progress of loading a configuration.
	/// </summary>
	public interface IRacHelper
	{
		void ReportStatus(string status);
	}
}
