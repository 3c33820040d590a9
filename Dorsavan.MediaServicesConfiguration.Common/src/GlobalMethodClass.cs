using System;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Dorsavan.MediaServicesConfiguration.Common
{
    public class GlobalMethodClass
    {
        #region Variables

        private RegistryKey keyEnableLinkedConnections;
        private RegistryKey key;

        #endregion

        /// <summary>
        /// Indicates whether specified string is in an e-mail address format.
        /// </summary>
        /// <param name="emailAddress"> Email address text.</param>
        public bool EmailValidate(string emailAddress)
        {
            string email = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
            // Match is unanchored, so any text that merely contains an address-like part passes.
            if ((!string.IsNullOrEmpty(emailAddress) && Regex.Match(emailAddress, email, RegexOptions.IgnoreCase).Success)) { return true; }
            else { return false; }
        }

        /// <summary>
        /// Get the Windows Service Path
        /// </summary>
        /// <param name="pServiceName">Windows Service Key</param>
        /// <returns>Windows service Physical Path</returns>
        public string GetWindowsServicePath(string pServiceName)
        {

            int i = 0;
            string serviceImagePath = null;
            string physicalPath = null;

            // OpenSubKey returns null for a service that is not registered, and GetValue below
            // then throws.
            key = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\" + pServiceName);
            if (key.GetValue("ImagePath") != null)
            {
                serviceImagePath = key.GetValue("ImagePath").ToString();

                // Remove first and last character (the surrounding quotes)
                if (serviceImagePath.StartsWith("\""))
                {
                    // Assumes the quote closes at the very end; a quoted path followed by
                    // arguments loses its final character instead of the quote.
                    serviceImagePath = serviceImagePath.Substring(1, serviceImagePath.Length - 2);
                }

                //Collect Path of all instaleed path of the services.
                i = serviceImagePath.LastIndexOf("\\");
                // Everything before the last backslash is the folder, so "C:\Svc\run.exe" gives
                // "C:\Svc". A path without a backslash makes i equal -1 and Substring throws.
                physicalPath = serviceImagePath.Substring(0, i);
            }
            // Null when the service entry has no ImagePath value.
            return physicalPath;
        }

        /// <summary>
        /// This function is used to Enable feature -----> Connections to be created as linked connections.
        /// </summary>
        /// <returns>Registry Key.</returns>
        public RegistryKey SetEnableLinkedConnections()
        {
            uint linkedValue = Convert.ToUInt32(1);
            keyEnableLinkedConnections = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", true);
            // Only writes when the value is absent; an existing value, even 0, is left unchanged.
            if (keyEnableLinkedConnections != null && keyEnableLinkedConnections.GetValue("EnableLinkedConnections") == null)
            {
                keyEnableLinkedConnections.SetValue("EnableLinkedConnections", linkedValue, RegistryValueKind.DWord);
                // The key is closed only after a write, yet it is returned in both cases, so
                // callers may receive a closed key or null.
                keyEnableLinkedConnections.Close();
            }
            return keyEnableLinkedConnections;
        }
    }
}
