/*
 * Represents one race built from a fixed-length RA record, together with its entrants, weather,
 * horse weights and a set of attached data holders. Load reads the raw bytes from SQLite, counts
 * the entrants and creates fresh holders. The jv* properties then fill each holder from the
 * database by Key on first access, but only when the race's DataKubun is "7". Horses are loaded
 * lazily through LoadHorses, filtered and sorted by horse number. The remaining members turn
 * fixed-width fields into numbers, labels and race names, and the track, distance and start-time
 * setters keep the first replaced value in the matching "Before" field.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing.Imaging;

namespace Umashi
{
	/// <summary>
	/// JV-Link RAレコードを扱うクラスです。
	/// </summary>
	// 1レースあたりのデータと、出走馬を属性として持つ
	class JVRA : JVBase<JVData_Struct.JV_RA_RACE>
	{
		/// <summary>
		/// Stays null until LoadHorses runs; the Horses getter calls LoadHorses on first access,
		/// and later calls of LoadHorses replace the list.
		/// </summary>
		protected List<JVSE> InternalHorses;

		/// <summary>
		/// These holders are created only in Load, so the jv* getters and ReleaseAdditionalData
		/// need Load to have run on this instance first.
		/// </summary>
		protected JVHR InternalJvhr;
		protected JVO1 InternalJvo1;
		protected JVO2 InternalJvo2;
		protected JVO3 InternalJvo3;
		protected JVO4 InternalJvo4;
		protected JVO5 InternalJvo5;
		protected JVO6 InternalJvo6;
		protected JVH1 InternalJvh1;
		protected JVH6 InternalJvh6;

		/// <summary>
		/// Both constructors create this object, so it is never null after construction.
		/// </summary>
		public JVWH Bataiju;
		/// <summary>
		/// Filled only by UpdateWeatherRaw; until then it holds a freshly constructed empty record.
		/// </summary>
		JVData_Struct.JV_WE_WEATHER Weather;

		public bool ChangedAny;					// このレースのデータが新規受信した、または変更されたことを示すフラグ

		/// <summary>
		/// このレースデータを一意に識別するキーを返します。
		/// </summary>
		public override string Key
		{
			// The key is the 16 characters at byte offset 12 of Raw. Its first 8 characters are
			// RaceDate, and UpdateWeatherRaw matches on its first 14.
			get { return JVData_Struct.MidB2S(Raw, 12, 16); }
		}

		/// <summary>
		/// Load sizes its read buffer with this value.
		/// </summary>
		protected override int RawLength
		{
			get { return 1272; }
		}

		protected override string QueryKey
		{
			get { return "RA"; }
		}

		/// <summary>
		/// レース日付をYYYYMMDD形式のstringで返します。(JRADBから読んだ場合は'(8)'付きになります)
		/// </summary>
		public string RaceDate
		{
			get { return JVData_Struct.MidB2S(Raw, 12, 8); }
		}

		// 付加情報１：成績関係
		public JVHR jvhr
		{ get { if (!InternalJvhr.HasData && Data.head.DataKubun == "7") InternalJvhr.Load(Key); return InternalJvhr; } }
		// 付加情報２：起動関係 投票数データ
		public JVO1 jvo1
		{ get { if (!InternalJvo1.HasData && Data.head.DataKubun == "7") InternalJvo1.Load(Key); return InternalJvo1; } }
		// 付加情報２：起動関係 馬単複枠数のオッズ情報
		public JVO2 jvo2
		{ get { if (!InternalJvo2.HasData && Data.head.DataKubun == "7") InternalJvo2.Load(Key); return InternalJvo2; } }
		// 付加情報２：起動関係 枠連数のオッズ情報
		public JVO3 jvo3
		{ get { if (!InternalJvo3.HasData && Data.head.DataKubun == "7") InternalJvo3.Load(Key); return InternalJvo3; } }
		// 付加情報２：起動関係 ワイド数のオッズ情報
		public JVO4 jvo4
		{ get { if (!InternalJvo4.HasData && Data.head.DataKubun == "7") InternalJvo4.Load(Key); return InternalJvo4; } }
		// 付加情報２：起動関係 馬連数のオッズ情報
		public JVO5 jvo5
		{ get { if (!InternalJvo5.HasData && Data.head.DataKubun == "7") InternalJvo5.Load(Key); return InternalJvo5; } }
		// 付加情報２：起動関係 ３連単数のオッズ情報
		public JVO6 jvo6
		{ get { if (!InternalJvo6.HasData && Data.head.DataKubun == "7") InternalJvo6.Load(Key); return InternalJvo6; } }
		// 付加情報２：起動関係 票数一票当たり数データ
		public JVH1 jvh1
		{ get { if (!InternalJvh1.HasData && Data.head.DataKubun == "7") InternalJvh1.Load(Key); return InternalJvh1; } }
		// 付加情報２：起動関係 票数データ
		public JVH6 jvh6
		{ get { if (!InternalJvh6.HasData && Data.head.DataKubun == "7") InternalJvh6.Load(Key); return InternalJvh6; } }

		/// <summary>
		/// Load sets this from the CountRASE query, and LoadHorses later overwrites it with the
		/// filtered list count, so the two values can differ.
		/// </summary>
		public int HorseCount { get; set; }

		/// <summary>
		/// This constructor has no raw record; Key and Data depend on Raw, so it needs Load or raw
		/// data before they are used.
		/// </summary>
		public JVRA(MainForm _form) : base(_form) { Weather = new JVData_Struct.JV_WE_WEATHER(); Bataiju = new JVWH(form); }
		public JVRA(MainForm _form, byte[] _raw) : base(_form, _raw) { Weather = new JVData_Struct.JV_WE_WEATHER(); Bataiju = new JVWH(form); }

		/// <summary>
		/// JV_WEレコードをセットします。
		/// </summary>
		/// <param name="buff">WEレコードの生のデータ配列</param>
		public void UpdateWeatherRaw(byte[] buff)
		{
			// The WE record matches when its 14 characters at offset 12 equal the first 14
			// characters of this race's Key.
			if (Key.Substring(0, 14) == JVData_Struct.MidB2S(buff, 12, 14)) // 同じレース
			{
				// This is the 4-digit HHmm time of the WE report. Both values are fixed-width
				// digits, so ordinal string comparison orders them by time. For example, a start
				// of "1540" against a report at "1500" compares greater than 0 and is accepted,
				// while a report at "1540" compares equal and is ignored.
				string time = JVData_Struct.MidB2S(buff, 30, 4);
				if (Data.HassoTime.CompareTo(time) > 0)	// 発走時刻を過ぎてないデータならば
					Weather.SetDataB(buff);
			}
		}

		/// <summary>
		/// 指定したキーでデータベースからインスタンスにロードします。
		/// </summary>
		/// <param name="TargetKey">ロードするデータのキー。空欄で無効。</param>
		/// <returns>成功した場合はTrue</returns>
		public override bool Load(string TargetKey)
		{
			bool retval = false;
			try
			{
				SQLiteCommand cmd = BuildQuerySelect(TargetKey);

				using (SQLiteDataReader reader = cmd.ExecuteReader())
				{
					// Each matching row replaces Raw through UpdateRaw, so if several rows match,
					// the last one read is kept.
					while (reader.Read())
					{
						byte[] buff = new byte[RawLength];
						reader.GetBytes(0, 0, buff, 0, buff.Length);
						UpdateRaw(buff);

						retval = true;
					}
				}
				if (retval)
				{
					// The count must follow UpdateRaw because Key is read from the Raw that was
					// just loaded. It runs only when a row was found.
					cmd = form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("CountRASE");
					cmd.Parameters[0].Value = Key;
					var q = cmd.ExecuteScalar();
					// SQLite returns integer scalars as long, so the value is unboxed to long
					// before being narrowed to int.
					if (q != null) HorseCount = (int)(long)q;
				}

				// Every Load that does not throw replaces these holders with new empty ones, which
				// drops any data loaded into the previous holders.
				InternalJvhr = new JVHR(form);
				InternalJvo1 = new JVO1(form);
				InternalJvo2 = new JVO2(form);
				InternalJvo3 = new JVO3(form);
				InternalJvo4 = new JVO4(form);
				InternalJvo5 = new JVO5(form);
				InternalJvo6 = new JVO6(form);
				InternalJvh1 = new JVH1(form);
				InternalJvh6 = new JVH6(form);
			}
			catch (Exception e)
			{
				// An exception thrown before the holders are created leaves them as they were,
				// which is null on a fresh instance.
				if (form != null) form.Log(e.Message);
				return false;
			}

			// The holders above are made even when no row matched, so a new race can be saved.
			return retval;
		}

		protected override object[] GetQueryParamsInsert()
		{
			// The insert values are the key, the data kind, a date built from the record's year
			// and month-day fields, and the whole raw record.
			return new object[] { Key, Data.head.DataKubun, Data.id.Year + Data.id.MonthDay, Raw };
		}

		/// <summary>
		/// データベースに保存します。
		/// </summary>
		/// <returns></returns>
		public override bool Save()
		{
			// A race with no raw data returns false without touching the database.
			if (Raw == null)
				return false;

			bool saved = true;
			try
			{
				// The existing row with this key is deleted before the insert, so a save replaces
				// the row instead of adding a duplicate.
				Delete();
				BuildQueryInsert().ExecuteNonQuery();
			}
			catch (Exception e)
			{
				if (form != null) form.Log(e.Message);
				saved = false;
			}
			// Runs even when the insert failed; reading jvhr here may load it from the database
			// first when DataKubun is "7". Without a Load there are no attached holders to save.
			if (InternalJvhr != null) jvhr.Save();

			return saved;
		}

		/// <summary>
		/// 付加情報として読み込んだデータを破棄します。
		/// </summary>
		public void ReleaseAdditionalData()
		{
			// Releases the data of each of the nine holders created by Load, which must have run
			// beforehand.
			InternalJvhr.Release();
			InternalJvo1.Release();
			InternalJvo2.Release();
			InternalJvo3.Release();
			InternalJvo4.Release();
			InternalJvo5.Release();
			InternalJvo6.Release();
			InternalJvh1.Release();
			InternalJvh6.Release();
		}

		#region UM●ICHIデータマイニング
		/// <summary>
		/// This is a cached result. It stays null when the load finds nothing, so each later access
		/// tries the database again. The setter can replace the cached value directly.
		/// </summary>
		JVDM InternalTimeDataMining;
		public JVDM TimeDataMining
		{
			get
			{
				if (InternalTimeDataMining == null)
				{
					JVDM dm = new JVDM(form);
					if (dm.Load(Key)) InternalTimeDataMining = dm;
				}
				return InternalTimeDataMining;
			}
			set { InternalTimeDataMining = value; }
		}
		#endregion

		#region タイセンデータマイニング
		/// <summary>
		/// This uses the same caching as TimeDataMining: a failed load leaves the field null and is
		/// retried on the next access.
		/// </summary>
		JVTM InternalTaisenDataMining;
		public JVTM TaisenDataMining
		{
			get
			{
				if (InternalTaisenDataMining == null)
				{
					JVTM dm = new JVTM(form);
					if (dm.Load(Key)) InternalTaisenDataMining = dm;
				}
				return InternalTaisenDataMining;
			}
			set { InternalTaisenDataMining = value; }
		}
		#endregion

		/// <summary>
		/// 出走馬のデータをロードします。
		/// </summary>
		public void LoadHorses()
		{
			InternalHorses = new List<JVSE>();

			// FindRASE is run with this race's Key; column 0 of each row is a horse key passed to
			// form.LoadHorse.
			SQLiteCommand cmd = form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("FindRASE");
			cmd.Parameters[0].Value = Key;

			using (SQLiteDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					string horsekey = reader.GetString(0);
					JVSE jvse = form.LoadHorse(Key, horsekey);
					// Each horse is given a back-reference to this race.
					jvse.Race = this;

					// When the race's DataKubun is "1", every horse is kept. Otherwise a horse is
					// kept only if its own DataKubun is "A" or "B" or its Umaban is above 0. For
					// example, in a race with DataKubun "2", a horse with DataKubun "1" and Umaban
					// 0 is dropped.
					if (Data.head.DataKubun != "1")
					{
						if (jvse.Data.head.DataKubun == "A" || jvse.Data.head.DataKubun == "B" || jvse.Umaban > 0)
						{
							InternalHorses.Add(jvse);
						}
					}
					else
					{
						InternalHorses.Add(jvse);
					}
				}
			}

			HorseCount = InternalHorses.Count;
			// The sort uses the record's Data.Umaban field, while the filter above uses the Umaban
			// property.
			InternalHorses.Sort((l, r) => l.Data.Umaban.CompareTo(r.Data.Umaban));
		}

		/// <summary>
		/// 出走馬のリストです。データベースから覚醒したオブジェクトの場合は最初のアクセス時にロードを行います。
		/// </summary>
		public List<JVSE> Horses
		{
			get
			{
				if (InternalHorses == null)
					LoadHorses();

				return InternalHorses;
			}
		}

		/// <summary>
		/// 指定した血統キーを持つ馬の情報を返します。
		/// </summary>
		/// <param name="bloodkey">最大10桁の血統キー</param>
		/// <returns>指定した血統キーを持つ馬がこのレースに登録されていない場合はnull</returns>
		public JVSE FindHorse(string bloodkey)
		{
			// This is a linear scan that returns the first match, and it may trigger LoadHorses
			// through Horses.
			foreach (var horse in Horses)
			{
				if (horse.BloodID == bloodkey)
					return horse;
			}
			return null;
		}

		/// <summary>
		/// 指定した馬番の馬の情報を返します。
		/// </summary>
		/// <param name="Umaban">馬番</param>
		/// <returns>指定した馬番の馬が登録されていない場合はnull</returns>
		public JVSE FindHorse(int Umaban)
		{
			foreach (var horse in Horses)
			{
				if (horse.Umaban == Umaban)
					return horse;
			}
			return null;
		}

		/// <summary>
		/// The predicate runs lazily as the caller iterates, against the current Horses list.
		/// </summary>
		public IEnumerable<JVSE> EnumHorses(Func<JVSE, bool> Pred)
		{
			foreach (JVSE horse in Horses)
			{
				if (Pred(horse)) yield return horse;
			}
		}

		/// <summary>
		/// 出走する馬の頭数を整数で返します。
		/// </summary>
		public int SyussoTosu
		{
			// An unparsable field gives 0.
			get { return Util.SafeParse(Data.SyussoTosu, 0); }
		}

		public int GetNyusenTosu()
		{
			return Util.SafeParse(Data.NyusenTosu, 0);
		}

		/// <summary>
		/// "00" in the before-field means the track code has not been changed.
		/// </summary>
		public bool ChangedTrackCode => (Data.TrackCDBefore != "00");

		public string TrackCode
		{
			get { return Data.TrackCD; }
			set
			{
				// Only the first change is recorded. For example, starting from TrackCD "10",
				// setting "11" stores "10" as the before-value, and a later set to "12" still
				// leaves it "10". Setting the same code records nothing.
				if (Data.TrackCDBefore == "00" && Data.TrackCD != value)
					Data.TrackCDBefore = Data.TrackCD;
				Data.TrackCD = value;
			}
		}

		/// <summary>
		/// トラックの名称を文字列で返します。
		/// </summary>
		public string TrackName
		{
			get { return JVData_Misc.GetTrackTypeLabel(TrackCode); }
		}

		public string TrackConditionCode
		{
			get
			{
				// Turf and steeplechase tracks use the turf condition code; every other track uses
				// the dirt code.
				if (TrackName == "芝" || TrackName == "障")
					return Data.TenkoBaba.SibaBabaCD;
				return Data.TenkoBaba.DirtBabaCD;
			}
		}

		/// <summary>
		/// トラックの状態を表わす文字列を返します。
		/// </summary>
		public string TrackCondition
		{
			get { return JVData_Misc.GetTrackConditionLabel(TrackConditionCode); }
		}

		/// <summary>
		/// 競馬場の識別コードを文字列で返します。
		/// </summary>
		public string CourseCode
		{
			get { return Data.id.JyoCD; }
		}

		public int Kaiji
		{
			get { return Util.SafeParse(Data.id.Kaiji, 0); }
		}

		public int Nichiji
		{
			get { return Util.SafeParse(Data.id.Nichiji, 0); }
		}

		public int RaceNo
		{
			get { return Util.SafeParse(Data.id.RaceNum, 0); }
		}

		/// <summary>
		/// 競馬場の名称を文字列で返します。
		/// </summary>
		public string CourseName
		{
			get { return JVData_Misc.GetCourseName(CourseCode); }
		}

		/// <summary>
		/// 競馬場の略称を文字列で返します。
		/// </summary>
		public string CourseName1
		{
			get { return JVData_Misc.GetCourseName1(CourseCode); }
		}

		/// <summary>
		/// コースの距離がが変更された場合はtrue
		/// </summary>
		public bool ChangedDistance => (Data.KyoriBefore != "0000");

		/// <summary>
		/// コースの距離を整数mで返します。
		/// </summary>
		public int Distance
		{
			get { return Util.SafeParse(Data.Kyori, 0); }
			set
			{
				// The distance is stored as 4 zero-padded digits, so 800 becomes "0800". As with
				// TrackCode, only the first differing value is kept in KyoriBefore.
				if (Data.KyoriBefore == "0000" && Data.Kyori != value.ToString("D4"))
					Data.KyoriBefore = Data.Kyori;
				Data.Kyori = value.ToString("D4");
			}
		}

		/// <summary>
		/// レースの発走予定時刻が変更された場合はtrue
		/// </summary>
		public bool ChangedHassoTime => (Data.HassoTimeBefore != "0000");

		/// <summary>
		/// レースの発走予定時刻を返します。
		/// </summary>
		public DateTime HassoTime
		{
			// The DateTime is built from RaceDate characters 0–4, 4–6 and 6–8 plus the HHmm start
			// time, with seconds set to 0.
			get { return new DateTime(Util.SafeParse(RaceDate.Substring(0, 4), 0), Util.SafeParse(RaceDate.Substring(4, 2), 0), Util.SafeParse(RaceDate.Substring(6, 2), 0),
				Util.SafeParse(Data.HassoTime.Substring(0, 2), 0), Util.SafeParse(Data.HassoTime.Substring(2, 2), 0), 0); }
			set
			{
				// Only the time of day from value is stored; its date part is ignored.
				if (Data.HassoTimeBefore == "0000" && Data.HassoTime != value.ToString("HHmm"))
					Data.HassoTimeBefore = Data.HassoTime;
				Data.HassoTime = value.ToString("HHmm");
			}
		}

		/// <summary>
		/// レースの走破タイムを返します。
		/// </summary>
		public float SohaTime
		{
			get
			{
				// The lap fields are summed and divided by 10. For example, laps "123" and "115"
				// give 238, which returns 23.8. Unparsable laps count as 0.
				float lap = 0;
				foreach (string t in Data.LapTime)
					lap += Util.SafeParseF(t, 0);
				return lap / 10.0f;
			}
		}

		/// <summary>
		/// レースの上がり3ハロンのタイムを返します。
		/// </summary>
		public float Last3F
		{
			// "000" means the time is absent and gives NaN; otherwise, for example, "345" gives
			// 34.5. The same rule applies to the other three split properties.
			get { if (Data.HaronTimeL3 == "000") return float.NaN; return Util.SafeParseF(Data.HaronTimeL3, float.NaN) / 10.0f; }
		}

		/// <summary>
		/// レースの上がり4ハロンのタイムを返します。
		/// </summary>
		public float Last4F
		{
			get { if (Data.HaronTimeL4 == "000") return float.NaN; return Util.SafeParseF(Data.HaronTimeL4, float.NaN) / 10.0f; }
		}

		/// <summary>
		/// レースの前半3ハロンのタイムを返します。
		/// </summary>
		public float First3F
		{
			get { if (Data.HaronTimeS3 == "000") return float.NaN; return Util.SafeParseF(Data.HaronTimeS3, float.NaN) / 10.0f; }
		}

		/// <summary>
		/// レースの前半4ハロンのタイムを返します。
		/// </summary>
		public float First4F
		{
			get { if (Data.HaronTimeS4 == "000") return float.NaN; return Util.SafeParseF(Data.HaronTimeS4, float.NaN) / 10.0f; }
		}

		public string GetRaceSyubetsuCode()
		{
			return Data.JyokenInfo.SyubetuCD;
		}

		public string GetRaceSyubetsuLabel()
		{
			return JVData_Misc.GetRaceSyubetsu(GetRaceSyubetsuCode());
		}

		public string GetRaceGradeLabel()
		{
			// Unknown letters and "E" both give an empty label.
			switch (Data.GradeCD)
			{
				case "A": return "G1";		// G1
				case "B": return "G2";		// G2
				case "C": return "G3";		// G3
				case "D": return "重";		// 重賞
				case "E": return "";		// 特別
				case "F": return "JG1";		// JG1
				case "G": return "JG2";		// JG2
				case "H": return "JG3";		// JG3
			}
			return "";
		}

		public string GetRaceSexKigoLabel()
		{
			// Only the second character of KigoCD selects the label; other values give an empty
			// string.
			switch (Data.JyokenInfo.KigoCD.Substring(1, 1))
			{
				case "1": return "牡";		// 牡馬限定
				case "2": return "牝";		// 牝馬限定
				case "3": return "牡セ";	// 牡馬・セン馬限定
				case "4": return "牡牝";	// 混合
			}
			return "";
		}

		public string GetRaceClassLabel()
		{
			// The fifth condition code, parsed as a number, selects the class label; 0 or an
			// unparsable value gives an empty string.
			int i = Util.SafeParse(Data.JyokenInfo.JyokenCD[4], 0);
			switch (i)
			{
				case 5: return "500万下";		// 500万以下
				case 10: return "1000万下";		// 1000万以下
				case 16: return "1600万下";		// 1600万以下
				case 701: return "新馬";		// 新馬
				case 702: return "";		// 不明
				case 703: return "未勝利";		// 未出走馬と1勝馬
				case 999: return "オープン";	// オープン
			}
			return "";			// 不明
		}

		public string RaceName
		{
			get
			{
				// 701 and 703 give fixed labels whatever the name. 999 and codes below 100 use the
				// half-width name, or the class label when the name is empty, so code 5 with no
				// name returns "500万下". Any other code returns "". The 3, 6 and 10 variants below
				// apply the same rules to the abbreviated names.
				var name = Util.ToHankakuAlnum(Data.RaceInfo.Hondai.Trim());
				int i = Util.SafeParse(Data.JyokenInfo.JyokenCD[4], 0);
				if (i == 701) return "新馬";			// 新馬
				if (i == 703) return "未勝利";			// 未出走馬と1勝馬
				if (i == 999)							// 不明（オープンでも本使用のここに入る）
				{
					if (name.Length > 0)
						return name;
					else
						return GetRaceClassLabel();
				}
				if (i < 100)							// 条件戦
				{
					if (name.Length == 0)
						return GetRaceClassLabel();
					return name;
				}
				return "";								// 不明
			}
		}

		public string RaceName3
		{
			get
			{
				var name = Util.ToHankakuAlnum(Data.RaceInfo.Ryakusyo3.Trim());
				int i = Util.SafeParse(Data.JyokenInfo.JyokenCD[4], 0);
				if (i == 701) return "新馬";			// 新馬
				if (i == 703) return "未勝利";			// 未出走馬と1勝馬
				if (i == 999)							// 不明（オープンでも本使用のここに入る）
				{
					if (name.Length > 0)
						return name;
					else
						return GetRaceClassLabel();
				}
				if (i < 100)							// 条件戦
				{
					if (name.Length == 0)
						return GetRaceClassLabel();
					return name;
				}
				return "";								// 不明
			}
		}

		public string RaceName6
		{
			get
			{
				var name = Util.ToHankakuAlnum(Data.RaceInfo.Ryakusyo6.Trim());
				int i = Util.SafeParse(Data.JyokenInfo.JyokenCD[4], 0);
				if (i == 701) return "新馬";			// 新馬
				if (i == 703) return "未勝利";			// 未出走馬と1勝馬
				if (i == 999)							// 不明（オープンでも本使用のここに入る）
				{
					if (name.Length > 0)
						return name;
					else
						return GetRaceClassLabel();
				}
				if (i < 100)							// 条件戦
				{
					if (name.Length == 0)
						return GetRaceClassLabel();
					return name;
				}
				return "";								// 不明
			}
		}

		public string RaceName10
		{
			get
			{
				var name = Util.ToHankakuAlnum(Data.RaceInfo.Ryakusyo10.Trim());
				int i = Util.SafeParse(Data.JyokenInfo.JyokenCD[4], 0);
				if (i == 701) return "新馬";			// 新馬
				if (i == 703) return "未勝利";			// 未出走馬と1勝馬
				if (i == 999)							// 不明（オープンでも本使用のここに入る）
				{
					if (name.Length > 0)
						return name;
					else
						return GetRaceClassLabel();
				}
				if (i < 100)							// 条件戦
				{
					if (name.Length == 0)
						return GetRaceClassLabel();
					return name;
				}
				return "";								// 不明
			}
		}

		protected string FormatRaceName(string name)
		{
			// The prefixes are assembled before the branch. For example, code 999, grade "A", a
			// steeplechase track, sex code "2" and name "X" give "[G1]障害(牝)X", and code 10 with
			// the same inputs gives "障害1000万下(牝) X" with no grade.
			string trackType = (TrackName == "障" ? "障害" : "");
			string sexKigo = GetRaceSexKigoLabel();
			if (sexKigo.Length > 0) sexKigo = "(" + sexKigo + ")";
			string grade = GetRaceGradeLabel();
			if (grade.Length > 0) grade = "[" + grade + "]";

			int i = Util.SafeParse(Data.JyokenInfo.JyokenCD[4], 0);
			if (i == 701) return trackType + "新馬" + sexKigo;		// 新馬
			if (i == 703) return trackType + "未勝利" + sexKigo;	// 未出走馬と1勝馬
			if (i == 999)											// 不明（オープンでも本使用のここに入る）
				return grade + trackType + sexKigo + ((name.Length == 0) ? "オープン" : name);
			if (i < 100)											// 条件戦
			{
				// A condition code of 0 has no class label, so only the track prefix and sex label
				// come before the name.
				if (i > 0)
					return trackType + GetRaceClassLabel() + sexKigo + " " + name;
				else
					return trackType + sexKigo + name;
			}
			return "";												// 不明
		}

		public string RaceFullName
		{
			get
			{
				// Unlike RaceName, the title is not converted to half-width before formatting.
				var name = Data.RaceInfo.Hondai.Trim();
				return FormatRaceName(name);
			}
		}

		public string RaceFullName10
		{
			get
			{
				var name = Data.RaceInfo.Ryakusyo10.Trim();
				return FormatRaceName(name);
			}
		}
	}
}
