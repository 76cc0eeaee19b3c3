/*
 * Defines a fixed-length record keyed by 14 characters at position 12, whose first 8 characters
 * RaceDate exposes. Insert and update both pass the key, DataKubun, Year and MonthDay joined as
 * text, JyoCD and the raw bytes.
 */
using System.Data.SQLite;

namespace Umashi {
    class JVYS : JVBase<JVData_Struct.JV_YS_SCHEDULE>
    {
        public override string Key { get { return JVData_Struct.MidB2S(Raw, 12, 14); } }
        protected override int RawLength{get { return 382; }}
        protected override string QueryKey { get { return "YS"; } }

        public string RaceDate { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }

        
        public JVYS(MainForm _form) : base(_form) { }
        public JVYS(MainForm _form, byte[] _raw) : base(_form, _raw) { }

        protected override object[] GetQueryParamsInsert()
        {
            return new object[] { Key, Data.head.DataKubun, Data.id.Year + Data.id.MonthDay, Data.id.JyoCD, Raw };
        }

        protected override object[] GetQueryParamsUpdate()
        {
            return new object[] { Key, Data.head.DataKubun, Data.id.Year + Data.id.MonthDay, Data.id.JyoCD, Raw };
        }
    }
}
