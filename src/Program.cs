/*
 * Starts the Windows Forms application only after two startup checks pass: a JVLink COM object can
 * be created, and the Data folder and its UI, Scripts, FreeHand and Fonts subfolders exist beside
 * the executable. If either check fails, it shows a warning box and returns without opening a
 * window. Otherwise it builds the shared regex_literal pattern and runs MainForm.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using JVDTLabLib;
using System.Runtime.Caching;
using System.Data.SQLite;

namespace Umashi
{
    static class Program
    {
        public static Regex regex_literal;
        [STAThread]
        static void Main()
        {
            // The created instance is discarded; constructing it only tests that the component is
            // available, and any exception ends startup.
            try {
                var jvlink = new JVDTLabLib.JVLink();
            } catch {
                MessageBox.Show("JVLinkがインストールされていません。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // KaimeDir and ScriptTempDir are not required here.
            if (!(Directory.Exists(DataDir) && Directory.Exists(UIDir) && Directory.Exists(ScriptDir) && Directory.Exists(FreeHandDir) && Directory.Exists(FontsDir))) {
                MessageBox.Show("正しくインストールされていません。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Matches a whole string wrapped in single quotes and captures the inner text, so
            // 'abc' gives group 1 abc; '' does not match because .+ needs a character.
            regex_literal = new Regex("^\'(.+)\'$");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
        /// <summary>
        /// Creates the folder when absent and returns the same path, so a caller can use it inline.
        /// </summary>
        static string DirReady(string dir)
        {
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            return dir;
        }
        /// <summary>
        /// Every path below is recomputed on each access, e.g. an executable in C:\App gives
        /// DataDir C:\App\Data.
        /// </summary>
        public static string AppDir { get { return Path.GetDirectoryName(Application.ExecutablePath); } }
        public static string DataDir { get { return Path.Combine(AppDir, "Data"); } }
        public static string UIDir { get { return Path.Combine(DataDir, "UI"); } }
        public static string ScriptDir { get { return Path.Combine(DataDir, "Scripts"); } }
        public static string ScriptTempDir { get { return Path.Combine(ScriptDir, "Temp"); } }
        public static string FreeHandDir { get { return Path.Combine(DataDir,"FreeHand"); } }
        public static string FontsDir { get { return Path.Combine(DataDir, "Fonts"); } }
        public static string KaimeDir { get { return Path.Combine(DataDir, "Kaime"); } }
        public static string ChikusekiFileName { get { return "JVData.db"; } }

        public static string JVLinkSID { get { return "YOUR_JVLINK_SID"; } }
    }
}
