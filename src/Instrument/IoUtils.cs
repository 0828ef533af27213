using Agilent.SA.LicenseHandlerInterfaces;

namespace Agilent.SA.Instrument
{
    public static class IoUtils
    {
        /// <summary>
        /// Whether the license handler holds a valid BBIQ license.
        /// </summary>
        public static bool BbiqIsLicensed
        {
            get
            {
                ILicenseHandler licenseHandler = LicenseHandlerHelper.GetLicenseHandler();
                return licenseHandler != null && licenseHandler.IsValid("BBIQ");
            }
        }
    }
}
