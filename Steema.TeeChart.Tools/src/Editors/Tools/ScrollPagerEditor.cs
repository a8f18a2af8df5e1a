/*
 * A WinForms editor for a ScrollPager tool, built on ToolSeriesEditor. The tool constructor casts
 * the tool, passes it to SetTool, puts a SubChartEditor and a ColorBandEditor into two tab pages,
 * and then loads DivisionRatio into the spinner. Each control's handler writes straight to the
 * tool: the spinner sets the ratio, the color button goes through ColorEditor.Choose, and the
 * pointer buttons open a modal pointer editor. A series change in the combo box builds the
 * embedded editors again.
 */
using System;
using System.Windows.Forms;

namespace Steema.TeeChart.Editors.Tools
{
  public class ScrollPagerEditor : ToolSeriesEditor
  {
    private TabControl tabControl1;
    private TabPage tpOptions;
    private TabPage tpSubChart;
    private TabPage tpColorBandTool;
    private GroupBox groupBox2;
    private GroupBox groupBox1;
    private Label label2;
    private NumericUpDown udDivision;
    private Button bHighlightColor;
    private Button bEndPointer;
    private Button bStartPointer;    
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Set only by the one-argument constructor, and read by every handler below.
    /// </summary>
    private Steema.TeeChart.Tools.ScrollPager tool;
    /// <summary>
    /// Owned by this form, and replaced and disposed in AddOtherEditors each time the page editors
    /// are built again.
    /// </summary>
    private SubChartEditor subChartEditor;
    private ColorBandEditor colorBandEditor;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tpOptions = new System.Windows.Forms.TabPage();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.bEndPointer = new System.Windows.Forms.Button();
      this.bStartPointer = new System.Windows.Forms.Button();
      this.bHighlightColor = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.udDivision = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.tpSubChart = new System.Windows.Forms.TabPage();
      this.tpColorBandTool = new System.Windows.Forms.TabPage();
      this.tabControl1.SuspendLayout();
      this.tpOptions.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udDivision)).BeginInit();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl1.Controls.Add(this.tpOptions);
      this.tabControl1.Controls.Add(this.tpSubChart);
      this.tabControl1.Controls.Add(this.tpColorBandTool);
      this.tabControl1.Location = new System.Drawing.Point(0, 46);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(336, 190);
      this.tabControl1.TabIndex = 2;
      // 
      // tpOptions
      // 
      this.tpOptions.Controls.Add(this.groupBox2);
      this.tpOptions.Controls.Add(this.groupBox1);
      this.tpOptions.Location = new System.Drawing.Point(4, 22);
      this.tpOptions.Name = "tpOptions";
      this.tpOptions.Padding = new System.Windows.Forms.Padding(3);
      this.tpOptions.Size = new System.Drawing.Size(328, 164);
      this.tpOptions.TabIndex = 0;
      this.tpOptions.Text = "Options";
      this.tpOptions.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.bEndPointer);
      this.groupBox2.Controls.Add(this.bStartPointer);
      this.groupBox2.Controls.Add(this.bHighlightColor);
      this.groupBox2.Location = new System.Drawing.Point(6, 71);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(292, 85);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Elements";
      // 
      // bEndPointer
      // 
      this.bEndPointer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bEndPointer.Location = new System.Drawing.Point(150, 48);
      this.bEndPointer.Name = "bEndPointer";
      this.bEndPointer.Size = new System.Drawing.Size(116, 23);
      this.bEndPointer.TabIndex = 4;
      this.bEndPointer.Text = "End Pointer...";
      this.bEndPointer.UseVisualStyleBackColor = true;
      this.bEndPointer.Click += new System.EventHandler(this.bEndPointer_Click);
      // 
      // bStartPointer
      // 
      this.bStartPointer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bStartPointer.Location = new System.Drawing.Point(150, 19);
      this.bStartPointer.Name = "bStartPointer";
      this.bStartPointer.Size = new System.Drawing.Size(116, 23);
      this.bStartPointer.TabIndex = 3;
      this.bStartPointer.Text = "Start Pointer...";
      this.bStartPointer.UseVisualStyleBackColor = true;
      this.bStartPointer.Click += new System.EventHandler(this.bStartPointer_Click);
      // 
      // bHighlightColor
      // 
      this.bHighlightColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.bHighlightColor.Location = new System.Drawing.Point(21, 19);
      this.bHighlightColor.Name = "bHighlightColor";
      this.bHighlightColor.Size = new System.Drawing.Size(116, 23);
      this.bHighlightColor.TabIndex = 2;
      this.bHighlightColor.Text = "Highlight Color...";
      this.bHighlightColor.UseVisualStyleBackColor = true;
      this.bHighlightColor.Click += new System.EventHandler(this.bHighlightColor_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.udDivision);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Location = new System.Drawing.Point(6, 6);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(167, 59);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Global";
      // 
      // udDivision
      // 
      this.udDivision.DecimalPlaces = 1;
      this.udDivision.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
      this.udDivision.Location = new System.Drawing.Point(87, 24);
      this.udDivision.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.udDivision.Name = "udDivision";
      this.udDivision.Size = new System.Drawing.Size(60, 20);
      this.udDivision.TabIndex = 2;
      this.udDivision.ValueChanged += new System.EventHandler(this.udDivision_ValueChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(6, 26);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(75, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Division Ratio:";
      // 
      // tpSubChart
      // 
      this.tpSubChart.Location = new System.Drawing.Point(4, 22);
      this.tpSubChart.Name = "tpSubChart";
      this.tpSubChart.Padding = new System.Windows.Forms.Padding(3);
      this.tpSubChart.Size = new System.Drawing.Size(328, 164);
      this.tpSubChart.TabIndex = 1;
      this.tpSubChart.Text = "SubChartTool";
      this.tpSubChart.UseVisualStyleBackColor = true;
      // 
      // tpColorBandTool
      // 
      this.tpColorBandTool.Location = new System.Drawing.Point(4, 22);
      this.tpColorBandTool.Name = "tpColorBandTool";
      this.tpColorBandTool.Size = new System.Drawing.Size(328, 164);
      this.tpColorBandTool.TabIndex = 2;
      this.tpColorBandTool.Text = "ColorBandTool";
      this.tpColorBandTool.UseVisualStyleBackColor = true;
      // 
      // ScrollPagerEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(336, 236);
      this.Controls.Add(this.tabControl1);
      this.Name = "ScrollPagerEditor";
      this.Text = "ScrollPagerEditor";
      this.Controls.SetChildIndex(this.tabControl1, 0);
      this.Controls.SetChildIndex(this.CBSeries, 0);
      this.Controls.SetChildIndex(this.label1, 0);
      this.tabControl1.ResumeLayout(false);
      this.tpOptions.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udDivision)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    public ScrollPagerEditor()
    {
      InitializeComponent();
    }

    public ScrollPagerEditor(Steema.TeeChart.Tools.Tool t )
      : this()
    {
      // The cast throws if the tool passed in is not a ScrollPager, so this editor only serves
      // that tool type.
      tool = (Steema.TeeChart.Tools.ScrollPager)t;
      SetTool(tool,null);
      AddOtherEditors();
      // This runs after the editors are inserted. Setting Value raises ValueChanged, which writes
      // the ratio back; the setter ignores an unchanged value. The spinner allows 0 to 10 in steps
      // of 0.5; a larger ratio raises its maximum, so that the ratio can be shown here.
      udDivision.Maximum=Math.Max(udDivision.Maximum,(decimal)tool.DivisionRatio);
      udDivision.Value=(decimal)tool.DivisionRatio;
    }

    private void AddOtherEditors()
    {
      // The tool's getters create these objects on first access, so reading them here creates them
      // if needed.
      if (tool.SubChartTool != null)
      {
        // Each call builds a new editor, so the old one is disposed first. On the first call the
        // field is null and the null-conditional call is skipped.
        subChartEditor?.Dispose();
        subChartEditor=new SubChartEditor(tool.SubChartTool);
        EditorUtils.InsertForm(subChartEditor,tpSubChart);
      }
      if (tool.ColorBandTool != null)
      {
        colorBandEditor?.Dispose();
        colorBandEditor=new ColorBandEditor(tool.ColorBandTool);
        EditorUtils.InsertForm(colorBandEditor,tpColorBandTool);
      }
    }

    private void udDivision_ValueChanged(object sender, EventArgs e)
    {
      // The spinner keeps one decimal place, so a value such as 2.5 reaches the tool as the double
      // 2.5.
      tool.DivisionRatio=(double)udDivision.Value;
    }

    private void bHighlightColor_Click(object sender, EventArgs e)
    {
       // The current color is passed in as the starting choice, and the result is written back
       // through the setter.
       tool.PointerHighlightColor=ColorEditor.Choose( tool.PointerHighlightColor);
    }

    private void bStartPointer_Click(object sender, EventArgs e)
    {
      if (tool.StartLinePointer != null)
      {
        // The pointer getters create a triangle pointer on first access.
        SeriesPointer.ShowModal(tool.StartLinePointer);
      }
    }

    private void bEndPointer_Click(object sender, EventArgs e)
    {
      if (tool.EndLinePointer != null)
      {
        SeriesPointer.ShowModal(tool.EndLinePointer);
      }
    }

    protected override void CBSeries_SelectedIndexChanged(object sender, EventArgs e)
    {
      base.CBSeries_SelectedIndexChanged(sender, e);
      // The page editors are built again after the series changes, because the tool sets itself up
      // again for the new series; AddOtherEditors disposes the ones they replace.
      AddOtherEditors();

    }

  }
}
