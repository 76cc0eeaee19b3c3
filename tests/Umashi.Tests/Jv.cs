/*
 * Builds fixed-width Shift-JIS records by 1-based field position, writes them into fresh temp
 * folders that JVLINK_DATA points to, and drives the program's JVUpdate and MainForm over them.
 * Private members are reached by reflection through Call and Field. NewForm deletes the database
 * first, so each test starts from an empty store.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Umashi;

namespace Umashi.Tests
{
    /// <summary>
    /// Builds JV-Data records (positions of ../shared/jvdata-layout.txt) and stand-in folders, and
    /// runs the program's own data update over them.
    /// </summary>
    static class Jv
    {
        /// <summary>
        /// Only the first eight characters are read here, as each record's make field.
        /// </summary>
        public const string Today = "2026121305060411", Past1 = "2026120605060211", Past2 = "2026112905050811";
        static readonly Encoding ShiftJIS = Encoding.GetEncoding("Shift_JIS");

        static Jv()
        {
            // Sets the single-quoted-text pattern that InitBox and BuildScriptSource use to
            // recognise literal Init text.
            Program.regex_literal = new Regex("^\'(.+)\'$");
        }

        public static byte[] Rec(string spec, int length, string kubun, string make, params object[] fields)
        {
            var b = Enumerable.Repeat((byte)' ', length).ToArray();
            // The spec, kubun and make fields are put in front of the caller's (position, text)
            // pairs. A later pair overwrites an earlier one where they overlap, and text running
            // past the end throws.
            fields = new object[] { 1, spec, 3, kubun, 4, make }.Concat(fields).ToArray();
            for (int i = 0; i < fields.Length; i += 2)
            {
                var v = ShiftJIS.GetBytes((string)fields[i + 1]);
                Array.Copy(v, 0, b, (int)fields[i] - 1, v.Length);
            }
            // Every record ends in CRLF, which the JVLink reader splits records on.
            b[length - 2] = 13;
            b[length - 1] = 10;
            return b;
        }

        public static byte[] RA(string key, string kubun, string name, string jyoken = "999", string make = null)
        {
            return Rec("RA", 1272, kubun, make ?? key.Substring(0, 8), 12, key, 33, name, 573, name, 615, "A", 617, "13", 619, "A00", 622, "4",
                623, "000000000000" + jyoken, 698, "1600", 702, "0000", 706, "11", 708, "00", 874, "1540", 878, "0000", 884, "03", 888, "111");
        }

        public static byte[] SE(string key, int uma, string kubun, int place = 0, string odds = "0000", string time = "0000")
        {
            // Position 28 gets (uma+1)/2, for example 2 for horse 3. The codes at 31 and 297 match
            // UM(n) and KS(n), so horse n links to horse record n and jockey n.
            return Rec("SE", 555, kubun, key.Substring(0, 8), 12, key, 28, ((uma + 1) / 2).ToString(), 29, uma.ToString("D2"), 31, "20220000" + uma.ToString("D2"),
                41, "ウマ" + uma, 79, "1", 83, "04", 289, "570", 297, "0100" + uma, 307, "騎手" + uma, 323, "0", 325, "480", 328, "+", 329, "002", 332, "0",
                333, place.ToString("D2"), 335, place.ToString("D2"), 339, time, 343, "1  ", 360, odds, 364, place.ToString("D2"), 391, "345", 532, "+000", 553, "2");
        }

        public static byte[] HR(string key)
        {
            return Rec("HR", 719, "2", key.Substring(0, 8), 12, key, 103, "01000000350", 142, "01000000150", 155, "02000000210",
                207, "12000000500", 246, "0102000001560", 294, "0102000000480", 454, "0102000002890", 550, "010203000004560", 604, "010203000023450");
        }

        public static byte[] KS(int n) { return Rec("KS", 4173, "1", "20261201", 12, "0100" + n, 17, "0", 42, "騎手フル" + n, 140, "騎手" + n, 230, "0", 231, "1"); }

        public static byte[] UM(int n) { return Rec("UM", 1577, "1", "20261201", 12, "20220000" + n.ToString("D2"), 22, "0", 47, "ウマ" + n, 205, "HN000001"); }

        public static byte[] HN(string id, string name) { return Rec("HN", 245, "1", "20261201", 12, id, 39, name); }

        /// <summary>
        /// odds[i] is horse i+1's win odds (×10, 4 digits); its popularity is its rank.
        /// </summary>
        public static byte[] O1(string key, string happyo, params int[] odds)
        {
            // Popularity is one plus the count of lower odds: odds 40, 25, 90 give 2, 1, 3.
            var f = odds.SelectMany((o, i) => new object[] { 44 + 8 * i, (i + 1).ToString("D2") + o.ToString("D4") + (odds.Count(x => x < o) + 1).ToString("D2"),
                268 + 12 * i, (i + 1).ToString("D2") + "0011" + "0015" + "01" });
            return Rec("O1", 962, "1", key.Substring(0, 8), new object[] { 12, key, 28, happyo }.Concat(f).ToArray());
        }

        /// <summary>
        /// times[i] is horse i+1's predicted time as m ss.ss digits, e.g. "13450".
        /// </summary>
        public static byte[] DM(string key, params string[] times)
        {
            // Each horse's entry is 15 bytes: number, the five time digits and a fixed tail.
            return Rec("DM", 303, "1", key.Substring(0, 8), new object[] { 12, key }.Concat(times.SelectMany((t, i) => new object[] { 32 + 15 * i, (i + 1).ToString("D2") + t + "00500050" })).ToArray());
        }

        public static byte[] TM(string key, params string[] scores)
        {
            return Rec("TM", 141, "1", key.Substring(0, 8), new object[] { 12, key }.Concat(scores.SelectMany((s, i) => new object[] { 32 + 6 * i, (i + 1).ToString("D2") + s })).ToArray());
        }

        public static byte[] WH(string key, params int[] weights)
        {
            return Rec("WH", 847, "1", key.Substring(0, 8), new object[] { 12, key, 28, "12131400" }.Concat(weights.SelectMany((w, i) => new object[] { 36 + 45 * i, (i + 1).ToString("D2"), 74 + 45 * i, w.ToString("D3") + "-010" })).ToArray());
        }

        /// <summary>
        /// Writes files (path below the folder, records) into a new folder and points the stand-in at it.
        /// </summary>
        public static string Folder(params (string path, byte[][] records)[] files)
        {
            // A new folder per call keeps each test's files apart; JVLINK_DATA then points the
            // JVLink reader at it.
            var dir = Path.Combine(Path.GetTempPath(), "jv" + Guid.NewGuid().ToString("N"));
            foreach (var f in files) Add(dir, f.path, f.records);
            Environment.SetEnvironmentVariable("JVLINK_DATA", dir);
            return dir;
        }

        public static void Add(string dir, string path, params byte[][] records)
        {
            var file = Path.Combine(dir, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // A file is its records joined back to back.
            File.WriteAllBytes(file, records.SelectMany(r => r).ToArray());
        }

        /// <summary>
        /// Three horses today; horse 1 ran both earlier races, horse 2 the nearer one.
        /// </summary>
        public static string StandardFolder()
        {
            return Folder(
                ("RACE/20261210120000.txt", new[] {
                    RA(Past2, "7", "遠い杯"), SE(Past2, 1, "7", 2, "0050", "1350"),
                    RA(Past1, "7", "近い杯"), SE(Past1, 1, "7", 1, "0035", "1345"), SE(Past1, 2, "7", 2, "0041", "1347"), HR(Past1),
                    RA(Today, "2", "テスト杯", make: "20261210"), SE(Today, 1, "2"), SE(Today, 2, "2"), SE(Today, 3, "2"), O1(Today, "12121500", 40, 25, 90) }),
                ("DIFF/20261210120000.txt", new[] { KS(1), KS(2), KS(3), UM(1), UM(2), UM(3), HN("HN000001", "ハハウマ") }),
                ("MING/20261211120000.txt", new[] { DM(Today, "13480", "13420", "13460"), TM(Today, "0700", "0800", "0900") }));
        }

        /// <summary>
        /// The update button of JVUpdate with the stored-data routine, as the main window's menu sets it up.
        /// </summary>
        public static JVUpdate Update(MainForm form, params string[] specs)
        {
            var dialog = new JVUpdate { jvdb = form.GetDB(JVDB.ConnectionUsage.All), ParentForm = form, DataSpecs = specs };
            dialog.UpdateRoutine = dialog.DataSetup;
            // Refreshes the main window's day list after each spec finishes, as the menu does.
            dialog.FinishDataSpecUpdated += spec => form.UpdateRaceDays();
            // The private click handler is invoked with a null sender.
            Call(dialog, "buttonUpdate_Click", null, EventArgs.Empty);
            return dialog;
        }

        /// <summary>
        /// The main window on an empty Data/JVData.db beside the test run.
        /// </summary>
        public static MainForm NewForm()
        {
            // Deletes the database together with any side files whose names start with JVData.db.
            foreach (var f in Directory.GetFiles(Program.DataDir, "JVData.db*")) File.Delete(f);
            return new MainForm();
        }

        public static MainForm StoredForm()
        {
            var form = NewForm();
            StandardFolder();
            // BLOD is left out, so no HN table data comes from this setup.
            Update(form, "RACE", "DIFF", "MING");
            return form;
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Scalar(MainForm form, string sql)
        {
            // Only the command is disposed; the connection belongs to the form's database object.
            using (var cmd = form.GetDB(JVDB.ConnectionUsage.All).GetConnection().CreateCommand())
            {
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }
    }
}
