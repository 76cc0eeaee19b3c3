/*
 * Indexes the Sanrentan odds of an O6 record by ordered horse-number triple on every UpdateRaw,
 * and GetSanrentan looks up one triple. Rows whose seven-character odds field is a placeholder
 * never enter the table, so they read as null just like absent triples.
 */
using System;
using System.Collections.Generic;

namespace Umashi
{
    class JVO6 : JVBase<JVData_Struct.JV_O6_ODDS_SANRENTAN>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 83285; } }
        protected override String QueryKey { get { return "O6"; } }
        public String RaceDate { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }

        public JVO6(MainForm _form)
            : base(_form)
        {
        }

        public JVO6(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        public override string UpdateRawCompareKey(byte[] temp)
        {
            // Taken from the passed buffer at offset 28, not from Raw, as in the other odds
            // classes.
            return JVData_Struct.MidB2S(temp, 28, 8); 
        }

        Dictionary<Tuple<int, int, int>, OddsInfo> Odds;

        public override bool UpdateRaw(byte[] buff)
        {
            var r = base.UpdateRaw(buff);

            // 三連単オッズテーブルをDictionary化する
            Odds = new Dictionary<Tuple<int, int, int>, OddsInfo>();

            foreach (var info in Data.OddsSanrentanInfo)
            {
                String w = info.Kumi;
                int i = Util.SafeParse(w.Substring(0, 2), 0);
                int j = Util.SafeParse(w.Substring(2, 2), 0);
                // Kumi "030512" yields i=3, j=5, k=12 and the display text "3-5-12".
                int k = Util.SafeParse(w.Substring(4, 2), 0);

                if (info.Odds == "       " || info.Odds == "-------" || info.Odds == "*******")
                {
                    continue;
                }
                var r2 = new OddsInfo();
                r2.Kumi = String.Format("{0}-{1}-{2}", i, j, k);
                r2.Ninki = Util.SafeParse(info.Ninki, 0);
                // Tenths again: "0012345" gives 1234.5.
                r2.Odds = Util.SafeParseF(info.Odds, float.NaN) / 10.0f;
                r2.Odds2 = float.NaN;

                // A duplicate triple makes Add throw, which ends the rebuild with the table only
                // partly filled.
                Odds.Add(new Tuple<int, int, int>(i, j, k), r2);
            }
            return r;
        }

        /// <summary>
        /// Order matters here: (3, 5, 12) and (12, 5, 3) are separate keys.
        /// </summary>
        public OddsInfo GetSanrentan (int Uma1, int Uma2, int Uma3)
        {
            // 馬番
            var key = new Tuple<int, int, int>(Uma1, Uma2, Uma3);
            OddsInfo oi = null;
            // Odds is null before the first UpdateRaw; there is nothing to find then.
            if (Odds == null || Odds.TryGetValue(key, out oi) == false)
            {
                return null;
            }
            return oi;
        }
    }
}
