/*
 * Runs JRA-VAN data retrieval through JVLink and stores the records in the local SQLite-backed
 * JVDB. buttonUpdate_Click calls UpdateRoutine once for each entry in DataSpecs. DataSetup and
 * DataThisWeek fit that delegate: each opens JVLink, waits for downloads, reads records with
 * JVGets and hands each one to StoreData, which builds the matching JV* object and saves or
 * deletes it. The Busy flag is shared by the update loops and the close paths: clearing it from
 * the close button or from window closing makes the running loop stop at its next poll. Done then
 * decides the dialog result, and GetFromTime/SetFromTime keep a per-spec timestamp so later setup
 * runs fetch only newer data.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SQLite;

namespace Umashi
{
    partial class JVUpdate : Form
    {
        /// <summary>
        /// 読込対象のJVDB
        /// </summary>
        public JVDB jvdb;
        /// <summary>
        /// From where it is called.
        /// </summary>
        public MainForm ParentForm;

        /// <summary>
        /// Called synchronously once per spec. A result of -2 or lower (for example -10000 on
        /// cancel) stops the remaining specs and leaves Done false, while -1 (no data) and 0 let
        /// the loop continue.
        /// </summary>
        public Func<String, int> UpdateRoutine;

        /// <summary>
        /// Enumerated in order by buttonUpdate_Click whenever UpdateRoutine is set, so it must be
        /// non-null then or the foreach throws.
        /// </summary>
        public string[] DataSpecs;

        /// <summary>
        /// Copied into the checkbox at load and, when true, starts the update from inside the Load
        /// handler.
        /// </summary>
        public bool AutoStart;
        /// <summary>
        /// When the whole run succeeds, setting DialogResult to OK closes a modally shown form
        /// without user action.
        /// </summary>
        public bool AutoClose;

        /// <summary>
        /// Raised after every spec whose routine returned above -2, so a spec with no new data (-1)
        /// also triggers it.
        /// </summary>
        public delegate void FinishDataSpecUpdatedHandler(string DataSpec);
        public event FinishDataSpecUpdatedHandler FinishDataSpecUpdated;

        /// <summary>
        /// True only while buttonUpdate_Click is running. The download and read loops poll it after
        /// Application.DoEvents, and the spec loop checks it before each spec, so clearing it acts
        /// as a cancel request.
        /// </summary>
        private bool Busy;
        /// <summary>
        /// Result of the last update run. A false value keeps the update buttons enabled and makes
        /// closing report Cancel.
        /// </summary>
        private bool Done;
        /// <summary>
        /// Set at load from the presence of a marker file. When true, each update run dumps every
        /// raw record to DebugRawFile.
        /// </summary>
        private bool DebugMode;
        /// <summary>
        /// Open only for the length of one update run. StoreData writes to it when non-null, and
        /// the click handler disposes it and nulls it afterwards.
        /// </summary>
        private FileStream DebugRawFile;

        public JVUpdate()
        {
            InitializeComponent();
        }

        #region ログの出力に関する定義
        /// <summary>
        /// 改行付きのログ出力
        /// </summary>
        /// <param name="message">Message.</param>
        public void Log(string message)
        {
            // Appends CRLF, because the multiline TextBox needs Windows line breaks to start a new
            // line.
            InternalLog(message + "\r\n");
        }
        /// <summary>
        /// 改行なしのログ出力
        /// </summary>
        /// <param name="message">Message.</param>
        public void LogNR(string message)
        {
            // Lets a step print its label and finish the same line later, for example the download
            // count followed by "完了".
            InternalLog(message);
        }
        /// <summary>
        /// 改行付きformattedログ出力
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void Log(string format, params object[] args)
        {
            // Formats the message first and then appends CRLF, so braces in the finished message
            // are not formatted a second time.
            InternalLog(string.Format("{0}\r\n", string.Format(format, args)));
        }
        /// <summary>
        /// 改行なしformattedログ出力
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void LogNR(string format, params object[] args)
        {
            InternalLog(string.Format(format, args));
        }
        /// <summary>
        /// Logっぽい物から呼ばれる関数
        /// </summary>
        /// <param name="line"></param>
        private void InternalLog(String line)
        {
            // All callers run on the UI thread, including the long loops, because they use
            // Application.DoEvents and no worker thread, so touching the control directly is
            // allowed here.
            textBoxLog.AppendText(line);
        }
        #endregion

        /// <summary>
        /// JVUpdate open
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void JVUpdate_Load(object sender, EventArgs e)
        {
            // The check happens once per form load, so creating or deleting the marker file takes
            // effect only on the next opening.
            DebugMode = File.Exists(Path.Combine(Program.DataDir, "DebugMode"));

            // なんとなく。緩いチェック
            if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
            { // 木曜日。例の時間帯に中途半端なデータ （「当週」データ）が取れてしまう
                textBoxLog.AppendText("木曜日は当週データが不完全なため正しい馬柱が表示されない場合がございます。\r\n");
            }

            // Setting Checked raises CheckedChanged when the value differs, which writes the same
            // value back into the saved settings.
            checkBoxAutoUpdate.Checked = AutoStart;

            // The form is shown before a possible auto start, because the update runs
            // synchronously inside Load and the window would otherwise stay hidden until it
            // finished.
            Show();

            if (AutoStart)
            {
                // Calls the click handler directly, so auto start follows exactly the same path as
                // a manual click.
                buttonUpdate_Click(sender,e);
            }
        }


        /// <summary>
        /// Update開始
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled because Application.DoEvents in the loops would otherwise
            // let a second click start a nested run or open the JVLink settings mid-update.
            buttonUpdate.Enabled = false;
            buttonConfigJVLink.Enabled = false;
            // Set before any spec runs, so the first poll inside the routine sees the run as
            // active.
            Busy = true;

            // The close button stays enabled during the run and is relabelled because it now only
            // clears Busy.
            buttonClose.Text = "中断";

            if (DebugMode)
            {
                String f = Path.Combine(Program.DataDir, "DebugRaw");
                // FileMode.Create truncates the file, so the dump holds only the records of the
                // latest run.
                DebugRawFile = new FileStream(f, FileMode.Create);
            }

            if (UpdateRoutine != null)
            {
                // Starts true and is cleared by the first abort code or by a cancel between specs.
                // If UpdateRoutine is null, the previous Done value is kept.
                Done = true;

                // Specs run strictly one after another, because each routine blocks until its
                // JVLink session is closed.
                foreach (string DataSpec in DataSpecs)
                {
                    // Catches a cancel that arrived between specs, for example during
                    // FinishDataSpecUpdated handlers, before the next JVLink session opens.
                    if (!Busy)
                    {
                        Done = false;
                        break;
                    }

                    int ret = UpdateRoutine(DataSpec);

                    // Only codes of -2 and lower abort. -1 from JVOpen means nothing to fetch, so
                    // that spec counts as finished.
                    if (ret <= -2)
                    {
                        Done = false;
                        break;
                    }

                    if (FinishDataSpecUpdated !=null)
                    {
                        FinishDataSpecUpdated(DataSpec);
                    }
                }
            }

            // Cleared before the result is evaluated, so a later close click is treated as a close
            // rather than a cancel.
            Busy = false;

            // Reset so the bar does not stay full or partly filled after the run.
            progressBar1.Value = 0;

            // The debug dump is closed even after an abort, so the file is complete and no longer
            // locked.
            if (DebugRawFile != null)
            { 
                DebugRawFile.Dispose();
                DebugRawFile = null;
            }

            // On success the update and JVLink buttons stay disabled, so the same data cannot be
            // fetched twice in one opening. On failure they are re-enabled to allow a retry.
            if (Done)
            { 
                Log("完了しました。");

                if (AutoClose)
                {
                    // Setting DialogResult on a modal form closes it, and FormClosing then runs
                    // with Busy already false.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            else
            { 
                buttonUpdate.Enabled = true;
                buttonConfigJVLink.Enabled = true;
            }
            buttonClose.Text = "閉じる";

        }
 
        /// <summary>
        /// 閉じるボタン押下
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // While busy this only clears the flag and returns. The form stays open until the
            // running loop notices, logs "キャンセル" and returns -10000, which ends the spec loop.
            if (Busy)
            { // 処理中
                Busy = false;
                return;
            }
            // A finished run reports OK and any other state reports Cancel, so the caller can tell
            // whether data was fully updated.
            if (Done)
            { // 完了した
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            { // 終了した。
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// JVUpdate Form Close (from Windows button)
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void JVUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Mirrors the close button when the window is closed by other means: during a run it
            // clears Busy so the polling loops stop at their next check.
            if (Busy)
            { // 処理中
                Busy = false;
                return;
            }
            // Outside a run, the dialog result is set from Done in the same way as the close
            // button.
            if (Done)
            { // 完了した
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            { // 終了した。
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Only RA, SE and HR records carry this key, taken as the 16-character field at position
        /// 12. Every other record type yields null.
        /// </summary>
        private static string GetRaceKey(Byte[] buff)
        {
            String sRecordSpec = JVData_Struct.MidB2S(buff, 1, 2);
            if (sRecordSpec == "RA" || sRecordSpec == "SE" || sRecordSpec == "HR")
            {
                return JVData_Struct.MidB2S(buff, 12, 16);
            }
            return null;
        }

        /// <summary>
        /// Only SE records yield this key, the 10-character field at position 31. Everything else
        /// returns null.
        /// </summary>
        private static string GetBloodKey(Byte[] buff)
        {
            String sRecordSpec = JVData_Struct.MidB2S(buff, 1, 2);
            if (sRecordSpec == "SE")
            {
                return JVData_Struct.MidB2S(buff, 31, 10);
            }
            return null;
        }

        /// <summary>
        /// 取得開始日時YYYYMMDDhhmmss
        /// データ種別の取得クエリを発行して取得開始日時を取得する
        /// </summary>
        /// <param name="dataspec"></param>
        /// <param name="bFirst"></param>
        /// <returns></returns>
        private string GetFromTime(string dataspec, ref bool bFirst)
        {

            // Default start point when no timestamp is stored. DIFF and BLOD start from a
            // timestamp of zeros instead.
            string FromTime = "20010101000000";
            if ((dataspec == "DIFF") || (dataspec == "BLOD"))
            {
                FromTime = "00000000000000";
            }
            // Set to true here and cleared only when a stored timestamp is found, so any lookup
            // failure also counts as a first retrieval.
            bFirst = true;

            try
            { 
                // Runs the prepared FindFromTime query with the spec as its only parameter. A null
                // scalar means no row exists, and the default start time is kept.
                SQLiteCommand cmd = jvdb.GetCommand("FindFromTime");
                cmd.Parameters[0].Value = dataspec;
                string data = (String)cmd.ExecuteScalar();
                if (data != null)
                { // 発見。これは差分更新。
                    FromTime = data;
                    bFirst = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The caller then continues with the default timestamp and
                // bFirst true.
                Log(ex.Message);
            }
            return FromTime;
        }
        /// <summary>
        /// データベースの取得開始日時を設定する
        /// これを用いて、差分データを取得する
        /// </summary>
        /// <param name="dataspec"></param>
        /// <param name="fromtime"></param>
        private void SetFromTime(string dataspec, string fromtime)
        {
            try
            {
                // Works as an upsert. When the UPDATE changes zero rows because the spec has no
                // row yet, the same two values are inserted instead.
                SQLiteCommand cmd = jvdb.GetCommand("UpdateFromTime");
                cmd.Parameters[0].Value = dataspec;
                cmd.Parameters[1].Value = fromtime;
                int ret = cmd.ExecuteNonQuery();
                if (ret == 0)
                {
                    cmd = jvdb.GetCommand("InsertFromTime");
                    cmd.Parameters[0].Value = dataspec;
                    cmd.Parameters[1].Value = fromtime;
                    ret = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the next setup run starts again from the
                // previously stored timestamp.
                Log(ex.Message);
            }

        }

        /// <summary>
        /// データ解析振り分け
        /// 戻り値は True の時 「対象データ」 である
        /// </summary>
        /// <param name="buff">Buff.</param>
        private bool StoreData(Byte[] buff)
        {
            // Every record is dumped before dispatch, including types StoreData does not handle.
            if (DebugRawFile != null)
            { 
                DebugRawFile.Write(buff, 0, buff.Length);
            }

            // The record type sits in the two characters at position 1 and the data kind in the
            // one character at position 3. In every handled branch, a data kind of "0" deletes the
            // stored row and any other value saves it.
            String RecordSpec = JVData_Struct.MidB2S(buff, 1, 2);
            String DataKubun = JVData_Struct.MidB2S(buff, 3, 1);
            if (RecordSpec == "RA")
            { // レース詳細
                // RA first loads the existing row by its race key and then overlays the new raw
                // bytes, so the save updates that row.
                JVRA Obj = new JVRA(ParentForm);
                Obj.Load(JVData_Struct.MidB2S(buff, 12, 16));
                Obj.UpdateRaw(buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "SE")
            { // 出走データ
                // SE is loaded by both race key and blood key. Neither key is null here because
                // the record type is already known to be SE.
                JVSE Obj = new JVSE(ParentForm);
                Obj.Load(GetRaceKey(buff), GetBloodKey(buff));
                Obj.UpdateRaw(buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "HR")
            { // 払戻し
                // The remaining types are built directly from the raw buffer without loading an
                // existing row first.
                JVHR Obj = new JVHR(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "HN")
            { // 馬名
                JVHN Obj = new JVHN(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "UM")
            { // 馬基本情報
                JVUM Obj = new JVUM(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }

            else if (RecordSpec == "KS")
            { // 騎手基本情報
                JVKS Obj = new JVKS(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }

            else if (RecordSpec == "O1")
            { // オッズ１（単勝・複勝・枠連）
                JVO1 Obj = new JVO1(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "O2")
            { // オッズ２（馬連）
                JVO2 Obj = new JVO2(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "O3")
            { // オッズ３（ワイド）
                JVO3 Obj = new JVO3(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "O4")
            { // オッズ４（馬単）
                JVO4 Obj = new JVO4(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "O5")
            { // オッズ５（三連複）
                JVO5 Obj = new JVO5(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "O6")
            { // オッズ６（三連単）
                JVO6 Obj = new JVO6(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "H1")
            { // 票数１（単勝・複勝・枠連）
                JVH1 Obj = new JVH1(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "H6")
            { // 票数６（三連単）
                JVH6 Obj = new JVH6(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "YS")
            { // 開催スケジュール
                JVYS Obj = new JVYS(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "TM")
            { // タイム型データマイニング予想
                JVTM Obj = new JVTM(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else if (RecordSpec == "DM")
            { // 対戦型データマイニング予想
                JVDM Obj = new JVDM(ParentForm, buff);
                if (DataKubun == "0")
                {
                    Obj.Delete();
                }
                else
                {
                    Obj.Save();
                }
            }
            else
            { // それ以外。とてもつまらないデータ？
                // Unhandled record types return false, so the reader advances the progress bar and
                // calls JVSkip.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setup/蓄積系
        /// </summary>
        /// <param name="datatype"></param>
        /// <returns></returns>
        public int DataSetup(String datatype)
        {
            // Each call creates and initialises its own JVLink. A negative JVInit result is
            // returned at once, before the try, so no JVClose is attempted.
            JVDTLabLib.JVLink jvlink;
            int ret;

            Log("蓄積データ：{0}", datatype);

            bool bFirst = true;
            // A stored timestamp turns the run into a differential update and clears bFirst.
            string fromtime = GetFromTime(datatype, ref bFirst);

            jvlink = new JVDTLabLib.JVLink();
            ret = jvlink.JVInit(Program.JVLinkSID);
            if (ret < 0)
            {
                Log("{0}: JVInit()={1}", datatype, ret);
                return ret;
            }

            int TotalReadCount, TotalDownloadCount;
            string LastFileTimestamp;

            // The connection is taken before the JVOpen attempt because the read phase wraps all
            // stores in one transaction on it.
            SQLiteConnection conn = jvdb.GetConnection();
            try
            {
                TotalReadCount = 0;
                TotalDownloadCount = 0;
                // The option passed to JVOpen depends only on bFirst: 4 when no timestamp was
                // stored, 1 otherwise.
                ret = jvlink.JVOpen(datatype, fromtime, bFirst ? 4 : 1,
                                        ref TotalReadCount, ref TotalDownloadCount, out LastFileTimestamp);
                // -1 is passed back unchanged. The caller treats it as non-fatal, and the finally
                // block still closes JVLink.
                if (ret == -1)
                { // 該当なし
                    Log("{0}: 更新データなし", datatype);
                    return ret;
                }
                else if (ret < 0)
                { // 異常終了
                    Log("{0}: エラー: JVOpen()={1}", datatype, ret);
                    return ret;
                }

                // File readを開始
                if (TotalDownloadCount > 0)
                {
                    progressBar1.Minimum = 0;
                    progressBar1.Maximum = TotalDownloadCount;
                    progressBar1.Value = 0;

                    LogNR("{0}: ダウンロード({1}) ... ", datatype, TotalDownloadCount);
                    while (true)
                    {
                        ret = jvlink.JVStatus();
                        if (ret < 0)
                        {
                            Log("{0}: エラー: JVStatus()={1}", datatype, ret);
                            return ret;
                        }
                        if (ret == TotalDownloadCount)
                        { // 完了
                            break;
                        }
                        if (!Busy)
                        { // 中断
                            Log("キャンセル");
                            // Returns without closing the transaction path because that has not
                            // started yet. JVClose still runs in the outer finally, and -10000
                            // stops the remaining specs.
                            return -10000;
                        }
                        progressBar1.Value = ret;
                        System.Threading.Thread.Sleep(50);
                        Application.DoEvents();
                    }
                    progressBar1.Value = TotalDownloadCount;

                    Log("完了");
                }

                // The read bar moves only on file switches and skipped records, so it counts
                // through files rather than stored records.
                progressBar1.Minimum = 0;
                progressBar1.Maximum = TotalReadCount;
                progressBar1.Value = 0;

                LogNR("{0}: 登録({1}) ... ", datatype, TotalReadCount);
                // All records of this spec are stored inside one transaction, so a JVGets error
                // can undo the whole batch.
                SQLiteTransaction transaction = conn.BeginTransaction();
                try
                {
                    Boolean bError = false;
                    String FileName;
                    Object obuff; // object型じゃないとデータを受け取れないかも
                    while (true)
                    {
                        // A fresh empty array is passed on each call. JVGets returns the byte
                        // count, and the array is resized to it, for example trimmed to 555 bytes
                        // when 555 is returned.
                        obuff = new Byte[0] { };
                        ret = jvlink.JVGets(ref obuff, 110000, out FileName);
                        if (ret == 0)
                        { // End of File
                            break;
                        }
                        if (ret == -1)
                        { // ファイルの切り替わり
                            progressBar1.Value++;
                            continue;
                        }
                        if (ret < -1)
                        { // Error
                            Log("{0}: エラー: JVGets()={1}", datatype, ret);
                            bError = true;
                            break;
                        }

                        if (!Busy)
                        { // 中断
                            Log("キャンセル");
                            // Cancelling here returns before Commit, and the finally block
                            // disposes the uncommitted transaction.
                            return -10000;
                        }

                        byte[] buff = (Byte[])obuff;
                        Array.Resize(ref buff, ret);

                        if (!StoreData(buff))
                        {
                            progressBar1.Value++;
                            // Called only for records StoreData did not handle.
                            jvlink.JVSkip();
                        }


                        // Lets the close button's click run so a cancel can clear Busy during a
                        // long read.
                        Application.DoEvents();
                    }
                    // On a JVGets error, ret still holds that code (below -1), which is returned
                    // and stops the remaining specs.
                    if (bError)
                    { // エラー終了
                        transaction.Rollback();
                    }
                    else
                    {
                        Log("完了");
                        transaction.Commit();     // コミット
                    }

                    // データベースに最終更新日を保存
                    if (!bError)
                    {
                        // Saved only after a successful commit. The next GetFromTime then returns
                        // this timestamp and bFirst becomes false.
                        SetFromTime(datatype, LastFileTimestamp);
                    }

                }
                finally
                {
                    if (transaction != null)
                        transaction.Dispose();
                }
            }
            finally
            { 
                // JVLinkから切断
                int iRet = jvlink.JVClose();
                // A JVClose failure is only logged and does not change the returned code.
                if (iRet < 0)
                {
                    Log("{0}: JVClose()={1}", datatype, iRet);
                }
            }

            // Returns 0 after a normal end of data, or the JVGets error code.
            return ret;
        }

        /// <summary>
        /// Setup/当週系
        /// </summary>
        /// <param name="datatype"></param>
        /// <returns></returns>
        public int DataThisWeek(String datatype)
        {
            // Unlike DataSetup, this always starts from a timestamp of zeros with option 2, uses
            // no transaction and stores no timestamp afterwards.
            JVDTLabLib.JVLink jvlink;
            int ret;

            Log("今週データ：{0}", datatype);

            jvlink = new JVDTLabLib.JVLink();
            ret = jvlink.JVInit(Program.JVLinkSID);
            if (ret < 0)
            {
                Log("{0}: JVInit()={1}", datatype, ret);
                return ret;
            }

            try
            { 
                // 当週データへアクセス
                int TotalCount, TotalDownloadCount;
                string LastFileTimestamp;
                TotalCount = 0;
                TotalDownloadCount = 0;
                ret = jvlink.JVOpen(datatype, "00000000000000", 2,
                                        ref TotalCount, ref TotalDownloadCount, out LastFileTimestamp);
                if (ret == -1)
                { // 該当なし
                    Log("{0}: 更新データなし", datatype);
                    return ret;
                }
                else if (ret < 0)
                { // 異常終了
                    Log("{0}: エラー: JVOpen()={1}", datatype, ret);
                    return ret;
                }

                // File readを開始
                if (TotalDownloadCount > 0)
                {
                    progressBar1.Minimum = 0;
                    // The maximum is one above the file count, and the bar is set to that value
                    // after the loop so it shows as full.
                    progressBar1.Maximum = TotalDownloadCount + 1;
                    progressBar1.Value = 0;

                    LogNR("{0}: ダウンロード({1}) ... ", datatype, TotalDownloadCount);
                    while (true)
                    {
                        ret = jvlink.JVStatus();
                        if (ret < 0)
                        {
                            Log("{0}: エラー: JVStatus()={1}", datatype, ret);
                            return ret;
                        }
                        if (ret == TotalDownloadCount)
                        { // 完了
                            break;
                        }
                        if (!Busy)
                        { // 中断
                            Log("キャンセル");
                            return -10000;
                        }
                        progressBar1.Value = ret;
                        System.Threading.Thread.Sleep(50);
                        Application.DoEvents();
                    }
                    progressBar1.Value = TotalDownloadCount + 1;

                    Log("完了");
                }

                progressBar1.Minimum = 0;
                progressBar1.Maximum = TotalCount;
                progressBar1.Value = 0;

                LogNR("{0}: 登録中({1}) ... ", datatype, TotalCount);
                // Without a transaction, records stored before an error or a cancel remain in the
                // database.
                bool bError = false;
                String FileName;
                Object obuff; // object型じゃないとデータを受け取れないかも
                while (true)
                {
                    obuff = new Byte[0] { };
                    ret = jvlink.JVGets(ref obuff, 110000, out FileName);
                    if (ret == 0)
                    { // End of File
                        break;
                    }
                    if (ret == -1)
                    { // ファイルの切り替わり
                        progressBar1.Value++;
                        continue;
                    }
                    if (ret < -1)
                    { // Error
                        bError = true;
                        Log("{0}: エラー: JVGets()={1}", datatype, ret);
                        break;
                    }

                    if (!Busy)
                    { // 中断
                        Log("キャンセル");
                        return -10000;
                    }

                    Byte[] buff = (Byte[])obuff;
                    Array.Resize(ref buff, ret);

                    if (!StoreData(buff))
                    {
                        progressBar1.Value++;
                        jvlink.JVSkip();
                    }


                    Application.DoEvents();
                }
                // An error has already been logged, so "完了" is written only on a clean end.
                if (!bError)
                {
                    Log("完了");
                }
            }
            finally
            {
                // JVLinkから切断
                int iRet = jvlink.JVClose();
                if (iRet < 0)
                {
                    Log("{0}: エラー: JVClose()={1}", datatype, iRet);
                }
            }

            // Returns 0 at a normal end, or the JVGets error code, which stops the remaining specs
            // when -2 or lower.
            return ret;
        }

        /// <summary>
        /// 自動更新チェックボックスがクリックされた
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void checkBoxAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Saved immediately on every change, including the programmatic change made at load.
            Properties.Settings.Default.AutoStart = checkBoxAutoUpdate.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// JVLinkの設定ボタンが押された
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void buttonConfigJVLink_Click(object sender, EventArgs e)
        {
            JVDTLabLib.JVLink jvlink;
            int ret;

            jvlink = new JVDTLabLib.JVLink();
            // A separate JVLink instance is initialised just for the settings call, and a negative
            // result ends the handler after logging.
            ret = jvlink.JVInit(Program.JVLinkSID);
            if (ret < 0)
            {
                Log("JVInit()={0}", ret);
                return;
            }
            // Only a negative return value is logged, and nothing else is done with the result.
            ret = jvlink.JVSetUIProperties();
            if (ret < 0)
            {
                Log("JVSetUIProperties()={0}", ret);
                return;
            }
        }
    }
}
