namespace Umashi
{
    /// <summary>
    /// Plain data holder with public fields and no checks. The horse arrays stay null until
    /// assigned, and nothing here enforces the 1-18 range or keeps them consistent with Baken2.
    /// </summary>
    public class KaimeItem
    {
        /// <summary>
        /// 全流しの是非
        /// </summary>
        public bool AllNagashi;
        /// <summary>
        /// 競馬場
        /// </summary>
        public CourseCode KeibaJo;
        /// <summary>
        /// レース番号
        /// </summary>
        public int RaceNum;
        /// <summary>
        /// 開催週
        /// </summary>
        public WeekCode Week;
        /// <summary>
        /// 券種
        /// </summary>
        public BakenTypeCode Baken;
        /// <summary>
        /// 馬券種別－フォーメーション、ボックス、ながし
        /// </summary>
        public BakenType2Code Baken2;
        /// <summary>
        /// 一頭目の馬番たち1-18
        /// </summary>
        public int[] Uma1;
        /// <summary>
        /// 二頭目の馬番たち1-18
        /// </summary>
        public int[] Uma2;
        /// <summary>
        /// 三頭目の馬番たち 1-18
        /// </summary>
        public int[] Uma3;
        /// <summary>
        /// マルチ?
        /// </summary>
        public bool Multi;
        /// <summary>
        /// 金額
        /// </summary>
        public int Tanka;

    }
}
