/*
 * Converts lengths between GDI+ units for a given Graphics, as extension methods on each geometric
 * type. Every overload reduces to the float version. That version scales the value into pixels
 * from the source unit and then out to the target unit, using the horizontal resolution DpiX for
 * both X and Y values. Integer types are converted as floats and then brought back to integers.
 */
using System;
using System.Drawing;
namespace Rice {
public static class GraphicsUtil {
  public static Rectangle UnitConvertTo(this Graphics g, Rectangle v, GraphicsUnit fromU, GraphicsUnit toU) {
    return Rectangle.Round(UnitConvertTo(g, new RectangleF(v.X, v.Y, v.Width, v.Height), fromU, toU));
  }

  public static RectangleF UnitConvertTo(this Graphics g, RectangleF v, GraphicsUnit fromU, GraphicsUnit toU) {
    v.X = UnitConvertTo(g, v.X, fromU, toU);
    v.Y = UnitConvertTo(g, v.Y, fromU, toU);
    v.Width = UnitConvertTo(g, v.Width, fromU, toU);
    v.Height = UnitConvertTo(g, v.Height, fromU, toU);
    return v;
  }

  public static Point UnitConvertTo(this Graphics g, Point v, GraphicsUnit fromU, GraphicsUnit toU) {
    return Point.Round(UnitConvertTo(g, new PointF(v.X, v.Y), fromU, toU));
  }

  public static PointF UnitConvertTo(this Graphics g, PointF v, GraphicsUnit fromU, GraphicsUnit toU) {
    v.X = UnitConvertTo(g, v.X, fromU, toU);
    v.Y = UnitConvertTo(g, v.Y, fromU, toU);
    return v;
  }

  public static Size UnitConvertTo(this Graphics g, Size v, GraphicsUnit fromU, GraphicsUnit toU) {
    return Size.Round(UnitConvertTo(g, new SizeF(v.Width, v.Height), fromU, toU));
  }

  public static SizeF UnitConvertTo(this Graphics g, SizeF v, GraphicsUnit fromU, GraphicsUnit toU) {
    v.Width = UnitConvertTo(g, v.Width, fromU, toU);
    v.Height = UnitConvertTo(g, v.Height, fromU, toU);
    return v;
  }

  /// <summary>
  /// The cast truncates toward zero, unlike the Point, Size and Rectangle overloads, which round:
  /// 2.7 becomes 2 here.
  /// </summary>
  public static int UnitConvertTo(this Graphics g, int v, GraphicsUnit fromU, GraphicsUnit toU) {
    return (int)UnitConvertTo(g, (float)v, fromU, toU);
  }

  /// <summary>
  /// Example at DpiX 96: one inch is 96 pixels, and 96 divided by 96/72 gives 72 points. A unit
  /// without a case, such as Display or World, throws, but equal units return the value unchanged
  /// before that check.
  /// </summary>
  public static float UnitConvertTo(this Graphics g, float v, GraphicsUnit fromU, GraphicsUnit toU) {
    if (fromU == toU) {
      return v;
    }
    switch (fromU) {
    case GraphicsUnit.Document: v *= g.DpiX / 300.0f; break;
    case GraphicsUnit.Inch: v *= g.DpiX; break;
    case GraphicsUnit.Millimeter: v *= g.DpiX / 25.4f; break;
    case GraphicsUnit.Point: v *= g.DpiX / 72.0f; break;
    case GraphicsUnit.Pixel: break;
    default: throw new Exception("Unknown input unit " + fromU.ToString() + " in FontInfo.ConvertUnits");
    }
    switch (toU) {
    case GraphicsUnit.Document: v /= g.DpiX / 300.0f; break;
    case GraphicsUnit.Inch: v /= g.DpiX; break;
    case GraphicsUnit.Millimeter: v /= g.DpiX / 25.4f; break;
    case GraphicsUnit.Point: v /= g.DpiX / 72.0f; break;
    case GraphicsUnit.Pixel: break;
    default: throw new Exception("Unknown output unit " + toU.ToString() + " in FontInfo.ConvertUnits");
    }
    return v;
  }
}
}
