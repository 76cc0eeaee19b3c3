/*
 * Displays one race as a row: setting Race fills in every label from the JVRA record, and
 * UpdateWinner and UpdateStartTime refresh parts of the row. Clicking the race-number button
 * raises RaceSelected, and clicking the result button passes the race to ParentForm.ShowResult.
 * The result button's visibility is compared with the clock only when Race is set, so it appears
 * only when Race is assigned again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Umashi
{
    partial class RaceSelectorItem : UserControl
    {
        /// <summary>
        /// Must be assigned before the result button is clicked, because the click handler calls
        /// ShowResult on it without a null check.
        /// </summary>
        public MainForm ParentForm;

        public delegate void RaceSelectedEvent(JVRA ra);
        /// <summary>
        /// Raised with the current race when the number button is clicked; the click does nothing
        /// if no handler is attached.
        /// </summary>
        public event RaceSelectedEvent RaceSelected;

        /// <summary>
        /// Backing field for Race, null until Race is set. UpdateWinner, UpdateStartTime and both
        /// click handlers read it without checking.
        /// </summary>
        JVRA InternalRace;

        public RaceSelectorItem()
        {
            InitializeComponent();
        }

        public JVRA Race
        {
            get
            {
                return InternalRace;
            }
            set
            {
                InternalRace = value;
                this.buttonSelect.Text = String.Format("{0}R", InternalRace.RaceNo);

                // 結果ボタンの表示可否
                this.buttonShowResult.Visible = (InternalRace.HassoTime <= DateTime.Now);

                // レース名
                string sex_kigo = InternalRace.GetRaceSexKigoLabel();
                // Wrapped only when non-empty, so an empty sex label leaves the class text without
                // empty parentheses.
                if (sex_kigo.Length > 0)
                    sex_kigo = " (" + sex_kigo + ")";
                this.labelRaceClass.Text = String.Format("{0}{1}", InternalRace.GetRaceClassLabel(), sex_kigo);

                // レース略称
                string race_grade = InternalRace.GetRaceGradeLabel();
                // A graded race gets a bracketed prefix and a bold name. Otherwise ResetFont
                // removes any bold left from a race shown earlier.
                if (race_grade.Length > 0)
                {
                    race_grade = "[" + race_grade + "] ";
                    this.labelRaceName.Font = new Font(this.labelRaceName.Font, FontStyle.Bold);
                }
                else
                    this.labelRaceName.ResetFont();
                this.labelRaceName.Text = race_grade + InternalRace.Data.RaceInfo.Ryakusyo10.Trim();

                // トラック・距離
                if( InternalRace.TrackName == "芝" )
                {
                    this.labelTrackType.ForeColor = Color.DarkGreen;
                }
                else if (InternalRace.TrackName == "ダ")
                {
                    this.labelTrackType.ForeColor = Color.DarkRed;
                }
                else
                    this.labelTrackType.ResetForeColor();
                // Joins track name and distance directly, so a track "芝" with distance 2400 shows
                // "芝2400".
                this.labelTrackType.Text = InternalRace.TrackName + InternalRace.Distance.ToString();

                // 頭数
                this.labelTosu.Text = InternalRace.HorseCount.ToString() + "頭";

                // 勝者情報
                UpdateWinner();

                // 発走時刻
                UpdateStartTime();
            }
        }

        // 勝者を更新
        public void UpdateWinner()
        {
            string kubun = InternalRace.Data.head.DataKubun;
            // The winner is shown only for these DataKubun values; any other value clears the
            // label.
            if (kubun == "3" || kubun == "4" || kubun == "5" || kubun == "6" || kubun == "7")
            {
                // Collects every horse with placing order 1, so two or more entries mean a dead
                // heat.
                List<JVSE> winner = InternalRace.EnumHorses((x) =>
                    {
                        return (x.GetPlacingOrder() == 1);
                    }).ToList();
                if (winner.Count > 0)
                {
                    // {1,2} right-aligns the horse number in two characters, so 1 becomes " 1".
                    this.labelWinner.Text = String.Format("{0}枠{1,2}番 {2}", winner[0].Wakuban, winner[0].Umaban, winner[0].HorseName);
                    if (winner.Count > 1)
                    {
                        this.labelWinner.Text += "(同着)";
                    }
                }
                else
                {
                    this.labelWinner.Text = "";
                }
            }
            else
            {
                this.labelWinner.Text = "";
            }
        }

        // 発走時刻を更新
        public void UpdateStartTime()
        {
            this.labelTime.Text = InternalRace.HassoTime.ToString("HH:mm");
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            if ( RaceSelected != null )
            {
                RaceSelected(InternalRace);
            }
        }

        private void buttonShowResult_Click(object sender, EventArgs e)
        {
            ParentForm.ShowResult(InternalRace);
        }
    }
}
