/*
 * Waits for Windows services to settle, finds a service's install folder through the registry, and
 * checks whether a file path exists. DelayTillLoaded keeps polling until every service reports
 * Running or Stopped. GetWindowsServicePath reads the service's ImagePath and cuts off the file
 * name. IsDatabasePresent delegates its check to IsValidLocation. The services array and the
 * registry key are instance fields, and each call overwrites them.
 */
using System;
using System.ServiceProcess;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace Dorsavan.MediaDatabase.Common
{
    public class GlobalMethodClass
    {
        /// <summary>
        /// A snapshot taken once per DelayTillLoaded call, so services installed after that call
        /// are not polled.
        /// </summary>
        ServiceController[] services;
        RegistryKey key;

        /// <summary>
        /// Blocks the calling thread with no time limit and re-checks every five seconds. Any
        /// status other than Running or Stopped, such as pending or Paused, keeps it waiting. Any
        /// exception ends the wait without a signal to the caller.
        /// </summary>
        public void DelayTillLoaded()
        {
            bool ServicesLoaded = false;

            try
            {
                services = ServiceController.GetServices();

                while (!ServicesLoaded)
                {
                    // Each pass starts by assuming the services are loaded; the first service
                    // found in another state clears the flag and ends the pass early.
                    ServicesLoaded = true;

                    foreach (ServiceController service in services)
                    {
                        // Refresh is needed because ServiceController keeps the Status value it
                        // last read.
                        service.Refresh();

                        if (service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.Stopped)
                        {
                            ServicesLoaded = false;
                            break;
                        }
                    }
                    if (!ServicesLoaded)
                    {
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the folder of the service's executable, or null when the service key or its
        /// ImagePath is missing. For example, C:\Svc\tv.exe gives C:\Svc.
        /// </summary>
        public string GetWindowsServicePath(string pServiceName)
        {
            int index = 0;
            string path = null;
            string returnpath = null;
            key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + pServiceName);
            if (key != null && key.GetValue("ImagePath") != null)
            {
                path = key.GetValue("ImagePath").ToString();
                // When ImagePath is wrapped in double quotes, e.g. "\"C:\\Svc\\tv.exe\""
                // becomes C:\Svc\tv.exe; an unquoted path is used as it is.
                if (path.StartsWith("\""))
                {
                    path = path.Substring(1, path.Length - 2);
                }
                // Everything from the last backslash on is dropped; a value with no backslash
                // gives -1, and then Substring throws ArgumentOutOfRangeException.
                index = path.LastIndexOf("\\");
                returnpath = path.Substring(0, index);
            }
            return returnpath;
        }

        /// <summary>
        /// Returns true only when the path is non-empty and IsValidLocation finds an existing file
        /// there.
        /// </summary>
        public bool IsDatabasePresent(string pPath)
        {
            bool result = true;

            if (String.IsNullOrEmpty(pPath))
            {
                result = false;
            }
            else
            {
                if (!IsValidLocation(pPath))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Checks for an existing file, not a folder, because FileInfo.Exists is false for a
        /// directory. Forward slashes are turned into backslashes first, so C:/Data/tv.db is tested
        /// as C:\Data\tv.db. An invalid path that makes FileInfo throw yields false.
        /// </summary>
        public bool IsValidLocation(string pFolderSync)
        {
            bool result = true;
            string SyncFolder = null;

            if (!String.IsNullOrEmpty(pFolderSync))
            {
                SyncFolder = pFolderSync.Replace("/", "\\");
                try
                {
                    FileInfo fi = new FileInfo(SyncFolder);
                    if (!fi.Exists)
                    {
                        result = false;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }
    }
}
