/*
 * Runs the main form end to end against stored race data. It covers listing a day's races and
 * opening and closing them in tabs, laying out tabs that overflow the strip, and building and
 * painting the horse card from scripted templates. It also covers logging broken templates,
 * reading odds, weights and results from files written under JVLINK_DATA, and rotating and scaling
 * the card. OpenRace shows the form and opens a race, then returns the only RacePanel on the
 * selected tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Umashi.Tests
{
    public class RaceTests
    {
        static string Log(MainForm form)
        {
            return Jv.Field<TextBox>(form, "textBoxLog").Text;
        }

        /// <summary>
        /// The texts of each horse's row on the card, first horse first.
        /// </summary>
        static List<string[]> Rows(UmabashiraPanel card)
        {
            // Cells that share a top edge form one horse row, and rows are ordered top to bottom.
            // A row's texts come from every box drawn in its cells.
            return card.Cells.GroupBy(c => c.Bounds.Y).OrderBy(g => g.Key).Select(g => g.SelectMany(c => c.AllBoxesForDrawing).Select(b => b.Text).ToArray()).ToList();
        }

        static RaceTabControl Tabs(MainForm form)
        {
            return Jv.Field<RaceTabControl>(form, "raceTabs");
        }

        /// <summary>
        /// Single throws if the selected page holds no RacePanel or more than one.
        /// </summary>
        static RacePanel OpenRace(MainForm form, string key)
        {
            form.Show();
            form.RaceSelected(form.LoadRace(key));
            return Tabs(form).SelectedTab.Page.Controls.OfType<RacePanel>().Single();
        }

        [Fact]
        public void TheDaysRacesAreListedAndOpenInTabs()
        {
            using (var form = Jv.StoredForm())
            {
                form.Show();
                // Selecting the day fills flowRaces, and Single requires exactly one race on that
                // day.
                Jv.Field<ListView>(form, "listViewDays").Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "20261206").Selected = true;
                var item = Jv.Field<FlowLayoutPanel>(form, "flowRaces").Controls.OfType<RaceSelectorItem>().Single();
                Assert.Equal(new[] { "11R", "オープン", "[G1] 近い杯", "芝1600", "2頭", "1枠 1番 ウマ1" },
                    new Control[] { item.buttonSelect, item.labelRaceClass, item.labelRaceName, item.labelTrackType, item.labelTosu, item.labelWinner }.Select(c => c.Text));

                item.buttonSelect.PerformClick();
                // A second click on an open race still leaves one tab.
                item.buttonSelect.PerformClick();
                var tab = Tabs(form).Tabs.Single();
                Assert.Equal("東京11R", tab.Text);
                var panel = tab.Page.Controls.OfType<RacePanel>().Single();
                var race = panel.Race;
                Assert.True(race.jvhr.HasData);

                // Closing the tab clears the panel's Race, and the race's internal record no
                // longer has data.
                Tabs(form).Close(tab);
                Assert.Empty(Tabs(form).Tabs);
                Assert.Null(panel.Race);
                Assert.False(Jv.Field<JVHR>(race, "InternalJvhr").HasData);
            }
        }

        [Fact]
        public void TabsThatDoNotFitAreOutOfBoundsAndASelectedOneMovesIn()
        {
            using (var control = new RaceTabControl { Width = 300, Height = 200 })
            {
                // At width 300 only the first two of four tabs fit, so the last two are marked
                // OutOfBounds.
                var tabs = Enumerable.Range(0, 4).Select(i => new RaceTab(control) { Text = "R" + i, Page = new Panel(), Visible = true }).ToList();
                tabs.ForEach(control.Add);
                Assert.Equal(new[] { false, false, true, true }, control.Tabs.Select(t => t.OutOfBounds));
                var hidden = control.Tabs.Last();
                // Selecting a hidden tab moves it to the front, where it is in bounds.
                control.Select(hidden);
                Assert.Same(hidden, control.Tabs[0]);
                Assert.False(hidden.OutOfBounds);
            }
        }

        [Fact]
        public void TheCardShowsWhatTheScriptsComputed()
        {
            using (var form = Jv.StoredForm())
            {
                // The odds written here appear on the card as 4.0, 2.5 and 9.0.
                Jv.Add(Environment.GetEnvironmentVariable("JVLINK_DATA"), "0B30/" + Jv.Today + ".txt", Jv.O1(Jv.Today, "12131500", 40, 25, 90));
                var card = OpenRace(form, Jv.Today).Hashira;
                var rows = Rows(card);
                Assert.Equal(3, rows.Count);
                // Each row starts with 11 fixed columns, followed by five boxes per earlier race.
                Assert.Equal(new[] { "1", "1", "ウマ1", "牡4", "57.0kg", "騎手1", "4.0", "2人気", "480(+2)", "DM", "3位" }, rows[0].Take(11));
                Assert.Equal(new[] { "26.12.06 東京", "1着", "近い杯", "芝1600", "1:34.5", "26.11.29 東京", "2着", "遠い杯" }, rows[0].Skip(11).Take(8));
                // Horse 2 has one earlier race, 11 + 5 boxes, and horse 3 has none.
                Assert.Equal(11 + 5, rows[1].Length);
                Assert.Equal(11, rows[2].Length);
                // Exactly one box is pink, and it holds the lowest odds, 2.5.
                var favourite = card.Cells.SelectMany(c => c.AllBoxesForDrawing).Single(b => b.BackColor == Color.Pink);
                Assert.Equal("2.5", favourite.Text);
                Assert.Contains("DBRead", Log(form));

                using (var bitmap = new Bitmap(card.CanvasSize.Width, card.CanvasSize.Height))
                using (var g = Graphics.FromImage(bitmap))
                {
                    // An identity matrix maps card coordinates straight to bitmap pixels, so a
                    // point 2 pixels inside the favourite's box must be pink.
                    card.DrawUmabashira(g, new Matrix(), card.ClientRectangle, false, HashiraRenderType.Display);
                    var p = Point.Round(new PointF(favourite.Bounds.X + 2, favourite.Bounds.Y + 2));
                    Assert.Equal(Color.Pink.ToArgb(), bitmap.GetPixel(p.X, p.Y).ToArgb());
                    // Horse 3 ran no earlier race: its last cell holds no box, and the picture is white there.
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(bitmap.Width - 3, bitmap.Height - 3).ToArgb());
                }
            }
        }

        [Fact]
        public void ABrokenOrThrowingScriptIsLoggedAndTheRestIsDrawn()
        {
            using (var form = Jv.StoredForm())
            {
                var panel = OpenRace(form, Jv.Today);
                // Sorts before the shipped template, so it is the one used.
                var file = Path.Combine(Program.UIDir, "0test.xml");
                try
                {
                    // The first Init fails to compile and the second throws when run. In both
                    // cases each row still shows the fixed Near text and an empty Far.
                    foreach (var init in new[] { "Box.Text = ;", "throw new Exception(&quot;boom&quot;);" })
                    {
                        form.LogClear();
                        // The template has one cell with one row: a fixed Near text and the Far
                        // text under test.
                        File.WriteAllText(file, "<U><Cell Width='50' Height='20'><Row><Near Init=\"'固定'\"/><Far Init=\"" + init + "\"/></Row></Cell></U>");
                        panel.UpdateRace();
                        Assert.All(Rows(panel.Hashira), row => Assert.Equal(new[] { "固定", "" }, row));
                        // A compile error is logged with its source position, and a thrown
                        // exception with its message.
                        Assert.Contains(init.Contains("boom") ? "boom" : ".cs(4)", Log(form));
                    }
                }
                finally
                {
                    // Deleting in finally keeps a failed run from leaving a template that sorts
                    // first for later tests.
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void OddsAndResultsComeFromRealTimeFiles()
        {
            using (var form = Jv.StoredForm())
            {
                var dir = Environment.GetEnvironmentVariable("JVLINK_DATA");
                Jv.Add(dir, "0B30/" + Jv.Today + ".txt", Jv.O1(Jv.Today, "12131500", 35, 60, 21));
                Jv.Add(dir, "0B11/" + Jv.Today + ".txt", Jv.WH(Jv.Today, 470, 502, 488));
                Jv.Add(dir, "0B13/" + Jv.Today + ".txt", Jv.DM(Jv.Today, "13400", "13500", "13450"));
                var race = form.LoadRace(Jv.Today);
                // No payout file exists yet, so ShowResult only logs a message.
                form.ShowResult(race);
                Assert.Contains("払戻データがありません", Log(form));

                form.UpdateOdds(race);
                var horses = race.Horses;
                // Odds 35, 60 and 21 read as 3.5, 6.0 and 2.1, giving popularity 2, 3, 1.
                Assert.Equal(new[] { 3.5, 6.0, 2.1 }, horses.Select(h => Math.Round(h.GetOddsTansho(), 1)));
                Assert.Equal(new[] { 2, 3, 1 }, horses.Select(h => h.Ninki));
                Assert.Equal(new[] { 470, 502, 488 }, horses.Select(h => h.Weight));
                // -10 is 470 against horse 1's earlier 480.
                Assert.Equal(-10, horses[0].WeightDiff);
                // 13400, 13500 and 13450 rank 1, 3, 2, smallest first.
                Assert.Equal(new[] { 1, 3, 2 }, horses.Select(h => h.TimeMining.Order));

                // The result file holds a race record, one SE per horse and a payout record, and
                // the fourth SE argument matches the placings asserted next.
                Jv.Add(dir, "0B12/" + Jv.Today + ".txt", Jv.RA(Jv.Today, "7", "テスト杯"), Jv.SE(Jv.Today, 1, "7", 2, "0035", "1346"),
                    Jv.SE(Jv.Today, 2, "7", 3, "0060", "1347"), Jv.SE(Jv.Today, 3, "7", 1, "0021", "1345"), Jv.HR(Jv.Today));
                form.UpdateResult(race);
                Assert.Equal(new[] { 2, 3, 1 }, race.Horses.Select(h => h.GetPlacingOrder()));
                using (var paid = new PaidOut { jvra = race })
                {
                    // Designer controls are counted first, so only the labels PaidOut adds on Show
                    // for this race are read.
                    int designed = paid.Controls.Count;
                    paid.Show();
                    var texts = paid.Controls.OfType<Label>().Skip(designed).Select(l => l.Text).ToList();
                    // The first six labels describe the winning horse, number 3.
                    Assert.Equal(new[] { "1", "2", "03", "ウマ3", "騎手フル3", "1.34.5" }, texts.Take(6));
                    Assert.Contains("01-02", texts);
                    Assert.Contains("1,560", texts);
                    Assert.Contains("01-02-03", texts);
                }
            }
        }

        [Fact]
        public void VerticalTurnsTheCardAndTheScaleResizesIt()
        {
            using (var form = Jv.StoredForm())
            {
                var card = OpenRace(form, Jv.Today).Hashira;
                var size = card.CanvasSize;
                // Vertical mode swaps the canvas width and height.
                Jv.Call(form, "SetDisplayMode", Direction.Vertical);
                Assert.Equal(new Size(size.Height, size.Width), card.CanvasSize);
                // Scale 200 doubles both sides, and the control resizes to the canvas.
                Jv.Field<ToolStripScaleSelector>(form, "scaleSelector").Value = 200;
                Assert.Equal(new Size(2 * size.Height, 2 * size.Width), card.CanvasSize);
                Assert.Equal(card.CanvasSize, card.Size);
            }
        }
    }
}
