using System.Windows.Forms;

namespace Umashi
{
    /// <summary>
    /// Panel with double buffering so that it doesn't flicker when being resized.
    /// </summary>
    public class BufferedPanel : Panel
    {
        /// <summary>
        /// Always true; the empty setter ignores any attempt to disable buffering.
        /// </summary>
        protected override bool DoubleBuffered
        {
            get { return true; }
            set { }
        }
    }
}
