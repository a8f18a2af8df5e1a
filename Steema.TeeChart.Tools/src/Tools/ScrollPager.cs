using System;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using System.ComponentModel;

namespace Steema.TeeChart.Tools
{
  /// <summary>
  /// This tool provides a second chart placed at the bottom of the
  /// chart, a <seealso cref="ColorBand"/> inside the first chart and 
  /// synchronizes the second and the first charts.
  /// </summary>
  [Serializable]
  [ToolboxBitmap(typeof(ScrollPager), "ToolsIcons.ScrollPager.bmp")]
  public class ScrollPager : ToolSeries
  {
    /// <summary>
    /// The sub chart.
    /// </summary>
    private SubChartTool subChartTool;

    /// <summary>
    /// The color band tool.
    /// </summary>
    private ColorBand colorBandTool;

    /// <summary>
    /// The TChart object inside SubChart tool.
    /// </summary>
    private TChart subChartTChart;

    /// <summary>
    /// The division ratio.
    /// </summary>
    private double divisionRatio = 3;

    /// <summary>
    /// The pointer highlight color.
    /// </summary>
    private Color pointHLColor = Utils.FromArgb (100, Color.Red);

    /// <summary>
    /// A value indicating whether the ColorBand was clicked or not.
    /// </summary>
    private bool colorBandClicked = false;

    /// <summary>
    /// The value when ColorBand was clicked.
    /// </summary>
    private double scrollValue;

    /// <summary>
    /// A value indicating whether Start SeriesPointer was clicked or not.
    /// </summary>
    private bool startPointerClicked = false;

    /// <summary>
    /// A value indicating whether End SeriesPointer was clicked or not.
    /// </summary>
    private bool endPointerClicked = false;

    /// <summary>
    /// The original Start ColorBand position.
    /// </summary>
    private double origStart;

    /// <summary>
    /// The original End ColorBand position.
    /// </summary>
    private double origEnd;

    /// <summary>
    /// Start line SeriesPointer.
    /// </summary>
    private SeriesPointer startPointer;

    /// <summary>
    /// End line SeriesPointer.
    /// </summary>
    private SeriesPointer endPointer;

    /// <summary>
    /// The initial high light color.
    /// </summary>
    private System.Drawing.Color oldColor = Steema.TeeChart.Drawing.Utils.EmptyColor;

    /// <summary>
    /// Scroller tool. Default constructor.
    /// </summary>
    public ScrollPager(Chart c)
      : base(c)
    {
      if (chart != null)
      {
        chart.Tools.Add(this);
      }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ScrollPager() : this(null) { }

    /// <summary>
    /// Returns the SeriesPointer at Start position.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SeriesPointer StartLinePointer
    {
      get
      {
        if (startPointer == null)
        {
          // The pointer is created lazily. ShouldSerializeStartLinePointer stays false until it is
          // first accessed.
          startPointer = new SeriesPointer(null, null);
          startPointer.Style = PointerStyles.Triangle;
          startPointer.defaultStyle = PointerStyles.Triangle;
        }

        return startPointer;
      }
    }

    /// <summary>
    /// Used internally.
    /// </summary>
    protected virtual bool ShouldSerializeStartLinePointer()
    {
      return (startPointer != null);
    }

    /// <summary>
    /// Used internally.
    /// </summary>
    protected virtual bool ShouldSerializeEndLinePointer()
    {
      return (endPointer != null);
    }

    /// <summary>
    /// Returns the SeriesPointer at End position.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SeriesPointer EndLinePointer
    {
      get
      {
        if (endPointer == null)
        {
          endPointer = new SeriesPointer(null, null);
          endPointer.Style = PointerStyles.Triangle;
          endPointer.defaultStyle = PointerStyles.Triangle;
        }

        return endPointer;
      }
    }

    /// <summary>
    /// Returns the SubChart tool.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SubChartTool SubChartTool
    {
      get
      {
        if (subChartTool == null)
        {
          subChartTool = new SubChartTool();
          // The subchart tool is created lazily and marked InternalUse, since this tool owns it.
          subChartTool.InternalUse = true;
        }
        return subChartTool;
      }
    }

    /// <summary>
    /// Used internally.
    /// </summary>
    protected virtual bool ShouldSerializeSubChartTool()
    {
      return (subChartTool != null);
    }

    /// <summary>
    /// Gets a reference to the TChart component 
    /// that is on the <seealso cref="SubChartTool"/>.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TChart SubChartTChart
    {
      get
      {
        if (subChartTChart == null)
        {
          if (SubChartTool.Charts.Count > 0)
            subChartTChart = SubChartTool.Charts[0].Chart;
          else
            subChartTChart = SubChartTool.Charts.AddChart("SubChartTChart");

          // The handlers are attached once, because the chart is cached after the first access.
          subChartTChart.AfterDraw += new PaintChartEventHandler(SubChartTChart_AfterDraw);
          subChartTChart.MouseMove += new System.Windows.Forms.MouseEventHandler(SubChartTChart_MouseMove);
          subChartTChart.MouseDown += new System.Windows.Forms.MouseEventHandler(SubChartTChart_MouseDown);
          subChartTChart.MouseUp += new System.Windows.Forms.MouseEventHandler(SubChartTChart_MouseUp);
        }

        return subChartTChart;
      }
    }

    /// <summary>
    /// Returns the ColorBand tool.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ColorBand ColorBandTool
    {
      get
      {
        if (colorBandTool == null)
        {
          // The band starts with no chart. SetUpScrollPager later attaches it to the subchart.
          colorBandTool = new ColorBand((Chart)null);
        }

        return colorBandTool;
      }
    }

    /// <summary>
    /// Used internally.
    /// </summary>
    protected virtual bool ShouldSerializeColorBandTool()
    {
      return (colorBandTool != null);
    }

    /// <summary>
    /// Gets and sets the highlight color when 
    /// mouse is over a series point.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(typeof(Color), "0x64FF0000")]
    public Color PointerHighlightColor
    {
      get { return pointHLColor; }
      set { SetColorProperty(ref pointHLColor, value); }
    }

    /// <summary>
    /// Gets or sets the sub chart height.
    /// </summary>
    /// <remarks>
    /// The default value is 3, which means that the sub chart height
    /// is proportional to 1/3 of the main chart height.
    /// </remarks>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(3.0)]
    public double DivisionRatio
    {
      get { return divisionRatio; }
      set
      {
        // The layout is rebuilt only for a real change, and only once a series is attached.
        if (divisionRatio != value)
        {
          divisionRatio = value;
          if (Series != null)
          {
            SetUpChartLayout();
            Chart.Invalidate();
          }
        }
      }
    }

    /// <summary>
    /// This method activates the tool and sets up the initial layout.
    /// </summary>
    private void SetUpScrollPager()
    {
      //Change chart layout
      SetUpChartLayout();
      //Clone the series to the subchart
      CopySeries();
      //Set the charts property for the sub chart tool
      SubChartTool.Chart = Chart;

      //Link the sub chart with the line pointers
      StartLinePointer.Series = SubChartTChart[0];
      // Both pointers draw the first series of the subchart, which is the clone.
      StartLinePointer.Chart = SubChartTChart.Chart;
      EndLinePointer.Series = SubChartTChart[0];
      EndLinePointer.Chart = SubChartTChart.Chart;

      //Link the sub chart and the ColorBand
      ColorBandTool.Chart = SubChartTChart.Chart;
      //Set extremes line and other ColorBand properties
      SetUpColorBand();
    }

    #region Events

    #region ColorBand events.

    /// <summary>
    /// ColorLine drag line event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ColorLine_DragLine(object sender, System.EventArgs e)
    {
      // Dragging a band edge sets the main chart's horizontal range to the band.
      Chart.Axes.Bottom.SetMinMax(ColorBandTool.Start, ColorBandTool.End);
    }

    #endregion

    #region SubChart events.

    /// <summary>
    /// Default SubChart MouseUp event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SubChartTChart_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Every drag flag is cleared on release, so the next press starts fresh.
      if (colorBandClicked)
      {
        colorBandClicked = false;
      }
      if (startPointerClicked)
      {
        startPointerClicked = false;
      }
      if (endPointerClicked)
      {
        endPointerClicked = false;
      }
    }


    /// <summary>
    /// Default SubChart MouseDown event.
    /// </summary>
    private void SubChartTChart_MouseDown(object sender, MouseEventArgs e)
    {
      Point p = new Point(e.X, e.Y);

      // Pressing the band body starts a scroll. Presses on its edge lines are left for resizing.
      if (ColorBandTool.Clicked(p.X, p.Y) &&
        !ColorBandTool.StartLine.Clicked(p) &&
        !ColorBandTool.EndLine.Clicked(p))
      {
        colorBandClicked = true;
      }

      if (colorBandClicked)
      {
        scrollValue = SubChartTChart[0].XScreenToValue(p.X);
        origStart = ColorBandTool.Start;
        origEnd = ColorBandTool.End;
      }

      startPointerClicked = SeriesPointerClick(p.X, p.Y, StartLinePointer, true);
      endPointerClicked = SeriesPointerClick(p.X, p.Y, EndLinePointer, false);

      //Enables the drag the end limit to the sub chart
      if (!ColorBandTool.StartLine.iDragging)
      {
        // This is only set when the line is not already dragging. A press that misses the pointer
        // then does not cancel a drag started on the band line itself.
        ColorBandTool.StartLine.iDragging = startPointerClicked;
      }
      if (!ColorBandTool.EndLine.iDragging)
      {
        ColorBandTool.EndLine.iDragging = endPointerClicked;
      }

    }

    /// <summary>
    /// Default SubChart MouseMove event.
    /// </summary>
    private void SubChartTChart_MouseMove(object sender, MouseEventArgs e)
    {
      Point mousePos = new Point(e.X, e.Y);

      if (colorBandClicked)
      {
        // This moves the whole band by the drag distance in axis units. For example, if the press
        // was at value 20 on a band of 10..30 and the mouse is now at 25, then d = 5 and the band
        // becomes 15..35. The main chart's bottom axis follows.
        double d = SubChartTChart[0].XScreenToValue(mousePos.X) - scrollValue;
        ColorBandTool.Start = origStart + d;
        ColorBandTool.End = origEnd + d;
        Chart.Axes.Bottom.SetMinMax(ColorBandTool.Start, ColorBandTool.End);
      }

      //Changes the pointer color
      HighLightSeriesPointer(mousePos.X, mousePos.Y, StartLinePointer, true);
      HighLightSeriesPointer(mousePos.X, mousePos.Y, EndLinePointer, false);

    }


    /// <summary>
    /// Changes the pointer color
    /// </summary>
    /// <param name="x">The x value</param>
    /// <param name="y">The y value</param>
    /// <param name="pointer">the series point</param>
    /// <param name="start">if it is the start line or not</param>
    private void HighLightSeriesPointer(int x, int y, SeriesPointer pointer,
        bool start)
    {
      if (SeriesPointerClick(x, y, pointer, start))
      {
        pointer.Pen.Color = pointHLColor;
      }
      else
      {
        // oldColor holds the last pen color seen that was not the highlight color, and it is
        // restored when the mouse leaves. Both pointers share this one value.
        if (!Steema.TeeChart.Drawing.Utils.ColorIsEmpty(oldColor))
        {
          pointer.Pen.Color = oldColor;
        }
        else
        {
          if (pointer.Pen.Color != pointHLColor)
          {
            oldColor = pointer.Pen.Color;
          }
        }
      }
    }

    #endregion

    /// <summary>
    /// This method sets up the initial ColorBand layout.
    /// </summary>
    private void SetUpColorBand()
    {
      if (Series != null)
      {
        ColorBandTool.Axis = SubChartTChart.Axes.Bottom;
        // The band starts over the middle third of the series' X range. A range of 0..90 gives a
        // band of 30..60.
        ColorBandTool.Start = Series.XValues.Minimum + Series.XValues.Range / 3;
        ColorBandTool.Start = Series.XValues.Minimum + Series.XValues.Range / 3;
        ColorBandTool.End = Series.XValues.Maximum - Series.XValues.Range / 3;
        ColorBandTool.Color = Utils.FromArgb(100, Series.Color);
        ColorBandTool.ResizeEnd = true;
        ColorBandTool.ResizeStart = true;
        // A second setup (new series or chart) must not attach the handlers twice.
        ColorBandTool.StartLine.DragLine -= ColorLine_DragLine;
        ColorBandTool.EndLine.DragLine -= ColorLine_DragLine;
        ColorBandTool.StartLine.DragLine += ColorLine_DragLine;
        ColorBandTool.EndLine.DragLine += ColorLine_DragLine;
        Chart.Axes.Bottom.SetMinMax(ColorBandTool.Start, ColorBandTool.End);
      }
    }

    /// <summary>
    /// Clone the Series to SubChartTChart.
    /// </summary>
    private void CopySeries()
    {
      if (Series != null)
      {
        Series destSeries = Series.Clone();
        // The clone is detached from the main chart and replaces any earlier clone in the
        // subchart's series, so it stays the first series that the pointers draw.
        destSeries.Chart = null;
        SubChartTChart.Series.Clear();
        SubChartTChart.Series.Add(destSeries);
      }
    }

    /// <summary>
    /// Changes the Chart and SubChart layout
    /// </summary>
    private void SetUpChartLayout()
    {
      if (Chart.Parent != null)
      {
        Chart.Aspect.View3D = false;
        Chart.Legend.Visible = false;
        SubChartTChart.Aspect.View3D = false;
        
        SubChartTool.Charts[0].Width = Chart.Parent.GetControl().Width;
        // The subchart height is the parent height divided by DivisionRatio, and the subchart sits
        // at the bottom. For example, 600 / 3 gives a height of 200 and a Top of 400.
        SubChartTool.Charts[0].Height =
          Utils.Round(Chart.Parent.GetControl().Height / DivisionRatio);
        SubChartTool.Charts[0].Left = 0;
        SubChartTool.Charts[0].Top = Chart.Parent.GetControl().Height -
          SubChartTool.Charts[0].Height ;
        
        Chart.CustomChartRect = true;
        // The main plot ends where the subchart begins. It keeps a 10 pixel top margin and 20
        // pixels free on the right.
        Chart.ChartRect = Utils.FromLTRB(0, 10, SubChartTool.Charts[0].Width - 20,
          SubChartTool.Charts[0].Top);
        
        SubChartTChart.Panel.MarginRight = 4;
        SubChartTChart.Header.Visible = false;
        
        Chart.Zoom.Direction = ZoomDirections.Horizontal;
        Chart.Panning.Allow = ScrollModes.Horizontal;
        Chart.Zoom.Pen.Style = System.Drawing.Drawing2D.DashStyle.Solid;

        SubChartTChart.Zoom.Allow = false;
        SubChartTChart.Panning.Allow = ScrollModes.None;
      }
    }

    /// <summary>
    /// Check for series pointer click.
    /// </summary>
    /// <param name="x">The x position.</param>
    /// <param name="y">The y position.</param>
    /// <param name="pointer">The SeriesPointer object.</param>
    /// <param name="start">A value indicating whether it's the the start 
    /// pointer or not.</param>
    /// <returns>True if the SeriesPointer is clicked.</returns>
    private bool SeriesPointerClick(int x, int y, SeriesPointer pointer, bool start)
    {
      int xPos = ColorBandTool.Axis.CalcPosValue(start ? ColorBandTool.Start : ColorBandTool.End);
      int yPos = SubChartTChart.Axes.Bottom.Position;

      // The hit test is a box of HorizSize by VertSize pixels around the band edge, placed on the
      // subchart's bottom axis line.
      return (Math.Abs(xPos - x) < pointer.HorizSize &&
      Math.Abs(yPos - y) < pointer.VertSize);
    }
    #endregion

    #region Overrides

    /// <summary>
    /// After draw event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="g"></param>
    private void SubChartTChart_AfterDraw(object sender, Graphics3D g)
    {
      if (Active && Series != null)
      {
        // The subchart's pointers are drawn on the main chart's graphics surface.
        g.g = Chart.Graphics3D.g;
        //Drawing inside the Normal area
        if (ColorBandTool.Axis.CalcPosValue(ColorBandTool.Start) > ColorBandTool.Axis.IStartPos &&
          ColorBandTool.Axis.CalcPosValue(ColorBandTool.Start) < ColorBandTool.Axis.IEndPos &&
          StartLinePointer.Visible)
        {
          StartLinePointer.Draw(ColorBandTool.Axis.CalcPosValue(ColorBandTool.Start),
           SubChartTChart.Axes.Bottom.Position, StartLinePointer.Color);
        }
        if (ColorBandTool.Axis.CalcPosValue(ColorBandTool.End) > ColorBandTool.Axis.IStartPos &&
          ColorBandTool.Axis.CalcPosValue(ColorBandTool.End) < ColorBandTool.Axis.IEndPos &&
          EndLinePointer.Visible)
        {
          EndLinePointer.Draw(ColorBandTool.Axis.CalcPosValue(ColorBandTool.End),
           SubChartTChart.Axes.Bottom.Position, EndLinePointer.Color);
        }
      }
    }

    /// <summary>
    /// Tool description.
    /// </summary>
    [Description("Gets descriptive text.")]
    public override string Description
    {
      get { return Texts.ScrollPagerTool; }
    }

    /// <summary>
    /// Tool summary.
    /// </summary>
    [Description("Gets detailed descriptive text.")]
    public override string Summary
    {
      get { return Texts.ScrollPagerSummary; }
    }

    /// <summary>
    /// The chart event method.
    /// </summary>
    /// <param name="e">The event handler.</param>
    /// <remarks>
    /// Used to check if the Sub Chart rectangle changed and
    /// resets the sub chart layout.
    /// </remarks>
    protected internal override void ChartEvent(EventArgs e)
    {
      if (Active && Series != null)
      {
        // The subchart tool gets chart events only while this tool is active and has a series.
        SubChartTool.ChartEvent(e);
      }
      if (e is BeforeDrawEventArgs)
      {
        Rectangle r = Chart.ChartRect;
        if (Chart.CustomChartRect)
        {
          // A custom chart rect with zero width or height means the layout was lost, so it is
          // built again before drawing.
          if (r.Height == 0 || r.Width == 0)
          {
            SetUpChartLayout();
          }
        }
      }
    }

    /// <summary>
    /// The mouse event handler.
    /// </summary>
    /// <param name="kind">The mouse event.</param>
    /// <param name="e">The mouse arguments.</param>
    /// <param name="c">The cursor.</param>
    /// <remarks>
    /// This method overrides Tool MouseEvent to execute 
    /// SubChartTool MouseEvent and does the 
    /// synchronization between charts.
    /// </remarks>
    protected internal override void MouseEvent(MouseEventKinds kind, MouseEventArgs e, ref Cursor c)
    {
      Point p = new Point(e.X, e.Y);
      if (Active && Series != null)
      {
        SubChartTool.MouseEvent(kind, e, ref c);
        // The subchart's cursor is used only when the mouse is over it and no pointer is being
        // dragged.
        if (SubChartTool.Charts[0].Bounds().Contains(p) &&
          !startPointerClicked && !endPointerClicked)
        {
          c = SubChartTChart.Cursor;
        }
        else
        {
          c = Cursors.Default;
        }
        if (kind == MouseEventKinds.Move || kind == MouseEventKinds.Up)
        {
          // On move and up, the band is reset to the main bottom axis range. Zooming or panning
          // the main chart then moves the band to match.
          ColorBandTool.Start = Chart.Axes.Bottom.Minimum;
          ColorBandTool.End = Chart.Axes.Bottom.Maximum;
          if (ColorBandTool.StartLine.Clicked(p.X, p.Y) ||
            ColorBandTool.EndLine.Clicked(p.X, p.Y))
          {
            // Hovering over a band edge shows a split cursor across the axis direction. Hovering
            // inside the band shows a hand.
            c = (ColorBandTool.Axis.Horizontal) ? Cursors.VSplit : Cursors.HSplit;
          }
          else
          {
            if (ColorBandTool.Clicked(p.X, p.Y))
            {
              c = Cursors.Hand;
            }
          }
        }
      }
    }

    /// <summary>
    /// Chart property.
    /// </summary>
    protected override void SetChart(Chart value)
    {
      base.SetChart(value);
      // Setup runs once both a chart and a series are set. Either setter can finish it, whichever
      // order they are assigned in.
      if (value != null && Series != null)
      {
        SetUpScrollPager();
      }
    }

    /// <summary>
    /// Series property.
    /// </summary>
    protected override void SetSeries(Series value)
    {
      base.SetSeries(value);
      // This mirrors SetChart, so assigning the series last also triggers setup.
      if (value != null && this.Chart != null)
      {
        SetUpScrollPager();
      }
    }

    /// <summary>
    /// Active property.
    /// </summary>
    protected override void SetActive(bool value)
    {
      if (Active != value)
      {
        if (!value)
        {
          // Deactivating gives the main chart back its automatic rect, zoom and axes. Activating
          // turns zoom off, because the band drives the range.
          Chart.CustomChartRect = false;
          Chart.Zoom.Allow = true;
          Chart.Axes.Left.Automatic = true;
          Chart.Axes.Bottom.Automatic = true;
        }
        else
        {
          Chart.CustomChartRect = true;
          Chart.Zoom.Allow = false;
          Chart.Axes.Left.Automatic = true;
          Chart.Axes.Bottom.Automatic = true;
        }
        base.SetActive(value);
      }
    }
    #endregion
  }


}
