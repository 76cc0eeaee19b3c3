/*
 * Label that draws its text as an outlined shape. OnPaint turns the text into a glyph path,
 * strokes the path with the outline pen, then fills it with ForeColor. Setting either outline
 * property invalidates the control so the change is repainted.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Umashi
{
    public class OutlineLabel : Label
    {
        Color InternalOutlineColor = Color.Black;
        /// <summary>
        /// Left at its default of zero until OutlineWidth is set.
        /// </summary>
        float InternalOutlineWidth;

        public Color OutlineColor
        {
            get
            {
                return InternalOutlineColor;
            }
            set
            {
                InternalOutlineColor = value;
                Invalidate();
            }
        }

        public float OutlineWidth
        {
            get
            {
                return InternalOutlineWidth;
            }
            set
            {
                InternalOutlineWidth = value;
                Invalidate();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            var graphics = e.Graphics;
            // The Graphics may be shared with other painting, so its state is restored after the
            // quality settings are changed.
            var state = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;

            using (var path = new GraphicsPath())
            {
                using (var format = new StringFormat(StringFormat.GenericDefault))
                {
                    // The layout rectangle is the whole client area, so text wraps and clips
                    // there. The font size is Font.Height in pixels, scaled by 0.95.
                    path.AddString(Text, Font.FontFamily, (int)Font.Style,
                        Font.Height * 0.95f, new Rectangle(new Point(0, 0), ClientSize), format);
                }
                using (var pen = new Pen(OutlineColor, OutlineWidth))
                {
                    // Round joins keep sharp glyph corners from producing spiky miters at wide pen
                    // widths.
                    pen.LineJoin = LineJoin.Round;
                    graphics.DrawPath(pen, path);
                }
                // The fill comes after the stroke and covers the stroke's inner half, so only
                // about half the pen width shows outside the glyphs.
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    graphics.FillPath(brush, path);
                }
            }
            graphics.Restore(state);
        }
    }
}
