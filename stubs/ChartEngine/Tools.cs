// Stand-in for the charting engine's tools (Steema.TeeChart.Tools: Tool, ToolSeries,
// SubChartTool, ColorBand and its lines): a plain replacement written from the ScrollPager's
// callers, not the maker's code. A sub chart is drawn and clicked in its parent's coordinates,
// inside the bounds its entry gives it; a colour band shades a span of an axis, and its edge
// lines can be dragged.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Tools
{
  public abstract class Tool
  {
    protected Chart chart;
    private bool active = true;

    protected Tool(Chart c) { chart = c; }

    public Chart Chart
    {
      get { return chart; }
      set { SetChart(value); }
    }

    public bool Active
    {
      get { return active; }
      set { SetActive(value); }
    }

    /// <summary>True for a tool owned by another tool, which hands it the chart's events.</summary>
    public bool InternalUse { get; set; }

    public virtual string Description { get { return GetType().Name; } }
    public virtual string Summary { get { return ""; } }

    protected virtual void SetChart(Chart value)
    {
      chart = value;
      if (value != null && !InternalUse && !value.Tools.Contains(this)) value.Tools.Add(this);
    }

    protected virtual void SetActive(bool value)
    {
      active = value;
      Invalidate();
    }

    protected void SetColorProperty(ref Color field, Color value)
    {
      field = value;
      Invalidate();
    }

    protected void Invalidate()
    {
      if (chart != null) chart.Invalidate();
    }

    protected internal virtual void ChartEvent(EventArgs e) { }

    protected internal virtual void MouseEvent(MouseEventKinds kind, MouseEventArgs e, ref Cursor c) { }
  }

  public abstract class ToolSeries : Tool
  {
    private Series series;

    protected ToolSeries(Chart c) : base(c) { }

    public Series Series
    {
      get { return series; }
      set { SetSeries(value); }
    }

    protected virtual void SetSeries(Series value) { series = value; }
  }

  /// <summary>Charts drawn inside the area of the tool's chart.</summary>
  public class SubChartTool : Tool
  {
    private SubChart captured;

    public SubChartTool() : base(null) { Charts = new SubChartCollection(this); }

    public SubChartCollection Charts { get; private set; }

    protected internal override void ChartEvent(EventArgs e)
    {
      if (Active && e is AfterDrawEventArgs)
        foreach (SubChart s in Charts) s.Chart.Chart.Draw(Chart.Graphics3D.g);
    }

    /// <summary>Hands the event to the sub chart under the mouse, or to the one pressed.</summary>
    protected internal override void MouseEvent(MouseEventKinds kind, MouseEventArgs e, ref Cursor c)
    {
      SubChart target = captured;
      if (target == null)
        foreach (SubChart s in Charts)
          if (s.Bounds().Contains(e.X, e.Y)) target = s;
      if (!Active || target == null) return;
      if (kind == MouseEventKinds.Down) captured = target;
      if (kind == MouseEventKinds.Up) captured = null;
      target.Chart.DoMouse(kind, e);
      c = target.Chart.Cursor;
    }
  }

  public class SubChart
  {
    internal readonly SubChartTool Tool;

    internal SubChart(SubChartTool tool, TChart chart)
    {
      Tool = tool;
      Chart = chart;
      chart.Chart.Owner = this;
    }

    public TChart Chart { get; private set; }
    public int Left { get; set; }
    public int Top { get; set; }
    public int Width { get; set; } = 200;
    public int Height { get; set; } = 150;

    public Rectangle Bounds() { return new Rectangle(Left, Top, Width, Height); }
  }

  public class SubChartCollection : Collection<SubChart>
  {
    private readonly SubChartTool tool;

    internal SubChartCollection(SubChartTool t) { tool = t; }

    public TChart AddChart(string name)
    {
      TChart c = new TChart { Name = name };
      Add(new SubChart(tool, c));
      return c;
    }
  }

  /// <summary>Shades the span Start..End of an axis across the chart rect.</summary>
  public class ColorBand : Tool
  {
    private double start, end;

    public ColorBand(Chart c) : base(c)
    {
      StartLine = new ColorLine(this, true);
      EndLine = new ColorLine(this, false);
    }

    public Axis Axis { get; set; }
    public Color Color { get; set; } = Color.LightBlue;
    public bool ResizeStart { get; set; }
    public bool ResizeEnd { get; set; }
    public ColorLine StartLine { get; private set; }
    public ColorLine EndLine { get; private set; }

    public double Start
    {
      get { return start; }
      set { start = value; Invalidate(); }
    }

    public double End
    {
      get { return end; }
      set { end = value; Invalidate(); }
    }

    private Rectangle BandRect()
    {
      Rectangle r = Chart.ChartRect;
      int startPos = Axis.CalcPosValue(start), endPos = Axis.CalcPosValue(end);
      return Axis.Horizontal ? Rectangle.FromLTRB(Math.Min(startPos, endPos), r.Top, Math.Max(startPos, endPos), r.Bottom)
        : Rectangle.FromLTRB(r.Left, Math.Min(startPos, endPos), r.Right, Math.Max(startPos, endPos));
    }

    public bool Clicked(int x, int y)
    {
      if (Axis == null || Chart == null) return false;
      Rectangle r = BandRect();
      return x >= r.Left && x <= r.Right && y >= r.Top && y <= r.Bottom;
    }

    protected internal override void ChartEvent(EventArgs e)
    {
      if (!Active || Axis == null || !(e is AfterDrawEventArgs)) return;
      Rectangle r = BandRect();
      using (Brush b = new SolidBrush(Color)) Chart.Graphics3D.g.FillRectangle(b, r);
      Chart.Graphics3D.g.DrawRectangle(Pens.DimGray, r);
    }

    protected internal override void MouseEvent(MouseEventKinds kind, MouseEventArgs e, ref Cursor c)
    {
      if (!Active || Axis == null) return;
      StartLine.MouseEvent(kind, e, ref c);
      EndLine.MouseEvent(kind, e, ref c);
    }
  }

  /// <summary>An edge of a colour band; dragging it moves that edge with the mouse.</summary>
  public class ColorLine
  {
    private readonly ColorBand band;
    private readonly bool start;

    /// <summary>True while the line follows the mouse.</summary>
    internal bool iDragging;

    internal ColorLine(ColorBand b, bool isStart)
    {
      band = b;
      start = isStart;
    }

    public event EventHandler DragLine;

    public bool Clicked(Point p) { return Clicked(p.X, p.Y); }

    /// <summary>True within 3 pixels of the line, across the chart rect.</summary>
    public bool Clicked(int x, int y)
    {
      if (band.Axis == null || band.Chart == null) return false;
      Rectangle r = band.Chart.ChartRect;
      int pos = band.Axis.CalcPosValue(start ? band.Start : band.End);
      return band.Axis.Horizontal ? Math.Abs(x - pos) <= 3 && y >= r.Top && y <= r.Bottom
        : Math.Abs(y - pos) <= 3 && x >= r.Left && x <= r.Right;
    }

    internal void MouseEvent(MouseEventKinds kind, MouseEventArgs e, ref Cursor c)
    {
      bool resize = start ? band.ResizeStart : band.ResizeEnd;
      if (kind == MouseEventKinds.Down)
        iDragging = resize && Clicked(e.X, e.Y);
      else if (kind == MouseEventKinds.Up)
        iDragging = false;
      else if (iDragging)
      {
        double v = band.Axis.CalcPosPoint(band.Axis.Horizontal ? e.X : e.Y);
        if (start) band.Start = v; else band.End = v;
        if (DragLine != null) DragLine(this, EventArgs.Empty);
      }
      if (iDragging || (resize && Clicked(e.X, e.Y)))
        c = band.Axis.Horizontal ? Cursors.VSplit : Cursors.HSplit;
    }
  }
}
