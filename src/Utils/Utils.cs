using System;
using System.Collections.Generic;
using System.Diagnostics;
using Keysight.SA.InstConfInterfaces;
using Xsa.InstConfiguration;

namespace Agilent.SA.Utils
{
	public static class AssertUtil
	{
		/// <summary>
		/// Fails a Debug assertion when condition is false; compiled into debug builds only.
		/// </summary>
		[Conditional("DEBUG")]
		public static void DebugAssert(string location, bool condition, string message, string detail = "", Exception exception = null)
		{
			if (!condition)
			{
				Debug.Fail(location + ": " + message, exception == null ? detail : detail + " " + exception);
			}
		}
	}

	/// <summary>
	/// A trace switch whose level can be set in the program's .config file.
	/// </summary>
	public class DiagTraceSwitch : TraceSwitch
	{
		public DiagTraceSwitch(string displayName, string description, string defaultSwitchValue)
			: base(displayName, description, defaultSwitchValue)
		{
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The ProductFamily setting of the configuration; XSeries when absent.
		/// </summary>
		public static ProductFamilyEnum ProductFamily
		{
			get
			{
				ProductFamilyEnum family;
				Enum.TryParse(XsaConfigUtil.AppSettings["ProductFamily"], out family);
				return family;
			}
		}
	}

	public static class LicenseUtil
	{
		public static ProductFamilyEnum InstrumentProductFamily
		{
			get { return SystemInfo.ProductFamily; }
		}

		/// <summary>
		/// The DiskAccessAllowed setting; allowed unless it is "false".
		/// </summary>
		public static bool IsDiskAccessAllowed
		{
			get { return string.Compare(XsaConfigUtil.AppSettings["DiskAccessAllowed"], "false", true) != 0; }
		}
	}

	[Flags]
	public enum XFamilyMisc
	{
		None = 0,
		NoExternalApps = 1
	}

	public static class ProductNames
	{
		static readonly Dictionary<ProductFamilyEnum, XFamilyMisc> _familyMisc = new Dictionary<ProductFamilyEnum, XFamilyMisc>
		{
			{ ProductFamilyEnum.XSeries, XFamilyMisc.None },
			// A one-box tester runs no external applications.
			{ ProductFamilyEnum.M9485XSeries, XFamilyMisc.NoExternalApps },
		};

		public static bool ProductFamilyHasAttribute(ProductFamilyEnum family, XFamilyMisc attribute)
		{
			return (_familyMisc[family] & attribute) != 0;
		}
	}
}
