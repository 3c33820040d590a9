/*
 * Declares enums for drop-down item parts and table codes, plus iBase, whose two members take any
 * object.
 */
namespace Dorsavan.Data
{
    public enum eDropDownItem
    {
        PrimaryKey,
        Text
    }
    public enum eTables
    {
        DropDownList = 0,
        Department = 3,
        FieldKey = -1
    }
    public interface iBase
    {
        object iPrimary { get; set; }

        object iTable { get; set; }
    }
}
