/*
 * Screen field holding a value of type TFieldType. GetValue returns that value as object, boxing
 * value types, for code that only knows BaseScreenField.
 */
using Dorsavan.Enums;

namespace Dorsavan.Data
{
    public class ScreenField<TFieldType>:BaseScreenField
    {
        private TFieldType m_Value;

        public ScreenField()
        {
        }

        public ScreenField(string p_Name, string p_Caption, bool p_Nullable, FieldIdentity p_Identity)
            :base(p_Name, p_Caption, p_Nullable, p_Identity)
        {
        }

        public TFieldType Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public override object GetValue
        {
            get { return Value; }
        }
    }
}
