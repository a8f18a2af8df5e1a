namespace MELBEVEL.GoodsOutStock
{
    partial class UnderCarriageGoods
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radio_strategy4 = new System.Windows.Forms.RadioButton();
            this.radio_strategy3 = new System.Windows.Forms.RadioButton();
            this.radio_strategy2 = new System.Windows.Forms.RadioButton();
            this.radio_strategy1 = new System.Windows.Forms.RadioButton();
            this.lable12 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cbb_strategy = new System.Windows.Forms.ComboBox();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cbb_goods = new System.Windows.Forms.ComboBox();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txt_customerName = new System.Windows.Forms.TextBox();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txt_date = new System.Windows.Forms.TextBox();
            this.btn_outSocksave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_fk_staff_pk = new System.Windows.Forms.TextBox();
            this.txt_outstock_number = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dgv_outStockGood = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fk_outstock_pk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fk_goods_pk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goods_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.outstock_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.outsock_goods_pk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.outstock_strategy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.goods_outcount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.outstock_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.outstock_way = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tuopan_count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.huowei = new System.Windows.Forms.DataGridViewButtonColumn();
            this.outstock_goods_flag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.skinEngine1 = new Sunisoft.IrisSkin.SkinEngine(((System.ComponentModel.Component)(this)));
            this.cbb_outstockway = new System.Windows.Forms.ComboBox();
            this.btn_outsockdelete = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label22 = new System.Windows.Forms.Label();
            this.picmin = new System.Windows.Forms.PictureBox();
            this.picclose = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_outStockGood)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picmin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picclose)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radio_strategy4);
            this.groupBox3.Controls.Add(this.radio_strategy3);
            this.groupBox3.Controls.Add(this.radio_strategy2);
            this.groupBox3.Controls.Add(this.radio_strategy1);
            this.groupBox3.Location = new System.Drawing.Point(1107, 63);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(10, 91);
            this.groupBox3.TabIndex = 38;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "出库策略:";
            this.groupBox3.Visible = false;
            this.groupBox3.Enter += new System.EventHandler(this.groupBox3_Enter);
            // 
            // radio_strategy4
            // 
            this.radio_strategy4.AutoSize = true;
            this.radio_strategy4.Location = new System.Drawing.Point(24, 85);
            this.radio_strategy4.Name = "radio_strategy4";
            this.radio_strategy4.Size = new System.Drawing.Size(131, 16);
            this.radio_strategy4.TabIndex = 19;
            this.radio_strategy4.TabStop = true;
            this.radio_strategy4.Text = "按月（从大库位取）";
            this.radio_strategy4.UseVisualStyleBackColor = true;
            this.radio_strategy4.Click += new System.EventHandler(this.Rdio_click);
            // 
            // radio_strategy3
            // 
            this.radio_strategy3.AutoSize = true;
            this.radio_strategy3.Location = new System.Drawing.Point(23, 20);
            this.radio_strategy3.Name = "radio_strategy3";
            this.radio_strategy3.Size = new System.Drawing.Size(71, 16);
            this.radio_strategy3.TabIndex = 16;
            this.radio_strategy3.TabStop = true;
            this.radio_strategy3.Text = "人工选择";
            this.radio_strategy3.UseVisualStyleBackColor = true;
            this.radio_strategy3.Click += new System.EventHandler(this.Rdio_click);
            // 
            // radio_strategy2
            // 
            this.radio_strategy2.AutoSize = true;
            this.radio_strategy2.Location = new System.Drawing.Point(24, 42);
            this.radio_strategy2.Name = "radio_strategy2";
            this.radio_strategy2.Size = new System.Drawing.Size(71, 16);
            this.radio_strategy2.TabIndex = 15;
            this.radio_strategy2.TabStop = true;
            this.radio_strategy2.Text = "先进先出";
            this.radio_strategy2.UseVisualStyleBackColor = true;
            this.radio_strategy2.Click += new System.EventHandler(this.Rdio_click);
            // 
            // radio_strategy1
            // 
            this.radio_strategy1.AutoSize = true;
            this.radio_strategy1.Location = new System.Drawing.Point(24, 64);
            this.radio_strategy1.Name = "radio_strategy1";
            this.radio_strategy1.Size = new System.Drawing.Size(71, 16);
            this.radio_strategy1.TabIndex = 17;
            this.radio_strategy1.TabStop = true;
            this.radio_strategy1.Text = "后进先出";
            this.radio_strategy1.UseVisualStyleBackColor = true;
            this.radio_strategy1.Click += new System.EventHandler(this.Rdio_click);
            // 
            // lable12
            // 
            this.lable12.AutoSize = true;
            this.lable12.Location = new System.Drawing.Point(293, 12);
            this.lable12.Name = "lable12";
            this.lable12.Size = new System.Drawing.Size(53, 12);
            this.lable12.TabIndex = 0;
            this.lable12.Text = "客户名称";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "outsock_goods_pk";
            this.dataGridViewTextBoxColumn5.HeaderText = "主键";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Visible = false;
            this.dataGridViewTextBoxColumn5.Width = 120;
            // 
            // cbb_strategy
            // 
            this.cbb_strategy.FormattingEnabled = true;
            this.cbb_strategy.Location = new System.Drawing.Point(984, 29);
            this.cbb_strategy.Name = "cbb_strategy";
            this.cbb_strategy.Size = new System.Drawing.Size(121, 20);
            this.cbb_strategy.TabIndex = 39;
            this.cbb_strategy.Visible = false;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "outstock_goods_flag";
            this.dataGridViewTextBoxColumn6.HeaderText = "状态";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Visible = false;
            this.dataGridViewTextBoxColumn6.Width = 120;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "outstock_count";
            this.dataGridViewTextBoxColumn4.HeaderText = "产品数量";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Visible = false;
            this.dataGridViewTextBoxColumn4.Width = 120;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "outstock_goods_flag";
            this.dataGridViewTextBoxColumn7.HeaderText = "库位";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn7.Width = 120;
            // 
            // cbb_goods
            // 
            this.cbb_goods.FormattingEnabled = true;
            this.cbb_goods.Location = new System.Drawing.Point(984, 55);
            this.cbb_goods.Name = "cbb_goods";
            this.cbb_goods.Size = new System.Drawing.Size(121, 20);
            this.cbb_goods.TabIndex = 40;
            this.cbb_goods.Visible = false;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "fk_goods_pk";
            this.dataGridViewTextBoxColumn3.HeaderText = "产品名称";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.Width = 120;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "fk_outstock_pk";
            this.dataGridViewTextBoxColumn1.HeaderText = "出库单号";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 140;
            // 
            // txt_customerName
            // 
            this.txt_customerName.Location = new System.Drawing.Point(350, 9);
            this.txt_customerName.Name = "txt_customerName";
            this.txt_customerName.ReadOnly = true;
            this.txt_customerName.Size = new System.Drawing.Size(252, 21);
            this.txt_customerName.TabIndex = 9;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "fk_goods_pk";
            this.dataGridViewTextBoxColumn2.HeaderText = "产品编号";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 120;
            // 
            // txt_date
            // 
            this.txt_date.Location = new System.Drawing.Point(83, 45);
            this.txt_date.Name = "txt_date";
            this.txt_date.ReadOnly = true;
            this.txt_date.Size = new System.Drawing.Size(186, 21);
            this.txt_date.TabIndex = 39;
            // 
            // btn_outSocksave
            // 
            this.btn_outSocksave.BackColor = System.Drawing.Color.White;
            this.btn_outSocksave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_outSocksave.FlatAppearance.BorderSize = 0;
            this.btn_outSocksave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_outSocksave.Location = new System.Drawing.Point(788, 28);
            this.btn_outSocksave.Name = "btn_outSocksave";
            this.btn_outSocksave.Size = new System.Drawing.Size(82, 24);
            this.btn_outSocksave.TabIndex = 18;
            this.btn_outSocksave.UseVisualStyleBackColor = false;
            this.btn_outSocksave.Click += new System.EventHandler(this.btn_outSocksave_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "时间";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(305, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "操作员";
            // 
            // txt_fk_staff_pk
            // 
            this.txt_fk_staff_pk.Location = new System.Drawing.Point(350, 45);
            this.txt_fk_staff_pk.Name = "txt_fk_staff_pk";
            this.txt_fk_staff_pk.ReadOnly = true;
            this.txt_fk_staff_pk.Size = new System.Drawing.Size(188, 21);
            this.txt_fk_staff_pk.TabIndex = 6;
            // 
            // txt_outstock_number
            // 
            this.txt_outstock_number.Location = new System.Drawing.Point(83, 9);
            this.txt_outstock_number.Name = "txt_outstock_number";
            this.txt_outstock_number.ReadOnly = true;
            this.txt_outstock_number.Size = new System.Drawing.Size(186, 21);
            this.txt_outstock_number.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "出库单号";
            // 
            // dgv_outStockGood
            // 
            this.dgv_outStockGood.AllowDrop = true;
            this.dgv_outStockGood.AllowUserToAddRows = false;
            this.dgv_outStockGood.AllowUserToOrderColumns = true;
            this.dgv_outStockGood.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgv_outStockGood.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_outStockGood.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(182)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_outStockGood.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_outStockGood.ColumnHeadersHeight = 28;
            this.dgv_outStockGood.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.fk_outstock_pk,
            this.fk_goods_pk,
            this.goods_name,
            this.outstock_count,
            this.outsock_goods_pk,
            this.outstock_strategy,
            this.goods_outcount,
            this.outstock_date,
            this.outstock_way,
            this.tuopan_count,
            this.huowei,
            this.outstock_goods_flag});
            this.dgv_outStockGood.Location = new System.Drawing.Point(6, 140);
            this.dgv_outStockGood.Name = "dgv_outStockGood";
            this.dgv_outStockGood.RowHeadersVisible = false;
            this.dgv_outStockGood.RowHeadersWidth = 24;
            this.dgv_outStockGood.RowTemplate.Height = 23;
            this.dgv_outStockGood.Size = new System.Drawing.Size(1113, 357);
            this.dgv_outStockGood.TabIndex = 30;
            this.dgv_outStockGood.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outStockGood_CellContentClick);
            this.dgv_outStockGood.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outStockGood_CellEndEdit);
            this.dgv_outStockGood.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgv_outStockGood_CellFormatting);
            this.dgv_outStockGood.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_outStockGood_CellValueChanged);
            this.dgv_outStockGood.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgv_outStockGood_DefaultValuesNeeded);
            // 
            // Column1
            // 
            this.Column1.HeaderText = " ";
            this.Column1.Name = "Column1";
            this.Column1.Width = 28;
            // 
            // fk_outstock_pk
            // 
            this.fk_outstock_pk.DataPropertyName = "fk_outstock_pk";
            this.fk_outstock_pk.HeaderText = "出库需求单编号";
            this.fk_outstock_pk.Name = "fk_outstock_pk";
            this.fk_outstock_pk.Visible = false;
            this.fk_outstock_pk.Width = 140;
            // 
            // fk_goods_pk
            // 
            this.fk_goods_pk.DataPropertyName = "fk_goods_pk";
            this.fk_goods_pk.HeaderText = "货物编号";
            this.fk_goods_pk.Name = "fk_goods_pk";
            this.fk_goods_pk.ReadOnly = true;
            this.fk_goods_pk.Width = 145;
            // 
            // goods_name
            // 
            this.goods_name.DataPropertyName = "goods_name";
            this.goods_name.HeaderText = "货物名称";
            this.goods_name.Name = "goods_name";
            this.goods_name.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.goods_name.Width = 165;
            // 
            // outstock_count
            // 
            this.outstock_count.DataPropertyName = "outstock_count";
            this.outstock_count.HeaderText = "出库数量";
            this.outstock_count.Name = "outstock_count";
            this.outstock_count.Width = 117;
            // 
            // outsock_goods_pk
            // 
            this.outsock_goods_pk.DataPropertyName = "outsock_goods_pk";
            this.outsock_goods_pk.HeaderText = "主键";
            this.outsock_goods_pk.Name = "outsock_goods_pk";
            this.outsock_goods_pk.Visible = false;
            this.outsock_goods_pk.Width = 120;
            // 
            // outstock_strategy
            // 
            this.outstock_strategy.DataPropertyName = "outstock_strategy";
            this.outstock_strategy.HeaderText = "更改出库策略";
            this.outstock_strategy.Name = "outstock_strategy";
            this.outstock_strategy.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.outstock_strategy.Width = 117;
            // 
            // goods_outcount
            // 
            this.goods_outcount.DataPropertyName = "goods_outcount";
            this.goods_outcount.HeaderText = "已出库数量";
            this.goods_outcount.Name = "goods_outcount";
            this.goods_outcount.ReadOnly = true;
            this.goods_outcount.Width = 106;
            // 
            // outstock_date
            // 
            this.outstock_date.DataPropertyName = "outstock_date";
            this.outstock_date.HeaderText = "出库日期";
            this.outstock_date.Name = "outstock_date";
            this.outstock_date.Visible = false;
            this.outstock_date.Width = 101;
            // 
            // outstock_way
            // 
            this.outstock_way.DataPropertyName = "outstock_way";
            this.outstock_way.HeaderText = "装车方式";
            this.outstock_way.Name = "outstock_way";
            this.outstock_way.Width = 108;
            // 
            // tuopan_count
            // 
            this.tuopan_count.DataPropertyName = "tuopan_count";
            this.tuopan_count.HeaderText = "出库托盘数量";
            this.tuopan_count.Name = "tuopan_count";
            this.tuopan_count.Width = 107;
            // 
            // huowei
            // 
            this.huowei.HeaderText = "货位出库";
            this.huowei.Name = "huowei";
            this.huowei.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.huowei.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.huowei.Text = "货位出库";
            this.huowei.ToolTipText = "货位出库";
            this.huowei.UseColumnTextForButtonValue = true;
            this.huowei.Width = 107;
            // 
            // outstock_goods_flag
            // 
            this.outstock_goods_flag.DataPropertyName = "outstock_goods_flag";
            this.outstock_goods_flag.HeaderText = "状态";
            this.outstock_goods_flag.Name = "outstock_goods_flag";
            this.outstock_goods_flag.ReadOnly = true;
            this.outstock_goods_flag.Width = 107;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.HeaderText = "库位";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            // 
            // skinEngine1
            // 
            this.skinEngine1.SerialNumber = "";
            this.skinEngine1.SkinFile = null;
            // 
            // cbb_outstockway
            // 
            this.cbb_outstockway.FormattingEnabled = true;
            this.cbb_outstockway.Location = new System.Drawing.Point(984, 3);
            this.cbb_outstockway.Name = "cbb_outstockway";
            this.cbb_outstockway.Size = new System.Drawing.Size(121, 20);
            this.cbb_outstockway.TabIndex = 41;
            this.cbb_outstockway.Visible = false;
            // 
            // btn_outsockdelete
            // 
            this.btn_outsockdelete.Location = new System.Drawing.Point(113, 20);
            this.btn_outsockdelete.Name = "btn_outsockdelete";
            this.btn_outsockdelete.Size = new System.Drawing.Size(68, 23);
            this.btn_outsockdelete.TabIndex = 15;
            this.btn_outsockdelete.Text = "删除";
            this.btn_outsockdelete.UseVisualStyleBackColor = true;
            this.btn_outsockdelete.Visible = false;
            this.btn_outsockdelete.Click += new System.EventHandler(this.btn_outsockdelete_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(64, 56);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(68, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "打印";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.btn_outsockdelete);
            this.groupBox1.Location = new System.Drawing.Point(1107, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(10, 85);
            this.groupBox1.TabIndex = 31;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "出库产品";
            this.groupBox1.Visible = false;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(136)))), ((int)(((byte)(149)))));
            this.panel7.Controls.Add(this.label22);
            this.panel7.Controls.Add(this.picmin);
            this.panel7.Controls.Add(this.picclose);
            this.panel7.Location = new System.Drawing.Point(0, 1);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1125, 38);
            this.panel7.TabIndex = 61;
            this.panel7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel7_MouseDown);
            this.panel7.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel7_MouseMove);
            this.panel7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel7_MouseUp);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label22.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label22.Location = new System.Drawing.Point(3, 10);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(90, 22);
            this.label22.TabIndex = 4;
            this.label22.Text = "创建出货单";
            // 
            // picmin
            // 
            this.picmin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picmin.Location = new System.Drawing.Point(1063, 6);
            this.picmin.Name = "picmin";
            this.picmin.Size = new System.Drawing.Size(26, 22);
            this.picmin.TabIndex = 2;
            this.picmin.TabStop = false;
            this.picmin.Visible = false;
            // 
            // picclose
            // 
            this.picclose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picclose.Location = new System.Drawing.Point(1093, 6);
            this.picclose.Name = "picclose";
            this.picclose.Size = new System.Drawing.Size(24, 22);
            this.picclose.TabIndex = 1;
            this.picclose.TabStop = false;
            this.picclose.Click += new System.EventHandler(this.picclose_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(182)))));
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.cbb_outstockway);
            this.panel1.Controls.Add(this.cbb_goods);
            this.panel1.Controls.Add(this.cbb_strategy);
            this.panel1.Location = new System.Drawing.Point(6, 44);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1113, 90);
            this.panel1.TabIndex = 62;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btn_outSocksave);
            this.panel2.Controls.Add(this.txt_date);
            this.panel2.Controls.Add(this.txt_fk_staff_pk);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.txt_outstock_number);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.txt_customerName);
            this.panel2.Controls.Add(this.lable12);
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(903, 78);
            this.panel2.TabIndex = 42;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.panel7);
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Controls.Add(this.dgv_outStockGood);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1125, 504);
            this.panel3.TabIndex = 63;
            // 
            // UnderCarriageGoods
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.ClientSize = new System.Drawing.Size(1125, 504);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "UnderCarriageGoods";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "出库货物单";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UnderCarriageGoods_FormClosed);
            this.Load += new System.EventHandler(this.UnderCarriageGoods_Load);
            this.Shown += new System.EventHandler(this.UnderCarriageGoods_Shown);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_outStockGood)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picclose)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radio_strategy3;
        private System.Windows.Forms.RadioButton radio_strategy2;
        private System.Windows.Forms.RadioButton radio_strategy1;
        private System.Windows.Forms.Label lable12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.ComboBox cbb_strategy;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.ComboBox cbb_goods;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.TextBox txt_customerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_fk_staff_pk;
        private System.Windows.Forms.TextBox txt_outstock_number;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView dgv_outStockGood;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private Sunisoft.IrisSkin.SkinEngine skinEngine1;
        private System.Windows.Forms.ComboBox cbb_outstockway;
        private System.Windows.Forms.RadioButton radio_strategy4;
        private System.Windows.Forms.Button btn_outsockdelete;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btn_outSocksave;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txt_date;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.PictureBox picmin;
        private System.Windows.Forms.PictureBox picclose;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn fk_outstock_pk;
        private System.Windows.Forms.DataGridViewTextBoxColumn fk_goods_pk;
        private System.Windows.Forms.DataGridViewTextBoxColumn goods_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn outstock_count;
        private System.Windows.Forms.DataGridViewTextBoxColumn outsock_goods_pk;
        private System.Windows.Forms.DataGridViewTextBoxColumn outstock_strategy;
        private System.Windows.Forms.DataGridViewTextBoxColumn goods_outcount;
        private System.Windows.Forms.DataGridViewTextBoxColumn outstock_date;
        private System.Windows.Forms.DataGridViewTextBoxColumn outstock_way;
        private System.Windows.Forms.DataGridViewTextBoxColumn tuopan_count;
        private System.Windows.Forms.DataGridViewButtonColumn huowei;
        private System.Windows.Forms.DataGridViewTextBoxColumn outstock_goods_flag;
        private System.Windows.Forms.Panel panel3;
    }
}
