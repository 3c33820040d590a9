/*
 * Base for screens, where IsValid is true unless a subclass overrides it.
 */
using Dorsavan.Enums;

namespace Dorsavan.Data
{
    public abstract class ScreenBase
    {
        public virtual bool IsValid
        {
            get { return true; }
        }

        protected ScreenBase()
        {
        }
    }
}
