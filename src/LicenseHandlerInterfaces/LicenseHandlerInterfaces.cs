using Agilent.SA.InstInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.LicenseHandlerInterfaces
{
   /// <summary>
   /// Answers for the logical licenses by name.
   /// </summary>
   public interface ILicenseHandler
   {
      bool IsValid(string name);
      ILogicalLicenseInfo GetLicenseInfo(string name);
   }

   public static class LicenseHandlerHelper
   {
      /// <summary>
      /// The registered license handler, or null.
      /// </summary>
      public static ILicenseHandler GetLicenseHandler()
      {
         return InstrumentServiceProvider.GetService<ILicenseHandler>();
      }
   }
}
