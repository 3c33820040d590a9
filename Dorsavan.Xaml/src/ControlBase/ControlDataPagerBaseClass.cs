using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlDataPagerBaseClass.
    /// </summary>
    /// <remarks>This class will extend the RadDataPager.</remarks>
    public abstract class ControlDataPagerBaseClass : RadDataPager
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlDataPagerBaseClass class.
        /// </summary>
        /// <remarks>This is an absract class.  It must be implemented.</remarks>
        protected ControlDataPagerBaseClass()
        {
        }
        #endregion
    }
}
