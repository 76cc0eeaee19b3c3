/*
 * Binds the HR record kind to its fixed raw length and to a key that MidB2S reads from Raw at
 * offset 12, 16 long; all parsing is in the base.
 */
using System;

namespace Umashi
{
    class JVHR : JVBase<JVData_Struct.JV_HR_PAY>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 719; } }
        protected override String QueryKey { get { return "HR"; } }

        public JVHR(MainForm _form)
            : base(_form)
        {
        }

        public JVHR(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }
    }
}
