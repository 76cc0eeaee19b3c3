/*
 * Maps KS records, keyed by 5 characters from offset 12, to storage parameters. It also exposes
 * trimmed names and the JVData_Misc lookups of TozaiCD and MinaraiCD.
 */
using System;

namespace Umashi
{
    class JVKS : JVBase<JVData_Struct.JV_KS_KISYU>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 5); } }
        protected override int RawLength { get { return 4173; } }
        protected override String QueryKey { get { return "KS"; } }

        public JVKS(MainForm _form)
            : base(_form)
        {
        }

        public JVKS(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        protected override object[] GetQueryParamsUpdate()
        {
            // DelKubun goes in as an int, with 0 when it is blank or not numeric. Update and
            // insert send the same four values in the same order.
            return new object[] { Key, Util.SafeParse(Data.DelKubun, 0), Data.KisyuName, Raw };
        }

        protected override object[] GetQueryParamsInsert()
        {
            return new object[] { Key, Util.SafeParse(Data.DelKubun, 0), Data.KisyuName, Raw };
        }

        public String Name { get { return Data.KisyuName.Trim(); } }
        public String Name4 { get { return Data.KisyuRyakusyo.Trim(); } }
        public String Shozoku { get { return JVData_Misc.GetShozoku(Data.TozaiCD); } }
        public String MinaraiKigo { get { return JVData_Misc.GetMinaraiKigo(Data.MinaraiCD); } }
    }
}
