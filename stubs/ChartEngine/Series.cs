// Stand-in for the charting engine's series (Steema.TeeChart.Styles: Series, ValueList, Line,
// SeriesPointer, PointerStyles): a plain replacement written from the ScrollPager's callers, not
// the maker's code. A line series draws its points joined on the chart's bottom and left axes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
  public class ValueList
  {
    internal List<double> Values = new List<double>();

    public int Count { get { return Values.Count; } }
    public double this[int index] { get { return Values[index]; } }
    public double Minimum { get { return Count == 0 ? 0 : Values.Min(); } }
    public double Maximum { get { return Count == 0 ? 0 : Values.Max(); } }
    public double Range { get { return Maximum - Minimum; } }
  }

  public class Series
  {
    public Chart Chart { get; set; }
    public string Title { get; set; } = "Series";
    public Color Color { get; set; } = Color.SteelBlue;
    public ValueList XValues { get; private set; } = new ValueList();
    public ValueList YValues { get; private set; } = new ValueList();

    public void Add(double x, double y)
    {
      XValues.Values.Add(x);
      YValues.Values.Add(y);
    }

    /// <summary>A copy with its own values, still pointing at the same chart.</summary>
    public Series Clone()
    {
      Series s = (Series)MemberwiseClone();
      s.XValues = new ValueList { Values = new List<double>(XValues.Values) };
      s.YValues = new ValueList { Values = new List<double>(YValues.Values) };
      return s;
    }

    /// <summary>The X value at a pixel position on the chart's bottom axis.</summary>
    public double XScreenToValue(int x) { return Chart.Axes.Bottom.CalcPosPoint(x); }

    internal virtual void Draw(Graphics g) { }

    public override string ToString() { return Title; }
  }

  public class Line : Series
  {
    internal override void Draw(Graphics g)
    {
      if (XValues.Count < 2) return;
      Point[] p = new Point[XValues.Count];
      for (int i = 0; i < p.Length; i++)
        p[i] = new Point(Chart.Axes.Bottom.CalcPosValue(XValues[i]), Chart.Axes.Left.CalcPosValue(YValues[i]));
      using (Pen pen = new Pen(Color, 2)) g.DrawLines(pen, p);
    }
  }

  public enum PointerStyles { Rectangle, Circle, Triangle }

  /// <summary>A marker of HorizSize by VertSize pixels each side of its centre.</summary>
  public class SeriesPointer
  {
    internal PointerStyles defaultStyle = PointerStyles.Rectangle;

    public SeriesPointer(Chart c, Series s)
    {
      Chart = c;
      Series = s;
    }

    public PointerStyles Style { get; set; } = PointerStyles.Rectangle;
    public Series Series { get; set; }
    public Chart Chart { get; set; }
    public ChartPen Pen { get; } = new ChartPen();
    public int HorizSize { get; set; } = 4;
    public int VertSize { get; set; } = 4;
    public bool Visible { get; set; } = true;
    public Color Color { get; set; } = Color.White;

    public void Draw(int x, int y, Color color)
    {
      Graphics g = Chart.Graphics3D.g;
      Rectangle r = Rectangle.FromLTRB(x - HorizSize, y - VertSize, x + HorizSize, y + VertSize);
      using (Brush b = new SolidBrush(color))
      using (Pen p = new Pen(Pen.Color))
      {
        if (Style == PointerStyles.Triangle)
        {
          Point[] t = { new Point(x, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
          g.FillPolygon(b, t);
          g.DrawPolygon(p, t);
        }
        else if (Style == PointerStyles.Circle)
        {
          g.FillEllipse(b, r);
          g.DrawEllipse(p, r);
        }
        else
        {
          g.FillRectangle(b, r);
          g.DrawRectangle(p, r);
        }
      }
    }
  }
}
