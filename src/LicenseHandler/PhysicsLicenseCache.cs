/*
 * Answers whether a license key names an installed hardware option by reading the "Options" string
 * array from the "PlatformDatabase" entry of the system data service and caching it in a sorted
 * set. Loading is lazy: GetOptionList and IsActiveLicense both trigger it on first use, and it is
 * retried on later calls until it succeeds. Checkout and checkin are not offered; those members
 * only report failure or "not supported".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseCommonInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.Sa.SystemBase;

namespace Agilent.SA.LicenseHandler
{
   /// <summary>
   /// Provides access to the Trusted Physics Checkout API. Caches the list of hardware options,
   /// so that we only need to read the platform database once.
   /// </summary>
   internal class PhysicsLicenseCache : IPhysicalLicenseSource
   {
      /// <summary>
      /// Set to true only after a successful load, or when Physics is disabled or simulated; any
      /// missing service or dictionary entry leaves it false so a later call tries again.
      /// </summary>
      private bool _hwOptionsLoaded;
      /// <summary>
      /// Keeps options unique and in sorted order, so GetOptionList returns them sorted.
      /// </summary>
      private SortedSet<string> _hwOptionList = new SortedSet<string>();
      private readonly object _stateLock = new object();
      private string _model;

      #region Constructor

      public PhysicsLicenseCache(string model)
      {
         _model = model;
      }

      #endregion Constructor

      #region IPhysicalLicenseProvider Members

      public string[] GetOptionList()
      {
         string[] hwCopy = null;
         lock (_stateLock)
         {
            if (!_hwOptionsLoaded)
            {
               LoadFromPhysics();
            }

            // The array is filled while the lock is held, so callers get their own snapshot rather
            // than the live set.
            hwCopy = new string[_hwOptionList.Count];
            _hwOptionList.CopyTo(hwCopy);
         }
         return hwCopy;
      }

      #endregion IPhysicalLicenseProvider Members

      #region IPhysicalLicenseSource Members

      /// <summary>
      /// Always false; TryCheckout and TryCheckin return false for every key, so the caller must
      /// treat these licenses as read-only.
      /// </summary>
      public bool AllowsCheckout
      {
         get { return false; }
      }

      public bool IsActiveLicense(PhysicalLicenseKey licenseKey)
      {
         if (licenseKey == null)
         {
            return false;
         }

         // Needed mainly because of SystemTests sending us licenses that "don't exist" (fake hw options, etc.)
         if (string.IsNullOrEmpty(licenseKey.Feature))
         {
            return false;
         }

         // Slow, but lazy initialization - called first time somebody opens a license panel.
         if (!_hwOptionsLoaded)
         {
            LoadFromPhysics();
         }

         // Strip off leading model name, since hw options don't contain it
         //   Eg. "N9320-JIT" -> "JIT"
         string licFeature = licenseKey.Feature;
         // The model prefix is matched case-insensitively, and the dash is optional: with model
         // "N9320", "N9320JIT" also becomes "JIT". A feature without the prefix is looked up
         // unchanged.
         if (licFeature.StartsWith(_model, StringComparison.InvariantCultureIgnoreCase))
         {
            licFeature = licFeature.Substring(_model.Length);
            if (licFeature.StartsWith("-"))
            {
               licFeature = licFeature.Substring(1);
            }
         }

         // The set uses the default string comparer, so the remaining feature must match the
         // stored option's case.
         return _hwOptionList.Contains(licFeature);
      }

      public string Name
      {
         get { return ProviderSource.ToString(); }
      }

      public LicenseSourceEnum ProviderSource
      {
         get { return LicenseSourceEnum.Physics; }
      }

      public bool TryCheckout(PhysicalLicenseKey licenseKey)
      {
         // Do nothing; checkout is not supported
         return false;
      }

      public bool TryCheckin(PhysicalLicenseKey licenseKey)
      {
         // Do nothing; checkin is not supported
         return false;
      }

      public PhysLicCheckoutState GetCheckoutState(PhysicalLicenseKey licenseKey)
      {
         return PhysLicCheckoutState.UnknownNotSupported;
      }

      #endregion IPhysicalLicenseSource Members

      #region Load hw options from Physics platform database

      private void LoadFromPhysics()
      {
         if (_hwOptionsLoaded)
         {
            return;
         }

         DiagTimer tmr = DiagTimer.ConditionallyCreateTimer("Caching Physics Licenses", "", TraceLevel.Verbose, false);
         try
         {
            // If Physics implementation is disabled, early exit
            if (xSAConfiguration.Instance.PhysicsImplementation == Keysight.SA.InstConfInterfaces.PhysicsImplementationEnum.Disabled)
            {
               // Marks the cache loaded with an empty list, so no reload is attempted and
               // IsActiveLicense returns false for every key.
               _hwOptionsLoaded = true;
               return;
            }

            // For simulation platform, early exit
            if (xSAConfiguration.Instance.PhysicsImplementation == Keysight.SA.InstConfInterfaces.PhysicsImplementationEnum.SimulationPlatform)
            {
               _hwOptionsLoaded = true;
               return;
            }

            ISystemDataService systemDataService = InstrumentServiceProvider.GetService<ISystemDataService>();

            // Each early return below leaves _hwOptionsLoaded false, so the database is read again
            // on the next call.
            if (systemDataService == null)
            {
               return;
            }

            if (!systemDataService.DataDictionary.Contains("PlatformDatabase"))
            {
               return;
            }

            Hashtable dict = systemDataService.DataDictionary["PlatformDatabase"] as Hashtable;
            if (dict == null)
            {
               return;
            }

            if (!dict.ContainsKey("Options"))
            {
               return;
            }

            string[] opList = dict["Options"] as string[];
            if (opList == null)
            {
               return;
            }

            // Populate the options
            _hwOptionsLoaded = true;
            // Duplicate entries in the database array are skipped.
            foreach (string option in opList)
            {
               if (!_hwOptionList.Contains(option))
               {
                  _hwOptionList.Add(option);
               }
            }
         }
         catch
         {
         }
         finally
         {
            if (tmr != null)
            {
               // Reports the outcome even when loading failed or threw, e.g. "Loaded=True,
               // Count=2, Options=A|B"; the options part is omitted when the set is empty.
               string opListMsg = _hwOptionList.Count > 0 ? ", Options=" + string.Join("|", _hwOptionList) : string.Empty;
               tmr.Stop(string.Format("Loaded={0}, Count={1}{2}", _hwOptionsLoaded, _hwOptionList.Count, opListMsg));
            }
         }
      }

      #endregion Load hw options from Physics platform database
   }
}
