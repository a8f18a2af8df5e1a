// Stand-in for the charting engine's editor dialogs (Steema.TeeChart.Editors: ToolSeriesEditor,
// SubChartEditor, ColorBandEditor, EditorUtils, ColorEditor and the SeriesPointer editor): plain
// WinForms dialogs written from the ScrollPager editor's callers, not the maker's code. An
// object's editor is a PropertyGrid of that object.
using System;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart.Editors
{
  public static class EditorUtils
  {
    /// <summary>Shows the form as the only content of the parent control.</summary>
    public static void InsertForm(Form f, Control parent)
    {
      while (parent.Controls.Count > 0) parent.Controls[0].Dispose();
      f.TopLevel = false;
      f.FormBorderStyle = FormBorderStyle.None;
      f.Dock = DockStyle.Fill;
      parent.Controls.Add(f);
      f.Show();
    }
  }

  /// <summary>A colour dialog: a swatch that opens the system colour picker, OK and Cancel.</summary>
  public class ColorEditor : Form
  {
    private readonly Label swatch = new Label { Location = new Point(10, 10), Size = new Size(170, 40), BorderStyle = BorderStyle.FixedSingle };

    public ColorEditor(Color c)
    {
      Text = "Color";
      ClientSize = new Size(190, 95);
      Color = c;
      swatch.Click += delegate
      {
        using (ColorDialog d = new ColorDialog { Color = Color })
          if (d.ShowDialog(this) == DialogResult.OK) Color = d.Color;
      };
      Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(10, 60) };
      Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(105, 60) };
      Controls.AddRange(new Control[] { swatch, ok, cancel });
      AcceptButton = ok;
      CancelButton = cancel;
    }

    public Color Color
    {
      get { return swatch.BackColor; }
      set { swatch.BackColor = value; }
    }

    /// <summary>Returns the chosen colour, or the given one when cancelled.</summary>
    public static Color Choose(Color c)
    {
      using (ColorEditor f = new ColorEditor(c))
        return f.ShowDialog() == DialogResult.OK ? f.Color : c;
    }
  }

  /// <summary>The editor dialog of a series pointer.</summary>
  public class SeriesPointer : Form
  {
    public SeriesPointer(Styles.SeriesPointer p)
    {
      Text = "Pointer";
      ClientSize = new Size(300, 300);
      Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = p });
    }

    public static void ShowModal(Styles.SeriesPointer p)
    {
      using (SeriesPointer f = new SeriesPointer(p)) f.ShowDialog();
    }
  }
}

namespace Steema.TeeChart.Editors.Tools
{
  /// <summary>Base editor of a tool that works on a series: a combo box of the chart's series.</summary>
  public class ToolSeriesEditor : Form
  {
    protected ComboBox CBSeries;
    protected Label label1;
    private ToolSeries tool;

    public ToolSeriesEditor()
    {
      label1 = new Label { Text = "Series:", Location = new Point(8, 16), AutoSize = true };
      CBSeries = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(60, 12), Width = 160 };
      Controls.Add(label1);
      Controls.Add(CBSeries);
    }

    /// <summary>Lists the series of the chart (the tool's own when c is null) and selects the tool's.</summary>
    protected void SetTool(ToolSeries t, Chart c)
    {
      tool = t;
      CBSeries.SelectedIndexChanged -= CBSeries_SelectedIndexChanged;
      CBSeries.Items.Clear();
      foreach (Styles.Series s in (c ?? t.Chart).Series) CBSeries.Items.Add(s);
      CBSeries.SelectedItem = t.Series;
      CBSeries.SelectedIndexChanged += CBSeries_SelectedIndexChanged;
    }

    protected virtual void CBSeries_SelectedIndexChanged(object sender, EventArgs e)
    {
      tool.Series = (Styles.Series)CBSeries.SelectedItem;
    }
  }

  public class SubChartEditor : Form
  {
    public SubChartEditor(SubChartTool t)
    {
      Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = t });
    }
  }

  public class ColorBandEditor : Form
  {
    public ColorBandEditor(ColorBand t)
    {
      Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = t });
    }
  }
}
