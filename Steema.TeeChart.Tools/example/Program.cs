using System;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Editors.Tools;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace ScrollPagerExample
{
  /// <summary>
  /// A window with a chart of one line series, a ScrollPager on it, and a button
  /// that opens the ScrollPager's editor.
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main()
    {
      Form form = new Form { Text = "ScrollPager example", ClientSize = new Size(800, 560) };
      TChart chart = new TChart { Dock = DockStyle.Fill };
      Button edit = new Button { Text = "Edit ScrollPager...", Dock = DockStyle.Top };
      form.Controls.Add(chart);
      form.Controls.Add(edit);

      Line line = new Line { Title = "Random walk", Color = Color.SteelBlue };
      Random random = new Random(1);
      double y = 100;
      for (int x = 0; x < 500; x++)
      {
        y += random.NextDouble() * 10 - 5;
        line.Add(x, y);
      }
      chart.Series.Add(line);

      ScrollPager pager = new ScrollPager(chart.Chart);
      // The tool lays the chart out from its size, so it gets its series once the window is laid out.
      form.Load += delegate { pager.Series = line; };
      // Modeless: under Mono a modal dialog would disable the tool editors that its tabs hold as forms.
      edit.Click += delegate { new ScrollPagerEditor(pager).Show(form); };
      Application.Run(form);
    }
  }
}
