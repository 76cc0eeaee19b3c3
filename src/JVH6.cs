/*
 * Binds the H6 record kind to its fixed raw length and to a key that MidB2S reads from Raw at
 * offset 12, 16 long; all parsing is in the base.
 */
using System;

namespace Umashi
{
    class JVH6 : JVBase<JVData_Struct.JV_H6_HYOSU_SANRENTAN>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 102890; } }
        protected override String QueryKey { get { return "H6"; } }

        public JVH6(MainForm _form)
            : base(_form)
        {
        }

        public JVH6(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }
    }
}
