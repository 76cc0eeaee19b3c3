/*
 * Turns each parsed DM row into a TimeDataMining entry holding a horse number, a time in seconds
 * and plus and minus margins. It then ranks the entries by time and returns them sorted by horse
 * number. The base UpdateRaw must succeed before Data is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umashi
{
    class TimeDataMining
    {
        public int Umaban;
        public float Time;
        public float Positive;
        public float Negative;

        /// <summary>
        /// 1-based rank of Time among all entries. Equal times share the lowest rank (1, 1, 3). A
        /// NaN time gets 0, because NaN never equals itself and FindIndex then returns -1.
        /// </summary>
        public int Order;
    };

    class JVDM : JVBase<JVData_Struct.JV_DM_INFO>
    {
        public List<TimeDataMining> Minings;

        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 303; } }
        protected override String QueryKey { get { return "DM"; } }

        public JVDM(MainForm _form)
            : base(_form)
        {
        }

        public JVDM(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        public override bool UpdateRaw(byte[] buff)
        {
            if (!base.UpdateRaw(buff))
            {
                return false;
            }

            
            Minings = new List<TimeDataMining>();
            foreach (var info in Data.DMInfo)
            {
                // Rows whose horse number is blank or not numeric parse to 0 and are dropped.
                int umaban = Util.SafeParse(info.Umaban, 0);
                if (umaban == 0)
                {
                    continue;
                }

                var e = new TimeDataMining();
                e.Umaban = umaban;
                // The first digit is minutes and the next four are seconds in hundredths: "13456"
                // gives 1*60 + 3456/100 = 94.56.
                e.Time = Util.SafeParseF(info.DMTime.Substring(0, 1), float.NaN) * 60.0f +
                Util.SafeParseF(info.DMTime.Substring(1, 4), float.NaN) / 100.0f;
                e.Positive = Util.SafeParseF(info.DMGosaP, float.NaN) / 100.0f;
                e.Negative = Util.SafeParseF(info.DMGosaM, float.NaN) / 100.0f;
                Minings.Add(e);
            }

            float[] tempTime = Minings.Select(x => x.Time).ToArray();
            Array.Sort(tempTime, (float x, float y) => x.CompareTo(y)); 
            foreach (var e in Minings)
            {
                e.Order = Array.FindIndex<float>(tempTime, x => (x == e.Time)) + 1;
            }
            Minings.Sort((x, y) => x.Umaban - y.Umaban);
            return true;
        }
    }
}
