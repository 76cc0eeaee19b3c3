/*
 * Keeps one SQLite connection over a store of raw record blobs, keyed by race, meeting, breeding,
 * horse and jockey identifiers, plus a FromTime table of last-update stamps per data spec. Create
 * builds the schema, adding each table and its indexes only when the table is missing, and closes
 * a file-backed database when done. Open then reopens it and fills PreparedCommands with
 * parameterized statements chosen by the ConnectionUsage flags: Setup gives FromTime access plus
 * delete, insert and, for most tables, update commands, and ReadData gives lookups. Callers fetch
 * a command by key through GetCommand, set its parameter values and execute it. Close disposes the
 * connection and drops the dictionary, so the next Open builds both again.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;

namespace Umashi
{
	public class JVDB
	{
		/// <summary>
		/// The single connection shared by every method. Create and Open reuse it when it is
		/// already set instead of opening a second one, and Close resets it to null.
		/// </summary>
		private SQLiteConnection maindb;
		/// <summary>
		/// Statements keyed by names such as "FindRA" or "InsertSE", each with parameters already
		/// attached. It is null until Open builds it and again after Close, and it is built only
		/// once per connection.
		/// </summary>
		public Dictionary<string, SQLiteCommand> PreparedCommands;

		/// <summary>
		/// Bit flags tested with bitwise AND in Open, so All (Setup | ReadData) enables both
		/// command sets. Only a value of exactly ReadData makes a new connection read-only.
		/// </summary>
		public enum ConnectionUsage : int
		{
			Setup		= 0x01,	// Already existing data will be updated. No use when DBMS already exists.
			ReadData	= 0x02,	// Used when referencing parsed data.  No use while DBMS is still being built.
			All			= 0x03
		};

		static public void AddParam(SQLiteCommand cmd, DbType Type, string Name, object Value)
		{
			SQLiteParameter param = cmd.CreateParameter();
			param.DbType = Type;
			param.ParameterName = Name;
			param.Value = Value;
			cmd.Parameters.Add(param);
		}

		/// <summary>
		/// Maps 0 to DBNull so a blank numeric field is stored as SQL NULL. For example, 0f gives
		/// DBNull.Value and 1.5f gives the boxed 1.5f.
		/// </summary>
		static public Object NullIfZero(float fValue)
		{
			return (fValue != 0) ? (Object)fValue : DBNull.Value;
		}

		/// <summary>
		/// Same mapping for integers: 0 gives DBNull.Value and 7 gives the boxed 7.
		/// </summary>
		static public Object NullIfZero(int nValue)
		{
			return (nValue != 0) ? (Object)nValue : DBNull.Value;
		}

		/// <summary>
		/// Treats an empty string as blank: "" gives DBNull.Value and any other string is returned
		/// as it is.
		/// </summary>
		static public Object NullIfZero(String sValue)
		{
			return (sValue.Length != 0) ? sValue : DBNull.Value;
		}

		// Creates the database and its tables. Returns false if the database file already exists.
		public bool Create(String JVDBFileName)
		{
			// An already-open connection, from an earlier Create(null) or Open, is reused without
			// any file checks, and the missing tables are added to whatever database it points at.
			if (maindb == null) {
				String JVDBPath;

				if (JVDBFileName != null) {
					// The file check runs before any connection is opened, so returning false
					// leaves maindb null and the existing file untouched.
					JVDBPath		= Path.Combine(Util.GetDataDir(), JVDBFileName);
					if (File.Exists(JVDBPath)) {
						return false;
					}
				} else {
					// A null file name gives a private in-memory database that exists only while
					// this connection stays open.
					JVDBPath		= ":memory:";
				}

				maindb = new SQLiteConnection();
				// WAL journaling with Synchronous=Off trades crash durability for write speed,
				// because SQLite does not wait for the disk to flush. Page Size only takes effect
				// on a database that is still empty.
				maindb.ConnectionString = string.Format("Data Source={0};Version=3;Page Size=4096;Journal Mode=WAL;Synchronous=Off", JVDBPath);
				maindb.Open();
			}

			// Each table is guarded by TableExists, so calling Create again is harmless. Indexes
			// sit inside the same guard, so an index is created only in the run that also creates
			// its table.
			if (TableExists("FromTime") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE FromTime(DataSpec TEXT, LastUpdate TEXT, PRIMARY KEY(DataSpec));";
					cmd.ExecuteNonQuery();
				}
			}

			if (TableExists("RA") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					// The "--" text inside the SQL is an SQL comment and ends up in the stored
					// schema. RaceDate holds fixed-width eight-digit strings, so comparing them as
					// text follows date order, which is what the RaceDate< test in FindOlderSE
					// depends on.
					cmd.CommandText
						=	"\r\n"
						+	"CREATE TABLE RA (\r\n"
						+	"RaceID TEXT,\r\n"
						+	"RecordStatus TEXT,\r\n"
						+	"RaceDate TEXT,\t\t--YYYYMMDD(RaceYear+RaceMonth+RaceDay)\r\n"
						+	"Raw BLOB,\r\n"
						+	"PRIMARY KEY(RaceID)\r\n"
						+	")";
					cmd.ExecuteNonQuery();
				}

				// The RaceDate index serves lookups and comparisons on dates, such as scanning the
				// races of one day.
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE INDEX index_RA_RaceDate ON RA(RaceDate);";
					cmd.ExecuteNonQuery();
				}
			}

			// SE has a composite key, so a RaceID may repeat as long as BloodID differs: one row
			// per BloodID per race.
			if (TableExists("SE") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText
						=	"\r\n"
						+	"CREATE TABLE SE(\r\n"
						+	"RaceID TEXT,\r\n"
						+	"RecordStatus TEXT,\r\n"
						+	"RaceDate TEXT,\t\t--YYYYMMDD(RaceYear+RaceMonth+RaceDay)\r\n"
						+	"BloodID TEXT,\r\n"
						+	"Raw BLOB,\r\n"
						+	"PRIMARY KEY(RaceID, BloodID)\r\n"
						+	")";
					cmd.ExecuteNonQuery();
				}
				// The BloodID index supports FindOlderSE, which filters on BloodID without a
				// RaceID.
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE INDEX index_SE_BloodID ON SE(BloodID);";
					cmd.ExecuteNonQuery();
				}
				// The RaceDate index serves the RaceDate< comparison that FindOlderSE applies
				// together with its BloodID filter.
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE INDEX index_SE_RaceDate ON SE(RaceDate);";
					cmd.ExecuteNonQuery();
				}
			}

			// YS is keyed by KaisaiID rather than RaceID, and carries CourseCode beside the blob.
			if (TableExists("YS") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText
						= "\r\n"
						+ "CREATE TABLE YS(\r\n"
						+ "KaisaiID TEXT,\r\n"
						+ "RecordStatus TEXT,\r\n"
						+ "RaceDate TEXT,\t\t--YYYYMMDD(RaceYear+RaceMonth+RaceDay)\r\n"
						+ "CourseCode TEXT,\t\r\n"
						+ "Raw BLOB,\r\n"
						+ "PRIMARY KEY(KaisaiID)\r\n"
						+ ")";
					cmd.ExecuteNonQuery();
				}

				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					// This index covers the RaceDate column under the name shown; any statement
					// that refers to the index must use that name.
					cmd.CommandText = "CREATE INDEX index_YS_BloodID ON YS(RaceDate);";
					cmd.ExecuteNonQuery();
				}
			}

			// HR and the tables after it up to H6 store a single blob per RaceID with no other
			// columns, so reads and writes go through the RaceID key only.
			if (TableExists("HR") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE HR(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}

			if (TableExists("TM") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE TM(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}

			if (TableExists("DM") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE DM(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}

			if (TableExists("O1") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE O1(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}
			if (TableExists("O2") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE O2(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}
			if (TableExists("O3") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE O3(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}
			if (TableExists("O4") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE O4(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}
			if (TableExists("O5") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE O5(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}
			if (TableExists("O6") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE O6(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}

			if (TableExists("H1") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE H1(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}
			if (TableExists("H6") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE H6(RaceID TEXT, Raw BLOB, PRIMARY KEY(RaceID));";
					cmd.ExecuteNonQuery();
				}
			}

			// HN adds a Name column with its own index, so rows can be searched by name as well as
			// by the BreedID key.
			if (TableExists("HN") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE HN(BreedID TEXT, Name TEXT, Raw BLOB, PRIMARY KEY(BreedID));";
					cmd.ExecuteNonQuery();
				}
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE INDEX index_HN_Name ON HN(Name);";
					cmd.ExecuteNonQuery();
				}
			}

			// UM is keyed by BloodID. BreedID_S and BreedID_BS are each indexed, so the UM rows
			// that share either of those IDs can be found without a full scan.
			if (TableExists("UM") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE UM(BloodID TEXT, Resigned INT, BreedID_S TEXT, BreedID_BS TEXT, Raw BLOB, PRIMARY KEY(BloodID));";
					cmd.ExecuteNonQuery();
				}
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE INDEX index_UM_BreedID_S ON UM(BreedID_S);";
					cmd.ExecuteNonQuery();
				}
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE INDEX index_UM_BreedID_BS ON UM(BreedID_BS);";
					cmd.ExecuteNonQuery();
				}
			}

			// KS is keyed by JockeyID and stores Resigned as an integer beside Name and the blob.
			if (TableExists("KS") == false) {
				using (SQLiteCommand cmd = maindb.CreateCommand()) {
					cmd.CommandText = "CREATE TABLE KS(JockeyID TEXT, Resigned INT, Name TEXT, Raw BLOB, PRIMARY KEY(JockeyID));";
					cmd.ExecuteNonQuery();
				}
			}

			// A file database is closed so that the caller reopens it through Open with the wanted
			// usage. An in-memory one stays open, because closing it would discard the tables just
			// made.
			if (JVDBFileName != null) {
				Close();
			}
			// This is also reached when an existing connection was reused, so true means only that
			// the schema now exists, not that a new file was made.
			return true;
		}

		/// <summary>
		/// Returns null without opening anything when the named file is missing, so Create must run
		/// first for a new file. Otherwise it returns the shared connection.
		/// </summary>
		public SQLiteConnection Open(string JVDBFileName, ConnectionUsage Usage)
		{
			// If a connection is already open, its original settings, including ReadOnly, stay in
			// force, and Usage only decides which commands get built.
			if (maindb == null) {
				String JVDBPath;

				if (JVDBFileName != null) {
					JVDBPath		= Path.Combine(Util.GetDataDir(), JVDBFileName);
					if (File.Exists(JVDBPath) == false) {
						return null;
					}
				} else {
					JVDBPath		= ":memory:";
				}

				var connectionStringBuilder = new SQLiteConnectionStringBuilder();
				connectionStringBuilder.DataSource = JVDBPath;
				connectionStringBuilder.Version = 3;
				connectionStringBuilder.CacheSize = 8192;
				connectionStringBuilder.JournalMode = SQLiteJournalModeEnum.Wal;
				connectionStringBuilder.SyncMode = SynchronizationModes.Off;
				// ReadOnly is set only when Usage equals ReadData (2). All (3) fails the equality
				// test and opens writable, and Setup (1) needs writing.
				connectionStringBuilder.ReadOnly = (Usage == ConnectionUsage.ReadData);

				maindb = new SQLiteConnection();
				maindb.ConnectionString = connectionStringBuilder.ToString();
				maindb.Open();
			}

			// The set of commands is fixed by the first Open after a connection is made or after
			// Close. A later Open with another Usage keeps that set and adds nothing, and
			// Dictionary.Add would throw on a repeated key if the build ran twice.
			if (PreparedCommands == null) {
				PreparedCommands = new Dictionary<string, SQLiteCommand>();
				SQLiteCommand			cmd;

				// Setup
				if ((Usage & ConnectionUsage.Setup) != 0) {
					// The FromTime commands give per-DataSpec lookup, insert and update of
					// LastUpdate. The table's primary key makes InsertFromTime fail for a DataSpec
					// that is already stored, so callers check with FindFromTime and then choose
					// insert or update.
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT LastUpdate FROM FromTime WHERE DataSpec=@DataSpec";
					AddParam(cmd, DbType.String, "@DataSpec", DBNull.Value);
					// Prepare compiles the statement once, so later executions only rebind
					// parameter values.
					cmd.Prepare();
					PreparedCommands.Add("FindFromTime", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO FromTime Values(@DataSpec, @LastUpdate)";
					AddParam(cmd, DbType.String, "@DataSpec", DBNull.Value);
					AddParam(cmd, DbType.String, "@LastUpdate", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertFromTime", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE FromTime SET LastUpdate=@LastUpdate WHERE DataSpec=@DataSpec";
					AddParam(cmd, DbType.String, "@DataSpec", DBNull.Value);
					AddParam(cmd, DbType.String, "@LastUpdate", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateFromTime", cmd);
				}

				// Read commands are built when the ReadData bit is set. With Usage=ReadData (2),
				// 2&1 is 0, so every Setup block is skipped and only lookups exist.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM RA WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindRA", cmd);
				}
				// RA gets delete and insert but no update. Replacing a record means DeleteRA
				// followed by InsertRA, because inserting an existing RaceID breaks the primary
				// key.
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM RA WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteRA", cmd);

					cmd				= maindb.CreateCommand();
					// VALUES is positional, so the parameters must follow the table's column
					// order: RaceID, RecordStatus, RaceDate, Raw.
					cmd.CommandText	= "INSERT INTO RA VALUES(@RaceID, @RecordStatus, @RaceDate, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.String, "@RecordStatus", DBNull.Value);
					AddParam(cmd, DbType.String, "@RaceDate", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertRA", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					// Lists every BloodID entered in a race. CountRASE gives the same count
					// without reading the rows, and FindSE fetches one entry by both key parts.
					cmd.CommandText	= "SELECT BloodID FROM SE WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindRASE", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Count(BloodID) FROM SE WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("CountRASE", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM SE WHERE RaceID=@RaceID AND BloodID=@BloodID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindSE", cmd);

					cmd				= maindb.CreateCommand();
					// Returns the blobs for one BloodID whose RaceDate is strictly earlier than
					// the given date, ordered by RaceID descending as text rather than by
					// RaceDate.
					cmd.CommandText	= "SELECT Raw FROM SE WHERE BloodID=@BloodID And RaceDate<@RaceDate ORDER BY RaceID DESC";
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					AddParam(cmd, DbType.String, "@RaceDate", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindOlderSE", cmd);
				}
				// SE, like RA, has no update command, so a row is replaced by DeleteSE and then
				// InsertSE with the same RaceID and BloodID.
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM SE WHERE RaceID=@RaceID AND BloodID=@BloodID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteSE", cmd);

					cmd				= maindb.CreateCommand();
					// The positional order RaceID, RecordStatus, RaceDate, BloodID, Raw matches
					// the CREATE TABLE order, where BloodID comes after RaceDate.
					cmd.CommandText	= "INSERT INTO SE VALUES(@RaceID, @RecordStatus, @RaceDate, @BloodID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.String, "@RecordStatus", DBNull.Value);
					AddParam(cmd, DbType.String, "@RaceDate", DBNull.Value);
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertSE", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM YS WHERE KaisaiID=@KaisaiID";
					AddParam(cmd, DbType.String, "@KaisaiID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindYS", cmd);
				}
				// YS gets delete, insert and update, so an existing KaisaiID can be rewritten in
				// place with UpdateYS.
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM YS WHERE KaisaiID=@KaisaiID";
					AddParam(cmd, DbType.String, "@KaisaiID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteYS", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO YS VALUES(@KaisaiID, @RecordStatus, @RaceDate, @CourseCode, @Raw)";
					AddParam(cmd, DbType.String, "@KaisaiID", DBNull.Value);
					AddParam(cmd, DbType.String, "@RecordStatus", DBNull.Value);
					AddParam(cmd, DbType.String, "@RaceDate", DBNull.Value);
					AddParam(cmd, DbType.String, "@CourseCode", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertYS", cmd);

					cmd				= maindb.CreateCommand();
					// Parameters are bound by name, so their order in the collection does not have
					// to match the order in the SET and WHERE clauses.
					cmd.CommandText	= "UPDATE YS SET RecordStatus=@RecordStatus,RaceDate=@RaceDate,CourseCode=@CourseCode,Raw=@Raw WHERE KaisaiID=@KaisaiID";
					AddParam(cmd, DbType.String, "@KaisaiID", DBNull.Value);
					AddParam(cmd, DbType.String, "@RecordStatus", DBNull.Value);
					AddParam(cmd, DbType.String, "@RaceDate", DBNull.Value);
					AddParam(cmd, DbType.String, "@CourseCode", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateYS", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM HR WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindHR", cmd);
				}
				// HR follows the pattern shared by the remaining RaceID tables: DeleteX, InsertX,
				// and UpdateX, which replaces only Raw for an existing RaceID.
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM HR WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteHR", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO HR VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertHR", cmd);
	
					cmd				= maindb.CreateCommand();
					// Updating a RaceID that has no row changes nothing and raises no error.
					// ExecuteNonQuery returns 0, which callers can use to fall back to the insert
					// command.
					cmd.CommandText	= "UPDATE HR SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateHR", cmd);
				}

				// O1 through O6 are registered alike, each under its own table name in the Find,
				// Delete, Insert and Update keys.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM O1 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindO1", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM O1 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteO1", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO O1 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertO1", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE O1 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateO1", cmd);
				}
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM O2 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindO2", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM O2 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteO2", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO O2 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertO2", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE O2 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateO2", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM O3 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindO3", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM O3 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteO3", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO O3 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertO3", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE O3 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateO3", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM O4 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindO4", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM O4 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteO4", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO O4 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertO4", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE O4 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateO4", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM O5 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindO5", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM O5 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteO5", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO O5 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertO5", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE O5 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateO5", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM O6 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindO6", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM O6 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteO6", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO O6 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertO6", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE O6 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateO6", cmd);
				}

				// DM follows the same RaceID pattern, with keys FindDM, DeleteDM, InsertDM and
				// UpdateDM.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM DM WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindDM", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM DM WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteDM", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO DM VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertDM", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE DM SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateDM", cmd);
				}

				// TM uses the same RaceID layout and the same four key prefixes.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM TM WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindTM", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM TM WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteTM", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO TM VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertTM", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE TM SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateTM", cmd);
				}

				// H1 and H6 below follow the same four-command RaceID pattern.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM H1 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindH1", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM H1 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteH1", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO H1 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertH1", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE H1 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateH1", cmd);
				}

				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM H6 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindH6", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM H6 WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteH6", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO H6 VALUES(@RaceID, @Raw)";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertH6", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE H6 SET Raw=@Raw WHERE RaceID=@RaceID";
					AddParam(cmd, DbType.String, "@RaceID", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateH6", cmd);
				}

				// HN commands use BreedID as the key. The insert and update set Name as well as
				// Raw, so the Name index stays current.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM HN WHERE BreedID=@BreedID";
					AddParam(cmd, DbType.String, "@BreedID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindHN", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM HN WHERE BreedID=@BreedID";
					AddParam(cmd, DbType.String, "@BreedID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteHN", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO HN VALUES(@BreedID, @Name, @Raw)";
					AddParam(cmd, DbType.String, "@BreedID", DBNull.Value);
					AddParam(cmd, DbType.String, "@Name", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertHN", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE HN SET Name=@Name, Raw=@Raw WHERE BreedID=@BreedID";
					AddParam(cmd, DbType.String, "@BreedID", DBNull.Value);
					AddParam(cmd, DbType.String, "@Name", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateHN", cmd);
				}

				// UM commands use BloodID as the key. Resigned is bound as Int32 to match the INT
				// column, and the other values are strings or binary.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM UM WHERE BloodID=@BloodID";
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindUM", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM UM WHERE BloodID=@BloodID";
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteUM", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO UM VALUES(@BloodID, @Resigned, @BreedID_S, @BreedID_BS, @Raw)";
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					AddParam(cmd, DbType.Int32, "@Resigned", DBNull.Value);
					AddParam(cmd, DbType.String, "@BreedID_S", DBNull.Value);
					AddParam(cmd, DbType.String, "@BreedID_BS", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertUM", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE UM SET Resigned=@Resigned, BreedID_S=@BreedID_S, BreedID_BS=@BreedID_BS, Raw=@Raw WHERE BloodID=@BloodID";
					AddParam(cmd, DbType.String, "@BloodID", DBNull.Value);
					AddParam(cmd, DbType.Int32, "@Resigned", DBNull.Value);
					AddParam(cmd, DbType.String, "@BreedID_S", DBNull.Value);
					AddParam(cmd, DbType.String, "@BreedID_BS", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateUM", cmd);
				}

				// KS commands use JockeyID as the key. The update rewrites Resigned, Name and Raw
				// together, so callers must supply all three.
				if ((Usage & ConnectionUsage.ReadData) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "SELECT Raw FROM KS WHERE JockeyID=@JockeyID";
					AddParam(cmd, DbType.String, "@JockeyID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("FindKS", cmd);
				}
				if ((Usage & ConnectionUsage.Setup) != 0) {
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "DELETE FROM KS WHERE JockeyID=@JockeyID";
					AddParam(cmd, DbType.String, "@JockeyID", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("DeleteKS", cmd);

					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "INSERT INTO KS VALUES(@JockeyID, @Resigned, @Name, @Raw)";
					AddParam(cmd, DbType.String, "@JockeyID", DBNull.Value);
					AddParam(cmd, DbType.Int32, "@Resigned", DBNull.Value);
					AddParam(cmd, DbType.String, "@Name", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("InsertKS", cmd);
	
					cmd				= maindb.CreateCommand();
					cmd.CommandText	= "UPDATE KS SET Resigned=@Resigned, Name=@Name, Raw=@Raw WHERE JockeyID=@JockeyID";
					AddParam(cmd, DbType.String, "@JockeyID", DBNull.Value);
					AddParam(cmd, DbType.Int32, "@Resigned", DBNull.Value);
					AddParam(cmd, DbType.String, "@Name", DBNull.Value);
					AddParam(cmd, DbType.Binary, "@Raw", DBNull.Value);
					cmd.Prepare();
					PreparedCommands.Add("UpdateKS", cmd);
				}
			}

			// The same connection object is held in maindb, so a caller that disposes it directly
			// leaves maindb set. Close is the way to end it.
			return maindb;
		}

		/// <summary>
		/// Ends the connection and forgets the commands, whether or not a connection was open, so
		/// the next Open builds the dictionary again from its Usage.
		/// </summary>
		public void Close()
		{
			if (maindb != null) {
				maindb.Close();
				maindb.Dispose();
				maindb = null;
			}

			PreparedCommands = null;
		}

		/// <summary>
		/// Returns null before Create or Open has run, and again after Close.
		/// </summary>
		public SQLiteConnection GetConnection()
		{
			return maindb;
		}

		/// <summary>
		/// Requires Open to have built PreparedCommands first. It returns null for a key that was
		/// not built under the current Usage, for example "InsertRA" on a ReadData-only connection.
		/// </summary>
		public SQLiteCommand GetCommand(string key)
		{
			if (PreparedCommands.ContainsKey(key)) {
				return PreparedCommands[key];
			}

			return null;		// not-found
		}

		/// <summary>
		/// Looks the name up in sqlite_master. The type='table' filter keeps an index or view with
		/// the same name from counting, and any returned row sets the result to true.
		/// </summary>
		protected bool TableExists(string table)
		{
			// Needs maindb to be open. Create calls this only after it has made or reused the
			// connection.
			SQLiteCommand cmd			= maindb.CreateCommand();
			cmd.CommandText				= "SELECT * FROM sqlite_master WHERE name=@1 AND type='table'";

			SQLiteParameter param		= cmd.CreateParameter();
			param.ParameterName			= "@1";
			param.Value					= table;
			cmd.Parameters.Add(param);

			bool result					= false;
			using (SQLiteDataReader r = cmd.ExecuteReader()) {
				while (r.Read()) {
					result				= true;
				}
			}
			cmd.Dispose();

			return result;
		}

		/// <summary>
		/// Runs one ad hoc statement on the shared connection and returns ExecuteNonQuery's count
		/// of affected rows. maindb must be open.
		/// </summary>
		public int SimpleExecuteNonQuerySQL(String CommandText)
		{
			using (SQLiteCommand cmd = maindb.CreateCommand()) {
				cmd.CommandText			= CommandText;
				return cmd.ExecuteNonQuery();
			}
		}
	}
}
