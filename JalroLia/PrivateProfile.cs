using System;
using System.Text;
using System.Runtime.InteropServices;

namespace JalroLia
{
    // wrapper class for reading and writing ini files
    public class PrivateProfile
    {
        /// <summary>
        /// StringBuilder capacity and the nSize passed to GetPrivateProfileString; a value longer
        /// than 511 characters comes back cut short, since one slot holds the terminating null.
        /// </summary>
        public const int INI_BUFFER_SIZE = 512;

        [DllImport("kernel32.dll")]
        protected static extern uint WritePrivateProfileString(string lpSectionName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("kernel32.dll")]
        protected static extern uint GetPrivateProfileString(string lpSectionName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("kernel32.dll")]
        protected static extern int GetPrivateProfileInt(string lpSectionName, string lpKeyName, int nDefault, string lpFileName);

        /// <summary>
        /// Returns the Win32 result unchanged: nonzero on success, zero on failure.
        /// </summary>
        public static uint WriteINIString(string sFilename, string sSection, string sKey, string sValue)
        {
            uint uResult = 0;

            uResult = WritePrivateProfileString(sSection, sKey, sValue, sFilename);

            return uResult;
        }

        // Returns the default for a missing key, or the value
        public static int GetINIInteger(string sFilename, string sSection, string sKey, int nDefault)
        {
            int nResult = nDefault;
            nResult = GetPrivateProfileInt(sSection, sKey, nDefault, sFilename);

            return nResult;
        }

        // Returns the default for a missing key, or the value
        public static string GetINIString(string sFilename, string sSection, string sKey, string sDefault)
        {
            string sResult = sDefault;
            System.Text.StringBuilder sRetVal = new System.Text.StringBuilder(INI_BUFFER_SIZE);
            // With an empty sDefault, a missing key and a key set to nothing both come back as an
            // empty string, so callers cannot tell them apart.
            uint lResult = GetPrivateProfileString(sSection, sKey, sDefault, sRetVal, INI_BUFFER_SIZE, sFilename);

            sResult = sRetVal.ToString();
            // Surrounding spaces in the value, such as inside quotes, are removed.
            sResult = sResult.Trim();

            return sResult;
        }

        // Parameters are the ini filename, section, and key name
        public static bool GetINIBool(string sFilename, string sSection, string sKey, bool bDefault, out bool bMissing)
        {
            bool bResult = bDefault;
            string sTemp = "";
            bMissing = false;

            // An empty or missing value counts as missing and leaves bDefault in place. Any other
            // value but "TRUE", in any case, gives false, so "yes" or "1" read as false.
            sTemp = GetINIString(sFilename, sSection, sKey, "");
            if (sTemp.Length == 0) // missing key, so use the specified default
            {
                bMissing = true;
            }
            else if (sTemp.ToUpper().CompareTo("TRUE") == 0)
            {
                bResult = true;
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }
    }
}
