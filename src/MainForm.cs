using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Umashi
{
	/// <summary>
	/// Main window: the days and races on the left, the race tabs and the log on the right.
	/// </summary>
	class MainForm : Form
	{
		JVDB jvdb;
		Stopwatch swDBRead = new Stopwatch();
		Direction displayMode = Direction.Horizontal;

		BufferedSplitContainer split;
		BufferedSplitContainer splitRight;
		BufferedListView listViewDays;
		FlowLayoutPanel flowRaces;
		RaceTabControl raceTabs;
		TextBox textBoxLog;
		ToolStripScaleSelector scaleSelector;

		public MainForm()
		{
			InitializeComponent();
			jvdb = new JVDB();
			jvdb.Create(Program.ChikusekiFileName);
			jvdb.Open(Program.ChikusekiFileName, JVDB.ConnectionUsage.All);
			Disposed += (s, e) => jvdb.Close();
			UpdateRaceDays();
		}

		void InitializeComponent()
		{
			var menu = new MenuStrip();
			var menuData = new ToolStripMenuItem("データ(&D)");
			menuData.DropDownItems.Add("蓄積データ更新(&S)", null, (s, e) => UpdateData(false));
			menuData.DropDownItems.Add("今週データ更新(&W)", null, (s, e) => UpdateData(true));
			var menuFile = new ToolStripMenuItem("ファイル(&F)");
			menuFile.DropDownItems.Add("印刷(&P)...", null, (s, e) => { if (SelectedPanel != null) SelectedPanel.Print(); });
			menuFile.DropDownItems.Add("画像保存(&I)...", null, (s, e) => { if (SelectedPanel != null) SelectedPanel.SavePicture(); });
			menuFile.DropDownItems.Add("終了(&X)", null, (s, e) => Close());
			var menuView = new ToolStripMenuItem("表示(&V)");
			menuView.DropDownItems.Add("横表示(&H)", null, (s, e) => SetDisplayMode(Direction.Horizontal));
			menuView.DropDownItems.Add("縦表示(&T)", null, (s, e) => SetDisplayMode(Direction.Vertical));
			scaleSelector = new ToolStripScaleSelector();
			scaleSelector.ValueChanged += (s, e) => { foreach (var p in Panels) p.UpdateDrawTools(); };
			menu.Items.AddRange(new ToolStripItem[] { menuFile, menuData, menuView, new ToolStripLabel("拡大"), scaleSelector });

			listViewDays = new BufferedListView { Dock = DockStyle.Top, Height = 160, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
			listViewDays.Columns.Add("開催日", 200);
			listViewDays.SelectedIndexChanged += (s, e) => { if (listViewDays.SelectedItems.Count > 0) ShowRaces((string)listViewDays.SelectedItems[0].Tag); };
			flowRaces = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
			raceTabs = new RaceTabControl { Dock = DockStyle.Fill };
			textBoxLog = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

			split = new BufferedSplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
			splitRight = new BufferedSplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, FixedPanel = FixedPanel.Panel2 };
			split.Panel1.Controls.Add(flowRaces);
			split.Panel1.Controls.Add(listViewDays);
			splitRight.Panel1.Controls.Add(raceTabs);
			splitRight.Panel2.Controls.Add(textBoxLog);
			split.Panel2.Controls.Add(splitRight);

			Text = "Umashi";
			ClientSize = new Size(1280, 800);
			Controls.Add(split);
			Controls.Add(menu);
			MainMenuStrip = menu;
			split.SplitterDistance = 350;
			splitRight.SplitterDistance = 640;
			Shown += (s, e) => { if (Properties.Settings.Default.AutoStart) UpdateData(false, true); };
		}

		#region データベース
		public JVDB GetDB(JVDB.ConnectionUsage usage)
		{
			return jvdb;
		}

		/// <summary>
		/// Loads a record, adding the time it takes to the DB read time.
		/// </summary>
		T ReadDB<T>(T record, Action<T> load)
		{
			swDBRead.Start();
			load(record);
			swDBRead.Stop();
			return record;
		}

		public JVRA LoadRace(string id)
		{
			return ReadDB(new JVRA(this), ra => ra.Load(id));
		}

		public JVSE LoadHorse(string raceKey, string bloodKey)
		{
			return ReadDB(new JVSE(this), se => se.Load(raceKey, bloodKey));
		}

		public JVKS LoadJockey(string id)
		{
			return ReadDB(new JVKS(this), ks => ks.Load(id));
		}

		public void ResetDBReadTime()
		{
			swDBRead.Reset();
		}

		public long DBReadTime { get { return swDBRead.ElapsedMilliseconds; } }
		#endregion

		#region ログ
		public void Log(string message)
		{
			textBoxLog.AppendText(message + "\r\n");
		}

		public void LogClear()
		{
			textBoxLog.Clear();
		}
		#endregion

		#region データ更新
		/// <summary>
		/// Opens the JVUpdate dialog for the stored data or this week's data; at start it runs and
		/// closes by itself.
		/// </summary>
		void UpdateData(bool thisWeek, bool atStart = false)
		{
			using (var dialog = new JVUpdate { jvdb = jvdb, ParentForm = this, AutoStart = Properties.Settings.Default.AutoStart, AutoClose = atStart })
			{
				dialog.UpdateRoutine = thisWeek ? (Func<string, int>)dialog.DataThisWeek : dialog.DataSetup;
				dialog.DataSpecs = thisWeek ? new[] { "TOKU", "RACE", "TCOV", "RCOV", "SNAP" } : new[] { "RACE", "DIFF", "BLOD", "YSCH", "MING" };
				dialog.FinishDataSpecUpdated += spec => UpdateRaceDays();
				dialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Reads real-time data of one spec and key and hands each record to the race. Returns -1 when
		/// there is no data.
		/// </summary>
		int ReadRealTime(JVRA race, string spec, string key)
		{
			var jvlink = new JVDTLabLib.JVLink();
			int ret = jvlink.JVInit(Program.JVLinkSID);
			if (ret < 0)
			{
				Log($"JVInit()={ret}");
				return ret;
			}
			ret = jvlink.JVRTOpen(spec, key);
			if (ret == -1) return ret;
			if (ret < 0)
			{
				Log($"{spec}: JVRTOpen()={ret}");
				return ret;
			}
			try
			{
				while (true)
				{
					object obuff = new byte[0];
					string fileName;
					ret = jvlink.JVGets(ref obuff, 110000, out fileName);
					if (ret == 0) break;
					if (ret == -1) continue;
					if (ret < -1)
					{
						Log($"{spec}: JVGets()={ret}");
						break;
					}
					var buff = (byte[])obuff;
					Array.Resize(ref buff, ret);
					StoreRealTime(race, buff);
				}
			}
			finally
			{
				jvlink.JVClose();
			}
			return ret;
		}

		void StoreRealTime(JVRA race, byte[] buff)
		{
			switch (JVData_Struct.MidB2S(buff, 1, 2))
			{
				case "O1": race.jvo1.UpdateRaw(buff); break;
				case "O2": race.jvo2.UpdateRaw(buff); break;
				case "O3": race.jvo3.UpdateRaw(buff); break;
				case "O4": race.jvo4.UpdateRaw(buff); break;
				case "O5": race.jvo5.UpdateRaw(buff); break;
				case "O6": race.jvo6.UpdateRaw(buff); break;
				case "WH": race.Bataiju.UpdateRaw(buff); break;
				case "DM": race.TimeDataMining = new JVDM(this, buff); break;
				case "TM": race.TaisenDataMining = new JVTM(this, buff); break;
				case "WE": race.UpdateWeatherRaw(buff); break;
				case "RA": race.UpdateRaw(buff); break;
				case "HR": race.jvhr.UpdateRaw(buff); break;
				case "SE":
					var horse = race.FindHorse(JVData_Struct.MidB2S(buff, 31, 10));
					if (horse != null) horse.UpdateRaw(buff);
					break;
			}
		}

		/// <summary>
		/// Odds, body weights, data mining and the day's weather.
		/// </summary>
		public void UpdateOdds(JVRA race)
		{
			foreach (var spec in new[] { "0B30", "0B11", "0B13", "0B17" }) ReadRealTime(race, spec, race.Key);
			ReadRealTime(race, "0B14", race.RaceDate);
		}

		public void UpdateResult(JVRA race)
		{
			ReadRealTime(race, "0B12", race.Key);
		}

		public void ShowResult(JVRA race)
		{
			if (!race.jvhr.HasData)
			{
				Log($"{race.Key}: 払戻データがありません。");
				return;
			}
			using (var dialog = new PaidOut { jvra = race }) dialog.ShowDialog(this);
		}
		#endregion

		#region レース一覧
		/// <summary>
		/// The days that have races, newest first.
		/// </summary>
		public void UpdateRaceDays()
		{
			listViewDays.Items.Clear();
			using (var cmd = GetDB(JVDB.ConnectionUsage.ReadData).GetConnection().CreateCommand())
			{
				cmd.CommandText = "SELECT DISTINCT RaceDate FROM RA ORDER BY RaceDate DESC";
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var day = reader.GetString(0);
						DateTime date;
						var text = DateTime.TryParseExact(day, "yyyyMMdd", null, DateTimeStyles.None, out date) ? date.ToString("yyyy/MM/dd (ddd)", new CultureInfo("ja-JP")) : day;
						listViewDays.Items.Add(new ListViewItem(text) { Tag = day });
					}
				}
			}
		}

		/// <summary>
		/// The races of the day as RaceSelectorItems, under a heading for each course.
		/// </summary>
		public void ShowRaces(string day)
		{
			var ids = new List<string>();
			using (var cmd = GetDB(JVDB.ConnectionUsage.ReadData).GetConnection().CreateCommand())
			{
				cmd.CommandText = "SELECT RaceID FROM RA WHERE RaceDate=@RaceDate ORDER BY RaceID";
				cmd.Parameters.AddWithValue("@RaceDate", day);
				using (var reader = cmd.ExecuteReader())
					while (reader.Read()) ids.Add(reader.GetString(0));
			}
			flowRaces.SuspendLayout();
			foreach (var c in flowRaces.Controls.Cast<Control>().ToList()) c.Dispose();
			foreach (var course in ids.Select(LoadRace).GroupBy(ra => ra.CourseCode))
			{
				var first = course.First();
				flowRaces.Controls.Add(new Label { Text = $"{first.Kaiji}回 {first.CourseName} {first.Nichiji}日目", Width = 300, BackColor = Color.FromArgb(0, 0, 64), ForeColor = Color.White, TextAlign = ContentAlignment.MiddleLeft });
				foreach (var ra in course)
				{
					var item = new RaceSelectorItem { ParentForm = this, Race = ra };
					item.RaceSelected += RaceSelected;
					flowRaces.Controls.Add(item);
				}
			}
			flowRaces.ResumeLayout();
		}

		/// <summary>
		/// Opens the race in a tab, or selects its tab when it is open already.
		/// </summary>
		public void RaceSelected(JVRA ra)
		{
			var open = raceTabs.Tabs.FirstOrDefault(t => (string)t.Tag == ra.Key);
			if (open != null)
			{
				raceTabs.Select(open);
				return;
			}
			var panel = new RacePanel { ParentForm = this, Race = LoadRace(ra.Key), Dock = DockStyle.Fill, DisplayMode = displayMode };
			var tab = new RaceTab(raceTabs) { Type = RaceTab.TabType.Panel, Page = new Panel(), Tag = ra.Key, Name = ra.Key };
			tab.Page.Controls.Add(panel);
			tab.Text = $"{ra.CourseName}{ra.RaceNo}R";
			tab.HasCloseButton = true;
			tab.Visible = true;
			raceTabs.Add(tab);
			panel.UpdateRace();
		}

		IEnumerable<RacePanel> Panels { get { return raceTabs.Tabs.Where(t => t.Page != null).SelectMany(t => t.Page.Controls.OfType<RacePanel>()); } }

		RacePanel SelectedPanel { get { return raceTabs.SelectedTab == null ? null : raceTabs.SelectedTab.Page.Controls.OfType<RacePanel>().FirstOrDefault(); } }
		#endregion

		#region 表示
		/// <summary>
		/// Scale of the race cards (1 = 100 %).
		/// </summary>
		public float ZoomScale { get { return scaleSelector.Value / 100.0f; } }

		void SetDisplayMode(Direction mode)
		{
			displayMode = mode;
			foreach (var p in Panels)
			{
				p.DisplayMode = mode;
				p.UpdateDrawTools();
			}
		}
		#endregion
	}
}
