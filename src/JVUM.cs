/*
 * Holds one fixed-length record whose Key is the 10 characters at position 12. Insert and update
 * both pass the key, DelKubun parsed as a number (0 if unparsable), the HansyokuNum of Ketto3Info
 * entries 0 and 4, and the raw bytes, in that order.
 */
using System.Data.SQLite;

namespace Umashi {
    class JVUM : JVBase<JVData_Struct.JV_UM_UMA>
    {
        //オーバーライド
        public override string Key { get { return JVData_Struct.MidB2S(Raw, 12, 10); } }
        protected override int RawLength { get { return 1577; } }
        protected override string QueryKey { get { return "UM"; } }

        public JVUM(MainForm _form) : base(_form) { }
        public JVUM(MainForm _form, byte[] _raw) : base(_form, _raw) { }
        protected override object[] GetQueryParamsUpdate()
        {
            return new object[] { Key, Util.SafeParse(Data.DelKubun, 0), Data.Ketto3Info[0].HansyokuNum, Data.Ketto3Info[4].HansyokuNum, Raw };
        }
        protected override object[] GetQueryParamsInsert()
        {
            return new object[] { Key, Util.SafeParse(Data.DelKubun, 0), Data.Ketto3Info[0].HansyokuNum, Data.Ketto3Info[4].HansyokuNum, Raw };
        }

    }
}
