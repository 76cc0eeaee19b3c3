/*
 * Wraps one fixed-length horse-in-race record. It loads the record from SQLite by race key and
 * blood key, together with the raw records of that horse's earlier races, and saves it by deleting
 * and then inserting. Properties parse fixed-width text fields into numbers and give 0 or NaN when
 * a value is absent. The related race, jockey and Ketto objects are loaded through form on first
 * use and cached in fields. Odds, popularity and body weight come from Race-level data when this
 * record does not hold them, so reading them may trigger the race load. LoadPast walks back
 * through the stored older records, and per-horse mining entries are picked from the race's lists
 * by Umaban and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;

namespace Umashi {
    class JVSE : JVBase<JVData_Struct.JV_SE_RACE_UMA> {
        /// <summary>
        /// Lazy caches for Race, Jockey and Ketto; null means not loaded yet, so a failed load is
        /// tried again on the next access.
        /// </summary>
        protected JVRA InternalRace = null;
        protected JVKS InternalJockey = null;
        protected JVUM InternalKetto = null;

        /// <summary>
        /// Raw records of this horse's earlier races, in the order LoadPast indexes them; set by
        /// Load or by the third constructor.
        /// </summary>
        protected List<byte[]> OlderRaces = null;

        private bool InternalCancelled = false;

        /// <summary>
        /// Per-horse entries picked from Race's mining lists, cached after the first successful
        /// lookup by Umaban.
        /// </summary>
        private TimeDataMining InternalTimeMining = null;
        private TaisenDataMining InternalTaisenMining=null;

        //基本データ
        public string RaceID { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }
        /// <summary>
        /// Reads the first 8 characters of the same field that RaceID and Key read.
        /// </summary>
        public string RaceDate { get { return JVData_Struct.MidB2S(Raw, 12, 8); } }
        public string BloodID { get { return JVData_Struct.MidB2S(Raw, 31, 10); } }
        public string JockeyID { get { return JVData_Struct.MidB2S(Raw, 297, 5); } }

        //オーバーライド
        public override string Key { get { return JVData_Struct.MidB2S(Raw, 12, 16); } }

        protected override int RawLength
        {
            // Fixed record size: Load allocates buffers of this many bytes and drops older records
            // whose read length differs.
            get { return 555; }
        }

        protected override string QueryKey { get { return "SE"; } }

        // コンストラクタ
        public JVSE(MainForm _form) : base(_form) {}
        public JVSE(MainForm _form, byte[] _Raw) : base(_form, _Raw) {}
        public JVSE(MainForm _form, byte[] _Raw, List<byte[]> _OlderRaces) : base(_form, _Raw)
        {
            // The list is copied, so later changes to the caller's list don't reach this object.
            OlderRaces = new List<byte[]>(_OlderRaces);
        }

        /// <summary>
        /// 予想時使用
        /// </summary>
        private bool Load( string TargetKey )
        {
            return false;
        }
        public bool Load( string racekey, string bloodkey, List<byte[]> _OlderRaces=null )
        {
            // Each row matching both keys is passed to UpdateRaw, and any row read makes the
            // result true; errors are logged through form and give false.
            bool loadedSE = false;
            try
            {
                SQLiteCommand Query = BuildQuerySelect(racekey, bloodkey);

                using(SQLiteDataReader Reader = Query.ExecuteReader())
                {
                    while( Reader.Read() )
                    {
                        byte[] temp = new byte[RawLength];
                        Reader.GetBytes(0, 0, temp, 0, temp.Length);
                        UpdateRaw( temp );
                        loadedSE = true;
                    }
                }

                // The older-race query runs only after a row was found, because it filters on
                // RaceDate read from the loaded record; when the caller supplies a list, that list
                // is copied instead and no query runs.
                if( loadedSE && _OlderRaces == null )
                {
                    OlderRaces = new List<byte[]>();
                    Query = form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("FindOlderSE");
                    Query.Parameters[0].Value = bloodkey;
                    Query.Parameters[1].Value = RaceDate;
                    using (SQLiteDataReader Reader = Query.ExecuteReader())
                    {
                        while (Reader.Read())
                        {
                            byte[] temp = new byte[RawLength];
                            long GetLength = Reader.GetBytes(0, 0, temp, 0, temp.Length);
                            // Rows whose blob is not exactly RawLength bytes are skipped, so every
                            // kept entry can be wrapped as a full record.
                            if (GetLength == RawLength)
                                OlderRaces.Add(temp);
                        }
                    }
                }
                else if( _OlderRaces != null )
                {
                    OlderRaces = new List<byte[]>(_OlderRaces);
                }


            }
            catch( Exception e) {
                if (form != null)
                    form.Log(e.Message);
                loadedSE = false;
            }

            return loadedSE;
        }

        public JVRA Race
        {
            get {
                // Loaded through form on first access; the setter lets a caller hand in an already
                // loaded race and skip that lookup.
                if (InternalRace == null)
                    InternalRace = form.LoadRace(RaceID);
                return InternalRace;
            }
            set {
                InternalRace = value;
            }
        }

        public JVKS Jockey
        {
            get {
                if (InternalJockey == null)
                    InternalJockey = form.LoadJockey(JockeyID);
                return InternalJockey;
            }
            set {
                InternalJockey = value;
            }
        }

        public JVUM Ketto
        {
            get {
                if( InternalKetto == null )
                {
                    // A fresh JVUM is loaded by BloodID; on failure the field goes back to null,
                    // so the property returns null and the next access tries again.
                    InternalKetto = new JVUM( form );
                    if (!InternalKetto.Load(BloodID))
                        InternalKetto = null;
                }
                return InternalKetto;
            }
        }

        /// <summary>
        /// 過去レースのSEデータを近い順に取得します
        /// </summary>
        /// <param name="iPast">過去の数え方</param>
        public JVSE LoadPast( int iPast=1 )
        {
            // iPast counts from 1, and 1 is the nearest earlier race. OlderRaces must not be
            // null here; it is null if Load found no row and no list was passed in.
            if (iPast <= 0)
                return null;

            if( OlderRaces.Count <= 0 )
                return null;
            if( iPast > OlderRaces.Count)
                return null;

            // Returns the chosen record with only the entries after it as its own older list, so
            // LoadPast(1) on the result reaches one race further back. Example: with [a, b, c],
            // LoadPast(1) gives a holding [b, c] and LoadPast(3) gives c holding an empty list.
            return new JVSE(form, OlderRaces[iPast - 1], OlderRaces.Where((s, i) => i >= iPast).ToList());
        }

        public override string UpdateRawCompareKey( byte[] temp )
        {
            return JVData_Struct.MidB2S(temp, 3, 1);
        }
        protected override object[] GetQueryParamsInsert()
        {
            // Parameter order: race key, DataKubun, Year and MonthDay concatenated as text, blood
            // key, then the raw bytes.
            return new object[] { RaceID, Data.head.DataKubun, Data.id.Year+Data.id.MonthDay, BloodID, Raw };
        }

        public override bool Save()
        {
            // There is nothing to write until a record has been loaded or passed in.
            if (Raw == null)
                return false;

            try
            {
                // The old row is deleted before the insert, so a save replaces the row. Exceptions
                // are logged and give false.
                Delete();
                SQLiteCommand InsertQuery = BuildQueryInsert();
                InsertQuery.ExecuteNonQuery();

            }
            catch ( Exception e ) {
                if (form != null)
                    form.Log(e.Message);
                return false;
            }
            return true;
        }

        protected override object[] GetQueryParamsDelete()
        {
            // A row is identified by race and horse, which is what lets Save replace an existing
            // entry through Delete.
            return new object[] { RaceID, BloodID };
        }

        /// <summary>
        /// 中止や除外ではなくゴールしているときtrueを返します
        /// </summary>
        public bool IsGoaled()
        {
            // GetPlacingOrder parses to 0 when the field is blank or not a number, so those cases
            // count as not finished.
            if (GetPlacingOrder() <= 0)
            {
                return false;
            }
            return true;
        }

        // 出走取消、競走除外、発走除外
        public bool IsCancel
        {
            get
            {
                // Cancellation is read from the odds text: GetOddsString maps a stored zero odds
                // to "----", and "****" is taken as cancelled as well. For a record whose
                // DataKubun is not "7" this reads Race, so it may trigger the race load.
                string sTan = GetOddsString();
                if (InternalCancelled || sTan == "----" || sTan == "****")
                {
                    return true;
                }
                return false;
            }
            set
            {
                InternalCancelled = value;
            }
        }

        protected string GetOddsString()
        {
            // When DataKubun is "7" the odds come from this record. Otherwise they come from the
            // race's jvo1 win odds at index Umaban - 1, with null while that data or the horse
            // number is absent.
            if (Data.head.DataKubun == "7")
            {
                if (Data.Odds == "0000")
                {
                    return "----";//取消、除外
                }
                else
                {
                    return Data.Odds;
                }
            }
            else
            {
                if (Race.jvo1.HasData == false)
                {
                    return null;//発表されていない
                }
                if (Umaban <= 0)
                {
                    return null;//発表されていない
                }

                return Race.jvo1.Data.OddsTansyoInfo[Umaban - 1].Odds;
            }
        }

        /// <summary>
        /// 確定したレースなら、その時の単勝オッズを取得（仮にMLDB上のものであってもMLDBの方を優先）
        /// 取消、除外ならNaNを返す
        /// 未確定レースならNaN
        /// </summary>
        public float GetOddsTansho()
        {
            if (IsCancel) return float.NaN;

            string sTan = GetOddsString();
            if (sTan == null) return float.NaN;
            // The odds text holds ten times the value, e.g. "0035" parses to 35 and gives 3.5;
            // unparsable text stays NaN because NaN times 0.1 is NaN.
            return Util.SafeParseF(sTan, float.NaN) * 0.1f;
        }

        /// <summary>
        /// 確定したレースなら、その時の単勝人気を取得（仮にMLDB上のものであってもMLDBの方を優先）
        /// 未確定レースなら0
        /// </summary>
        public int Ninki
        {
            get
            {
                // Uses the same source choice as GetOddsString but returns 0 where that returns
                // null; it does not check IsCancel.
                if (Data.head.DataKubun == "7")
                {
                    return Util.SafeParse(Data.Ninki, 0);
                }
                else
                {
                    if (Race.jvo1.HasData == false)
                    {
                        return 0;//発表されていない
                    }
                    if (Umaban <= 0)
                    {
                        return 0;//発表されていない
                    }
                    return Util.SafeParse(Race.jvo1.Data.OddsTansyoInfo[Umaban - 1].Ninki, 0);
                }
            }
        }

        /// <summary>
        /// 確定したレースなら、その時の複勝オッズの下限なので、
        /// その時の複勝オッズを取得（仮にMLDB上のものであってもMLDBの方を優先）
        /// 取消、除外ならNaN
        /// 未確定レースならNaN
        /// </summary>
        public float GetOddsFukushoLow()
        {
            if (IsCancel) return float.NaN;

            // Unlike the win odds, place odds are always read from Race.jvo1 through GetFukusho,
            // even for a record whose DataKubun is "7".
            if (Race.jvo1.HasData == false)
            {
                return float.NaN;//発表されていない
            }
            if (Umaban <= 0)
            {
                return float.NaN;//発表されていない
            }
            OddsInfo fukusho = Race.jvo1.GetFukusho(Umaban);
            if (fukusho == null) return float.NaN;

            return fukusho.Odds;
        }

        /// <summary>
        /// 確定したレースなら、その時の複勝オッズの上限なので、
        /// その時の複勝オッズを取得（仮にMLDB上のものであってもMLDBの方を優先）
        /// 取消、除外ならNaN
        /// 未確定レースならNaN
        /// </summary>
        public float GetOddsFukushoHigh()
        {
            if (IsCancel) return float.NaN;

            if (Race.jvo1.HasData == false)
            {
                return float.NaN;//発表されていない
            }
            if (Umaban <= 0)
            {
                return float.NaN;//発表されていない
            }
            OddsInfo fukusho = Race.jvo1.GetFukusho(Umaban);
            if (fukusho == null) return float.NaN;

            // Same checks as GetOddsFukushoLow, but returns Odds2 from the same entry.
            return fukusho.Odds2;
        }

        /// <summary>
        /// 確定したレースなら、その時の複勝人気の上限なので、
        /// その時の複勝人気を取得（仮にMLDB上のものであってもMLDBの方を優先）
        /// 取消、除外なら0
        /// 未確定レースなら0
        /// </summary>
        public int FukushoNinki
        {
            get
            {
                if (IsCancel) return 0;

                if (Race.jvo1.HasData == false)
                {
                    return 0;//発表されていない
                }
                if (Umaban <= 0)
                {
                    return 0;//発表されていない
                }

                OddsInfo fukusho = Race.jvo1.GetFukusho(Umaban);
                if (fukusho == null) return 0;

                return fukusho.Ninki;
            }
        }

        /// <summary>
        /// 馬名
        /// レース時にはDV、RT情報で上書きさる可能性があるの注意
        /// </summary>
        public string HorseName
        {
            get {
                return Data.Bamei.Trim();
            }
        }

        /// <summary>
        /// 馬番
        /// </summary>
        public int Umaban
        {
            get
            {
                return Util.SafeParse(Data.Umaban, 0);
            }
        }

        /// <summary>
        /// 枠番
        /// </summary>
        public int Wakuban
        {
            get
            {
                return Util.SafeParse(Data.Wakuban, 0);
            }
        }

        /// <summary>
        /// 性別
        /// </summary>
        public string Sex
        {
            get
            {
                return JVData_Misc.GetSexLabel(Data.SexCD);
            }
        }

        /// <summary>
        /// 年齢
        /// </summary>
        public int Age
        {
            get
            {
                return Util.SafeParse(Data.Barei, 0);
            }
        }

        /// <summary>
        /// 斤量
        /// </summary>
        public float Kinryo
        {
            get
            {
                // Stored in tenths, e.g. "550" gives 55.0; unparsable text gives 0.
                return Util.SafeParse(Data.Futan, 0) / 10f;
            }
        }

        /// <summary>
        /// 見習い表記
        /// </summary>
        public string MinaraiKigo
        {
            get
            {
                return JVData_Misc.GetMinaraiKigo(Data.MinaraiCD);

            }
        }

        /// <summary>
        /// 騎手略称名
        /// </summary>
        public string Kishu
        {
            get {
                string r = Data.KisyuRyakusyo.Trim();
                // One abbreviated name spelled with a variant character is returned in its other
                // spelling.
                if (r == "濱中俊") r = "浜中俊";//致し方なし
                return r;
            }
        }

        /// <summary>
        /// 調教師
        /// </summary>
        public string Chokyoshi
        {
            get {
                return Data.ChokyosiRyakusyo.Trim();
            }
        }

        /// <summary>
        /// 輸入地方況状態
        /// </summary>
        public string UmaKigo
        {
            get {
                return JVData_Misc.GetUmaKigo(Data.UmaKigoCD);
            }
        }

        /// <summary>
        /// 馬とレースの所属地方所属
        /// </summary>
        public string UmaShozoku
        {
            get
            {
                return JVData_Misc.GetShozoku(Data.TozaiCD);
            }
        }

        /// <summary>
        /// 馬体重[kg]
        /// </summary>
        public int Weight
        {
            get
            {
                // Weight from the race's Bataiju data at Umaban - 1 is used when present;
                // otherwise the value in this record is used, and 0 if it can't be parsed.
                if( Race.Bataiju.HasData && Umaban > 0 )
                    return Util.SafeParse(Race.Bataiju.Data.BataijyuInfo[Umaban - 1].BaTaijyu, 0);
                return Util.SafeParse(Data.BaTaijyu, 0);
            }
        }

        /// <summary>
        /// 馬体重を増減値[kg]
        /// </summary>
        public int WeightDiff
        {
            get
            {
                if (Race.Bataiju.HasData && Umaban > 0 )
                {
                    // The sign comes from a separate field: only "-" makes it negative, e.g. "-"
                    // with "006" gives -6, and any other mark gives a positive value.
                    int sign = Race.Bataiju.Data.BataijyuInfo[Umaban - 1].ZogenFugo == "-" ? -1 : 1;
                    return sign * Util.SafeParse(Race.Bataiju.Data.BataijyuInfo[Umaban - 1].ZogenSa, 0);
                }

                int sign2 = Data.ZogenFugo == "-" ? -1 : 1;
                return sign2 * Util.SafeParse(Data.ZogenSa, 0);
            }
        }

        // 走破タイム[秒]
        public float SohaTime
        {
            get
            {
                // The time text is one digit of minutes followed by three digits of tenths of a
                // second, e.g. "1345" gives 1*60 + 345*0.1 = 94.5 seconds. "0000" gives NaN, which
                // later properties use to mark a horse with no time.
                if (Data.Time == "0000")
                {
                    return float.NaN;
                }
                else
                {
                    return (
                        Util.SafeParse(Data.Time.Substring(0, 1), 0) * 60
                        +
                        Util.SafeParse(Data.Time.Substring(1, 3), 0) * 0.1f
                    );
                }
            }
        }

        // タイム差[秒][同着の2位の馬なら0]
        public float TimeDiff
        {
            get
            {
                // No difference is reported when the horse has no time or the field is "9999".
                // Otherwise the first character is the sign, e.g. "+003" gives 0.3, and any first
                // character other than "+" makes the value negative.
                if (float.IsNaN(SohaTime))
                {
                    return float.NaN;
                }
                if (Data.TimeDiff == "9999")
                {
                    return float.NaN;
                }

                return (Data.TimeDiff.Substring(0, 1) == "+" ? 1 : -1) * Util.SafeParse(Data.TimeDiff.Substring(1, 3), 0) * 0.1f;
            }
        }

        // 上り3F[秒]
        public float Last3FTime
        {
            get
            {
                // A stored value other than "999" or "000" is used directly in tenths, e.g. "345"
                // gives 34.5. Otherwise the full time is scaled to 600 of the race's Distance
                // units, e.g. 96.0 s over 1600 gives 36.0.
                if (Data.HaronTimeL3 != "999" && Data.HaronTimeL3 != "000")
                {
                    return (Util.SafeParse(Data.HaronTimeL3.Substring(0, 3), 0) * 0.1f);
                }
                if (float.IsNaN(SohaTime))
                {
                    return float.NaN;
                }
                return 600 * SohaTime / Race.Distance;//4F走破しか情報ないとき
            }
        }

        /// <summary>
        /// Returns 0 for a horse without a time, so the style from the record is reported only for
        /// horses that have a time.
        /// </summary>
        public int KyakushitsuKubun
        {
            get
            {
                if (float.IsNaN(SohaTime))
                {
                    // 発走除外、出走取消、競走除外、失格、落馬、中止
                    return 0;
                }
                return Util.SafeParse(Data.KyakusituKubun, 0);
            }
        }

        public string Kyakushitsu
        {
            get
            {
                if (float.IsNaN(SohaTime))
                {
                    // 発走除外、出走取消、競走除外、失格、落馬、中止
                    return null;
                }
                // The lookup receives KyakushitsuKubun's parsed number as text, so leading zeros
                // are dropped first, e.g. "03" becomes "3".
                return JVData_Misc.GetKyakushitsu(KyakushitsuKubun.ToString());
            }
        }

        /// <summary>
        /// 入線順位を取得します。
        /// レース後にしかデータはとれない。
        /// </summary>
        public int GetFinishOrder()
        {
            return Util.SafeParse(Data.NyusenJyuni, 0);
        }

        /// <summary>
        /// レース後にしかデータはとれない
        /// </summary>
        public int GetPlacingOrder()
        {
            return Util.SafeParse(Data.KakuteiJyuni, 0);
        }

        public TimeDataMining TimeMining
        {
            get {
                // Cached after the first success; a null result is not cached, so a failed lookup
                // repeats on each access.
                if( InternalTimeMining != null )
                {
                    return InternalTimeMining;
                }

                if (Race == null)
                    return null;
                if (Race.TimeDataMining == null)
                    return null;
                if (Race.TimeDataMining.Minings == null)
                    return null;
                // The horse's entry is taken by position Umaban - 1, so only numbers from 1 to the
                // list's Count are accepted.
                if (Umaban > Race.TimeDataMining.Minings.Count)
                    return null;
                if (Umaban <= 0)
                    return null;

                InternalTimeMining = Race.TimeDataMining.Minings[Umaban - 1];
                return InternalTimeMining;
            }
        }

        public TaisenDataMining TaisenMining
        {
            get
            {
                if (InternalTaisenMining != null)
                {
                    return InternalTaisenMining;
                }

                if (Race == null)
                    return null;
                if (Race.TaisenDataMining== null)
                    return null;
                if (Race.TaisenDataMining.Minings == null)
                    return null;
                if (Umaban > Race.TaisenDataMining.Minings.Count)
                    return null;
                if (Umaban <= 0)
                    return null;
                // Same lookup and caching as TimeMining, against Race.TaisenDataMining.
                InternalTaisenMining = Race.TaisenDataMining.Minings[Umaban - 1];
                return InternalTaisenMining;
            }
        }
        public int GetTacticsType()
        {
            // Parses the same field as KyakushitsuKubun but without its SohaTime check, so it can
            // return a value for a horse with no time.
            return Util.SafeParse(Data.KyakusituKubun, 0);
        }
    }
}
