/*
 * Keeps one fixed-length raw record together with its parsed form T and stores it through named
 * SQLite commands. A subclass supplies the record length, Key and a QueryKey suffix. Prefixing
 * that suffix with Find, Delete, Insert or Update picks the prepared command from the form's
 * database, and values bind to its parameters by position. Load and the DB constructor both pass
 * bytes through UpdateRaw, which keeps the buffer with the greatest compare key and reparses T
 * from it.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Umashi {
internal abstract class JVBase<T> where T : JVData_Struct.IJVData, new() {
  public byte[] Raw; // ヘッダ含む全データ
  public MainForm form;
  protected T ParsedData; // パース済みデータ

  protected abstract int RawLength { get; }
  public abstract string Key { get; }
  protected abstract string QueryKey { get; }

  public JVBase(MainForm _form) {
    this.form = _form;
    this.Raw = null;
    this.ParsedData = default(T);
  }
  // for DB load
  public JVBase(MainForm _form, byte[] _raw) {
    this.form = _form;
    this.ParsedData = new T();
    UpdateRaw(_raw);
  }

  public T Data { get { return ParsedData; } }
  public bool HasData { get { return (Raw != null && Data != null); } }
  // update raw only if no record exists yet or the new one was created later
  public virtual string UpdateRawCompareKey(byte[] temp) {
    return JVData_Struct.MidB2S(temp, 4, 8); // DataCreate YMD
  }
  /// <summary>
  /// A buffer replaces Raw only when its compare key sorts strictly after the stored one; an equal
  /// key keeps the stored buffer and returns false. The array is stored by reference, not copied,
  /// and T is created on first use before SetDataB parses it.
  /// </summary>
  public virtual bool UpdateRaw(byte[] buff) {
    bool newFlag = true;
    var newCompKey = this.UpdateRawCompareKey(buff);
    if (Raw != null) {
      var oldCompKey = this.UpdateRawCompareKey(Raw);
      if (newCompKey.CompareTo(oldCompKey) > 0) {
        Raw = buff;
      } else {
        newFlag = false;
      }
    } else {
      Raw = buff;
    }
    if (newFlag) {
      if (ParsedData == null) ParsedData = new T();
      Data.SetDataB(Raw);
    }
    return newFlag;
  }
  public virtual void Release() {
    this.Raw = null;
    this.ParsedData = default(T);
  }
  protected virtual SQLiteCommand GetQuerySelect() {
    return form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("Find" + QueryKey);
  }
  protected virtual SQLiteCommand GetQueryDelete() {
    return form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("Delete" + QueryKey);
  }
  protected virtual SQLiteCommand GetQueryInsert() {
    return form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("Insert" + QueryKey);
  }
  protected virtual SQLiteCommand GetQueryUpdate() {
    return form.GetDB(JVDB.ConnectionUsage.ReadData).GetCommand("Update" + QueryKey);
  }
  /// <summary>
  /// Values bind by index, so their order must match the named command's parameter order.
  /// </summary>
  protected virtual SQLiteCommand BuildQuerySelect(params object[] param) {
    var cmd = GetQuerySelect();
    for (int idx = 0; idx < param.Length; idx++) {
      cmd.Parameters[idx].Value = param[idx];
    }
    return cmd;
  }
  protected virtual SQLiteCommand BuildQueryDelete() {
    var cmd = GetQueryDelete();
    var prm = GetQueryParamsDelete();
    for (int idx = 0; idx < prm.Length; idx++) {
      cmd.Parameters[idx].Value = prm[idx];
    }
    return cmd;
  }
  protected virtual SQLiteCommand BuildQueryInsert() {
    var cmd = GetQueryInsert();
    var prm = GetQueryParamsInsert();
    for (int idx = 0; idx < prm.Length; idx++) {
      cmd.Parameters[idx].Value = prm[idx];
    }
    return cmd;
  }
  protected virtual SQLiteCommand BuildQueryUpdate() {
    var cmd = GetQueryUpdate();
    var prm = GetQueryParamsUpdate();
    for (int idx = 0; idx < prm.Length; idx++) {
      cmd.Parameters[idx].Value = prm[idx];
    }
    return cmd;
  }
  protected virtual object[] GetQueryParamsInsert() {
    return new object[] { Key, Raw };
  }
  protected virtual object[] GetQueryParamsUpdate() {
    return new object[] { Key, Raw };
  }
  protected virtual object[] GetQueryParamsDelete() {
    return new object[] { Key };
  }
  protected void LogException(Exception e) {
    if (form != null) {
      form.Log(e.Message);
    }
  }
  public virtual bool Load(string TargetKey) {
    try {
      // Every row returned for the key is offered to UpdateRaw, so when there are several rows the
      // one with the greatest compare key wins. The result is true whenever Raw is set, which
      // includes data held before this call even if no row matched.
      var cmd = BuildQuerySelect(TargetKey);
      using (var rdr = cmd.ExecuteReader()) {
        while (rdr.Read()) {
          var buff = new byte[RawLength];
          rdr.GetBytes(0, 0, buff, 0, buff.Length);
          UpdateRaw(buff);
        }
      }
    } catch (Exception e) {
      LogException(e);
      return false;
    }
    return (Raw != null);
  }
  public virtual bool Save() {
    if (Raw == null) return false;
    try {
      // The update runs first; zero affected rows means no row for Key exists yet, so an insert
      // follows.
      int ret = BuildQueryUpdate().ExecuteNonQuery();
      if (ret == 0) {
        ret = BuildQueryInsert().ExecuteNonQuery();
      }
      return (ret != 0);
    } catch (Exception e) {
      LogException(e);
      return false;
    }
  }
  public virtual bool Delete() {
    if (Raw == null) return false;
    try {
      // Returns true even when no row matched, because the affected count is not checked.
      BuildQueryDelete().ExecuteNonQuery();
    } catch (Exception e) {
      LogException(e);
      return false;
    }
    return true;
  }
}
}
