using System.Configuration;
using System.Diagnostics;
using Agilent.SA.SystemInternal;

namespace Agilent.SA.Utils
{
	/// <summary>
	/// The appSettings section of a .config file. A file that can't be read is logged and gives no
	/// settings.
	/// </summary>
	public class AssemblySettings
	{
		KeyValueConfigurationCollection _settings;

		public AssemblySettings(string configFile)
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = configFile;
			try
			{
				_settings = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings;
			}
			catch (ConfigurationErrorsException ex)
			{
				MessageLogger.Instance.Publish("Can't read configuration file " + configFile + ": " + ex.Message, EventLogEntryType.Error);
				_settings = new KeyValueConfigurationCollection();
			}
		}

		/// <summary>
		/// An empty string when the key is absent.
		/// </summary>
		public string this[string key]
		{
			get
			{
				KeyValueConfigurationElement setting = _settings[key];
				return setting == null ? "" : setting.Value;
			}
		}

		/// <summary>
		/// Zero when the key is absent or not a number.
		/// </summary>
		public int GetInt(string key)
		{
			int value;
			int.TryParse(this[key], out value);
			return value;
		}

		public bool TryGetLong(string key, out long value)
		{
			return long.TryParse(this[key], out value);
		}
	}
}
