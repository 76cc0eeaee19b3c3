using System;
using System.Text;

namespace Umashi
{
	/// <summary>
	/// JV-Data record classes. Each SetDataB reads the fields the program uses from a fixed-width
	/// Shift-JIS record; positions are 1-based as in the JV-Data layout.
	/// </summary>
	internal static class JVData_Struct
	{
		public interface IJVData
		{
			void SetDataB(byte[] buff);
		}

		static readonly Encoding ShiftJIS = Encoding.GetEncoding("Shift_JIS");

		/// <summary>
		/// Decodes length bytes from the 1-based position start.
		/// </summary>
		public static string MidB2S(byte[] buff, int start, int length)
		{
			return ShiftJIS.GetString(buff, start - 1, length);
		}

		static T[] Repeat<T>(int count, int size, Func<int, T> read)
		{
			var r = new T[count];
			for (int i = 0; i < count; i++) r[i] = read(i * size);
			return r;
		}

		public class RECORD_ID
		{
			public string DataKubun;
		}

		public class RACE_ID
		{
			public string Year, MonthDay, JyoCD, Kaiji, Nichiji, RaceNum;
		}

		public class TENKO_BABA_INFO
		{
			public string SibaBabaCD, DirtBabaCD;
		}

		public class RACE_INFO
		{
			public string Hondai, Ryakusyo10, Ryakusyo6, Ryakusyo3;
		}

		public class RACE_JYOKEN
		{
			public string SyubetuCD, KigoCD, JyuryoCD;
			public string[] JyokenCD;
		}

		public class PAY_INFO
		{
			public string Umaban, Kumi, Pay;
		}

		public class ODDS_INFO
		{
			public string Umaban, Kumi, Odds, OddsLow, OddsHigh, Ninki;
		}

		public class BATAIJYU_INFO
		{
			public string Umaban, Bamei, BaTaijyu, ZogenFugo, ZogenSa;
		}

		public class TM_INFO
		{
			public string Umaban, TMScore;
		}

		public class DM_INFO
		{
			public string Umaban, DMTime, DMGosaP, DMGosaM;
		}

		/// <summary>
		/// Header only (masters).
		/// </summary>
		public abstract class JV_RECORD : IJVData
		{
			public RECORD_ID head;
			public virtual void SetDataB(byte[] b)
			{
				head = new RECORD_ID { DataKubun = MidB2S(b, 3, 1) };
			}
		}

		/// <summary>
		/// Header and race key; a meeting record (YS, WE) has no race number.
		/// </summary>
		public abstract class JV_RACE_RECORD : JV_RECORD
		{
			public RACE_ID id;
			protected virtual bool HasRaceNum { get { return true; } }
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				id = new RACE_ID { Year = MidB2S(b, 12, 4), MonthDay = MidB2S(b, 16, 4), JyoCD = MidB2S(b, 20, 2), Kaiji = MidB2S(b, 22, 2), Nichiji = MidB2S(b, 24, 2), RaceNum = HasRaceNum ? MidB2S(b, 26, 2) : null };
			}
			protected static ODDS_INFO[] ReadOdds(byte[] b, int p, int count, int size, int kumi, int odds, int ninki, bool range = false, bool umaban = false)
			{
				return Repeat(count, size, o => new ODDS_INFO
				{
					Umaban = umaban ? MidB2S(b, p + o, kumi) : null,
					Kumi = umaban ? null : MidB2S(b, p + o, kumi),
					Odds = range ? null : MidB2S(b, p + o + kumi, odds),
					OddsLow = range ? MidB2S(b, p + o + kumi, odds) : null,
					OddsHigh = range ? MidB2S(b, p + o + kumi + odds, odds) : null,
					Ninki = MidB2S(b, p + o + kumi + (range ? 2 * odds : odds), ninki),
				});
			}
			protected static PAY_INFO[] ReadPay(byte[] b, int p, int count, int size, int kumi, bool umaban)
			{
				return Repeat(count, size, o => new PAY_INFO
				{
					Umaban = umaban ? MidB2S(b, p + o, kumi) : null,
					Kumi = umaban ? null : MidB2S(b, p + o, kumi),
					Pay = MidB2S(b, p + o + kumi, 9),
				});
			}
		}

		public class JV_RA_RACE : JV_RACE_RECORD
		{
			public RACE_INFO RaceInfo;
			public string GradeCD;
			public RACE_JYOKEN JyokenInfo;
			public string Kyori, KyoriBefore, TrackCD, TrackCDBefore, HassoTime, HassoTimeBefore, SyussoTosu, NyusenTosu;
			public TENKO_BABA_INFO TenkoBaba;
			public string[] LapTime;
			public string HaronTimeS3, HaronTimeS4, HaronTimeL3, HaronTimeL4;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				RaceInfo = new RACE_INFO { Hondai = MidB2S(b, 33, 60), Ryakusyo10 = MidB2S(b, 573, 20), Ryakusyo6 = MidB2S(b, 593, 12), Ryakusyo3 = MidB2S(b, 605, 6) };
				GradeCD = MidB2S(b, 615, 1);
				JyokenInfo = new RACE_JYOKEN { SyubetuCD = MidB2S(b, 617, 2), KigoCD = MidB2S(b, 619, 3), JyuryoCD = MidB2S(b, 622, 1), JyokenCD = Repeat(5, 3, o => MidB2S(b, 623 + o, 3)) };
				Kyori = MidB2S(b, 698, 4);
				KyoriBefore = MidB2S(b, 702, 4);
				TrackCD = MidB2S(b, 706, 2);
				TrackCDBefore = MidB2S(b, 708, 2);
				HassoTime = MidB2S(b, 874, 4);
				HassoTimeBefore = MidB2S(b, 878, 4);
				SyussoTosu = MidB2S(b, 884, 2);
				NyusenTosu = MidB2S(b, 886, 2);
				TenkoBaba = new TENKO_BABA_INFO { SibaBabaCD = MidB2S(b, 889, 1), DirtBabaCD = MidB2S(b, 890, 1) };
				LapTime = Repeat(25, 3, o => MidB2S(b, 891 + o, 3));
				HaronTimeS3 = MidB2S(b, 970, 3);
				HaronTimeS4 = MidB2S(b, 973, 3);
				HaronTimeL3 = MidB2S(b, 976, 3);
				HaronTimeL4 = MidB2S(b, 979, 3);
			}
		}

		public class JV_SE_RACE_UMA : JV_RACE_RECORD
		{
			public string Wakuban, Umaban, Bamei, UmaKigoCD, SexCD, Barei, TozaiCD, ChokyosiRyakusyo, Futan, KisyuRyakusyo, MinaraiCD;
			public string BaTaijyu, ZogenFugo, ZogenSa, IJyoCD, NyusenJyuni, KakuteiJyuni, Time, ChakusaCD, Odds, Ninki, HaronTimeL3, TimeDiff, KyakusituKubun;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				Wakuban = MidB2S(b, 28, 1);
				Umaban = MidB2S(b, 29, 2);
				Bamei = MidB2S(b, 41, 36);
				UmaKigoCD = MidB2S(b, 77, 2);
				SexCD = MidB2S(b, 79, 1);
				Barei = MidB2S(b, 83, 2);
				TozaiCD = MidB2S(b, 85, 1);
				ChokyosiRyakusyo = MidB2S(b, 91, 8);
				Futan = MidB2S(b, 289, 3);
				KisyuRyakusyo = MidB2S(b, 307, 8);
				MinaraiCD = MidB2S(b, 323, 1);
				BaTaijyu = MidB2S(b, 325, 3);
				ZogenFugo = MidB2S(b, 328, 1);
				ZogenSa = MidB2S(b, 329, 3);
				IJyoCD = MidB2S(b, 332, 1);
				NyusenJyuni = MidB2S(b, 333, 2);
				KakuteiJyuni = MidB2S(b, 335, 2);
				Time = MidB2S(b, 339, 4);
				ChakusaCD = MidB2S(b, 343, 3);
				Odds = MidB2S(b, 360, 4);
				Ninki = MidB2S(b, 364, 2);
				HaronTimeL3 = MidB2S(b, 391, 3);
				TimeDiff = MidB2S(b, 532, 4);
				KyakusituKubun = MidB2S(b, 553, 1);
			}
		}

		public class JV_HR_PAY : JV_RACE_RECORD
		{
			public PAY_INFO[] PayTansyo, PayFukusyo, PayWakuren, PayUmaren, PayWide, PayUmatan, PaySanrenpuku, PaySanrentan;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				PayTansyo = ReadPay(b, 103, 3, 13, 2, true);
				PayFukusyo = ReadPay(b, 142, 5, 13, 2, true);
				PayWakuren = ReadPay(b, 207, 3, 13, 2, true);
				PayUmaren = ReadPay(b, 246, 3, 16, 4, false);
				PayWide = ReadPay(b, 294, 7, 16, 4, false);
				PayUmatan = ReadPay(b, 454, 6, 16, 4, false);
				PaySanrenpuku = ReadPay(b, 550, 3, 18, 6, false);
				PaySanrentan = ReadPay(b, 604, 6, 19, 6, false);
			}
		}

		public class JV_O1_ODDS_TANFUKUWAKU : JV_RACE_RECORD
		{
			public ODDS_INFO[] OddsTansyoInfo, OddsFukusyoInfo, OddsWakurenInfo;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				OddsTansyoInfo = ReadOdds(b, 44, 28, 8, 2, 4, 2, umaban: true);
				OddsFukusyoInfo = ReadOdds(b, 268, 28, 12, 2, 4, 2, range: true, umaban: true);
				OddsWakurenInfo = ReadOdds(b, 604, 36, 9, 2, 5, 2);
			}
		}

		public class JV_O2_ODDS_UMAREN : JV_RACE_RECORD
		{
			public ODDS_INFO[] OddsUmarenInfo;
			public override void SetDataB(byte[] b) { base.SetDataB(b); OddsUmarenInfo = ReadOdds(b, 41, 153, 13, 4, 6, 3); }
		}

		public class JV_O3_ODDS_WIDE : JV_RACE_RECORD
		{
			public ODDS_INFO[] OddsWideInfo;
			public override void SetDataB(byte[] b) { base.SetDataB(b); OddsWideInfo = ReadOdds(b, 41, 153, 17, 4, 5, 3, range: true); }
		}

		public class JV_O4_ODDS_UMATAN : JV_RACE_RECORD
		{
			public ODDS_INFO[] OddsUmatanInfo;
			public override void SetDataB(byte[] b) { base.SetDataB(b); OddsUmatanInfo = ReadOdds(b, 41, 306, 13, 4, 6, 3); }
		}

		public class JV_O5_ODDS_SANREN : JV_RACE_RECORD
		{
			public ODDS_INFO[] OddsSanrenInfo;
			public override void SetDataB(byte[] b) { base.SetDataB(b); OddsSanrenInfo = ReadOdds(b, 41, 816, 15, 6, 6, 3); }
		}

		public class JV_O6_ODDS_SANRENTAN : JV_RACE_RECORD
		{
			public ODDS_INFO[] OddsSanrentanInfo;
			public override void SetDataB(byte[] b) { base.SetDataB(b); OddsSanrentanInfo = ReadOdds(b, 41, 4896, 17, 6, 7, 4); }
		}

		public class JV_H1_HYOSU_ZENKAKE : JV_RACE_RECORD { }

		public class JV_H6_HYOSU_SANRENTAN : JV_RACE_RECORD { }

		public class JV_WH_BATAIJYU : JV_RACE_RECORD
		{
			public BATAIJYU_INFO[] BataijyuInfo;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				BataijyuInfo = Repeat(18, 45, o => new BATAIJYU_INFO { Umaban = MidB2S(b, 36 + o, 2), Bamei = MidB2S(b, 38 + o, 36), BaTaijyu = MidB2S(b, 74 + o, 3), ZogenFugo = MidB2S(b, 77 + o, 1), ZogenSa = MidB2S(b, 78 + o, 3) });
			}
		}

		public class JV_WE_WEATHER : JV_RACE_RECORD
		{
			protected override bool HasRaceNum { get { return false; } }
		}

		public class JV_TM_INFO : JV_RACE_RECORD
		{
			public TM_INFO[] TMInfo;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				TMInfo = Repeat(18, 6, o => new TM_INFO { Umaban = MidB2S(b, 32 + o, 2), TMScore = MidB2S(b, 34 + o, 4) });
			}
		}

		public class JV_DM_INFO : JV_RACE_RECORD
		{
			public DM_INFO[] DMInfo;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				DMInfo = Repeat(18, 15, o => new DM_INFO { Umaban = MidB2S(b, 32 + o, 2), DMTime = MidB2S(b, 34 + o, 5), DMGosaP = MidB2S(b, 39 + o, 4), DMGosaM = MidB2S(b, 43 + o, 4) });
			}
		}

		public class JV_YS_SCHEDULE : JV_RACE_RECORD
		{
			protected override bool HasRaceNum { get { return false; } }
		}

		public class JV_UM_UMA : JV_RECORD
		{
			public string DelKubun;
			public UM_KETTO[] Ketto3Info;
			public class UM_KETTO { public string HansyokuNum; }
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				DelKubun = MidB2S(b, 22, 1);
				Ketto3Info = Repeat(14, 44, o => new UM_KETTO { HansyokuNum = MidB2S(b, 205 + o, 8) });
			}
		}

		public class JV_KS_KISYU : JV_RECORD
		{
			public string KisyuCode, DelKubun, KisyuName, KisyuRyakusyo, MinaraiCD, TozaiCD;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				KisyuCode = MidB2S(b, 12, 5);
				DelKubun = MidB2S(b, 17, 1);
				KisyuName = MidB2S(b, 42, 34);
				KisyuRyakusyo = MidB2S(b, 140, 8);
				MinaraiCD = MidB2S(b, 230, 1);
				TozaiCD = MidB2S(b, 231, 1);
			}
		}

		public class JV_HN_HANSYOKU : JV_RECORD
		{
			public string Bamei;
			public override void SetDataB(byte[] b)
			{
				base.SetDataB(b);
				Bamei = MidB2S(b, 39, 36);
			}
		}
	}
}
