namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A Fully Functional and ready to use tool bar tray.
    /// </summary>
    public class ToolBarTrayClass : ToolBarTrayBaseClass
    {
        /// <summary>
        /// Tool bar tray constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(true)]
        public ToolBarTrayClass()
        {
        }
    }
}
