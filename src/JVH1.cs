/*
 * Binds the H1 record kind to its fixed raw length and to a key that MidB2S reads from Raw at
 * offset 12, 16 long; all parsing is in the base.
 */
using System;

namespace Umashi
{
    class JVH1 : JVBase<JVData_Struct.JV_H1_HYOSU_ZENKAKE>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 28955; } }
        protected override String QueryKey { get { return "H1"; } }

        public JVH1(MainForm _form)
            : base(_form)
        {
        }

        public JVH1(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }
    }
}
