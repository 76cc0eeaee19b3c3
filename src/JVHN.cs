/*
 * Maps HN records to storage parameters, keyed by 8 characters from offset 12 of Raw, and supplies
 * the same parameter list for insert and update.
 */
using System;

namespace Umashi
{
    class JVHN : JVBase<JVData_Struct.JV_HN_HANSYOKU>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }
        protected override int RawLength { get { return 245; } }
        protected override String QueryKey { get { return "HN"; } }

        public JVHN(MainForm _form)
            : base(_form)
        {
        }

        public JVHN(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        /// <summary>
        /// Same order as the HN insert and update parameters: BreedID, Name, Raw.
        /// </summary>
        protected override object[] GetQueryParamsInsert()
        {
            // Bamei is passed as stored, without trimming, so any padding in the field reaches the
            // query unchanged.
            return new object[] { Key, Data.Bamei, Raw };
        }

        protected override object[] GetQueryParamsUpdate()
        {
            return new object[] { Key, Data.Bamei, Raw };
        }
    }
}
