/*
 * Mutable holder for a name and four byte values exposed as PropA, PropR, PropG and PropB. The
 * byte type limits each value to 0–255, and nothing ties the values to the name.
 */
namespace Dorsavan.Xaml.Structure
{
    public class TypeColour
    {
        /// <summary>
        /// Each property is a plain get/set over its own field, with no validation or change
        /// notification.
        /// </summary>
        private byte nA;
        public byte PropA
        {
            get { return nA; }
            set { nA = value; }
        }

        private byte nB;
        public byte PropB
        {
            get { return nB; }
            set { nB = value; }
        }

        private byte nG;
        public byte PropG
        {
            get { return nG; }
            set { nG = value; }
        }

        private byte nR;
        public byte PropR
        {
            get { return nR; }
            set { nR = value; }
        }

        private string sName;
        public string PropName
        {
            get { return sName; }
            set { sName = value; }
        }
    }
}
