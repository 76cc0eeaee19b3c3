/*
 * ListView whose DoubleBuffered property always reads true and ignores any value assigned to it.
 */
using System.Windows.Forms;

namespace Umashi
{
    public class BufferedListView : ListView
    {
        protected override bool DoubleBuffered
        {
            get { return true; }
            set { }
        }
    }
}
