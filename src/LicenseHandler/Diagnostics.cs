using System.Diagnostics;
using Agilent.SA.Utils;

namespace Agilent.SA.LicenseHandler
{
   /// <summary>
   /// The license handler's trace switch.
   /// </summary>
   internal static class DebugSwitch
   {
      private static readonly TraceSwitch _switch = new DiagTraceSwitch("LicenseHandler", "Control debug output verbosity of license handling", "2");

      public static TraceLevel Level
      {
         get { return _switch.Level; }
      }

      public static bool TraceVerbose
      {
         get { return _switch.TraceVerbose; }
      }

      public static string DisplayName
      {
         get { return _switch.DisplayName; }
      }
   }

   /// <summary>
   /// Times a piece of license work and writes the result to Trace.
   /// </summary>
   internal class DiagTimer
   {
      private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
      private readonly string _name;
      private readonly string _detail;

      private DiagTimer(string name, string detail)
      {
         _name = name;
         _detail = detail;
      }

      /// <summary>
      /// Returns null when level is above the level of DebugSwitch, so nothing is timed.
      /// </summary>
      public static DiagTimer ConditionallyCreateTimer(string name, string detail, TraceLevel level, bool traceStart)
      {
         if (level > DebugSwitch.Level)
         {
            return null;
         }

         if (traceStart)
         {
            Trace.WriteLine(string.Format("{0} started, {1}", name, detail), DebugSwitch.DisplayName);
         }
         return new DiagTimer(name, detail);
      }

      public void Stop(string message = null)
      {
         Trace.WriteLine(string.Format("{0} took {1} ms, {2} {3}", _name, _stopwatch.ElapsedMilliseconds, _detail, message), DebugSwitch.DisplayName);
      }
   }
}
