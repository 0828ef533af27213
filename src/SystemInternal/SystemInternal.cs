using System;
using System.Collections;
using System.Diagnostics;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;

namespace Agilent.SA.SystemInternal
{
	/// <summary>
	/// Publishes log messages to Trace, with the entry type as category.
	/// </summary>
	public class MessageLogger
	{
		public static readonly MessageLogger Instance = new MessageLogger();

		public void Publish(string message, EventLogEntryType type)
		{
			Trace.WriteLine(message, type.ToString());
		}

		public void PublishException(Exception ex)
		{
			Publish(ex.ToString(), EventLogEntryType.Error);
		}

		public void PublishException(string source, Exception ex)
		{
			Publish(source + ": " + ex, EventLogEntryType.Error);
		}
	}

	/// <summary>
	/// Times an interval from construction to Stop. Start and stop are reported to IDiagRuntimeData
	/// when it is registered, otherwise to Trace when the given level is within the switch's level.
	/// </summary>
	public class DiagRuntimeIntervalTimer
	{
		static readonly TraceSwitch _switch = new DiagTraceSwitch("DiagRuntime", "Startup and shutdown interval timing", "2");
		readonly Stopwatch _stopwatch = Stopwatch.StartNew();
		readonly string _name;
		readonly DiagRuntimeCategory _category;

		public DiagRuntimeIntervalTimer(string name, DiagRuntimeCategory category, TraceLevel level = TraceLevel.Info)
		{
			_name = name;
			_category = category;
			Report("start", level);
		}

		public void Stop(TraceLevel level = TraceLevel.Info)
		{
			Report(_stopwatch.ElapsedMilliseconds + " ms", level);
		}

		void Report(string detail, TraceLevel level)
		{
			IDiagRuntimeData diagRuntimeData = InstrumentServiceProvider.GetService<IDiagRuntimeData>();
			if (diagRuntimeData != null)
			{
				diagRuntimeData.AddCodeMarker(_category, _name, detail);
			}
			else if (level <= _switch.Level)
			{
				Trace.WriteLine(_name + ": " + detail, _switch.DisplayName);
			}
		}
	}

	/// <summary>
	/// Holds the data that the instrument's parts publish for each other, such as "PlatformDatabase".
	/// </summary>
	public class SystemDataService : ISystemDataService
	{
		readonly Hashtable _dataDictionary = new Hashtable();

		public Hashtable DataDictionary
		{
			get { return _dataDictionary; }
		}
	}
}
