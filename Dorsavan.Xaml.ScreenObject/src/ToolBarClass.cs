namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A fully functional and ready to use Dorsavan tool bar.
    /// </summary>
    public class ToolBarClass : ToolBarBaseClass
    {
        /// <summary>
        /// Tool bar constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(true)]
        public ToolBarClass()
        {
        }
    }
}
