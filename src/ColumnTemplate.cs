using System.Collections.Generic;
using System.Xml.Linq;
using System.Drawing;

namespace Umashi
{
    /// <summary>
    /// Row layout direction, and the display mode (Horizontal, Vertical) of a race card.
    /// </summary>
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
        Horizontal,
        Vertical,
        None
    }

    public class ColumnTemplate
    {
        public XElement Node;
        public Rectangle Bounds; //インスタンス情報の作成に使用する矩形
        public List<ColumnCellRow> CellRows;

        /// <summary>
        /// A Past of 2 targets the cell two before this one.
        /// </summary>
        public int Past; //Spanのターゲットを探す本セルからの遡り回数。0のときは自身。

        public bool Lock; //trueのときは、自身が他のセルの影響を受けない。falseのときは、前のセルとレスポンシブに配置される。
        /// <summary>
        /// Span corrections still apply to this cell, but are not carried to the next one.
        /// </summary>
        public bool Volatile; //trueのときは、各Spanの補正結果を一切次に伝搬させない
        public string RemoveIf;

        //以下はフォント規定値
        public float DefaultFontSize;
        public string DefaultFontName;
        public string DefaultFontStyle;

        /// <summary>
        /// Direction in which the cell rows are laid out.
        /// </summary>
        public Direction RowDirection;
    }
}
