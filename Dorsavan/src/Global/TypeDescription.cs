/*
 * Plain holder for an integer ID, a description and a type string, each exposed by a get/set
 * property that stores the value with no checks.
 */
using System.Windows.Forms;

namespace Dorsavan.Global
{
    public class TypeDescription
    {
        # region Declarations

        private int nID;
        private string sDescription;
        private string sType;
        # endregion

        # region Properties

        public int PropID
        {
            get { return nID; }
            set { nID = value; }
        }
        public string PropDescription
        {
            get { return sDescription; }
            set { sDescription = value; }
        }
        public string PropType
        {
            get { return sType; }
            set { sType = value; }
        }
        # endregion

        # region Constructors
        /// <summary>
        /// Leaves PropID at 0 and both strings null until they are set.
        /// </summary>
        public TypeDescription()
        {
        }
        # endregion
    }
}
