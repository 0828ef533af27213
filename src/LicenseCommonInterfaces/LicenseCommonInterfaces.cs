namespace Agilent.SA.LicenseCommonInterfaces
{
   /// <summary>
   /// A feature key, such as "N9020B-SA1": model and option.
   /// </summary>
   public class PhysicalLicenseKey
   {
      public PhysicalLicenseKey(string feature)
      {
         Feature = feature;
      }

      public string Feature { get; private set; }

      public override string ToString()
      {
         return Feature;
      }
   }

   public enum LicenseSourceEnum
   {
      Physics
   }

   public enum PhysLicCheckoutState
   {
      UnknownNotSupported
   }

   public interface IPhysicalLicenseProvider
   {
      string[] GetOptionList();
   }

   /// <summary>
   /// Tells whether a physical license is active on this instrument.
   /// </summary>
   public interface IPhysicalLicenseSource : IPhysicalLicenseProvider
   {
      bool IsActiveLicense(PhysicalLicenseKey licenseKey);
   }
}
