using System.Windows;

namespace Dorsavan.MediaServicesConfiguration
{
    /// <summary>
    /// The main window, set by frmMain, so that ExitCommand can close it.
    /// </summary>
    public static class StorageHelperNotify
    {
        public static Window PropWin { get; set; }
    }
}
