using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Agilent.SA.LicenseHandler
{
   /// <summary>
   /// Takes LicenseActionBase objects and executes them on a separate thread, and in the order
   /// given.
   /// </summary>
   internal sealed class QueuedLicenseActionManager : IDisposable
   {
      #region Constructor/Destructor

      public QueuedLicenseActionManager()
      {
         _actionThread = new Thread(ActionLoop);
         _actionThread.Name = "LicenseActionLoop";
         _actionThread.IsBackground = true;

         _actionThread.Start();
      }

      #endregion Constructor/Destructor

      #region Queue management

      /// <summary>
      /// After disposal, actions are dropped without a trace. The shutdown function is attached
      /// before enqueueing, so a queued action can always see disposal.
      /// </summary>
      public void Add(LicenseActionBase action)
      {
         // Protect against _queue.Enqueue() call below in a wierd edge case
         if (_disposed)
         {
            return;
         }

         // Protect against _queue.Enqueue call below, just a sanity check
         if (action == null)
         {
            return;
         }

         // Cache function on action so that it can be queried for handling its processing
         action.SetShuttingDownFunction(IsDisposed);

         int queueCount = 0;
         lock (_stateLock)
         {
            // Checked again under the lock because Dispose may have cleared the queue since the
            // first check. Otherwise an action could be enqueued after the clear.
            if (!_disposed)
            {
               _queue.Enqueue(action);
               queueCount = _queue.Count;
            }
         }
         // Set even when nothing was enqueued; the worker then finds the queue empty and resets
         // the event.
         _newEventReceived.Set();

         if (DebugSwitch.TraceVerbose)
         {
            Trace.WriteLine(string.Format("{0} queue count = {1}, enqueued: {2}", GetType().Name, queueCount, action.ToString()), DebugSwitch.DisplayName);
         }
      }

      public bool IsDisposed()
      {
         return _disposed;
      }

      #endregion Queue management

      #region Execution thread

      /// <summary>
      /// Runs one action per wake-up. The event stays signaled while the queue is not empty, so the
      /// worker loops back without blocking until the queue is drained.
      /// </summary>
      private void ActionLoop()
      {
         DiagTimer tmr = DiagTimer.ConditionallyCreateTimer(string.Format("{0}.ActionLoop()", GetType().Name), "", TraceLevel.Info, false);
         while (!_disposed)
         {
            try
            {
               _newEventReceived.WaitOne();

               if (_disposed)
               {
                  break;
               }

               // Take the next action from the queue, if any

               LicenseActionBase action = null;
               lock (_stateLock)
               {
                  if (_queue.Count > 0)
                  {
                     action = _queue.Dequeue();
                  }
               }

               if (action != null)
               {
                  // Runs outside the lock so that Add is not blocked while an action runs,
                  // including its up to 100 ms ALP wait.
                  action.PerformAction();
               }

               if (_disposed)
               {
                  break;
               }
            }
            catch (Exception ex)
            {
               Trace.WriteLine(string.Format("{0} caught and ignoring {1}: {2}", GetType().Name, ex.GetType(), ex.Message));
            }
            finally
            {
               if (!_disposed)
               {
                  lock (_stateLock)
                  {
                     // Resets only under the lock when the queue is empty. Add enqueues under the
                     // same lock before it sets the event, so a new action can't be lost between
                     // the check and the reset.
                     if (_queue.Count == 0 && !_disposed)
                     {
                        _newEventReceived.Reset();
                     }
                  }
               }
            }
         }

         if (tmr != null)
         {
            tmr.Stop();
         }
      }

      #endregion Execution thread

      #region Disposal

      public void Dispose()
      {
         // Just in case multiple calls to Dispose somehow happened
         if (_disposed)
         {
            return;
         }

         bool timedOut = false;
         string dispMsg = null;

         DiagTimer tmr = DiagTimer.ConditionallyCreateTimer(string.Format("{0}.Dispose()", GetType().Name), "", TraceLevel.Info, false);

         // Set before the queue is cleared and the event fired, so the worker exits on waking and
         // running actions stop at their next shutdown check.
         _disposed = true;

         // Clear the queue- don't process anything more now that we're being disposed
         lock (_stateLock)
         {
            _queue.Clear();
         }

         // Fire it one last time to cycle the non-disposed thread
         _newEventReceived.Set();

         if (_actionThread != null)
         {
            try
            {
               // Waits at most 5 s. A running action that ignores shutdown leaves the background
               // thread alive, and only the timeout is logged.
               timedOut = !_actionThread.Join(5000);
               if (timedOut)
               {
                  dispMsg = "Timed out trying to Join action loop thread";
               }
            }
            catch (Exception ex)
            {
               dispMsg = string.Format("{0} while trying to Join action loop thread: {1}", ex.GetType().Name, ex.Message);
            }
            _actionThread = null;
         }

         if (tmr != null)
         {
            tmr.Stop(dispMsg);
         }
      }

      #endregion Disposal

      #region Fields

      #region Private Data Items

      private bool _disposed;

      // Object used for synchronization
      private Object _stateLock = new object();

      #endregion Private Data Items

      #region Multi-threading fields

      // Thread & sync vars
      private Thread _actionThread;
      private ManualResetEvent _newEventReceived = new ManualResetEvent(false);

      #endregion Multi-threading fields

      #region Queue Fields

      // Single queue for all actions
      private Queue<LicenseActionBase> _queue = new Queue<LicenseActionBase>();

      #endregion Queue Fields
      #endregion Fields
   }
}
