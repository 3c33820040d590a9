using System;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ICommandManager interface.
    /// </summary>
    /// <remarks>This is the SystemCommand relay.</remarks>
    public interface ICommandManager
    {
        /// <summary>
        /// RequerySuggested  event.
        /// </summary>
        /// <remarks>This startes when commands are to be resfreshed.</remarks>
        event EventHandler RequerySuggested;
    }
}
