/*
 * Turns the short code strings in the records into Japanese display labels. Each method is an
 * independent lookup that matches the exact string in a switch and falls back to a fixed value for
 * unknown codes, so codes must arrive exactly as written here, for example "01" and not "1".
 * GetKigoLabel and GetChakusa instead build their label from separate characters of a
 * three-character code. Fallbacks differ between methods (empty string, "不明", "？", "不" or null),
 * and callers must handle the null ones.
 */
using System.Linq;
using System.Text;

namespace Umashi {
internal static class JVData_Misc {
  /// <summary>
  /// Keys "01" to "10", "30" to "61" and the letter-digit pairs map to full names, and several keys
  /// share one name: "01" and "58" both return "札幌". A null key matches no case and falls through
  /// to "不明".
  /// </summary>
  public static string GetCourseName(string key) {
    switch (key) {
    case "01": return "札幌";
    case "02": return "函館";
    case "03": return "福島";
    case "04": return "新潟";
    case "05": return "東京";
    case "06": return "中山";
    case "07": return "中京";
    case "08": return "京都";
    case "09": return "阪神";
    case "10": return "小倉";
    case "30": return "門別";
    case "31": return "北見";
    case "32": return "岩見沢";
    case "33": return "帯広";
    case "34": return "旭川";
    case "35": return "盛岡";
    case "36": return "水沢";
    case "37": return "上山";
    case "38": return "三条";
    case "39": return "足利";
    case "40": return "宇都宮";
    case "41": return "高崎";
    case "42": return "浦和";
    case "43": return "船橋";
    case "44": return "大井";
    case "45": return "川崎";
    case "46": return "金沢";
    case "47": return "笠松";
    case "48": return "名古屋";
    case "49": return "紀三寺";
    case "50": return "園田";
    case "51": return "姫路";
    case "52": return "益田";
    case "53": return "福山";
    case "54": return "高知";
    case "55": return "佐賀";
    case "56": return "荒尾";
    case "57": return "中津";
    case "58": return "札幌";
    case "59": return "函館";
    case "60": return "新潟";
    case "61": return "中京";
    case "A0": return "他外国";
    case "A2": return "日本";
    case "A4": return "アメリ";
    case "A6": return "イギリ";
    case "A8": return "フラン";
    case "B0": return "インド";
    case "B2": return "アイル";
    case "B4": return "ニュー";
    case "B6": return "オース";
    case "B8": return "カナダ";
    case "C0": return "イタリ";
    case "C2": return "ドイツ";
    case "C5": return "オマー";
    case "C6": return "イラク";
    case "C7": return "アラブ";
    case "C8": return "シリア";
    case "D0": return "スウェ";
    case "D2": return "ハンガ";
    case "D4": return "ポルト";
    case "D6": return "ロシア";
    case "D8": return "ウルグ";
    case "E0": return "ペルー";
    case "E2": return "アルゼ";
    case "E4": return "ブラジ";
    case "E6": return "ベルギ";
    case "E8": return "トルコ";
    case "F0": return "韓国";
    case "F1": return "中国";
    case "F2": return "チリ";
    case "F8": return "パナマ";
    case "G0": return "香港";
    case "G2": return "スペイ";
    case "H0": return "西独";
    case "H2": return "南アフ";
    case "H4": return "スイス";
    case "H6": return "モナコ";
    case "H8": return "フィリ";
    case "I0": return "プエル";
    case "I2": return "コロン";
    case "I4": return "チェコ";
    case "I6": return "チェコ";
    case "I8": return "スロバ";
    case "J0": return "エクア";
    case "J2": return "ギリシ";
    case "J4": return "マレー";
    case "J6": return "メキシ";
    case "J8": return "モロッ";
    case "K0": return "パキス";
    case "K2": return "ポーラ";
    case "K4": return "パラグ";
    case "K6": return "サウジ";
    case "K8": return "キプロ";
    case "L0": return "タイ";
    case "L2": return "ウクラ";
    case "L4": return "ベネゼ";
    case "L6": return "ユーゴ";
    case "L8": return "デンマ";
    case "M0": return "シンガ";
    case "M2": return "マカオ";
    case "M4": return "墺国";
    case "M6": return "ヨルダ";
    }
    return "不明";
  }
  /// <summary>
  /// Uses the same key set as GetCourseName but returns one character per key, so different keys
  /// can give the same character, for example "03" and "53" both return "福". Unknown keys give "不".
  /// </summary>
  public static string GetCourseName1(string key) {
    switch (key) {
    case "01": return "札";
    case "02": return "函";
    case "03": return "福";
    case "04": return "新";
    case "05": return "東";
    case "06": return "中";
    case "07": return "名";
    case "08": return "京";
    case "09": return "阪";
    case "10": return "小";
    case "30": return "門";
    case "31": return "北";
    case "32": return "岩";
    case "33": return "帯";
    case "34": return "旭";
    case "35": return "盛";
    case "36": return "水";
    case "37": return "上";
    case "38": return "三";
    case "39": return "足";
    case "40": return "宇";
    case "41": return "高";
    case "42": return "浦";
    case "43": return "船";
    case "44": return "大";
    case "45": return "川";
    case "46": return "金";
    case "47": return "笠";
    case "48": return "古";
    case "49": return "紀";
    case "50": return "園";
    case "51": return "姫";
    case "52": return "益";
    case "53": return "福";
    case "54": return "高";
    case "55": return "佐";
    case "56": return "荒";
    case "57": return "中";
    case "58": return "札";
    case "59": return "函";
    case "60": return "新";
    case "61": return "名";
    case "A0": return "外";
    case "A2": return "日";
    case "A4": return "米";
    case "A6": return "英";
    case "A8": return "仏";
    case "B0": return "印";
    case "B2": return "愛";
    case "B4": return "新";
    case "B6": return "豪";
    case "B8": return "加";
    case "C0": return "伊";
    case "C2": return "独";
    case "C5": return "オ";
    case "C6": return "イ";
    case "C7": return "ア";
    case "C8": return "叙";
    case "D0": return "瑞";
    case "D2": return "洪";
    case "D4": return "葡";
    case "D6": return "露";
    case "D8": return "宇";
    case "E0": return "秘";
    case "E2": return "亜";
    case "E4": return "伯";
    case "E6": return "白";
    case "E8": return "土";
    case "F0": return "韓";
    case "F1": return "中";
    case "F2": return "智";
    case "F8": return "巴";
    case "G0": return "香";
    case "G2": return "西";
    case "H0": return "独";
    case "H2": return "南";
    case "H4": return "ス";
    case "H6": return "モ";
    case "H8": return "比";
    case "I0": return "プ";
    case "I2": return "コ";
    case "I4": return "チ";
    case "I6": return "チ";
    case "I8": return "ス";
    case "J0": return "エ";
    case "J2": return "ギ";
    case "J4": return "馬";
    case "J6": return "墨";
    case "J8": return "摩";
    case "K0": return "基";
    case "K2": return "波";
    case "K4": return "拉";
    case "K6": return "サ";
    case "K8": return "キ";
    case "L0": return "泰";
    case "L2": return "烏";
    case "L4": return "ベ";
    case "L6": return "ユ";
    case "L8": return "丁";
    case "M0": return "嘉";
    case "M2": return "澳";
    case "M4": return "墺";
    case "M6": return "約";
    }
    return "不";
  }

  /// <summary>
  /// Classifies codes by range rather than by exact name: "10" to "22" give "芝", "23" to "29" give
  /// "ダ", "51" to "59" give "障", and anything else, including null, gives "他". A new code has to be
  /// added both here and in GetTrackNameLabel, or the two labels disagree.
  /// </summary>
  public static string GetTrackTypeLabel(string TrackCode) {
    switch (TrackCode) {
    case "10":
    case "11":
    case "12":
    case "13":
    case "14":
    case "15":
    case "16":
    case "17":
    case "18":
    case "19":
    case "20":
    case "21":
    case "22":
      return "芝";
    case "51":
    case "52":
    case "53":
    case "54":
    case "55":
    case "56":
    case "57":
    case "58":
    case "59":
      return "障";
    case "23":
    case "24":
    case "25":
    case "26":
    case "27":
    case "28":
    case "29":
      return "ダ";
    default:
      return "他";
    }
  }
  /// <summary>
  /// Gives the full name for the same codes that GetTrackTypeLabel groups. Unknown codes give an
  /// empty string, not "他".
  /// </summary>
  public static string GetTrackNameLabel(string code) {
    switch (code) {
    case "10": return "芝・直";
    case "11": return "芝・左";
    case "12": return "芝・左外";
    case "13": return "芝・左内→外";
    case "14": return "芝・左外→内";
    case "15": return "芝・左内２周";
    case "16": return "芝・左外２周";
    case "17": return "芝・右";
    case "18": return "芝・右外";
    case "19": return "芝・右内→外";
    case "20": return "芝・右外→内";
    case "21": return "芝・右内２周";
    case "22": return "芝・右外２周";
    case "23": return "ダート・左";
    case "24": return "ダート・右";
    case "25": return "ダート・左内";
    case "26": return "ダート・右外";
    case "27": return "ダート・左";
    case "28": return "ダート・右";
    case "29": return "ダート・直";
    case "51": return "障害 芝・襷";
    case "52": return "障害 芝→ダート";
    case "53": return "障害 芝・左";
    case "54": return "障害 芝";
    case "55": return "障害 芝・外";
    case "56": return "障害 芝・外→内";
    case "57": return "障害 芝・内→外";
    case "58": return "障害 芝・内２周";
    case "59": return "障害 芝・外２周";
    default: return "";
    }
  }

  /// <summary>
  /// Only the single characters "1" to "4" match; anything else, including "01", gives "？".
  /// </summary>
  public static string GetTrackConditionLabel(string TrackConditionCode) {
    switch (TrackConditionCode) {
    case "1": return "良";
    case "2": return "稍重";
    case "3": return "重";
    case "4": return "不良";
    default: return "？";
    }
  }
  /// <summary>
  /// Codes "1" to "6" match; other values give "？".
  /// </summary>
  public static string GetWeatherLabel(string code) {
    switch (code) {
    case "1": return "晴";
    case "2": return "曇";
    case "3": return "雨";
    case "4": return "小雨";
    case "5": return "雪";
    case "6": return "小雪";
    default: return "？";
    }
  }

  /// <summary>
  /// Only ten two-digit codes are recognised. Any other code, including an unlisted one between
  /// them such as "15", gives "不明".
  /// </summary>
  public static string GetRaceSyubetsu(string code) {
    switch (code) {
    case "11": return "サラ2才";
    case "12": return "サラ3才";
    case "13": return "サラ3上";
    case "14": return "サラ4上";
    case "18": return "障害3上";
    case "19": return "障害4上";
    case "21": return "アラ2才";
    case "22": return "アラ3才";
    case "23": return "アラ3上";
    case "24": return "アラ4上";
    default: return "不明";
    }
  }
  /// <summary>
  /// Codes "1" to "4" match; others give an empty string.
  /// </summary>
  public static string GetJuryoLabel(string code) {
    switch (code) {
    case "1": return "ハンデ";
    case "2": return "別定";
    case "3": return "馬齢";
    case "4": return "定量";
    default: return "";
    }
  }
  /// <summary>
  /// Codes "1" to "3" match; others give an empty string.
  /// </summary>
  public static string GetSexLabel(string code) {
    switch (code) {
    case "1": return "牡";
    case "2": return "牝";
    case "3": return "セ";
    default: return "";
    }
  }
  /// <summary>
  /// Codes "1" to "3" match; others give an empty string, so no mark is shown.
  /// </summary>
  public static string GetMinaraiKigo(string code) {
    switch (code) {
    case "1": return "☆";
    case "2": return "△";
    case "3": return "▲";
    default: return "";
    }
  }
  /// <summary>
  /// The two-digit codes have gaps ("13", "14", "28" to "30" and "32" to "39" are absent). Those
  /// codes fall back to an empty string, so they add no mark to the text.
  /// </summary>
  public static string GetUmaKigo(string code) {
    switch (code) {
    case "01": return "(抽)";
    case "02": return "[抽]";
    case "03": return "(父)";
    case "04": return "(市)";
    case "05": return "(地)";
    case "06": return "(外)";
    case "07": return "(父)(抽)";
    case "08": return "(父)(市)";
    case "09": return "(父)(地)";
    case "10": return "(市)(地)";
    case "11": return "(外)(地)";
    case "12": return "(父)(市)(地)";
    case "15": return "(招)";
    case "16": return "(招)(外)";
    case "17": return "(招)(父)";
    case "18": return "(招)(市)";
    case "19": return "(招)(父)(市)";
    case "20": return "(父)(外)";
    case "21": return "[地]";
    case "22": return "(外)[地]";
    case "23": return "(父)[地]";
    case "24": return "(市)[地]";
    case "25": return "(父)(市)[地]";
    case "26": return "[外]";
    case "27": return "(父)[外]";
    case "31": return "(持)";
    case "40": return "(父)(外)(地)";
    case "41": return "(父)(外)[地]";
    default: return "";
    }
  }
  /// <summary>
  /// Codes "1" to "4" match; others give an empty string.
  /// </summary>
  public static string GetShozoku(string code) {
    switch (code) {
    case "1": return "美浦";
    case "2": return "栗東";
    case "3": return "地方";
    case "4": return "外国";
    default: return "";
    }
  }
  /// <summary>
  /// Concatenates three independent parts, one for each character, in order; '0' or any unlisted
  /// character adds nothing. For example, "A11" gives "(混合)" + "牡" + "(指定)" = "(混合)牡(指定)", and
  /// "000" gives "". Any length other than three returns "" before any indexing, and a null code
  /// throws on the Length check.
  /// </summary>
  public static string GetKigoLabel(string code) {
    if (code.Length != 3) {
      return "";
    }
    string retv = "";
    switch (code[0]) {
    case '0': break;
    case 'A': retv += "(混合)"; break;
    case 'B': retv += "(父)"; break;
    case 'C': retv += "(市)"; break;
    case 'D': retv += "(抽)"; break;
    case 'E': retv += "[抽]"; break;
    case 'F': retv += "(市)(抽)"; break;
    case 'G': retv += "(抽)関西配布馬"; break;
    case 'H': retv += "(抽)関東配布馬"; break;
    case 'I': retv += "[抽]関西配布馬"; break;
    case 'J': retv += "[抽]関東配布馬"; break;
    case 'K': retv += "(抽)関西配布馬"; break;
    case 'L': retv += "(抽)関東配布馬"; break;
    case 'M': retv += "九州産馬"; break;
    case 'N': retv += "(国際)"; break;
    }
    switch (code[1]) {
    case '0': break;
    case '1': retv += "牡"; break;
    case '2': retv += "牝"; break;
    case '3': retv += "牡・セ"; break;
    case '4': retv += "牡・牝"; break;
    }
    switch (code[2]) {
    case '0': break;
    case '1': retv += "(指定)"; break;
    case '2': retv += "(若手)"; break;
    case '3': retv += "[指定]"; break;
    case '4': retv += "(特指)"; break;
    }
    return retv;
  }
  /// <summary>
  /// Unknown codes give null, not the empty string that GetIjoKubun2 uses.
  /// </summary>
  public static string GetIjoKubun(string code) {
    switch (code) {
    case "1": return "消";
    case "2": return "発";
    case "3": return "競";
    case "4": return "中";
    case "5": return "失";
    case "6": return "再";
    case "7": return "降";
    }
    return null;
  }
  /// <summary>
  /// Returns two-character forms of the same codes as GetIjoKubun.
  /// </summary>
  public static string GetIjoKubun2(string code) {
    switch (code) {
    case "1": return "取消";
    case "2": return "発除";
    case "3": return "競除";
    case "4": return "中止";
    case "5": return "失格";
    case "6": return "再騎";
    case "7": return "降着";
    }
    return "";
  }
  /// <summary>
  /// Unknown codes give null.
  /// </summary>
  public static string GetKyakushitsu(string code) {
    switch (code) {
    case "1": return "逃";
    case "2": return "先";
    case "3": return "差";
    case "4": return "追";
    }
    return null;
  }
  /// <summary>
  /// The letters "A" to "H" map to grades; every other value, including an empty or null code,
  /// gives "一般".
  /// </summary>
  public static string GetGrade(string code) {
    switch (code) {
    case "A": return "G1";
    case "B": return "G2";
    case "C": return "G3";
    case "D": return "重賞";
    case "E": return "特別";
    case "F": return "JG1";
    case "G": return "JG2";
    case "H": return "JG3";
    default:
      return "一般";
    }
  }

  /// <summary>
  /// Reads the first character as the whole part and the next two characters as the numerator and
  /// denominator of a fraction. For example, "112" gives "1" and then " 1/2", which makes "1 1/2";
  /// "H  " gives "ハナ" with no fraction; a first character of "Z" adds "10". An unlisted first
  /// character adds nothing, so " 34" gives " 3/4". Lengths other than three return null.
  /// </summary>
  public static string GetChakusa(string code) {
    if (code.Length != 3) return null;
    var sb = new StringBuilder();
    string X = code.Substring(0, 1);
    switch (X) {
    case "1": case "2": case "3": case "4": case "5":
    case "6": case "7": case "8": case "9":
      sb.Append(X);
      break;
    case "A": sb.Append("アタマ"); break;
    case "D": sb.Append("同着"); break;
    case "H": sb.Append("ハナ"); break;
    case "K": sb.Append("クビ"); break;
    case "T": sb.Append("大差"); break;
    case "Z": sb.Append("10"); break;
    }
    X = code.Substring(1, 2);
    // Only an exact pair of spaces skips the fraction; a space followed by a digit is still
    // printed with a slash.
    if (X != "  ") {
      sb.Append(" ");
      sb.Append(X.Substring(0, 1));
      sb.Append("/");
      sb.Append(X.Substring(1, 1));
    }
    return sb.ToString();
  }
}
}
