using System.Drawing;
using System.Windows.Forms;

namespace Umashi
{
    /// <summary>
    /// The scale slider (percent) that ToolStripScaleSelector hosts in the menu.
    /// </summary>
    public class ScaleSelector : Form
    {
        public TrackBar trackBarScale;

        public ScaleSelector()
        {
            trackBarScale = new TrackBar
            {
                Minimum = 50,
                Maximum = 200,
                SmallChange = 10,
                LargeChange = 10,
                TickFrequency = 10,
                Value = 100,
                AutoSize = false,
                Dock = DockStyle.Fill,
            };
            FormBorderStyle = FormBorderStyle.None;
            TopLevel = false;
            Visible = true;
            Size = new Size(160, 24);
            Controls.Add(trackBarScale);
        }

        /// <summary>
        /// The menu sizes its host from this; a Form reports no size of its own under Mono.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return Size;
        }
    }
}
