/*
 * Abstract subclass of ControlDependencyObjectBaseClass that adds no members; it cannot be created
 * directly, so only derived types run its empty constructor.
 */
#region

#endregion

namespace Dorsavan.Xaml.Framework
{
    #region

    using Dorsavan.Xaml.ControlBase;

    #endregion

    public abstract class DependencyObjectCallbackControlClass : ControlDependencyObjectBaseClass
    {
        public DependencyObjectCallbackControlClass()
        {
        }
    }
}
