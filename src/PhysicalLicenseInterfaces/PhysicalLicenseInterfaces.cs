/*
 * Declares a physical license's key and install state, which LicenseHandler sets and
 * AppLogicalLicense reads to decide validity.
 */
using Agilent.SA.LicenseCommonInterfaces;

namespace Agilent.SA.PhysicalLicenseInterfaces
{
   public enum PhysicalLicenseState
   {
      NotInstalled,
      Installed
   }

   public enum PhysicalLicenseEventType
   {
      Removed
   }

   public interface IPhysicalLicense
   {
      PhysicalLicenseKey Key { get; }
      PhysicalLicenseState State { get; }
   }
}
