// STAND-IN for JV-Link (the JVDTLabLib.JVLink COM component, which downloads JV-Data from the
// JRA-VAN servers on Windows). Neither can be had here, so this class serves JV-Data files from a
// folder on this machine, named by the environment variable JVLINK_DATA:
//   stored data    <dir>/<SPEC>/<14-digit timestamp>[anything].txt
//   real-time data <dir>/<SPEC>/<key>.txt
// Files are Shift-JIS, one record per CRLF-ended line. Only the members the program calls exist.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace JVDTLabLib
{
    public class JVLink
    {
        static string ChosenDir;
        Queue<string> Files = new Queue<string>();
        int FileCount;
        byte[] Current;
        int Pos;

        /// <summary>
        /// The chosen folder, else JVLINK_DATA; "" when neither is set, which holds no files.
        /// </summary>
        string DataDir { get { return ChosenDir ?? Environment.GetEnvironmentVariable("JVLINK_DATA") ?? ""; } }

        public int JVInit(string sid)
        {
            return string.IsNullOrEmpty(sid) ? -101 : 0;
        }

        /// <summary>
        /// Lets the user choose the data folder for this process.
        /// </summary>
        public int JVSetUIProperties()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = DataDir })
            {
                if (dialog.ShowDialog() == DialogResult.OK) ChosenDir = dialog.SelectedPath;
            }
            return 0;
        }

        public int JVOpen(string dataspec, string fromtime, int option, ref int readcount, ref int downloadcount, out string lastfiletimestamp)
        {
            lastfiletimestamp = "";
            var taken = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 4 <= dataspec.Length; i += 4)
            {
                var dir = Path.Combine(DataDir, dataspec.Substring(i, 4));
                if (DataDir == "" || !Directory.Exists(dir)) continue;
                foreach (var f in Directory.GetFiles(dir, "*.txt"))
                {
                    var stamp = Path.GetFileName(f);
                    if (stamp.Length < 14 || !stamp.Take(14).All(char.IsDigit)) continue;
                    stamp = stamp.Substring(0, 14);
                    if (string.CompareOrdinal(stamp, fromtime) > 0) taken.Add(new KeyValuePair<string, string>(stamp, f));
                }
            }
            if (taken.Count == 0) return -1;
            taken = taken.OrderBy(t => t.Key, StringComparer.Ordinal).ThenBy(t => t.Value, StringComparer.Ordinal).ToList();
            Start(taken.Select(t => t.Value));
            readcount = downloadcount = FileCount;
            lastfiletimestamp = taken.Last().Key;
            return 0;
        }

        public int JVRTOpen(string dataspec, string key)
        {
            var f = Path.Combine(DataDir, dataspec, key + ".txt");
            if (DataDir == "" || !File.Exists(f)) return -1;
            Start(new[] { f });
            return 0;
        }

        void Start(IEnumerable<string> files)
        {
            Files = new Queue<string>(files);
            FileCount = Files.Count;
            Current = null;
        }

        /// <summary>
        /// Every file is local, so all are ready at once.
        /// </summary>
        public int JVStatus()
        {
            return FileCount;
        }

        /// <summary>
        /// Gives the next record with its CRLF and returns its length; -1 once after each file, 0
        /// after the last.
        /// </summary>
        public int JVGets(ref object buff, int size, out string filename)
        {
            filename = "";
            if (Current == null)
            {
                if (Files.Count == 0) return 0;
                filename = Files.Peek();
                Current = File.ReadAllBytes(Files.Dequeue());
                Pos = 0;
            }
            if (Pos >= Current.Length)
            {
                Current = null;
                return -1;
            }
            int end = Pos;
            while (end < Current.Length && !(Current[end] == '\n' && end > Pos && Current[end - 1] == '\r')) end++;
            var record = new byte[Math.Min(end + 1, Current.Length) - Pos];
            Array.Copy(Current, Pos, record, 0, record.Length);
            Pos += record.Length;
            buff = record;
            return record.Length;
        }

        public void JVSkip()
        {
            Current = null;
        }

        public int JVClose()
        {
            Files.Clear();
            Current = null;
            return 0;
        }
    }
}
