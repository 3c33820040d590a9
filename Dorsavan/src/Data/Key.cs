/*
 * Typed view over BaseKey that exposes the table as an eTables value and the primary key as
 * TPrimaryType; equality and hashing use both.
 */
using System;

namespace Dorsavan.Data
{
    [Serializable]
    public class Key<TPrimaryType> : BaseKey
    {
        public Key()
            : base(0, 0)
        {

        }

        public Key(eTables p_Table, TPrimaryType p_PrimaryKey)
            : base((int)p_Table, p_PrimaryKey)
        {
        }

        public eTables Table
        {
            get { return (eTables)base.Table; }
            set { base.Table = (int)value; }
        }

        public TPrimaryType PrimaryKey
        {
            // The stored primary key is cast back to TPrimaryType, so it must hold a value of that
            // type.
            get { return (TPrimaryType)base.PrimaryKey; }
            set { base.PrimaryKey = value; }
        }

        public override int GetHashCode()
        {
            // Equal keys give equal hashes; e.g. an int key 5 in table 2 gives 5 * 7 * 26 = 910,
            // and every key in table 0 hashes to 0.
            return PrimaryKey.GetHashCode() * 7 * ((int)Table * 13);
        }

        /// <summary>
        /// Two keys are equal when their tables and primary keys match.
        /// </summary>
        public override bool Equals(object obj)
        {
            Key<TPrimaryType> l_Key = obj as Key<TPrimaryType>;
            return l_Key != null && Table == l_Key.Table && object.Equals(PrimaryKey, l_Key.PrimaryKey);
        }
    }
}
