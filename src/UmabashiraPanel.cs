/*
 * Builds a race card as a panel from an XML template in Program.UIDir, runs the template's scripts
 * to fill its boxes, and draws it. UpdateRace drives the pipeline: LoadTemplate parses cells, rows
 * and boxes and gives each a method name in MethodNames. CompileScripts turns every script snippet
 * into a static method and caches the compiled result per template file. Each horse then gets one
 * CellInstance per template cell, and the Init, PostInit and Cross scripts run in that order.
 * Layout places everything in unscaled horizontal coordinates; Turn maps them to the display mode
 * when the panel is sized and painted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Umashi.Scripting;

namespace Umashi
{
	public enum HashiraRenderType
	{
		Display
	}

	/// <summary>
	/// The compiled scripts of one template.
	/// </summary>
	class ScriptInfo : IDisposable
	{
		/// <summary>
		/// The template file's UTC last-write time when it was compiled; CompileScripts reuses the
		/// manager only while this still matches.
		/// </summary>
		public DateTime TemplateTime;
		public ScriptManager Manager;

		public void Dispose()
		{
			Manager.SafeDispose();
			Manager = null;
		}
	}

	/// <summary>
	/// 馬柱: builds the race card from the template in Data/UI, fills its boxes by the template's
	/// scripts and draws it. Horizontal: one horse a row; Vertical: one horse a column, right to left.
	/// </summary>
	class UmabashiraPanel : LensPanel
	{
		/// <summary>
		/// Name of the generated class; BuildScriptSource, RunScript and the Util assignment must
		/// all use this same string.
		/// </summary>
		const string ScriptClass = "UmabashiraScript";

		public MainForm ParentForm;
		public JVRA Race;
		public Direction DisplayMode = Direction.Horizontal;
		public Size CanvasSize;
		public List<CellInstance> Cells = new List<CellInstance>();
		/// <summary>
		/// What each cell's scripts get: its Horse, its Race and the horse's index on the card.
		/// </summary>
		Dictionary<CellInstance, object[]> Targets = new Dictionary<CellInstance, object[]>();
		/// <summary>
		/// Reset at the start of each UpdateRace. The Init and Cross watches are started and
		/// stopped once per script, so they add up the time over every box.
		/// </summary>
		public Stopwatch swLoadXml = new Stopwatch(), swScriptCompile = new Stopwatch(), swInitScript = new Stopwatch(),
			swPostInitScript = new Stopwatch(), swCrossScript = new Stopwatch();

		/// <summary>
		/// Static, so panels share compiled templates; keyed by template path and replaced when
		/// that file's write time changes.
		/// </summary>
		static Dictionary<string, ScriptInfo> CompiledScripts = new Dictionary<string, ScriptInfo>();
		/// <summary>
		/// Loaded once per process on the first UpdateDrawTools, so font files added to the folder
		/// later are not seen.
		/// </summary>
		static PrivateFontCollection PrivateFonts;
		Dictionary<string, FontFamily> FontFamilies = new Dictionary<string, FontFamily>();
		List<ColumnTemplate> Templates;
		/// <summary>
		/// Keys are ColumnTemplate, ColumnCellRow and ColumnBox objects. Names are a letter plus
		/// the running count, so they are unique within one template.
		/// </summary>
		Dictionary<object, string> MethodNames;
		string PostInit;
		ScriptManager Script;
		/// <summary>
		/// Unscaled horizontal size of the whole card; Turn reads its Height to mirror horse rows
		/// into right-to-left columns.
		/// </summary>
		SizeF LayoutSize;
		float DrawScale = 1.0f;

		public UmabashiraPanel()
		{
			BackColor = Color.White;
		}

		#region テンプレート
		/// <summary>
		/// Font defaults cascade from the root to each cell to each row, and NewBoxes applies them
		/// to boxes. MethodNames and Templates are replaced here, so cells built from an earlier
		/// load must be rebuilt, as UpdateRace does.
		/// </summary>
		void LoadTemplate(string file)
		{
			var root = XElement.Load(file);
			var fontName = root.SafeGetAttributeString("FontName", Font.Name);
			var fontSize = root.SafeGetAttributeFloat("FontSize", 9);
			var fontStyle = root.SafeGetAttributeString("FontStyle", "Regular");
			PostInit = root.SafeGetAttributeString("PostInit");
			MethodNames = new Dictionary<object, string>();
			Templates = new List<ColumnTemplate>();
			foreach (var c in root.Elements("Cell"))
			{
				var t = new ColumnTemplate
				{
					Node = c,
					Bounds = new Rectangle(c.SafeGetAttributeInt("X"), c.SafeGetAttributeInt("Y"), c.SafeGetAttributeInt("Width"), c.SafeGetAttributeInt("Height")),
					Past = c.SafeGetAttributeInt("Past"),
					Lock = IsTrue(c, "Lock"),
					Volatile = IsTrue(c, "Volatile"),
					RemoveIf = c.SafeGetAttributeString("RemoveIf"),
					DefaultFontName = c.SafeGetAttributeString("FontName", fontName),
					DefaultFontSize = c.SafeGetAttributeFloat("FontSize", fontSize),
					DefaultFontStyle = c.SafeGetAttributeString("FontStyle", fontStyle),
					RowDirection = Util.GetDirection(c.SafeGetAttributeString("RowDirection")),
					CellRows = new List<ColumnCellRow>(),
				};
				// For a cell with one row holding one Near box and one Far box, the names come out
				// as C0, B1, B2, R3.
				MethodNames[t] = "C" + MethodNames.Count;
				foreach (var r in c.Elements("Row"))
				{
					var row = new ColumnCellRow
					{
						Node = r,
						Width = r.SafeGetAttributeInt("Width", t.Bounds.Width),
						Height = r.SafeGetAttributeInt("Height", t.Bounds.Height),
						RemoveIf = r.SafeGetAttributeString("RemoveIf"),
						DefaultFontName = r.SafeGetAttributeString("FontName", t.DefaultFontName),
						DefaultFontSize = r.SafeGetAttributeFloat("FontSize", t.DefaultFontSize),
						DefaultFontStyle = r.SafeGetAttributeString("FontStyle", t.DefaultFontStyle),
						NearBoxes = LoadBoxes(r, "Near"),
						CenterBoxes = LoadBoxes(r, "Center"),
						FarBoxes = LoadBoxes(r, "Far"),
						FloatBoxes = LoadBoxes(r, "Float"),
					};
					// LoadBoxes already ran inside the initializer above, so a row's number comes
					// after its boxes' numbers.
					MethodNames[row] = "R" + MethodNames.Count;
					t.CellRows.Add(row);
				}
				Templates.Add(t);
			}
		}

		static bool IsTrue(XElement node, string name)
		{
			// Case-insensitive; a missing attribute or any other text counts as false.
			return node.SafeGetAttributeString(name, "false").ToLower() == "true";
		}

		List<ColumnBox> LoadBoxes(XElement row, string name)
		{
			// CrossBoxes starts empty here; UpdateRace refills it on each update with this box's
			// instances from every horse.
			var boxes = row.Elements(name).Select(b => new ColumnBox { Node = b, Init = b.SafeGetAttributeString("Init"), Cross = b.SafeGetAttributeString("Cross"), CrossBoxes = new List<BoxInfoExtend>() }).ToList();
			foreach (var b in boxes) MethodNames[b] = "B" + MethodNames.Count;
			return boxes;
		}

		/// <summary>
		/// One static method per script of the template, in one class deriving ScriptBase.
		/// </summary>
		string BuildScriptSource()
		{
			var sb = new StringBuilder();
			sb.AppendLine("using System; using System.Linq; using System.Drawing; using System.Collections.Generic; using Umashi.Scripting;");
			sb.AppendLine("public class " + ScriptClass + " : ScriptBase {");
			// Empty bodies and bodies matching regex_literal get no method; InitBox shows such a
			// literal directly instead of running a script.
			Action<string, string, string> method = (name, args, body) =>
			{
				if (body.Length > 0 && !Program.regex_literal.IsMatch(body))
					sb.AppendFormat("public static void {0}({1}) {{\n{2}\n}}\n", name, args, body);
			};
			// The argument order here must match the RunScript calls in Removed and InitBox (box,
			// horse, race).
			const string target = "BoxInfo Box, Horse Horse, Race Race";
			foreach (var t in Templates)
			{
				// A RemoveIf such as "X > 3" becomes Box.Visible = !(X > 3); a true condition
				// leaves Visible false, which Removed then reads.
				method(MethodNames[t] + "_RemoveIf", target, t.RemoveIf.Length > 0 ? "Box.Visible = !(" + t.RemoveIf + ");" : "");
				foreach (var row in t.CellRows)
				{
					method(MethodNames[row] + "_RemoveIf", target, row.RemoveIf.Length > 0 ? "Box.Visible = !(" + row.RemoveIf + ");" : "");
					foreach (var box in AllBoxes(row))
					{
						method(MethodNames[box] + "_Init", target, box.Init);
						method(MethodNames[box] + "_Cross", "BoxInfo Box, BoxInfo[] All", box.Cross);
					}
				}
			}
			// PostInit gets only the race, once per update, not per box.
			method("PostInit", "Race Race", PostInit);
			sb.AppendLine("}");
			return sb.ToString();
		}

		static IEnumerable<ColumnBox> AllBoxes(ColumnCellRow row)
		{
			// Near, Far, Center, Float: this order fixes the order of the emitted methods, not
			// their names.
			return row.NearBoxes.Concat(row.FarBoxes).Concat(row.CenterBoxes).Concat(row.FloatBoxes);
		}

		/// <summary>
		/// Compiles the template's scripts with Data/Scripts/*.cs once per template (again when the
		/// file changes).
		/// </summary>
		ScriptManager CompileScripts(string file)
		{
			ScriptInfo si;
			var time = File.GetLastWriteTimeUtc(file);
			// The cached manager is reused only for the same path with an unchanged write time.
			// ParentForm is set again because a different panel's form may have compiled it.
			if (CompiledScripts.TryGetValue(file, out si) && si.TemplateTime == time)
			{
				si.Manager.ParentForm = ParentForm;
				return si.Manager;
			}
			// A stale entry's manager is disposed before it is replaced.
			si.SafeDispose();
			Directory.CreateDirectory(Program.ScriptTempDir);
			var source = Path.Combine(Program.ScriptTempDir, Path.GetFileNameWithoutExtension(file) + ".cs");
			File.WriteAllText(source, BuildScriptSource(), Encoding.UTF8);
			// The generated file comes first, followed by every .cs in Program.ScriptDir, so the
			// snippets can call helpers defined there.
			var files = new[] { source }.Concat(Directory.GetFiles(Program.ScriptDir, "*.cs")).ToArray();
			var assemblies = new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", typeof(ScriptBase).Assembly.Location };
			// A failed compile is cached too, so the template is not compiled again until its file
			// changes; RunScript then returns false because Ready is false.
			si = new ScriptInfo { TemplateTime = time, Manager = new ScriptManager(ParentForm, files, assemblies) };
			CompiledScripts[file] = si;
			if (si.Manager.Ready)
				si.Manager.Set(ScriptClass, "Util", new Utility());
			else
				ParentForm.Log(si.Manager.ErrorMessage);
			return si.Manager;
		}

		bool RunScript(string name, params object[] args)
		{
			// False when the scripts did not compile or Run reports failure; only Removed uses the
			// result.
			return Script.Ready && Script.Run(ScriptClass, name, args);
		}

		bool Removed(object owner, string removeIf, Horse horse, Race race)
		{
			var box = new BoxInfo();
			// A fresh BoxInfo only carries Visible back out. An item is removed only when the
			// script ran and cleared Visible, so a failing script keeps the item.
			return removeIf.Length > 0 && RunScript(MethodNames[owner] + "_RemoveIf", box, horse, race) && !box.Visible;
		}
		#endregion

		/// <summary>
		/// Builds the card of Race. With VolatileOnly only the Volatile cells run their scripts again.
		/// </summary>
		public void UpdateRace(bool VolatileOnly = false)
		{
			// Reset even when the method returns early below, so the timings never show a previous
			// race.
			foreach (var sw in new[] { swLoadXml, swScriptCompile, swInitScript, swPostInitScript, swCrossScript }) sw.Reset();
			if (Race == null) return;
			// Only the first XML file in name order is used as the template.
			var file = Directory.GetFiles(Program.UIDir, "*.xml").OrderBy(f => f).FirstOrDefault();
			if (file == null)
			{
				ParentForm.Log("テンプレートがありません: " + Program.UIDir);
				return;
			}
			// A full build happens unless VolatileOnly is set, and always when no template has
			// been loaded yet. A volatile-only pass keeps cells and layout and reruns scripts only
			// for Volatile cells.
			bool rebuild = !VolatileOnly || Templates == null;
			if (rebuild)
			{
				swLoadXml.Start();
				LoadTemplate(file);
				swLoadXml.Stop();
			}
			swScriptCompile.Start();
			Script = CompileScripts(file);
			swScriptCompile.Stop();

			var horses = Race.Horses;
			if (rebuild)
			{
				Cells = new List<CellInstance>();
				Targets.Clear();
				foreach (var h in horses)
				{
					foreach (var t in Templates)
					{
						// Past 0 uses today's entry; Past 2, for example, uses the horse's second
						// earlier run, which may be null and then gives a Race over null.
						var se = t.Past == 0 ? h : h.LoadPast(t.Past);
						var horse = new Horse(se);
						var race = new Race(se == null ? null : se.Race);
						// Removal is judged per horse, so a cell may be missing for some horses;
						// Layout's cursor closes the gap.
						if (Removed(t, t.RemoveIf, horse, race)) continue;
						var cell = new CellInstance { RaceID = Race.Key, Template = t };
						foreach (var row in t.CellRows)
						{
							if (Removed(row, row.RemoveIf, horse, race)) continue;
							var ri = new CellRowInstance { Template = row };
							ri.NearBoxes = NewBoxes(row, row.NearBoxes, StringAlignment.Near);
							ri.FarBoxes = NewBoxes(row, row.FarBoxes, StringAlignment.Far);
							ri.CenterBoxes = NewBoxes(row, row.CenterBoxes, StringAlignment.Center);
							ri.FloatBoxes = NewBoxes(row, row.FloatBoxes, StringAlignment.Near);
							cell.RowInstances.Add(ri);
						}
						cell.AllBoxesForDrawing = cell.GetEnumerator().ToList();
						// The boxed int index is the horse's position in Race.Horses; Layout casts
						// it back to place the horse's row.
						Targets[cell] = new object[] { horse, race, horses.IndexOf(h) };
						Cells.Add(cell);
					}
				}
			}
			// Template boxes are shared by all horses, so their instance lists are cleared and
			// rebuilt on every pass.
			foreach (var t in Templates) foreach (var row in t.CellRows) foreach (var box in AllBoxes(row)) box.CrossBoxes.Clear();
			foreach (var cell in Cells)
			{
				var args = Targets[cell];
				foreach (var box in cell.AllBoxesForDrawing)
				{
					box.Template.CrossBoxes.Add(box);
					// On a volatile-only pass, non-Volatile cells keep the text and colours from
					// their last Init.
					if (rebuild || cell.Template.Volatile) InitBox(box, args[0], args[1]);
				}
			}
			swPostInitScript.Start();
			// Runs after every Init and before any Cross script.
			if (PostInit.Length > 0) RunScript("PostInit", new Race(Race));
			swPostInitScript.Stop();
			foreach (var t in Templates.Where(t => rebuild || t.Volatile))
			{
				foreach (var box in t.CellRows.SelectMany(AllBoxes).Where(b => b.Cross.Length > 0))
				{
					swCrossScript.Start();
					var all = box.CrossBoxes.ToArray<BoxInfo>();
					// Each instance runs Cross with itself and all instances of the same template
					// box. With three horses, each of the three runs sees an All of length three.
					foreach (var b in box.CrossBoxes) RunScript(MethodNames[box] + "_Cross", b, all);
					swCrossScript.Stop();
				}
			}
			// Positions are computed only on a full build; volatile passes keep the earlier
			// bounds.
			if (rebuild) Layout(horses.Count);
			ParentForm.Log($"{Race.Key}\t\tDBRead: {ParentForm.DBReadTime} ms");
			UpdateDrawTools();
		}

		List<BoxInfoExtend> NewBoxes(ColumnCellRow row, List<ColumnBox> boxes, StringAlignment alignment)
		{
			// Float boxes draw with Near alignment. Enum.Parse is case-sensitive, so a FontStyle
			// that is not an exact member name throws.
			return boxes.Select(b => new BoxInfoExtend
			{
				Template = b,
				Alignment = alignment,
				FontName = b.Node.SafeGetAttributeString("FontName", row.DefaultFontName),
				FontSize = b.Node.SafeGetAttributeFloat("FontSize", row.DefaultFontSize),
				FontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), b.Node.SafeGetAttributeString("FontStyle", row.DefaultFontStyle)),
			}).ToList();
		}

		void InitBox(BoxInfoExtend box, object horse, object race)
		{
			var node = box.Template.Node;
			// Text, visibility and colours are reset first, so a box whose script sets nothing
			// shows empty text in its template colours.
			box.Text = "";
			box.Visible = true;
			box.ForeColor = node.SafeGetAttributeColor("ForeColor", Color.Black);
			box.BackColor = node.SafeGetAttributeColor("BackColor", Color.Transparent);
			var literal = Program.regex_literal.Match(box.Template.Init);
			// A literal Init sets the text from the regex's first group without running any
			// script.
			if (literal.Success)
			{
				box.Text = literal.Groups[1].Value;
				return;
			}
			if (box.Template.Init.Length == 0) return;
			swInitScript.Start();
			RunScript(MethodNames[box.Template] + "_Init", box, horse, race);
			swInitScript.Stop();
		}

		/// <summary>
		/// Places cells, rows and boxes in horizontal coordinates (unscaled): a Lock cell at its own
		/// X/Y, any other right after the previous cell of the same horse.
		/// </summary>
		void Layout(int horseCount)
		{
			float horseHeight = 0, width = 0, cursor = 0;
			int index = -1;
			foreach (var cell in Cells)
			{
				var t = cell.Template;
				// Cells are ordered horse by horse, so the cursor restarts at 0 whenever the horse
				// index changes.
				if ((int)Targets[cell][2] != index) cursor = 0;
				index = (int)Targets[cell][2];
				// A cell starts at its template size and grows to fit its rows, which are laid
				// along RowDirection.
				float rx = 0, ry = 0, cw = t.Bounds.Width, ch = t.Bounds.Height;
				foreach (var ri in cell.RowInstances)
				{
					ri.Bounds = new RectangleF(rx, ry, ri.Template.Width, ri.Template.Height);
					if (t.RowDirection == Direction.Horizontal) rx += ri.Template.Width; else ry += ri.Template.Height;
					cw = Math.Max(cw, ri.Bounds.Right);
					ch = Math.Max(ch, ri.Bounds.Bottom);
				}
				float x = t.Lock ? t.Bounds.X : cursor;
				cell.Bounds = new RectangleF(x, t.Bounds.Y, cw, ch);
				// If cell A is 100 wide but its rows reach 120, the next unlocked cell starts at
				// 120, or at 100 when A is Volatile.
				cursor = x + (t.Volatile ? t.Bounds.Width : cw);
				// The tallest cell of any horse sets a single row height that every horse uses.
				horseHeight = Math.Max(horseHeight, cell.Bounds.Bottom);
				width = Math.Max(width, cell.Bounds.Right);
			}
			foreach (var cell in Cells)
			{
				// The horse at index 2 with a row height of 40 moves down by 80.
				cell.Bounds.Offset(0, (int)Targets[cell][2] * horseHeight);
				foreach (var ri in cell.RowInstances)
				{
					// Row bounds were relative to the cell until this point.
					ri.Bounds.Offset(cell.Bounds.Location);
					PlaceBoxes(ri.NearBoxes, ri.Bounds, 1);
					PlaceBoxes(ri.FarBoxes, ri.Bounds, -1);
					foreach (var b in ri.CenterBoxes) b.Bounds = ri.Bounds;
					foreach (var b in ri.FloatBoxes)
					{
						var n = b.Template.Node;
						// Float boxes sit at their X/Y inside the row and default to the row's
						// full size.
						b.Bounds = new RectangleF(ri.Bounds.X + n.SafeGetAttributeFloat("X"), ri.Bounds.Y + n.SafeGetAttributeFloat("Y"),
							n.SafeGetAttributeFloat("Width", ri.Bounds.Width), n.SafeGetAttributeFloat("Height", ri.Bounds.Height));
					}
				}
			}
			// The height counts every horse in the race, including horses whose cells were all
			// removed.
			LayoutSize = new SizeF(width, horseHeight * horseCount);
		}

		/// <summary>
		/// Near boxes go left to right, Far boxes right to left, each as wide as its Width (the rest
		/// of the row when none).
		/// </summary>
		static void PlaceBoxes(List<BoxInfoExtend> boxes, RectangleF row, int step)
		{
			// In a row spanning 0 to 100, Near boxes of widths 30 and none land at 0–30 and
			// 30–100. A Far box of width 20 lands at 80–100, and x moves to 80.
			float x = step > 0 ? row.Left : row.Right;
			foreach (var b in boxes)
			{
				float w = b.Template.Node.SafeGetAttributeFloat("Width", step > 0 ? row.Right - x : x - row.Left);
				b.Bounds = new RectangleF(step > 0 ? x : x - w, row.Y, w, row.Height);
				x += step * w;
			}
		}

		#region 描画
		/// <summary>
		/// Takes the scale from the main form and the fonts in Data/Fonts, and sizes the panel to the
		/// card.
		/// </summary>
		public void UpdateDrawTools()
		{
			if (PrivateFonts == null)
			{
				PrivateFonts = new PrivateFontCollection();
				// Extensions are compared in lower case, so .TTF files load too.
				foreach (var f in Directory.GetFiles(Program.FontsDir).Where(f => new[] { ".ttf", ".otf", ".ttc" }.Contains(Path.GetExtension(f).ToLower())))
					PrivateFonts.AddFontFile(f);
			}
			DrawScale = ParentForm == null ? 1.0f : ParentForm.ZoomScale;
			// Turn swaps width and height in Vertical mode, so the panel takes the turned size.
			var size = Turn(new RectangleF(PointF.Empty, LayoutSize)).Size;
			// Rounded up so a fractional scaled size never cuts off the last pixel.
			CanvasSize = new Size((int)Math.Ceiling(size.Width * DrawScale), (int)Math.Ceiling(size.Height * DrawScale));
			Size = CanvasSize;
			Invalidate();
		}

		/// <summary>
		/// Horizontal layout to the display mode: Vertical turns it a quarter clockwise, so horse
		/// rows become columns from the right.
		/// </summary>
		RectangleF Turn(RectangleF r)
		{
			if (DisplayMode != Direction.Vertical) return r;
			// With a LayoutSize height of 120, the first horse's rows at y 0–40 map to x 80–120
			// (the right edge), and the horse at y 80–120 maps to x 0.
			return new RectangleF(LayoutSize.Height - r.Bottom, r.X, r.Height, r.Width);
		}

		/// <summary>
		/// A font of Data/Fonts by that name, else the installed one (or the system's fallback).
		/// </summary>
		FontFamily GetFontFamily(string name)
		{
			FontFamily family;
			if (!FontFamilies.TryGetValue(name, out family))
			{
				// PrivateFonts is created in UpdateDrawTools, which UpdateRace calls, so lookups
				// follow at least one update.
				family = PrivateFonts.Families.FirstOrDefault(f => f.Name == name);
				// Misses are cached as well, so each name is resolved only once per panel.
				if (family == null) family = new Font(name, 9).FontFamily;
				FontFamilies[name] = family;
			}
			return family;
		}

		/// <summary>
		/// Draws the card through the matrix given. On screen only the cells inside clip are drawn.
		/// </summary>
		public void DrawUmabashira(Graphics g, Matrix matrix, Rectangle clip, bool onScreen, HashiraRenderType renderType)
		{
			var state = g.Save();
			// Cloned so the caller's matrix is left unchanged. Matrix.Scale prepends by default,
			// so card units are scaled before the caller's transform applies.
			var m = matrix.Clone();
			m.Scale(DrawScale, DrawScale);
			g.Transform = m;
			using (var back = new SolidBrush(BackColor)) g.FillRectangle(back, Turn(new RectangleF(PointF.Empty, LayoutSize)));
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (var format = new StringFormat { LineAlignment = StringAlignment.Center })
			{
				foreach (var cell in Cells)
				{
					var r = Turn(cell.Bounds);
					// clip is in panel pixels and is compared with the cell scaled by DrawScale
					// alone, which matches the identity matrix that OnPaint passes.
					if (onScreen && !clip.IntersectsWith(Rectangle.Round(new RectangleF(r.X * DrawScale, r.Y * DrawScale, r.Width * DrawScale, r.Height * DrawScale))))
						continue;
					foreach (var box in cell.AllBoxesForDrawing.Where(b => b.Visible))
					{
						var br = Turn(box.Bounds);
						if (box.BackColor.A > 0)
							using (var back = new SolidBrush(box.BackColor)) g.FillRectangle(back, br);
						format.Alignment = box.Alignment;
						// Saved so the per-box rotation below is undone before the next box.
						var turned = g.Transform;
						if (DisplayMode == Direction.Vertical)
						{
							// Vertical text: the box's own text line, turned a quarter clockwise.
							g.TranslateTransform(br.Right, br.Top);
							g.RotateTransform(90);
							// After the 90° turn about the box's top-right corner, local x runs
							// down the page. The unturned box size makes the text run along the
							// box's original width.
							br = new RectangleF(PointF.Empty, box.Bounds.Size);
						}
						// Text as a path, in card units (points at 96 dpi), so that it follows the matrix on
						// every device.
						using (var path = new GraphicsPath())
						using (var fore = new SolidBrush(box.ForeColor))
						{
							// FontSize is in points; times 96/72 gives card units, so 9 pt becomes
							// 12.
							path.AddString(box.Text, GetFontFamily(box.FontName), (int)box.FontStyle, box.FontSize * 96 / 72, br, format);
							g.FillPath(fore, path);
						}
						g.Transform = turned;
					}
					// The frame is drawn after the boxes, so box backgrounds never cover it.
					g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width, r.Height);
				}
			}
			g.Restore(state);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// An identity matrix makes the onScreen clip test exact.
			DrawUmabashira(e.Graphics, new Matrix(), e.ClipRectangle, true, HashiraRenderType.Display);
		}
		#endregion
	}
}
