using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseCommonInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.PhysicalLicenseInterfaces;
using Agilent.SA.SystemInternal;

namespace Agilent.SA.LicenseHandler
{
   /// <summary>
   /// Holds the physical licenses that the applications name and the logical licenses made for the
   /// applications. The hardware options of the instrument are the only physical license source;
   /// state changes reach the logical licenses through the queued license actions.
   /// </summary>
   public class LicenseHandler : ILicenseHandler, IDisposable
   {
      private class PhysicalLicense : IPhysicalLicense
      {
         public PhysicalLicense(PhysicalLicenseKey key)
         {
            Key = key;
         }

         public PhysicalLicenseKey Key { get; private set; }

         public PhysicalLicenseState State { get; set; }
      }

      private readonly IPhysicalLicenseSource _source;
      private readonly QueuedLicenseActionManager _actionManager = new QueuedLicenseActionManager();
      // by feature
      private readonly Dictionary<string, PhysicalLicense> _physicalLicenses = new Dictionary<string, PhysicalLicense>();
      // by SCPI name
      private readonly Dictionary<string, IPhysicalLicense[]> _appPhysicalLicenses = new Dictionary<string, IPhysicalLicense[]>();
      // by application name
      private readonly Dictionary<string, ILogicalLicense> _logicalLicenses = new Dictionary<string, ILogicalLicense>();

      /// <summary>
      /// model is the instrument model, which the hardware options leave out.
      /// </summary>
      public LicenseHandler(string model)
      {
         _source = new PhysicsLicenseCache(model);
      }

      /// <summary>
      /// Registers the physical licenses of one application. Only the hardware options are a
      /// source here, so license factories and their path are not used.
      /// </summary>
      public void LoadPhysicalLicenses(string scpiName, string license, string[] factories, string appPath)
      {
         List<IPhysicalLicense> licenses = new List<IPhysicalLicense>();
         foreach (string feature in ApplicationInfo.SplitList(license))
         {
            PhysicalLicense physicalLicense;
            if (!_physicalLicenses.TryGetValue(feature, out physicalLicense))
            {
               physicalLicense = new PhysicalLicense(new PhysicalLicenseKey(feature));
               _physicalLicenses.Add(feature, physicalLicense);
            }
            licenses.Add(physicalLicense);
         }
         _appPhysicalLicenses[scpiName] = licenses.ToArray();
      }

      /// <summary>
      /// Loads the license assembly and creates its logical license for each installed application
      /// that names it. A failed load is logged and leaves those applications unlicensed.
      /// </summary>
      public void LoadLogicalLicense(string folder, string file)
      {
         Type licenseType;
         try
         {
            licenseType = Assembly.LoadFrom(Path.Combine(folder, file)).GetTypes()
               .First(type => typeof(ILogicalLicense).IsAssignableFrom(type));
         }
         catch (Exception ex)
         {
            MessageLogger.Instance.PublishException("LicenseHandler.LoadLogicalLicense", ex);
            return;
         }

         IApplicationFinder finder = InstrumentServiceProvider.GetService<IApplicationFinder>();
         foreach (ApplicationInfo ai in finder.InstalledApplications.Values)
         {
            lock (_logicalLicenses)
            {
               if (ai.LogicalLicense == file && !_logicalLicenses.ContainsKey(ai.Name))
               {
                  IPhysicalLicense[] physicalLicenses;
                  if (!_appPhysicalLicenses.TryGetValue(ai.ScpiName, out physicalLicenses))
                  {
                     physicalLicenses = new IPhysicalLicense[0];
                  }
                  _logicalLicenses.Add(ai.Name, (ILogicalLicense)Activator.CreateInstance(licenseType, ai.Name, ai.Title, physicalLicenses));
               }
            }
         }
      }

      /// <summary>
      /// Asks the source for each physical license, or takes every one as not installed when
      /// isActivated is false, and queues an action for each license whose state changes.
      /// </summary>
      public void SetPhysicalLicenses(bool isActivated)
      {
         foreach (PhysicalLicense license in _physicalLicenses.Values)
         {
            PhysicalLicenseState priorState = license.State;
            license.State = isActivated && _source.IsActiveLicense(license.Key) ? PhysicalLicenseState.Installed : PhysicalLicenseState.NotInstalled;
            if (license.State == priorState)
            {
               continue;
            }

            if (license.State == PhysicalLicenseState.Installed)
            {
               _actionManager.Add(new LicenseInstallAction(EvaluateInstalledLicense, priorState, license));
            }
            else
            {
               _actionManager.Add(new LicenseRemovedExpiredAction(EvaluateRemovedExpiredLicense, license, license.State, PhysicalLicenseEventType.Removed));
            }
         }
      }

      private void EvaluateInstalledLicense(PhysicalLicenseState priorState, IPhysicalLicense physicalLicense)
      {
         EvaluateLogicalLicenses(physicalLicense);
      }

      private void EvaluateRemovedExpiredLicense(IPhysicalLicense physicalLicense, PhysicalLicenseState notActiveState, PhysicalLicenseEventType notActiveEvent)
      {
         EvaluateLogicalLicenses(physicalLicense);
      }

      private void EvaluateLogicalLicenses(IPhysicalLicense physicalLicense)
      {
         ILogicalLicense[] logicalLicenses;
         lock (_logicalLicenses)
         {
            logicalLicenses = _logicalLicenses.Values.ToArray();
         }
         foreach (ILogicalLicense logicalLicense in logicalLicenses)
         {
            logicalLicense.EvaluatePhysicalLicense(physicalLicense);
         }
      }

      #region ILicenseHandler Members

      /// <summary>
      /// The logical license made for the named application, or null.
      /// </summary>
      public ILogicalLicenseInfo GetLicenseInfo(string name)
      {
         ILogicalLicense license;
         lock (_logicalLicenses)
         {
            _logicalLicenses.TryGetValue(name, out license);
         }
         return license;
      }

      public bool IsValid(string name)
      {
         ILogicalLicense license = GetLicenseInfo(name) as ILogicalLicense;
         return license != null && license.IsValid;
      }

      #endregion

      public void Dispose()
      {
         _actionManager.Dispose();
      }
   }
}
