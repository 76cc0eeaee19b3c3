/*
 * Turns the Sanren table of an O5 record into a dictionary keyed by three horse numbers on each
 * UpdateRaw. GetSanrenpuku is then one hash lookup instead of a scan. It returns null until the
 * first UpdateRaw and for any triple without usable odds.
 */
using System;
using System.Collections.Generic;

namespace Umashi
{
    class JVO5 : JVBase<JVData_Struct.JV_O5_ODDS_SANREN>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 12293; } }
        protected override String QueryKey { get { return "O5"; } }

        public JVO5(MainForm _form)
            : base(_form)
        {
        }

        public JVO5(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        public override string UpdateRawCompareKey(byte[] temp)
        {
            return JVData_Struct.MidB2S(temp, 28, 8);
        }

        /// <summary>
        /// Null until UpdateRaw runs. It is replaced wholesale on each call, so entries from an
        /// earlier buffer never remain.
        /// </summary>
        Dictionary<Tuple<int, int, int>, OddsInfo> Odds;

        public override bool UpdateRaw(byte[] buff)
        {
            // The base result is returned at the end but not checked here; the table is rebuilt
            // from Data either way.
            var r = base.UpdateRaw(buff);

            // 三連複オッズテーブルをDictionary化する
            Odds = new Dictionary<Tuple<int, int, int>, OddsInfo>();

            foreach (var info in Data.OddsSanrenInfo)
            {
                String w = info.Kumi;
                int i = Util.SafeParse(w.Substring(0, 2), 0);
                int j = Util.SafeParse(w.Substring(2, 2), 0);
                int k = Util.SafeParse(w.Substring(4, 2), 0);

                if (info.Odds == "      " || info.Odds == "------" || info.Odds == "******")
                {
                    continue;
                }
                var r2 = new OddsInfo();
                r2.Kumi = String.Format("{0}-{1}-{2}", i, j, k);
                r2.Ninki = Util.SafeParse(info.Ninki, 0);
                r2.Odds = Util.SafeParseF(info.Odds, float.NaN) / 10.0f;
                r2.Odds2 = float.NaN;

                // Add throws if two usable rows parse to the same triple, for example two
                // unparsable Kumi that both become (0, 0, 0).
                Odds.Add(new Tuple<int, int, int>(i, j, k), r2);
            }
            return r;
        }

        public OddsInfo GetSanrenpuku(int Uma1, int Uma2, int Uma3)
        {
            if (Odds == null)
            {
                return null;
            }
            // Tuple keys compare by value and in order, so (1, 2, 3) finds the row "010203" but
            // (3, 2, 1) does not.
            var key = new Tuple<int, int, int>(Uma1, Uma2, Uma3);
            OddsInfo oi = null;
            if (Odds.TryGetValue(key, out oi) == false)
            {
                return null;
            }
            return oi;
        }
    }
}
