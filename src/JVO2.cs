/*
 * Looks up Umaren odds in an O2 record by a linear scan over its parsed rows. It returns null for
 * no match or for a six-character placeholder, and otherwise the value in tenths.
 */
using System;

namespace Umashi
{
    class JVO2 : JVBase<JVData_Struct.JV_O2_ODDS_UMAREN>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 2042; } }
        protected override String QueryKey { get { return "O2"; } }
        public String RaceDate { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }

        public JVO2(MainForm _form)
            : base(_form)
        {
        }

        public JVO2(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        public override string UpdateRawCompareKey(byte[] temp)
        {
            return JVData_Struct.MidB2S(temp, 28, 8);
        }

        public OddsInfo GetUmaren(int Uma1, int Uma2)
        {
            // 馬番
            foreach (var info in Data.OddsUmarenInfo)
            {
                String w = info.Kumi;
                // Kumi is two two-digit horse numbers, "0305" for 3 and 5. The match keeps that
                // order, so the arguments must be given as the row stores them.
                if (Util.SafeParse(w.Substring(0, 2), 0) == Uma1 && Util.SafeParse(w.Substring(2, 2), 0) == Uma2)
                {
                    if (info.Odds == "      " || info.Odds == "------" || info.Odds == "******")
                    {
                        return null;
                    }
                    var r = new OddsInfo();
                    r.Kumi = String.Format("{0}-{1}", Uma1, Uma2);
                    r.Ninki = Util.SafeParse(info.Ninki, 0);
                    // Divided by ten as in JVO1: "000456" gives 45.6.
                    r.Odds = Util.SafeParseF(info.Odds, float.NaN) / 10.0f;
                    r.Odds2 = float.NaN;
                    return r;
                }
            }
            return null;
        }
    }
}
