/*
 * Tests the ScrollPager tool on a line series of 91 points, with x from 0 to 90 and y = x mod 7.
 * WindowChart calls the chart's protected mouse and paint handlers, so events reach it without a
 * real window. xunit builds a new instance for each test, so every test gets a fresh 600x600
 * chart. The pager adds a sub chart below the main chart with a colour band whose edges set the
 * main chart's bottom axis range. The tests cover that layout, dragging, cursors, pointer
 * highlight, ratio, Active and the editor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Editors.Tools;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using Xunit;
using static Steema.TeeChart.MouseEventKinds;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScrollPagerTool.Tests
{
  /// <summary>A chart that takes mouse input and paints as its window hands them on.</summary>
  class WindowChart : TChart
  {
    public void Mouse(MouseEventKinds kind, int x, int y)
    {
      MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
      // Any kind other than Down or Move is sent as a mouse up.
      if (kind == Down) OnMouseDown(e);
      else if (kind == MouseEventKinds.Move) OnMouseMove(e);
      else OnMouseUp(e);
    }

    public void Drag(int x0, int y0, int x1, int y1)
    {
      // One move between press and release, so a drag reaches its end point in a single step.
      Mouse(Down, x0, y0);
      Mouse(MouseEventKinds.Move, x1, y1);
      Mouse(Up, x1, y1);
    }

    public void PaintNow()
    {
      // Paints into an off-screen bitmap of the chart's size, so the paint code runs with no
      // visible window.
      using (Bitmap b = new Bitmap(Width, Height))
      using (Graphics g = Graphics.FromImage(b))
        OnPaint(new PaintEventArgs(g, ClientRectangle));
    }
  }

  public class ScrollPagerTests
  {
    readonly WindowChart chart = new WindowChart { Size = new Size(600, 600) };
    readonly Line line = new Line { Title = "A" };

    public ScrollPagerTests()
    {
      // 91 points, i from 0 to 90.
      for (int i = 0; i <= 90; i++) line.Add(i, i % 7);
      chart.Series.Add(line);
    }

    ScrollPager Pager(bool seriesFirst = false)
    {
      // Two ways of attaching: passing the chart to the constructor, or adding a parameterless
      // pager to Tools after Series is set. The layout theory runs both.
      if (!seriesFirst) return new ScrollPager(chart.Chart) { Series = line };
      ScrollPager p = new ScrollPager { Series = line };
      chart.Tools.Add(p);
      return p;
    }

    // Where a band value is on screen, and the middle and axis line of the sub chart.
    static int X(ScrollPager p, double v) => p.ColorBandTool.Axis.CalcPosValue(v);
    static int MidY(ScrollPager p) => p.SubChartTChart.Chart.ChartRect.Top + p.SubChartTChart.Chart.ChartRect.Height / 2;
    static int AxisY(ScrollPager p) => p.SubChartTChart.Axes.Bottom.Position;

    [Theory, InlineData(false), InlineData(true)]
    public void SeriesLaysOutBothChartsAndTheBand(bool seriesFirst)
    {
      ScrollPager p = Pager(seriesFirst);
      Chart main = chart.Chart;
      Assert.False(main.Aspect.View3D);
      Assert.False(main.Legend.Visible);
      Assert.True(main.CustomChartRect);
      // At the default ratio of 3 the sub chart takes 600 / 3 = 200 pixels from y 400, and the
      // main rect ends there.
      Assert.Equal(new Rectangle(0, 400, 600, 200), p.SubChartTool.Charts[0].Bounds());
      Assert.Equal(Rectangle.FromLTRB(0, 10, 580, 400), main.ChartRect);
      // The sub chart shows a copy of the series, with the same number of points but owned by the
      // sub chart.
      Series clone = p.SubChartTChart[0];
      Assert.NotSame(line, clone);
      Assert.Same(p.SubChartTChart.Chart, clone.Chart);
      Assert.Equal(line.XValues.Count, clone.XValues.Count);
      // The band starts on the middle third of 0..90, 30 to 60, and the main bottom axis follows
      // it.
      Assert.Equal(30, p.ColorBandTool.Start);
      Assert.Equal(60, p.ColorBandTool.End);
      Assert.Equal(30, main.Axes.Bottom.Minimum);
      Assert.Equal(60, main.Axes.Bottom.Maximum);
    }

    [Fact]
    public void DraggingTheBandOrAnEdgePagesTheChart()
    {
      ScrollPager p = Pager();
      Series sub = p.SubChartTChart[0];
      int x = X(p, 45), y = MidY(p);
      // d is the value span that 60 pixels cover on the sub chart, so it is how far the band
      // should move.
      double d = sub.XScreenToValue(x + 60) - sub.XScreenToValue(x);
      // Pressing at 45, inside the band, moves the whole band.
      chart.Drag(x, y, x + 60, y);
      Assert.Equal(30 + d, p.ColorBandTool.Start, 6);
      Assert.Equal(60 + d, p.ColorBandTool.End, 6);
      Assert.Equal(p.ColorBandTool.Start, chart.Axes.Bottom.Minimum);
      Assert.Equal(p.ColorBandTool.End, chart.Axes.Bottom.Maximum);

      int e = X(p, p.ColorBandTool.End);
      // Dragging the end edge moves only End, to the value under the release point.
      chart.Drag(e, y, e + 30, y);
      Assert.Equal(30 + d, p.ColorBandTool.Start, 6);
      Assert.Equal(sub.XScreenToValue(e + 30), p.ColorBandTool.End, 6);
      Assert.Equal(p.ColorBandTool.End, chart.Axes.Bottom.Maximum);
    }

    [Fact]
    public void HoverHighlightsPointersAndSetsCursors()
    {
      ScrollPager p = Pager();
      int y = MidY(p);
      // The cursor is a hand inside the band, a split on an edge, and the default outside the band
      // or over the main chart.
      chart.Mouse(Move, X(p, 45), y);
      Assert.Equal(Cursors.Hand, chart.Cursor);
      chart.Mouse(Move, X(p, 30), y);
      Assert.Equal(Cursors.VSplit, chart.Cursor);
      chart.Mouse(Move, X(p, 10), y);
      Assert.Equal(Cursors.Default, chart.Cursor);
      chart.Mouse(Move, 300, 100);
      Assert.Equal(Cursors.Default, chart.Cursor);

      Color before = p.StartLinePointer.Pen.Color;
      // On the sub axis at the start edge, only the start pointer takes the highlight colour;
      // moving away restores it.
      chart.Mouse(Move, X(p, 30), AxisY(p));
      Assert.Equal(p.PointerHighlightColor, p.StartLinePointer.Pen.Color);
      Assert.Equal(before, p.EndLinePointer.Pen.Color);
      chart.Mouse(Move, X(p, 10), y);
      Assert.Equal(before, p.StartLinePointer.Pen.Color);
    }

    [Fact]
    public void RatioActiveAndALostRectRebuildTheLayout()
    {
      ScrollPager p = Pager();
      // Ratio 4 gives the sub chart 600 / 4 = 150 pixels from y 450, and the main rect ends there.
      p.DivisionRatio = 4;
      Assert.Equal(new Rectangle(0, 450, 600, 150), p.SubChartTool.Charts[0].Bounds());
      Assert.Equal(450, chart.Chart.ChartRect.Bottom);

      // An emptied chart rect is rebuilt from the current ratio on the next paint.
      chart.Chart.ChartRect = Rectangle.Empty;
      chart.PaintNow();
      Assert.Equal(Rectangle.FromLTRB(0, 10, 580, 450), chart.Chart.ChartRect);

      // Turning the tool off hands back the chart's own rect, zoom and automatic axes, so the axis
      // starts at 0 again. Turning it on takes them over again.
      p.Active = false;
      Assert.False(chart.Chart.CustomChartRect);
      Assert.True(chart.Zoom.Allow);
      Assert.True(chart.Axes.Left.Automatic);
      Assert.Equal(0, chart.Axes.Bottom.Minimum);
      p.Active = true;
      Assert.True(chart.Chart.CustomChartRect);
      Assert.False(chart.Zoom.Allow);
    }

    [Fact]
    public void EditorEditsTheTool()
    {
      ScrollPager p = Pager();
      Line other = new Line { Title = "B" };
      for (int i = 0; i <= 30; i++) other.Add(i * 10, i);
      chart.Series.Add(other);
      using (ScrollPagerEditor ed = new ScrollPagerEditor(p))
      {
        ed.Show();
        NumericUpDown ud = Find<NumericUpDown>(ed, "udDivision");
        // The spin box starts at the pager's ratio and writes changes straight back to it.
        Assert.Equal(3m, ud.Value);
        ud.Value = 5;
        Assert.Equal(5, p.DivisionRatio);

        // Answer is armed before the click, because the colour dialog is modal and the click only
        // returns once it closes.
        Answer<Steema.TeeChart.Editors.ColorEditor>(f => { f.Color = Color.Blue; f.DialogResult = DialogResult.OK; });
        Find<Button>(ed, "bHighlightColor").PerformClick();
        Assert.Equal(Color.Blue.ToArgb(), p.PointerHighlightColor.ToArgb());

        foreach (string name in new[] { "bStartPointer", "bEndPointer" })
        {
          object shown = null;
          // The pointer editor's property grid must show the pointer that belongs to the button
          // pressed.
          Answer<Steema.TeeChart.Editors.SeriesPointer>(f => { shown = Grid(f).SelectedObject; f.Close(); });
          Find<Button>(ed, name).PerformClick();
          Assert.Same(name == "bStartPointer" ? p.StartLinePointer : p.EndLinePointer, shown);
        }

        TabPage subPage = Find<TabPage>(ed, "tpSubChart");
        SubChartEditor subEditor = subPage.Controls.OfType<SubChartEditor>().Single();
        Assert.Same(p.SubChartTool, Grid(subEditor).SelectedObject);
        ColorBandEditor bandEditor = Find<TabPage>(ed, "tpColorBandTool").Controls.OfType<ColorBandEditor>().Single();
        Assert.Same(p.ColorBandTool, Grid(bandEditor).SelectedObject);

        // Choosing series B moves the band to a third of B's 0..300 range, so it starts at 100,
        // and builds a new sub chart editor.
        ed.Controls.OfType<ComboBox>().Single().SelectedItem = other;
        Assert.Same(other, p.Series);
        Assert.Equal(100, p.ColorBandTool.Start);
        Assert.NotSame(subEditor, subPage.Controls.OfType<SubChartEditor>().Single());
      }
      p.DivisionRatio = 12;
      // A new editor reads the current ratio, 12.
      using (ScrollPagerEditor ed = new ScrollPagerEditor(p))
        Assert.Equal(12m, Find<NumericUpDown>(ed, "udDivision").Value);
    }

    [Fact]
    public void PointerHitBoxIsItsSizeAroundTheBandEdgeOnTheSubAxis()
    {
      ScrollPager p = Pager();
      SeriesPointer sp = p.StartLinePointer;
      sp.HorizSize = 6;
      sp.VertSize = 3;
      int x = X(p, 30), y = AxisY(p);
      // With a size of 6 by 3 around the edge point, offsets of 5,2 and -5,-2 hit, while 6 across
      // or 3 down misses, as does the sub chart's middle.
      foreach (var (dx, dy, hit) in new[] { (5, 2, true), (6, 0, false), (0, 3, false), (-5, -2, true), (0, MidY(p) - y, false) })
      {
        chart.Mouse(Move, x + dx, y + dy);
        Assert.Equal(hit, sp.Pen.Color == p.PointerHighlightColor);
      }
    }

    [Fact]
    public void PressOnAnEdgeLineDoesNotScrollTheBand()
    {
      ScrollPager p = Pager();
      // With ResizeStart off, a press on the start edge neither resizes nor scrolls the band.
      p.ColorBandTool.ResizeStart = false;
      int x = X(p, 30), y = MidY(p);
      chart.Drag(x, y, x + 60, y);
      Assert.Equal(30, p.ColorBandTool.Start);
      Assert.Equal(60, p.ColorBandTool.End);
      Assert.Equal(30, chart.Axes.Bottom.Minimum);
    }

    /// <summary>
    /// Searches all descendants by name and requires exactly one match.
    /// </summary>
    static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

    static PropertyGrid Grid(Form f) => f.Controls.OfType<PropertyGrid>().Single();

    // Answers the modal dialog of type T once it is open.
    static void Answer<T>(Action<T> answer) where T : Form
    {
      Timer t = new Timer { Interval = 50 };
      t.Tick += delegate
      {
        // Polls every 50 ms, and the ticks also run inside the dialog's modal loop. The timer is
        // disposed at the first tick that finds the form, so the answer runs only once.
        T f = Application.OpenForms.OfType<T>().FirstOrDefault();
        if (f == null) return;
        t.Dispose();
        answer(f);
      };
      t.Start();
    }
  }
}
