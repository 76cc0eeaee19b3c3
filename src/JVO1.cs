/*
 * Reads Tansho, Fukusho and Wakuren odds out of an O1 record by scanning its parsed rows for the
 * requested numbers. Each getter returns null when no row matches or when the odds field is an
 * all-space, all-dash or all-asterisk placeholder. Otherwise it returns an OddsInfo whose raw
 * value is divided by ten.
 */
using System;

namespace Umashi
{
    /// <summary>
    /// One looked-up odds entry. Kumi is the combination as text, such as "3" or "3-5", and Ninki
    /// is the parsed rank or 0. Odds2 is NaN unless the entry has a high bound alongside Odds.
    /// </summary>
    public class OddsInfo
    {
        public string Kumi;
        public int Ninki;
        public float Odds;
        public float Odds2;
    }

    class JVO1 : JVBase<JVData_Struct.JV_O1_ODDS_TANFUKUWAKU>
    {
        public override String Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        protected override int RawLength { get { return 962; } }
        protected override String QueryKey { get { return "O1"; } }
        /// <summary>
        /// Same offset as Key but only its first 8 characters, so RaceDate is always a prefix of
        /// Key.
        /// </summary>
        public String RaceDate { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }

        public JVO1(MainForm _form)
            : base(_form)
        {
        }

        public JVO1(MainForm _form, byte[] _raw)
            : base(_form, _raw)
        {
        }

        public override string UpdateRawCompareKey(byte[] temp)
        {
            // Reads from the given buffer rather than from Raw, at offset 28 for 8 characters.
            return JVData_Struct.MidB2S(temp, 28, 8);
        }

        public OddsInfo GetTansho(int Uma1)
        {
            // 馬番
            foreach (var info in Data.OddsTansyoInfo)
            {
                if (Util.SafeParse(info.Umaban, 0) == Uma1)
                {
                    if (info.Odds == "    " || info.Odds == "----" || info.Odds == "****")
                    {
                        return null;
                    }
                    var r = new OddsInfo();
                    r.Kumi = Uma1.ToString();
                    r.Ninki = Util.SafeParse(info.Ninki, 0);
                    // The odds field holds tenths: "0123" gives 12.3, and an unparsable value
                    // gives NaN.
                    r.Odds = Util.SafeParseF(info.Odds, float.NaN) / 10.0f;
                    r.Odds2 = float.NaN;
                    return r;
                }
            }
            return null;
        }

        public OddsInfo GetFukusho(int Uma1)
        {
            // 馬番
            foreach (var info in Data.OddsFukusyoInfo)
            {
                if (Util.SafeParse(info.Umaban, 0) == Uma1)
                {
                    // Both bounds must be present; if either one is a placeholder, the whole entry
                    // is treated as missing.
                    if (info.OddsLow == "    " || info.OddsLow == "----" || info.OddsLow == "****")
                    {
                        return null;
                    }
                    if (info.OddsHigh == "    " || info.OddsHigh == "----" || info.OddsHigh == "****")
                    {
                        return null;
                    }
                    var r = new OddsInfo();
                    r.Kumi = Uma1.ToString();
                    r.Ninki = Util.SafeParse(info.Ninki, 0);
                    r.Odds = Util.SafeParseF(info.OddsLow, float.NaN) / 10.0f;
                    r.Odds2 = Util.SafeParseF(info.OddsHigh, float.NaN) / 10.0f;
                    return r;
                }
            }
            return null;
        }

        public OddsInfo GetWakuren(int Waku1, int Waku2)
        {
            foreach (var info in Data.OddsWakurenInfo)
            {
                String w = info.Kumi;
                // Brackets are single digits matched in stored order, so GetWakuren(5, 3) does not
                // find a row stored as "35".
                if (Util.SafeParse(w.Substring(0, 1), 0) == Waku1 && Util.SafeParse(w.Substring(1, 1), 0) == Waku2)
                {
                    if (info.Odds == "     " || info.Odds == "-----" || info.Odds == "*****")
                    {
                        return null;
                    }
                    var r = new OddsInfo();
                    r.Kumi = String.Format("{0}-{1}", Waku1, Waku2);
                    r.Ninki = Util.SafeParse(info.Ninki, 0);
                    r.Odds = Util.SafeParseF(info.Odds, float.NaN) / 10.0f;
                    r.Odds2 = float.NaN;
                    return r;
                }
            }
            return null;
        }
    }
}
