using System;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.PhysicalLicenseInterfaces;

namespace Agilent.SA.Licenses
{
   /// <summary>
   /// The logical license of one built-in application, shared by every application whose
   /// LogicalLicense setting is AppLogicalLicense.dll. It is valid while one of the application's
   /// physical licenses is installed.
   /// </summary>
   public class AppLogicalLicense : IAppInfoLogicalLicense
   {
      private readonly IPhysicalLicense[] _physicalLicenses;

      /// <param name="id">The application's name.</param>
      /// <param name="displayFeature">The application's title.</param>
      /// <param name="physicalLicenses">The application's physical licenses.</param>
      public AppLogicalLicense(string id, string displayFeature, IPhysicalLicense[] physicalLicenses)
      {
         Id = id;
         DisplayFeature = displayFeature;
         _physicalLicenses = physicalLicenses;
      }

      public string Id { get; private set; }

      public string DisplayFeature { get; private set; }

      public bool IsValid
      {
         get { return _physicalLicenses.Any(license => license.State == PhysicalLicenseState.Installed); }
      }

      /// <summary>
      /// The license does not depend on the presentation.
      /// </summary>
      public bool EnablesForUI(UiType uiType)
      {
         return IsValid;
      }

      public event EventHandler LicenseChanged;

      public void EvaluatePhysicalLicense(IPhysicalLicense physicalLicense)
      {
         if (_physicalLicenses.Contains(physicalLicense) && LicenseChanged != null)
         {
            LicenseChanged(this, EventArgs.Empty);
         }
      }
   }
}
