/*
 * Stand-in for Aspose.Imaging's License (a paid licence, not to be used here). It accepts no
 * licence: SetLicense reads nothing and refuses, so IsLicensed stays false.
 */
using System.IO;

namespace Aspose.Imaging
{
    public class License
    {
        public bool IsLicensed { get; private set; }

        public void SetLicense(Stream licenseStream)
        {
            IsLicensed = false;
        }
    }
}
