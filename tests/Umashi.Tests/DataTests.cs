/*
 * xUnit tests that write record files through Jv, run the program's own update into a freshly
 * deleted JVData.db and check what comes back. They check row counts, the per-spec LastUpdate
 * bookmark, the log text, races and horses loaded through MainForm, Save results and the day list
 * shown at startup. The tests share that database file, the JVLINK_DATA variable and the AutoStart
 * user setting.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Umashi.Tests
{
    public class DataTests
    {
        static long Count(MainForm form, string table)
        {
            // The cast expects COUNT(*) to come back as a 64-bit integer.
            return (long)Jv.Scalar(form, "SELECT COUNT(*) FROM " + table);
        }

        [Fact]
        public void RecordsWrittenByAnUpdateReadBackFieldByField()
        {
            using (var form = Jv.StoredForm())
            {
                var race = form.LoadRace(Jv.Today);
                Assert.Equal("テスト杯", race.RaceName);
                Assert.Equal("オープン", race.GetRaceClassLabel());
                Assert.Equal("G1", race.GetRaceGradeLabel());
                Assert.Equal("芝", race.TrackName);
                Assert.Equal(1600, race.Distance);
                Assert.Equal(new DateTime(2026, 12, 13, 15, 40, 0), race.HassoTime);
                Assert.Equal(new[] { "ウマ1", "ウマ2", "ウマ3" }, race.Horses.Select(h => h.HorseName));
                // Predicted times 13480, 13420 and 13460 give orders 3, 1, 2 (fastest first); the
                // TM scores 0700, 0800, 0900 give orders 3, 2, 1 (highest first).
                Assert.Equal(new[] { 3, 1, 2 }, race.TimeDataMining.Minings.Select(m => m.Order));
                Assert.Equal(new[] { 3, 2, 1 }, race.TaisenDataMining.Minings.Select(m => m.Order));

                var horse = race.FindHorse(1);
                // Past 1 is the nearer earlier race and Past 2 the one before it; horse 1 ran in
                // both.
                Assert.Equal(new[] { Jv.Past1, Jv.Past2 }, new[] { horse.LoadPast(1).RaceID, horse.LoadPast(2).RaceID });
                Assert.Null(horse.LoadPast(3));
                Assert.Equal("騎手フル1", horse.Jockey.Name);
                Assert.Equal("HN000001", horse.Ketto.Data.Ketto3Info[0].HansyokuNum);

                var past = form.LoadRace(Jv.Past1);
                var winner = past.FindHorse(1);
                // Odds digits "0035" read as 3.5, and time digits "1345" read as 1:34.5, which is
                // 94.5 seconds.
                Assert.Equal(3.5f, winner.GetOddsTansho(), 3);
                Assert.Equal(1, winner.Ninki);
                Assert.Equal(94.5f, winner.SohaTime, 3);
                Assert.Equal(1, winner.GetPlacingOrder());
                var pay = past.jvhr.Data;
                // The field "01000000350" splits into the horse number "01" and the payout
                // "000000350".
                Assert.Equal(new[] { "01", "000000350" }, new[] { pay.PayTansyo[0].Umaban, pay.PayTansyo[0].Pay });
                // An unused place slot reads back as blanks.
                Assert.Equal(new[] { "02", "  " }, new[] { pay.PayFukusyo[1].Umaban, pay.PayFukusyo[2].Umaban });
                Assert.Equal(new[] { "0102", "000001560" }, new[] { pay.PayUmaren[0].Kumi, pay.PayUmaren[0].Pay });
                Assert.Equal(new[] { "010203", "000023450" }, new[] { pay.PaySanrentan[0].Kumi, pay.PaySanrentan[0].Pay });

                // Stored fixed-width, so the name is padded and needs Trim.
                Assert.Equal("ハハウマ", ((string)Jv.Scalar(form, "SELECT Name FROM HN WHERE BreedID='HN000001'")).Trim());
            }
        }

        [Fact]
        public void SetupReadsOnlyNewerFilesSkipsUnknownRecordsAndDeletes()
        {
            using (var form = Jv.NewForm())
            {
                var dir = Jv.StandardFolder();
                var first = Jv.Update(form, "RACE", "DIFF", "BLOD", "MING");
                // SE counts 1 + 2 + 3 entries across the three races. BLOD has no folder, so it
                // adds nothing and logs that no data was found.
                Assert.Equal(new long[] { 3, 6, 1, 3, 3, 1, 1, 1, 1 }, new[] { "RA", "SE", "HR", "UM", "KS", "HN", "O1", "DM", "TM" }.Select(t => Count(form, t)));
                // Each spec's bookmark is the 14-digit stamp of the newest file read for it.
                Assert.Equal("20261210120000", Jv.Scalar(form, "SELECT LastUpdate FROM FromTime WHERE DataSpec='RACE'"));
                Assert.Equal("20261211120000", Jv.Scalar(form, "SELECT LastUpdate FROM FromTime WHERE DataSpec='MING'"));
                Assert.Contains("BLOD: 更新データなし", Jv.Field<TextBox>(first, "textBoxLog").Text);

                var again = Jv.Update(form, "RACE");
                Assert.Contains("RACE: 更新データなし", Jv.Field<TextBox>(again, "textBoxLog").Text);

                // The first file holds a record the program does not keep, so the rest of it is skipped.
                Jv.Add(dir, "RACE/20261212000000.txt", Jv.Rec("BN", 100, "1", "20261212"), Jv.SE(Jv.Today, 3, "0"));
                Jv.Add(dir, "RACE/20261212120000.txt", Jv.SE(Jv.Today, 2, "0"));
                Jv.Update(form, "RACE");
                Assert.Equal(new[] { 1, 3 }, form.LoadRace(Jv.Today).Horses.Select(h => h.Umaban));
                Assert.Equal("20261212120000", Jv.Scalar(form, "SELECT LastUpdate FROM FromTime WHERE DataSpec='RACE'"));
            }
        }

        [Fact]
        public void SavesAndLoadsSayWhenNothingWasStored()
        {
            using (var form = Jv.NewForm())
            {
                Assert.False(new JVRA(form).Load(Jv.Today));
                var race = new JVRA(form, Jv.RA(Jv.Today, "2", "テスト杯"));
                Assert.True(race.Save());
                Assert.True(new JVRA(form).Load(Jv.Today));

                foreach (var table in new[] { "RA", "SE" })
                    Jv.Scalar(form, $"CREATE TRIGGER full{table} BEFORE INSERT ON {table} BEGIN SELECT RAISE(ABORT, 'disk full'); END");
                Assert.False(race.Save());
                Assert.False(new JVSE(form, Jv.SE(Jv.Today, 1, "2")).Save());
            }
        }

        [Fact]
        public void UpdateRunsAtStartAndListsTheDays()
        {
            var settings = Properties.Settings.Default;
            // AutoStart is a saved user setting, so it is restored and saved again in finally.
            bool userAutoStart = settings.AutoStart;
            try
            {
                using (var form = Jv.NewForm())
                {
                    Jv.StandardFolder();
                    settings.AutoStart = true;
                    form.Show();
                    // Lets the Shown/Load handlers run the update before the list is read.
                    Application.DoEvents();
                    var days = Jv.Field<ListView>(form, "listViewDays").Items.Cast<ListViewItem>().Select(i => (string)i.Tag);
                    // Race days are listed newest first.
                    Assert.Equal(new[] { "20261213", "20261206", "20261129" }, days);
                }
            }
            finally
            {
                settings.AutoStart = userAutoStart;
                settings.Save();
            }
        }
    }
}
