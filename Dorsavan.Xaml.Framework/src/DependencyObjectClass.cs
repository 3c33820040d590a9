/*
 * Concrete subclass of DependencyObjectBaseClass that adds nothing beyond an empty parameterless
 * constructor, so it can be created directly.
 */
#region

#endregion

namespace Dorsavan.Xaml.Framework
{
    #region

    using Dorsavan.Xaml.ControlBase;

    #endregion

    public class DependencyObjectClass : DependencyObjectBaseClass
    {
        public DependencyObjectClass()
        {
        }
    }
}
