// Stand-in for the charting engine's TChart WinForms control and its small shared types
// (events, enums, texts): a plain replacement written from the ScrollPager's callers, not the
// maker's code. The control owns a Chart, paints it, and hands its mouse events to the tools'
// MouseEvent, showing the cursor they choose.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart
{
  public delegate void PaintChartEventHandler(object sender, Graphics3D g);

  public enum MouseEventKinds { Down, Move, Up }

  public enum ZoomDirections { Horizontal, Vertical, Both }

  public enum ScrollModes { None, Horizontal, Vertical, Both }

  /// <summary>Sent to the tools before the axes and series are drawn.</summary>
  public class BeforeDrawEventArgs : EventArgs { }

  /// <summary>Sent to the tools after the axes and series are drawn.</summary>
  public class AfterDrawEventArgs : EventArgs { }

  public static class Texts
  {
    public const string ScrollPagerTool = "Scroll Pager";
    public const string ScrollPagerSummary =
      "Adds a sub chart below the chart with a band that pages the horizontal axis.";
  }

  public class TChart : Control
  {
    public TChart()
    {
      Chart = new Chart(this);
      DoubleBuffered = true;
      SetStyle(ControlStyles.ResizeRedraw, true);
    }

    public Chart Chart { get; private set; }

    public Series this[int index] { get { return Chart.Series[index]; } }

    public SeriesCollection Series { get { return Chart.Series; } }
    public ToolsCollection Tools { get { return Chart.Tools; } }
    public Axes Axes { get { return Chart.Axes; } }
    public Aspect Aspect { get { return Chart.Aspect; } }
    public Panel Panel { get { return Chart.Panel; } }
    public Header Header { get { return Chart.Header; } }
    public Zoom Zoom { get { return Chart.Zoom; } }
    public Panning Panning { get { return Chart.Panning; } }

    public event PaintChartEventHandler AfterDraw;

    public Control GetControl() { return this; }

    internal void DoAfterDraw(Graphics3D g)
    {
      if (AfterDraw != null) AfterDraw(this, g);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Chart.Draw(e.Graphics);
      base.OnPaint(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      ToolsMouse(MouseEventKinds.Down, e);
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      ToolsMouse(MouseEventKinds.Move, e);
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      ToolsMouse(MouseEventKinds.Up, e);
      base.OnMouseUp(e);
    }

    private void ToolsMouse(MouseEventKinds kind, MouseEventArgs e)
    {
      Cursor c = Cursors.Default;
      foreach (Tool t in new List<Tool>(Chart.Tools)) t.MouseEvent(kind, e, ref c);
      Cursor = c;
    }

    /// <summary>Takes a mouse event as if it came from the window (used for sub charts).</summary>
    internal void DoMouse(MouseEventKinds kind, MouseEventArgs e)
    {
      if (kind == MouseEventKinds.Down) OnMouseDown(e);
      else if (kind == MouseEventKinds.Move) OnMouseMove(e);
      else OnMouseUp(e);
    }
  }
}
