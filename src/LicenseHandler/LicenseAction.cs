using System;
using System.Diagnostics;
using System.Threading;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.PhysicalLicenseInterfaces;
using Agilent.SA.SystemInternal;

namespace Agilent.SA.LicenseHandler
{
   /// <summary>
   /// Base class for license activity, such as checking in, checking out, updating,
   /// propagating license state, etc.
   /// </summary>
   internal abstract class LicenseActionBase
   {
      /// <summary>
      /// Ids come from a shared counter that is incremented atomically, so they are unique and
      /// increase across threads in creation order. The first id is 1.
      /// </summary>
      private long _id;
      private static long _nextId;

      public LicenseActionBase()
      {
         CreateTime = DateTime.Now;
         _id = Interlocked.Increment(ref _nextId);
      }

      #region Properties

      public DateTime CreateTime { get; private set; }

      public long IdNumber
      {
         get { return _id; }
      }

      public bool ShuttingDown
      {
         // Before SetShuttingDownFunction is called, an action never reports shutting down.
         get { return ShuttingDownFunc != null && ShuttingDownFunc(); }
      }

      #endregion Properties

      #region Event handler functions

      internal void SetShuttingDownFunction(Func<bool> shuttingDownFunc)
      {
         ShuttingDownFunc = shuttingDownFunc;
      }

      #endregion Event handler functions

      #region Perform action

      // ShuttingDownFunc will be set to a function returning true once we're shutting down
      // (so that we can prevent alp events from being processed, etc.)
      private Func<bool> ShuttingDownFunc = null;

      /// <summary>Method performs the actual work of this action.</summary>
      protected abstract void DoAction();

      /// <summary>String displayed in PerformAction() diag timer as to what type of action this is.</summary>
      public abstract string ActionType { get; }

      /// <summary>String displayed in PerformAction() diag timer as to license ID, if any, of this action.</summary>
      public abstract string LicenseId { get; }

      /// <summary>
      /// Checks whether we are shutting down, ignores exceptions, etc.
      /// </summary>
      public void PerformAction()
      {
         // Once the owning manager is disposed, actions still in hand are skipped without running
         // or logging.
         if (ShuttingDown)
         {
            return;
         }

         // Show a placeholder when there is no license ID, to make the diag timer easier to read
         string licId = string.IsNullOrEmpty(LicenseId) ? "<unknown>" : LicenseId;

         DiagTimer tmr = DiagTimer.ConditionallyCreateTimer(
            String.Format("License Action #{0}: {1}",
                     _id, ActionType),
            string.Format("Lic={0}", licId), TraceLevel.Info, false);

         try
         {
            // Exceptions from DoAction are published and not rethrown, so one failing action can't
            // stop the worker loop.
            DoAction();
         }
         catch (Exception e)
         {
            MessageLogger.Instance.PublishException(GetType().Name, e);
         }
         finally
         {
            if (tmr != null)
            {
               tmr.Stop();
            }
         }
      }

      #endregion Perform action

      #region ToString

      public override string ToString()
      {
         return string.Format("LicenseAction #{0} - {1}, Lic='{2}'", IdNumber, ActionType, LicenseId);
      }

      #endregion ToString
   }

   /// <summary>
   /// Base class for actions triggered by ALP events. This will wait a short while, to allow
   /// multiple ALP events to arrive and "pile up" until the first one is processed.
   /// </summary>
   internal abstract class LicenseAlpEventAction : LicenseActionBase
   {
      /// <summary>
      /// Shared by all ALP actions: each new action can push this time out, up to 100 ms past its
      /// own creation, and it is never pulled back. Two events 60 ms apart make the first action
      /// wait until 160 ms after the first event.
      /// </summary>
      private static DateTime _waitUntilTime = DateTime.MinValue;

      protected abstract void DoAlpAction();

      protected IPhysicalLicense PhysicalLicense { get; private set; }

      public LicenseAlpEventAction(IPhysicalLicense physicalLicense)
      {
         PhysicalLicense = physicalLicense;

         // The read, compare and write are not done under a lock.
         DateTime desiredWaitSinceCurrTime = CreateTime.AddMilliseconds(100);
         if (desiredWaitSinceCurrTime > _waitUntilTime)
         {
            _waitUntilTime = desiredWaitSinceCurrTime;
            if (DebugSwitch.TraceVerbose)
            {
               string waitTimeStr = desiredWaitSinceCurrTime.ToString("hh:mm:ss.fff");
               Trace.WriteLine(string.Format("{0}; setting 'wait until time' to {1}", ToString(), waitTimeStr), DebugSwitch.DisplayName);
            }
         }
      }

      public override string LicenseId
      {
         get { return (PhysicalLicense != null) ? PhysicalLicense.Key.ToString() : "<null>"; }
      }

      protected override void DoAction()
      {
         DelayForOtherAlpEvents();

         // Checked again because the wait above can end early when shutdown starts.
         if (ShuttingDown)
         {
            return;
         }

         DoAlpAction();
      }

      private void DelayForOtherAlpEvents()
      {
         // Wait until _waitUntilTime, which later ALP events may push out, sleeping in short
         // steps so that a pushed-out time is picked up.
         Stopwatch sw = new Stopwatch();
         sw.Start();

         // Sleeps at most 25 ms per step, so a later push-out or a shutdown is noticed within
         // about 25 ms. With 70 ms left, it sleeps 25, 25, then 20 ms.
         while (_waitUntilTime > DateTime.Now && !ShuttingDown)
         {
            int msToSleep = Math.Min(25, (int)((_waitUntilTime - DateTime.Now).TotalMilliseconds));
            if (msToSleep > 0)
               Thread.Sleep(msToSleep);
         }

         sw.Stop();

         if (DebugSwitch.TraceVerbose)
         {
            Trace.WriteLine(string.Format("{0} waited for other ALP events for {1} ms", ToString(), (int)sw.ElapsedMilliseconds), DebugSwitch.DisplayName);
         }
      }
   }

   /// <summary>
   /// License action to inform AP that a PhysicalLicense has been installed, so AP needs to re-base a workspace.
   /// </summary>
   internal class LicenseInstallAction : LicenseAlpEventAction
   {
      private PhysicalLicenseState _priorState;
      private Action<PhysicalLicenseState, IPhysicalLicense> EvaluateInstalledLicense = null;

      public override string ActionType { get { return "Evaluate Installed License"; } }

      public LicenseInstallAction(Action<PhysicalLicenseState, IPhysicalLicense> action,
             PhysicalLicenseState priorState,
             IPhysicalLicense physicalLicense)
         : base(physicalLicense)
      {
         EvaluateInstalledLicense = action;

         _priorState = priorState;
      }

      protected override void DoAlpAction()
      {
         // The delegate is called without a null check; a null action throws here, and
         // PerformAction publishes the exception.
         EvaluateInstalledLicense(_priorState, PhysicalLicense);
      }
   }

   /// <summary>
   /// License action to inform AP that a PhysicalLicense has either been removed or expired,
   /// so AP needs to re-base a workspace.
   /// </summary>
   internal class LicenseRemovedExpiredAction : LicenseAlpEventAction
   {
      private PhysicalLicenseState _notActiveState;
      private PhysicalLicenseEventType _notActiveEvent;

      private Action<IPhysicalLicense, PhysicalLicenseState, PhysicalLicenseEventType> EvaluateRemovedExpiredLicense = null;

      public override string ActionType
      {
         // The text comes from the event type, so the log shows which kind of deactivation this
         // action handles.
         get { return string.Format("Evaluate {0} License", _notActiveEvent); }
      }

      public LicenseRemovedExpiredAction(Action<IPhysicalLicense, PhysicalLicenseState, PhysicalLicenseEventType> action, 
            IPhysicalLicense physicalLicense, PhysicalLicenseState notActiveState, PhysicalLicenseEventType notActiveEvent)
         : base(physicalLicense)
      {
         EvaluateRemovedExpiredLicense = action;
         _notActiveState = notActiveState;
         _notActiveEvent = notActiveEvent;
      }

      protected override void DoAlpAction()
      {
         EvaluateRemovedExpiredLicense(PhysicalLicense, _notActiveState, _notActiveEvent);
      }
   }
}
