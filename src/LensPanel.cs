/*
 * Buffered panel that also turns on user painting, painting all in WM_PAINT, and optimized double
 * buffering.
 */
using System.Windows.Forms;

namespace Umashi
{
    internal class LensPanel : BufferedPanel
    {
        public LensPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
