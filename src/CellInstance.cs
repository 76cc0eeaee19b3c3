/*
 * Holds one placed cell for a race: its drawing rectangle, source column template and row
 * instances, and can walk every row's boxes as one sequence.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Umashi
{
    //セルのインスタンス情報
    public class CellInstance
    {
        public string RaceID;
        public RectangleF Bounds; //実際に描画する矩形範囲
        public ColumnTemplate Template;
        public List<CellRowInstance> RowInstances;

        public List<Scripting.BoxInfoExtend> AllBoxesForDrawing;

        public CellInstance()
        {
            // Both lists start empty, never null, so rows and boxes can be added at once.
            RowInstances = new List<CellRowInstance>();
            AllBoxesForDrawing = new List<Scripting.BoxInfoExtend>();
        }


        //各セルの情報を展開するためのIEnumerableを返すメソッド
        public IEnumerable<Scripting.BoxInfoExtend> GetEnumerator()
        {
            // Rows are walked in list order, each giving near, then far, then center, then float
            // boxes; nothing runs until the result is enumerated.
            foreach (var rowItem in this.RowInstances)
            {
                foreach (var nearItem in rowItem.NearBoxes)
                {
                    yield return nearItem;
                }

                foreach (var farItem in rowItem.FarBoxes)
                {
                    yield return farItem;
                }

                foreach (var cntItem in rowItem.CenterBoxes)
                {
                    yield return cntItem;
                }

                foreach (var flItem in rowItem.FloatBoxes)
                {
                    yield return flItem;
                }
            }
        }
    }
}
