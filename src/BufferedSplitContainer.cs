using System.Windows.Forms;

namespace Umashi
{
    /// <summary>
    /// SplitContainer with double buffering so that it doesn't flicker when being resized.
    /// </summary>
    public class BufferedSplitContainer : SplitContainer
    {
        /// <summary>
        /// The getter always reports true and the setter discards assignments, so double buffering
        /// cannot be turned off.
        /// </summary>
        protected override bool DoubleBuffered
        {
            get { return true; }
            set { }
        }
    }
}
