using System.Drawing;

namespace Umashi.Scripting
{
    /// <summary>
    /// Base of the objects scripts see: values are read by Japanese key through the indexer, and an
    /// unknown key gives null.
    /// </summary>
    public abstract class ScriptObjectBase
    {
        public object this[string key] { get { return GetKeyValue(key); } }

        protected virtual object GetKeyValue(string key)
        {
            return null;
        }
    }

    /// <summary>
    /// Script-facing wrapper over one JVSE entry; with no entry (an earlier race the horse does not
    /// have) every key gives null.
    /// </summary>
    public class Horse : ScriptObjectBase
    {
        private JVSE se;

        internal Horse(JVSE _se)
        {
            this.se = _se;
        }

        protected override object GetKeyValue(string key)
        {
            if (se == null || !se.HasData)
            {
                return null;
            }
            switch (key)
            {
                case "枠番": return se.Wakuban;
                case "馬番": return se.Umaban;
                case "馬名": return se.HorseName;
                case "性別": return se.Sex;
                case "年齢": return se.Age;
                case "斤量": return se.Kinryo;
                case "騎手": return new Jockey(se.Jockey.HasData ? se.Jockey : null);
                case "騎手略称": return se.Kishu;
                case "単勝": return se.GetOddsTansho();
                case "人気": return se.Ninki;
                case "馬体重": return se.Weight;
                case "増減": return se.WeightDiff;
                case "DM順位": return se.TimeMining == null ? 0 : se.TimeMining.Order;
                case "着順": return se.GetPlacingOrder();
                case "タイム": return se.SohaTime;
            }
            return base.GetKeyValue(key);
        }
    }

    /// <summary>
    /// Script-facing wrapper over one JVRA race; with no race every key gives null.
    /// </summary>
    public class Race : ScriptObjectBase
    {
        private JVRA ra;

        internal Race(JVRA _ra)
        {
            this.ra = _ra;
        }

        protected override object GetKeyValue(string key)
        {
            if (ra == null || !ra.HasData)
            {
                return null;
            }
            switch (key)
            {
                case "日付": return ra.HassoTime;
                case "場所コード": return ra.CourseCode;
                case "レース名": return ra.RaceName10;
                case "距離": return ra.Distance;
                case "トラックコード": return ra.TrackCode;
            }
            return base.GetKeyValue(key);
        }
    }

    /// <summary>
    /// Label lookups for scripts (ScriptBase.Util).
    /// </summary>
    public class Utility
    {
        public string CourseName(string code)
        {
            return JVData_Misc.GetCourseName(code);
        }

        public string TrackType(string code)
        {
            return JVData_Misc.GetTrackTypeLabel(code);
        }
    }

    /// <summary>
    /// One box of a card cell as a script fills it.
    /// </summary>
    public class BoxInfo
    {
        public string Text = "";
        public Color ForeColor = Color.Black;
        public Color BackColor = Color.Transparent;
        public bool Visible = true;
    }

    /// <summary>
    /// A box as drawn: its template, bounds on the card and font.
    /// </summary>
    public class BoxInfoExtend : BoxInfo
    {
        public ColumnBox Template;
        public RectangleF Bounds;
        public string FontName;
        public float FontSize;
        public FontStyle FontStyle;
        public StringAlignment Alignment;
    }
}
