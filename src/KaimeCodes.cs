namespace Umashi
{
    /// <summary>
    /// 競馬場 (JRA course codes 01-10)
    /// </summary>
    public enum CourseCode
    {
        Sapporo = 1, Hakodate, Fukushima, Niigata, Tokyo, Nakayama, Chukyo, Kyoto, Hanshin, Kokura
    }

    /// <summary>
    /// 開催曜日
    /// </summary>
    public enum WeekCode
    {
        Saturday, Sunday, Monday
    }

    /// <summary>
    /// 券種
    /// </summary>
    public enum BakenTypeCode
    {
        Tansho, Fukusho, Wakuren, Umaren, Wide, Umatan, Sanrenpuku, Sanrentan
    }

    /// <summary>
    /// 馬券種別－通常、フォーメーション、ボックス、ながし
    /// </summary>
    public enum BakenType2Code
    {
        Normal, Formation, Box, Nagashi
    }
}
