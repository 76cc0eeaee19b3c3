/*
 * Turns a fixed-length record into a list of per-horse scores. UpdateRaw first lets the base class
 * accept the buffer, then builds one entry for each slot with a nonzero horse number. It then
 * ranks the scores and finally sorts the list by horse number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace Umashi {
    public class TaisenDataMining
    {
        public int Umaban;
        public float Score;
        public int Order;
    }


    class JVTM : JVBase<JVData_Struct.JV_TM_INFO>
    {
        public List<TaisenDataMining> Minings = null;
        public override string Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength{get { return 141; }}
        protected override string QueryKey { get { return "TM"; } }

        public JVTM(MainForm _form) : base(_form) { }
        public JVTM(MainForm _form, byte[] _raw) : base(_form, _raw) { }

        public override bool UpdateRaw(byte[] buff)
        {
            if (!base.UpdateRaw(buff))
            {
                return false;
            }

            Minings = new List<TaisenDataMining>();
            foreach (JVData_Struct.TM_INFO mining_info in Data.TMInfo)
            {
                int umaban = Util.SafeParse(mining_info.Umaban, 0);
                if (umaban != 0)
                {
                    TaisenDataMining tm=new TaisenDataMining();
                    tm.Umaban = umaban;
                    // The score is stored in tenths, e.g. "755" gives 75.5; unparsable text gives
                    // NaN.
                    tm.Score = Util.SafeParseF(mining_info.TMScore, float.NaN)/10.0f;
                    Minings.Add(tm);
                }
            }

            float[] scores = Minings.Select(x => x.Score).ToArray();
            Array.Sort(scores, (x, y) => y.CompareTo(x));
            foreach (var tm in Minings)
            {
                // The rank is one plus the first position of the score in the descending copy, so
                // ties share a rank: scores 80, 75, 75, 60 get 1, 2, 2, 4. A NaN score matches
                // nothing and gets 0.
                tm.Order = Array.FindIndex(scores, x => x == tm.Score) + 1;
            }

            Minings.Sort((x, y) => x.Umaban - y.Umaban);
            return true;
        }

    }
}
