// Stand-in for the charting engine's chart model (Steema.TeeChart.Chart and the parts it owns):
// a plain replacement written from the ScrollPager's callers, not the maker's code. It keeps the
// axes, aspect, legend, panel, header, zoom, panning, chart rect, tools and series, and draws a
// chart plainly: background, tools' BeforeDraw, axes, series, tools' AfterDraw, AfterDraw event.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

[assembly: InternalsVisibleTo("Steema.TeeChart.Tools")]

namespace Steema.TeeChart
{
  public class Chart
  {
    private Rectangle chartRect;

    /// <summary>The sub chart entry when this chart is drawn inside another chart.</summary>
    internal SubChart Owner;

    public Chart(TChart parent)
    {
      Parent = parent;
      Axes = new Axes(this);
      Tools = new ToolsCollection(this);
      Series = new SeriesCollection(this);
    }

    public TChart Parent { get; private set; }
    public Axes Axes { get; private set; }
    public ToolsCollection Tools { get; private set; }
    public SeriesCollection Series { get; private set; }
    public Aspect Aspect { get; } = new Aspect();
    public Legend Legend { get; } = new Legend();
    public Panel Panel { get; } = new Panel();
    public Header Header { get; } = new Header();
    public Zoom Zoom { get; } = new Zoom();
    public Panning Panning { get; } = new Panning();
    public Graphics3D Graphics3D { get; } = new Graphics3D();
    public bool CustomChartRect { get; set; }

    /// <summary>The whole chart, in the coordinates it is drawn and clicked in.</summary>
    internal Rectangle Area
    {
      get { return Owner != null ? Owner.Bounds() : Parent.ClientRectangle; }
    }

    /// <summary>The plot rectangle: the custom one, else the area less the margins.</summary>
    public Rectangle ChartRect
    {
      get
      {
        if (CustomChartRect) return chartRect;
        Rectangle a = Area;
        return Rectangle.FromLTRB(a.Left + 40, a.Top + (Header.Visible ? 30 : 10),
          a.Right - Panel.MarginRight, a.Bottom - 25);
      }
      set { chartRect = value; }
    }

    public void Invalidate()
    {
      if (Owner == null) Parent.Invalidate();
      else if (Owner.Tool.Chart != null) Owner.Tool.Chart.Invalidate();
    }

    internal void ToolsEvent(EventArgs e)
    {
      foreach (Tool t in new List<Tool>(Tools)) t.ChartEvent(e);
    }

    internal void Draw(Graphics g)
    {
      Graphics3D.g = g;
      GraphicsState state = g.Save();
      g.SetClip(Area);
      g.FillRectangle(Brushes.White, Area);
      ToolsEvent(new BeforeDrawEventArgs());
      Rectangle r = ChartRect;
      g.DrawRectangle(Pens.Gray, r);
      Axes.Bottom.Draw(g);
      Axes.Left.Draw(g);
      GraphicsState plot = g.Save();
      g.SetClip(r, CombineMode.Intersect);
      foreach (Series s in Series) s.Draw(g);
      g.Restore(plot);
      ToolsEvent(new AfterDrawEventArgs());
      Parent.DoAfterDraw(Graphics3D);
      g.Restore(state);
    }
  }

  public class Axes
  {
    internal Axes(Chart c)
    {
      Bottom = new Axis(c, true);
      Left = new Axis(c, false);
    }

    public Axis Bottom { get; private set; }
    public Axis Left { get; private set; }
  }

  /// <summary>A linear axis along one side of the chart rect.</summary>
  public class Axis
  {
    private readonly Chart chart;
    private double min, max;

    internal Axis(Chart c, bool horizontal)
    {
      chart = c;
      Horizontal = horizontal;
      Automatic = true;
    }

    public bool Horizontal { get; private set; }

    /// <summary>True while the range follows the series values.</summary>
    public bool Automatic { get; set; }

    public double Minimum { get { return Automatic ? Extreme(false) : min; } }
    public double Maximum { get { return Automatic ? Extreme(true) : max; } }

    public int IStartPos { get { return Horizontal ? chart.ChartRect.Left : chart.ChartRect.Top; } }
    public int IEndPos { get { return Horizontal ? chart.ChartRect.Right : chart.ChartRect.Bottom; } }

    /// <summary>The pixel line the axis is drawn on.</summary>
    public int Position { get { return Horizontal ? chart.ChartRect.Bottom : chart.ChartRect.Left; } }

    public void SetMinMax(double minimum, double maximum)
    {
      min = minimum;
      max = maximum;
      Automatic = false;
      chart.Invalidate();
    }

    public int CalcPosValue(double value)
    {
      double range = Maximum - Minimum;
      double f = range == 0 ? 0 : (value - Minimum) / range;
      return Horizontal ? Utils.Round(IStartPos + f * (IEndPos - IStartPos))
        : Utils.Round(IEndPos - f * (IEndPos - IStartPos));
    }

    /// <summary>The axis value at a pixel position.</summary>
    public double CalcPosPoint(int pos)
    {
      double size = IEndPos - IStartPos;
      double f = size == 0 ? 0 : (Horizontal ? pos - IStartPos : IEndPos - pos) / size;
      return Minimum + f * (Maximum - Minimum);
    }

    private double Extreme(bool maximum)
    {
      double result = 0;
      bool any = false;
      foreach (Series s in chart.Series)
      {
        ValueList v = Horizontal ? s.XValues : s.YValues;
        if (v.Count == 0) continue;
        double e = maximum ? v.Maximum : v.Minimum;
        result = !any ? e : maximum ? Math.Max(result, e) : Math.Min(result, e);
        any = true;
      }
      return result;
    }

    internal void Draw(Graphics g)
    {
      Font font = SystemFonts.DefaultFont;
      for (int i = 0; i <= 4; i++)
      {
        double v = Minimum + i * (Maximum - Minimum) / 4;
        int p = CalcPosValue(v);
        string text = v.ToString("0.##");
        SizeF size = g.MeasureString(text, font);
        if (Horizontal)
          g.DrawString(text, font, Brushes.Black, p - size.Width / 2, Position + 4);
        else
          g.DrawString(text, font, Brushes.Black, Position - size.Width - 4, p - size.Height / 2);
      }
    }
  }

  public class Aspect
  {
    public bool View3D { get; set; } = true;
  }

  public class Legend
  {
    public bool Visible { get; set; } = true;
  }

  public class Panel
  {
    /// <summary>Pixels kept free right of the chart rect.</summary>
    public int MarginRight { get; set; } = 10;
  }

  public class Header
  {
    public bool Visible { get; set; } = true;
  }

  public class Zoom
  {
    public ZoomDirections Direction { get; set; } = ZoomDirections.Both;
    public bool Allow { get; set; } = true;
    public ChartPen Pen { get; } = new ChartPen { Style = DashStyle.Dash };
  }

  public class Panning
  {
    public ScrollModes Allow { get; set; } = ScrollModes.Both;
  }

  /// <summary>The chart's tools; a tool added here gets this chart.</summary>
  public class ToolsCollection : Collection<Tool>
  {
    private readonly Chart chart;

    internal ToolsCollection(Chart c) { chart = c; }

    protected override void InsertItem(int index, Tool item)
    {
      base.InsertItem(index, item);
      if (item.Chart != chart) item.Chart = chart;
    }
  }

  /// <summary>The chart's series; a series added here gets this chart.</summary>
  public class SeriesCollection : Collection<Series>
  {
    private readonly Chart chart;

    internal SeriesCollection(Chart c) { chart = c; }

    protected override void InsertItem(int index, Series item)
    {
      base.InsertItem(index, item);
      item.Chart = chart;
    }
  }
}
