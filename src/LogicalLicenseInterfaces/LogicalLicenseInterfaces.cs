using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PhysicalLicenseInterfaces;

namespace Agilent.SA.LogicalLicenseInterfaces
{
   public interface ILogicalLicenseInfo
   {
      /// <summary>The license name.</summary>
      string Id { get; }

      /// <summary>Display text; a semicolon separates its parts.</summary>
      string DisplayFeature { get; }
   }

   public interface ILogicalLicense : ILogicalLicenseInfo
   {
      bool IsValid { get; }

      /// <summary>
      /// Called when the state of a physical license has changed; a license that does not use it
      /// ignores the call.
      /// </summary>
      void EvaluatePhysicalLicense(IPhysicalLicense physicalLicense);
   }

   /// <summary>
   /// The logical license of an application.
   /// </summary>
   public interface IAppInfoLogicalLicense : ILogicalLicense
   {
      bool EnablesForUI(UiType uiType);

      /// <summary>Raised when one of the license's physical licenses has changed state.</summary>
      event EventHandler LicenseChanged;
   }
}
