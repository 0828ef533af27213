using System;
using System.Collections.Generic;

namespace Xsa.InstConfiguration.Shared
{
	/// <summary>
	/// Collects the resets of classes that keep static state, so that all of it can be cleared at once.
	/// </summary>
	public static class StaticResetHandler
	{
		static readonly Dictionary<Type, Action> _resets = new Dictionary<Type, Action>();

		/// <summary>
		/// A second registration for the same type replaces the first.
		/// </summary>
		public static void Register(Type type, Action reset)
		{
			_resets[type] = reset;
		}

		public static void ResetAll()
		{
			foreach (Action reset in _resets.Values)
			{
				reset();
			}
		}
	}
}
