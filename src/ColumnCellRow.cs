/*
 * One template row read from XML: its boxes grouped as near, center, far and float, its width and
 * height, a RemoveIf string, and the row's font defaults.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Umashi
{
    public class ColumnCellRow
    {
        public XElement Node;
        public List<ColumnBox> NearBoxes;
        public List<ColumnBox> CenterBoxes;
        public List<ColumnBox> FarBoxes;
        public List<ColumnBox> FloatBoxes;
        public int Width;
        public int Height;
        public string RemoveIf;

        //以下はフォント規定値
        public float DefaultFontSize;
        public string DefaultFontName;
        public string DefaultFontStyle;
    }
}
