using System.Collections.Generic;
using System.Drawing;

namespace Umashi
{
    /// <summary>
    /// Instance of a ColumnCellRow in one cell of one horse.
    /// </summary>
    public class CellRowInstance
    {
        public ColumnCellRow Template;
        public RectangleF Bounds;
        public List<Scripting.BoxInfoExtend> NearBoxes = new List<Scripting.BoxInfoExtend>();
        public List<Scripting.BoxInfoExtend> CenterBoxes = new List<Scripting.BoxInfoExtend>();
        public List<Scripting.BoxInfoExtend> FarBoxes = new List<Scripting.BoxInfoExtend>();
        public List<Scripting.BoxInfoExtend> FloatBoxes = new List<Scripting.BoxInfoExtend>();
    }
}
