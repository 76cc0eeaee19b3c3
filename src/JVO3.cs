/*
 * Looks up Wide odds, a low and a high bound per pair, in an O3 record by scanning its parsed rows
 * for a matching four-digit Kumi.
 */
using System;

namespace Umashi
{
    class JVO3 : JVBase<JVData_Struct.JV_O3_ODDS_WIDE>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 2654; } }
        protected override String QueryKey { get { return "O3"; } }
        public String RaceDate { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }

        public JVO3(MainForm _form)
            : base(_form)
        {
        }

        public JVO3(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        public override string UpdateRawCompareKey(byte[] temp)
        {
            return JVData_Struct.MidB2S(temp, 28, 8);
        }

        public OddsInfo GetWide(int Uma1, int Uma2)
        {
            // 馬番
            foreach (var info in Data.OddsWideInfo)
            {
                String w = info.Kumi;
                // Ordered match as in JVO2: "0305" matches GetWide(3, 5) only.
                if (Util.SafeParse(w.Substring(0, 2), 0) == Uma1 && Util.SafeParse(w.Substring(2, 2), 0) == Uma2)
                {
                    // If either bound is an all-space, all-dash or all-asterisk placeholder, the
                    // whole pair counts as missing, so callers never get a half-filled entry.
                    if (info.OddsLow == "     " || info.OddsLow == "-----" || info.OddsLow == "*****")
                    {
                        return null;
                    }
                    if (info.OddsHigh == "     " || info.OddsHigh == "-----" || info.OddsHigh == "*****")
                    {
                        return null;
                    }
                    var r = new OddsInfo();
                    r.Kumi = String.Format("{0}-{1}", Uma1, Uma2);
                    r.Ninki = Util.SafeParse(info.Ninki, 0);
                    // Both bounds are in tenths, with Odds the low and Odds2 the high: "00120" and
                    // "00180" give 12.0 and 18.0.
                    r.Odds = Util.SafeParseF(info.OddsLow, float.NaN) / 10.0f;
                    r.Odds2 = Util.SafeParseF(info.OddsHigh, float.NaN) / 10.0f;
                    return r;
                }
            }
            return null;
        }
    }
}
