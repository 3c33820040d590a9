/*
 * Immutable event data carrying a single bool, supplied at construction and read through
 * IsChanged.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Object Value Changed EventArgs Class
    //-----------------------------------------------------------------------------

    public class ObjectValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The false initializer is always overwritten, because the only constructor assigns this
        /// field.
        /// </summary>
        private bool isChanged = false;

        public bool IsChanged
        {
            get
            {
                return isChanged;
            }
        }
        public ObjectValueChangedEventArgs(bool pIsChange)
        {
            isChanged = pIsChange;
        }
    }
}
