using System;
using Microsoft.Win32;

namespace Xsa.InstConfiguration
{
	/// <summary>
	/// Reads and writes the instrument's values under HKEY_LOCAL_MACHINE.
	/// </summary>
	public static class RegHelper
	{
		/// <summary>
		/// Entries of the form "ScpiName,Preload"; empty when not saved yet.
		/// </summary>
		public static string[] ApplicationList
		{
			get { return (GetValue(RegistryKeys.SECPreload, "ApplicationList", "", false) as string[]) ?? new string[0]; }
			set { SetKeyValue(RegistryKeys.SECPreload, "ApplicationList", value); }
		}

		/// <summary>
		/// The SCPI name of the application started at power on; empty when not saved yet.
		/// </summary>
		public static string PowerOnMode
		{
			get { return (GetValue(RegistryKeys.SECPreload, "PowerOnMode", "", false) as string) ?? ""; }
			set { SetKeyValue(RegistryKeys.SECPreload, "PowerOnMode", value); }
		}

		/// <summary>
		/// False when key\subKey does not exist. With wow64, the 32-bit view of the registry is read.
		/// </summary>
		public static bool TryGetSubKeyNames(string key, out string[] names, string subKey, bool wow64 = false)
		{
			using (RegistryKey regKey = OpenKey(key, subKey, wow64))
			{
				names = regKey == null ? null : regKey.GetSubKeyNames();
				return regKey != null;
			}
		}

		/// <summary>
		/// False, with a null value, when the value does not exist.
		/// </summary>
		public static bool TryGetSubKeyValue(string key, string valueName, string subKey, out string value, bool wow64 = false)
		{
			object regValue = GetValue(key, valueName, subKey, wow64);
			value = regValue == null ? null : regValue.ToString();
			return regValue != null;
		}

		/// <summary>
		/// False, with a zero value, when the value does not exist.
		/// </summary>
		public static bool TryGetSubKeyValue(string key, string valueName, string subKey, out int value, bool wow64 = false)
		{
			object regValue = GetValue(key, valueName, subKey, wow64);
			value = regValue == null ? 0 : Convert.ToInt32(regValue);
			return regValue != null;
		}

		/// <summary>
		/// Creates the key when it does not exist.
		/// </summary>
		public static void SetKeyValue<T>(string key, string valueName, T value)
		{
			using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(key))
			{
				regKey.SetValue(valueName, value);
			}
		}

		static object GetValue(string key, string valueName, string subKey, bool wow64)
		{
			using (RegistryKey regKey = OpenKey(key, subKey, wow64))
			{
				return regKey == null ? null : regKey.GetValue(valueName);
			}
		}

		static RegistryKey OpenKey(string key, string subKey, bool wow64)
		{
			using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, wow64 ? RegistryView.Registry32 : RegistryView.Default))
			{
				return baseKey.OpenSubKey(string.IsNullOrEmpty(subKey) ? key : key + @"\" + subKey);
			}
		}
	}
}
