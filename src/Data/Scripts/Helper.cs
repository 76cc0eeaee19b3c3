using System.Drawing;

/// <summary>
/// Helpers for the scripts of the race-card template (compiled with it).
/// </summary>
public static class H
{
    static readonly Color[] WakuColors = { Color.White, Color.White, Color.Black, Color.Red, Color.Blue, Color.Yellow, Color.Green, Color.Orange, Color.Pink };

    /// <summary>
    /// The colour of bracket 1-8.
    /// </summary>
    public static Color WakuColor(object waku)
    {
        int n = waku is int ? (int)waku : 0;
        return n >= 1 && n <= 8 ? WakuColors[n] : Color.White;
    }

    /// <summary>
    /// A box's text as a number; NaN when it is none.
    /// </summary>
    public static float Num(string text)
    {
        float v;
        return float.TryParse(text, out v) ? v : float.NaN;
    }

    /// <summary>
    /// Seconds as m:ss.f, e.g. 94.5 as 1:34.5.
    /// </summary>
    public static string Time(float seconds)
    {
        if (float.IsNaN(seconds)) return "";
        int tenths = (int)System.Math.Round(seconds * 10);
        return string.Format("{0}:{1:00}.{2}", tenths / 600, tenths / 10 % 60, tenths % 10);
    }
}
