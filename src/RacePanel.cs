/*
 * Shows one race as a header of labels above a scrollable container that holds the UmabashiraPanel
 * drawing the race table. UpdateRace asks the parent form to refresh odds and results, rewrites
 * the labels from Race, hands Race to Hashira and rebuilds it, then logs timings from its own and
 * Hashira's stopwatches. Print and SavePicture both render through Hashira.DrawUmabashira, onto a
 * printer page or a bitmap. ParentForm and DisplayMode forward to Hashira, and UpdateRace calls
 * into ParentForm, so the form must be assigned before a race is shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Umashi
{
	/// <summary>
	/// レース情報を表示するパネル
	/// </summary>
	class RacePanel : UserControl
	{
		public MainForm InternalParentForm;
		/// <summary>
		/// Assign through this property rather than the public field, since only the setter also
		/// passes the form on to Hashira.
		/// </summary>
		public MainForm ParentForm
		{
			get { return InternalParentForm; }
			set
			{ InternalParentForm = value; Hashira.ParentForm = value; }
		}
		public JVRA Race;
		/// <summary>
		/// Keeps no state of its own; reads and writes go straight to Hashira.DisplayMode.
		/// </summary>
		public Direction DisplayMode
		{
			get { return Hashira.DisplayMode; }
			set { Hashira.DisplayMode = value; }
		}

		private IContainer components;
		private ToolTip toolTip1;
		private Label labelCourse;
		private Label labelRaceInfo;
		private Label labelRaceName;
		private Label labelRaceNo;
		private Label labelTitle;
		private BufferedPanel HashiraContainer;
		public UmabashiraPanel Hashira;
		private Button buttonMarkSheet;
		private Button buttonUpdateOdds;
		private Button buttonShowPaid;

		public RacePanel() : base()
		{
			InitializeComponent();
		}

		public void UpdateDrawTools()
		{
			Hashira.UpdateDrawTools();
		}

		#region レース情報
		public void Print()
		{
			PrintDocument doc = new PrintDocument();
			doc.PrintPage += (object sender, PrintPageEventArgs e) =>
			{
				Rectangle marginBounds = e.MarginBounds;
				Rectangle drawBounds = new Rectangle(new Point(0, 0), Hashira.CanvasSize);
				// (1) 描画矩形の横幅が印字可能幅より大きい場合は実サイズより
				// 縮小率を加えて印刷サイズを決定します。
				float xScale = 1.0f;
				float yScale = 1.0f;
				if (marginBounds.Width < drawBounds.Width)
				{
					xScale = (float)marginBounds.Width / drawBounds.Width;
				}
				// (2) 描画矩形の高さが印字可能高より大きい場合は実サイズより
				// 縮小率を加えて印刷サイズを決定します。
				if (marginBounds.Height < drawBounds.Height)
				{
					yScale = (float)marginBounds.Height / drawBounds.Height;
				}
				// Taking the smaller factor keeps the aspect ratio and makes both sides fit; each
				// factor stays 1 when that side already fits, so output is never enlarged.
				// Example: a 1600x800 canvas in 700x1000 margin bounds gives xScale 0.4375 and
				// yScale 1, so scale is 0.4375.
				float scale = Math.Min(xScale, yScale);
				e.Graphics.PageUnit = GraphicsUnit.Display;
				e.Graphics.ResetTransform();
				e.Graphics.TranslateTransform(marginBounds.X, marginBounds.Y);
				e.Graphics.ScaleTransform(scale, scale);
				// The margin offset and scale are captured as a matrix and the Graphics reset, so
				// DrawUmabashira gets the transform as an argument and starts from identity.
				var dTransform = e.Graphics.Transform;
				e.Graphics.ResetTransform();
				Hashira.DrawUmabashira(e.Graphics, dTransform, Hashira.ClientRectangle, false, HashiraRenderType.Display);
				// The whole table goes on a single page.
				e.HasMorePages = false;
			};

			// Vertical display mode prints in landscape.
			doc.DefaultPageSettings.Landscape = (Hashira.DisplayMode == Direction.Vertical);
			doc.DefaultPageSettings.Margins = new Margins(50, 50, 50, 50);
			PrintDialog dialog = new PrintDialog();
			dialog.Document = doc;
			dialog.UseEXDialog = true; // Vista以降では必須
			// Both objects are disposed whether the dialog is cancelled or printing runs.
			using (doc)
			using (dialog)
			{
				if (dialog.ShowDialog() == DialogResult.Cancel)
					return;
				doc.Print();
			}
		}

		/// <summary>
		/// Renders at Hashira's current control size, unlike Print, which uses CanvasSize.
		/// </summary>
		public void SavePicture()
		{
			// 印刷用のビットマップを作成
			Bitmap bitmap = new Bitmap(Hashira.Width, Hashira.Height);
			Graphics g = Graphics.FromImage(bitmap);
			Hashira.DrawUmabashira(g, g.Transform, Hashira.ClientRectangle,
				false, HashiraRenderType.Display);
			g.Dispose();

			// 保存ダイアログを出す
			var saveDialog = new SaveFileDialog();
			saveDialog.Title = "馬柱の保存";
			saveDialog.Filter = "Portable Network Graphics 形式 (*.png)|*.png";
			saveDialog.DefaultExt = "png";
			saveDialog.CheckFileExists = false;
			saveDialog.CheckPathExists = true;
			saveDialog.OverwritePrompt = true;
			saveDialog.FileName = $"{Hashira.Race.Key}.png";

			if (saveDialog.ShowDialog() == DialogResult.OK)
			{
				bitmap.Save(saveDialog.FileName, ImageFormat.Png);
			}
			saveDialog.Dispose();
			bitmap.Dispose();
		}
		#endregion

		private void buttonUpdateOdds_Click(object sender, EventArgs e)
		{
			UpdateRace();
		}
		public void UpdateRace(bool VolatileOnly = false)
		{
			ParentForm.LogClear();
			Cursor.Current = Cursors.WaitCursor;

			Stopwatch sw = new Stopwatch(), sw_build = new Stopwatch(), sw_updateodds = new Stopwatch();
			sw.Start();
			sw_updateodds.Start();
			// Odds and results are refreshed before the labels below read Race; this time is
			// logged as UpdateData.
			ParentForm.UpdateOdds(Race);
			ParentForm.UpdateResult(Race);
			sw_updateodds.Stop();

			labelTitle.Text = $"{Race.HassoTime.ToString("yyyy年MM月dd日(ddd)")} {Race.Kaiji}回 {Race.CourseName} {Race.Nichiji}日目";
			labelRaceNo.Text = $"{Race.RaceNo}R";
			labelRaceName.Text = Race.Data.RaceInfo.Hondai.Trim();
			labelRaceInfo.Text = $"{JVData_Misc.GetRaceSyubetsu(Race.Data.JyokenInfo.SyubetuCD)} {Race.GetRaceClassLabel()} {Race.GetRaceGradeLabel()} {JVData_Misc.GetJuryoLabel(Race.Data.JyokenInfo.JyuryoCD)} {JVData_Misc.GetKigoLabel(Race.Data.JyokenInfo.KigoCD)}";
			labelCourse.Text = $"{JVData_Misc.GetTrackNameLabel(Race.Data.TrackCD)} {Race.Distance}m";
			// Errors from Hashira's rebuild are logged by message and not rethrown; the label
			// lines above sit outside this guard.
			try
			{
				ParentForm.ResetDBReadTime();
				Hashira.Race = Race;
				Hashira.UpdateRace(VolatileOnly);
				// Started only after Hashira.UpdateRace, so the Refresh figure covers
				// Hashira.Update alone.
				sw_build.Start();
				Hashira.Update();
			}
			catch (Exception err)
			{
				ParentForm.Log(err.Message);
			}
			finally
			{
				// Runs even after an exception, so timings are always logged and the wait cursor
				// is always restored.
				sw_build.Stop();
				sw.Stop();
				ParentForm.Log($"{Race.Key} UpdateData: {sw_updateodds.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key} Build: {Hashira.swLoadXml.ElapsedMilliseconds} ms");
				// Script_Total is the sum of the four script stopwatches logged on the following
				// lines.
				ParentForm.Log($"{Race.Key}\t\tScript_Total: {Hashira.swScriptCompile.ElapsedMilliseconds + Hashira.swInitScript.ElapsedMilliseconds + Hashira.swPostInitScript.ElapsedMilliseconds + Hashira.swCrossScript.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key}\t\t\tCompile: {Hashira.swScriptCompile.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key}\t\t\tScript_Init: {Hashira.swInitScript.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key}\t\t\tScript_PostInit: {Hashira.swPostInitScript.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key}\t\t\tScript_Cross: {Hashira.swCrossScript.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key} Refresh: {sw_build.ElapsedMilliseconds} ms");
				ParentForm.Log($"{Race.Key} Total: {sw.ElapsedMilliseconds} ms");
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Keeps the container full width and filling the height below its top offset, 50 at design
		/// time.
		/// </summary>
		private void RacePanel_SizeChanged(object sender, EventArgs e)
		{
			HashiraContainer.Width = ClientSize.Width;
			HashiraContainer.Height = ClientSize.Height - HashiraContainer.Location.Y;
		}

		private void buttonMarkSheet_Click(object sender, EventArgs e)
		{
		}

		private void buttonShowPaid_Click(object sender, EventArgs e)
		{
			ParentForm.ShowResult(Race);
		}

		protected override void Dispose(bool disposing)
		{
			// Runs whether or not disposing is true; clearing Race makes a second Dispose skip the
			// release.
			if (Race != null)
			{
				Race.ReleaseAdditionalData();
				Race = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.toolTip1 = new ToolTip(this.components);
			this.labelCourse = new Label();
			this.labelRaceInfo = new Label();
			this.labelRaceName = new Label();
			this.labelRaceNo = new Label();
			this.labelTitle = new Label();
			this.buttonMarkSheet = new Button();
			this.HashiraContainer = new BufferedPanel();
			this.Hashira = new UmabashiraPanel();
			this.buttonUpdateOdds = new Button();
			this.buttonShowPaid = new Button();
			this.HashiraContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelCourse
			// 
			this.labelCourse.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.labelCourse.Location = new Point(448, 6);
			this.labelCourse.Name = "labelCourse";
			this.labelCourse.Size = new Size(293, 22);
			this.labelCourse.TabIndex = 20;
			this.labelCourse.Text = "芝・右回り 1000m";
			// 
			// labelRaceInfo
			// 
			this.labelRaceInfo.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.labelRaceInfo.Location = new Point(448, 29);
			this.labelRaceInfo.Name = "labelRaceInfo";
			this.labelRaceInfo.Size = new Size(293, 22);
			this.labelRaceInfo.TabIndex = 19;
			this.labelRaceInfo.Text = "500万下 (牝) (若手)";
			// 
			// labelRaceName
			// 
			this.labelRaceName.Font = new Font("Meiryo UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.labelRaceName.Location = new Point(64, 27);
			this.labelRaceName.Name = "labelRaceName";
			this.labelRaceName.Size = new Size(378, 19);
			this.labelRaceName.TabIndex = 18;
			this.labelRaceName.Text = "RACENAME";
			// 
			// labelRaceNo
			// 
			this.labelRaceNo.BackColor = Color.FromArgb(0, 0, 64);
			this.labelRaceNo.Font = new Font("Meiryo UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
			this.labelRaceNo.ForeColor = Color.White;
			this.labelRaceNo.Location = new Point(3, 2);
			this.labelRaceNo.Name = "labelRaceNo";
			this.labelRaceNo.Size = new Size(55, 47);
			this.labelRaceNo.TabIndex = 17;
			this.labelRaceNo.Text = "XXR";
			this.labelRaceNo.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.labelTitle.Location = new Point(66, 6);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new Size(313, 21);
			this.labelTitle.TabIndex = 16;
			this.labelTitle.Text = "YYYY年MM月DD日（W） A回 BBB C日目";
			// 
			// buttonMarkSheet
			// 
			this.buttonMarkSheet.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.buttonMarkSheet.Location = new Point(836, 14);
			this.buttonMarkSheet.Margin = new Padding(0);
			this.buttonMarkSheet.Name = "buttonMarkSheet";
			this.buttonMarkSheet.Size = new Size(55, 26);
			this.buttonMarkSheet.TabIndex = 22;
			this.buttonMarkSheet.Text = "買い目";
			this.buttonMarkSheet.UseVisualStyleBackColor = true;
			this.buttonMarkSheet.Visible = false;
			this.buttonMarkSheet.Click += new EventHandler(this.buttonMarkSheet_Click);
			// 
			// HashiraContainer
			// 
			this.HashiraContainer.AutoScroll = true;
			this.HashiraContainer.BackColor = SystemColors.Window;
			this.HashiraContainer.Controls.Add(this.Hashira);
			this.HashiraContainer.Location = new Point(0, 50);
			this.HashiraContainer.Margin = new Padding(3, 4, 3, 4);
			this.HashiraContainer.Name = "HashiraContainer";
			this.HashiraContainer.Size = new Size(994, 588);
			this.HashiraContainer.TabIndex = 21;
			// 
			// Hashira
			// 
			this.Hashira.Location = new Point(3, 4);
			this.Hashira.Margin = new Padding(3, 4, 3, 4);
			this.Hashira.Name = "Hashira";
			this.Hashira.Race = null;
			this.Hashira.Size = new Size(233, 125);
			this.Hashira.TabIndex = 10;
			// 
			// buttonUpdateOdds
			// 
			this.buttonUpdateOdds.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.buttonUpdateOdds.Location = new Point(746, 14);
			this.buttonUpdateOdds.Margin = new Padding(0);
			this.buttonUpdateOdds.Name = "buttonUpdateOdds";
			this.buttonUpdateOdds.Size = new Size(45, 26);
			this.buttonUpdateOdds.TabIndex = 23;
			this.buttonUpdateOdds.Text = "更新";
			this.buttonUpdateOdds.UseVisualStyleBackColor = true;
			this.buttonUpdateOdds.Click += new EventHandler(this.buttonUpdateOdds_Click);
			// 
			// buttonShowPaid
			// 
			this.buttonShowPaid.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.buttonShowPaid.Location = new Point(791, 14);
			this.buttonShowPaid.Margin = new Padding(0);
			this.buttonShowPaid.Name = "buttonShowPaid";
			this.buttonShowPaid.Size = new Size(45, 26);
			this.buttonShowPaid.TabIndex = 24;
			this.buttonShowPaid.Text = "結果";
			this.buttonShowPaid.UseVisualStyleBackColor = true;
			this.buttonShowPaid.Click += new EventHandler(this.buttonShowPaid_Click);
			// 
			// RacePanel
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.buttonShowPaid);
			this.Controls.Add(this.buttonUpdateOdds);
			this.Controls.Add(this.buttonMarkSheet);
			this.Controls.Add(this.HashiraContainer);
			this.Controls.Add(this.labelCourse);
			this.Controls.Add(this.labelRaceInfo);
			this.Controls.Add(this.labelRaceName);
			this.Controls.Add(this.labelRaceNo);
			this.Controls.Add(this.labelTitle);
			this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.Margin = new Padding(3, 4, 3, 4);
			this.Name = "RacePanel";
			this.Size = new Size(994, 639);
			this.SizeChanged += new EventHandler(this.RacePanel_SizeChanged);
			this.HashiraContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
