namespace Agilent.SA.Metadata
{
	/// <summary>
	/// The metadata of an application's measurements, named by the application's MetadataProvider
	/// setting.
	/// </summary>
	public abstract class AbstractMetadata
	{
		/// <summary>
		/// The application's title in the given language; the default language when null.
		/// </summary>
		public abstract string GetTitle(string language);

		/// <summary>
		/// The names of the application's measurements.
		/// </summary>
		public abstract string[] GetMetadata();

		/// <summary>
		/// The measurement that the application starts with.
		/// </summary>
		public abstract string ActiveMeasurement { get; }
	}

	/// <summary>
	/// The spectrum analyzer application's measurements.
	/// </summary>
	public class SpectrumAnalyzerMetadata : AbstractMetadata
	{
		public override string GetTitle(string language)
		{
			return "Spectrum Analyzer";
		}

		public override string[] GetMetadata()
		{
			return new[] { "Swept SA", "Channel Power", "Occupied BW" };
		}

		public override string ActiveMeasurement
		{
			get { return "Swept SA"; }
		}
	}
}
