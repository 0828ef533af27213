using System;
using System.Collections;
using System.Collections.Generic;
using Agilent.SA.Application;

namespace Agilent.SA.InstInterfaces
{
	/// <summary>
	/// The instrument's service registry: one service per interface type.
	/// </summary>
	public static class InstrumentServiceProvider
	{
		static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

		/// <summary>
		/// Replaces any service already registered for T.
		/// </summary>
		public static void AddService<T>(T service)
		{
			lock (_services)
			{
				_services[typeof(T)] = service;
			}
		}

		/// <summary>
		/// Returns default(T) when no service is registered for T.
		/// </summary>
		public static T GetService<T>()
		{
			lock (_services)
			{
				object service;
				return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
			}
		}
	}

	public enum UiType
	{
		Default,
		CXA
	}

	public interface IPresentation
	{
		UiType CurrentPresentation { get; }
	}

	public interface IApplicationFinder
	{
		void Initilaize();
		Dictionary<string, ApplicationInfo> InstalledApplications { get; }
	}

	public interface IApplicationInfo
	{
		string Name { get; }
		bool BuiltIn { get; }
		bool Enabled { get; }
		string ScpiName { get; }
		string ScpiLongName { get; }
		long EstimatedMemoryGrowth { get; set; }
		long EstimatedMemoryMaxUsage { get; set; }
	}

	public interface IApplicationContainer
	{
		/// <summary>
		/// The licensed applications, keyed by application name.
		/// </summary>
		Hashtable Catalog { get; }
	}

	public interface IApplicationPreloadConfig
	{
	}

	public interface ISystemDataService
	{
		Hashtable DataDictionary { get; }
	}

	public enum DiagRuntimeCategory
	{
		StartupShutdownTime,
		CodeMarker
	}

	public interface IDiagRuntimeData
	{
		void AddCodeMarker(DiagRuntimeCategory category, string marker, string detail);
	}

	public interface ISAResourceManagerFactory
	{
		ISAResourceManager GetResourceManager(string name);
	}

	public interface ISAResourceManager
	{
		string GetMessage(string key);
	}

	public interface IMessageService
	{
		void PostAdvisoryMsg(string message);
	}
}
