/*
 * Holds a Windows version as product name, build number and integer major and minor numbers, each
 * readable and writable through a property with no validation. It can be filled field by field
 * after the empty constructor or all at once through the four-argument one.
 */
using System.Windows.Forms;

namespace Dorsavan.Global
{
    public class TypeWindowsVersion
    {
        # region Declarations

        private int nMajorVersionNumber;
        private int nMinorVersionNumber;
        /// <summary>
        /// Kept as a string, unlike the integer major and minor parts.
        /// </summary>
        private string sBuildNumber;
        private string sProductName;
        # endregion

        # region Properties
        public int MajorVersionNumber
        {
            get { return nMajorVersionNumber; }
            set { nMajorVersionNumber = value; }
        }
        public int MinorVersionNumber
        {
            get { return nMinorVersionNumber; }
            set { nMinorVersionNumber = value; }
        }
        public string BuildNumber
        {
            get { return sBuildNumber; }
            set { sBuildNumber = value; }
        }
        public string ProductName
        {
            get { return sProductName; }
            set { sProductName = value; }
        }
        # endregion

        # region Constructors
        /// <summary>
        /// Leaves both numbers at 0 and both strings null.
        /// </summary>
        public TypeWindowsVersion()
        {
        }
        /// <summary>
        /// Argument order is product, build, major, minor, which differs from the field order, so
        /// positional calls must follow this signature.
        /// </summary>
        public TypeWindowsVersion(string pProductName, string pBuildNumber, int pMajorVersionNumber, int pMinorVersionNumber)
        {
            sProductName = pProductName;
            sBuildNumber = pBuildNumber;
            nMajorVersionNumber = pMajorVersionNumber;
            nMinorVersionNumber = pMinorVersionNumber;
        }
        # endregion
    }
}
