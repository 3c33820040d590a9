namespace Dorsavan.Global
{
    /// <summary>
    /// Plain holder for a key and its description, e.g. a folder and a file name found in it.
    /// </summary>
    public class TypePair
    {
        # region Declarations

        private string sKey;
        private string sDescription;
        # endregion

        # region Properties

        public string PropKey
        {
            get { return sKey; }
            set { sKey = value; }
        }
        public string PropDescription
        {
            get { return sDescription; }
            set { sDescription = value; }
        }
        # endregion
    }
}
