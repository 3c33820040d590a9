/*
 * Immutable event data carrying two independent bools, IsChange and Value, both fixed by the
 * constructor.
 */
using System;


namespace Dorsavan.Xaml.Global
{
    //-----------------------------------------------------------------------------
    // Set Change Flag EventArgs Class
    //-----------------------------------------------------------------------------

    public class SetChangeFlagEventArgs : EventArgs
    {
        private bool bIsChange;
        private bool bValue;

        public bool IsChange
        {
            get
            {
                return bIsChange;
            }
        }

        public bool Value
        {
            get
            {
                return bValue;
            }
        }

        /// <summary>
        /// Arguments map in order: the first sets IsChange and the second sets Value. For example,
        /// (true, false) yields IsChange true and Value false.
        /// </summary>
        public SetChangeFlagEventArgs(bool pIsChange, bool pValue)
        {
            bIsChange = pIsChange;
            bValue = pValue;
        }
    }
}
