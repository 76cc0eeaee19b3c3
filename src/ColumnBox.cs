/*
 * One template box: its XML node, the Init and Cross strings, their run times, and a list of
 * drawing boxes.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Umashi
{
    public class ColumnBox
    {
        public XElement Node;
        public string Init;
        public string Cross;

        public long ElapseInit;  //Initの実行に要したミリ秒数
        public long ElapseCross; //Crossの実行に要したミリ秒数

        public List<Scripting.BoxInfoExtend> CrossBoxes;
    }
}
