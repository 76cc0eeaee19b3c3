/*
 * Defines a fixed-length record whose key is 16 characters read at position 12. All four command
 * getters are overridden to return null, so no select, delete, insert or update command is
 * supplied for it.
 */
using System.Data.SQLite;

namespace Umashi {
    class JVWH : JVBase<JVData_Struct.JV_WH_BATAIJYU>
    {
        public override string Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 847; } }
        protected override string QueryKey { get { return "WH"; } }

        
        public JVWH(MainForm _form) : base(_form) { }
        public JVWH(MainForm _form, byte[] _raw) : base(_form, _raw) { }
        protected override SQLiteCommand GetQuerySelect() { return null; }
        protected override SQLiteCommand GetQueryDelete() { return null; }
        protected override SQLiteCommand GetQueryInsert() { return null; }
        protected override SQLiteCommand GetQueryUpdate() { return null; }
    }
}
