// Stand-in for the charting engine's drawing helpers (Steema.TeeChart.Drawing: Utils,
// Graphics3D, ChartPen): a plain replacement written from the ScrollPager's callers, not the
// maker's code. Graphics3D only carries the GDI+ Graphics that a chart draws on.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
  public static class Utils
  {
    public static readonly Color EmptyColor = Color.Empty;

    public static Color FromArgb(int alpha, Color color) { return Color.FromArgb(alpha, color); }

    public static bool ColorIsEmpty(Color color) { return color.IsEmpty; }

    public static int Round(double value) { return (int)Math.Round(value); }

    public static Rectangle FromLTRB(int left, int top, int right, int bottom)
    {
      return Rectangle.FromLTRB(left, top, right, bottom);
    }
  }

  public class Graphics3D
  {
    /// <summary>The surface being drawn on.</summary>
    public Graphics g;
  }

  public class ChartPen
  {
    public Color Color { get; set; } = Color.Black;
    public DashStyle Style { get; set; } = DashStyle.Solid;
  }
}
