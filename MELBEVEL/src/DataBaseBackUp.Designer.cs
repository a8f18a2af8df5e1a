namespace MELBEVEL
{
    partial class DataBaseBackUp
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btn_backup = new System.Windows.Forms.Button();
            this.btn_huanyuan = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_fileName = new System.Windows.Forms.TextBox();
            this.btn_checkAll = new System.Windows.Forms.Button();
            this.btn_reset = new System.Windows.Forms.Button();
            this.dtp_backupdate = new System.Windows.Forms.DateTimePicker();
            this.txt_date = new System.Windows.Forms.TextBox();
            this.dgv_databasebackup = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_firstpage = new System.Windows.Forms.Button();
            this.tab_page = new System.Windows.Forms.Label();
            this.btn_prepage = new System.Windows.Forms.Button();
            this.btn_lastpage = new System.Windows.Forms.Button();
            this.btn_nextpage = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.serialnumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.data_pk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_databasebackup)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_backup
            // 
            this.btn_backup.BackColor = System.Drawing.Color.White;
            this.btn_backup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_backup.FlatAppearance.BorderSize = 0;
            this.btn_backup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_backup.Location = new System.Drawing.Point(515, 7);
            this.btn_backup.Name = "btn_backup";
            this.btn_backup.Size = new System.Drawing.Size(82, 24);
            this.btn_backup.TabIndex = 0;
            this.btn_backup.UseVisualStyleBackColor = false;
            this.btn_backup.Click += new System.EventHandler(this.btn_backup_Click);
            // 
            // btn_huanyuan
            // 
            this.btn_huanyuan.BackColor = System.Drawing.Color.White;
            this.btn_huanyuan.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_huanyuan.FlatAppearance.BorderSize = 0;
            this.btn_huanyuan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_huanyuan.Location = new System.Drawing.Point(515, 45);
            this.btn_huanyuan.Name = "btn_huanyuan";
            this.btn_huanyuan.Size = new System.Drawing.Size(82, 24);
            this.btn_huanyuan.TabIndex = 1;
            this.btn_huanyuan.UseVisualStyleBackColor = false;
            this.btn_huanyuan.Click += new System.EventHandler(this.btn_huanyuan_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 42;
            this.label1.Text = "文件名";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 43;
            this.label2.Text = "时间";
            // 
            // txt_fileName
            // 
            this.txt_fileName.Location = new System.Drawing.Point(79, 10);
            this.txt_fileName.Name = "txt_fileName";
            this.txt_fileName.Size = new System.Drawing.Size(149, 21);
            this.txt_fileName.TabIndex = 44;
            // 
            // btn_checkAll
            // 
            this.btn_checkAll.BackColor = System.Drawing.Color.White;
            this.btn_checkAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_checkAll.FlatAppearance.BorderSize = 0;
            this.btn_checkAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_checkAll.Location = new System.Drawing.Point(624, 7);
            this.btn_checkAll.Name = "btn_checkAll";
            this.btn_checkAll.Size = new System.Drawing.Size(82, 24);
            this.btn_checkAll.TabIndex = 46;
            this.btn_checkAll.UseVisualStyleBackColor = false;
            this.btn_checkAll.Click += new System.EventHandler(this.btn_checkAll_Click);
            this.btn_checkAll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_checkAll_MouseDown);
            this.btn_checkAll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_checkAll_MouseUp);
            // 
            // btn_reset
            // 
            this.btn_reset.BackColor = System.Drawing.Color.White;
            this.btn_reset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_reset.FlatAppearance.BorderSize = 0;
            this.btn_reset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_reset.Location = new System.Drawing.Point(624, 45);
            this.btn_reset.Name = "btn_reset";
            this.btn_reset.Size = new System.Drawing.Size(82, 24);
            this.btn_reset.TabIndex = 49;
            this.btn_reset.UseVisualStyleBackColor = false;
            this.btn_reset.Click += new System.EventHandler(this.btn_reset_Click);
            this.btn_reset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_reset_MouseDown);
            this.btn_reset.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_reset_MouseUp);
            // 
            // dtp_backupdate
            // 
            this.dtp_backupdate.Location = new System.Drawing.Point(79, 46);
            this.dtp_backupdate.Name = "dtp_backupdate";
            this.dtp_backupdate.Size = new System.Drawing.Size(149, 21);
            this.dtp_backupdate.TabIndex = 48;
            this.dtp_backupdate.ValueChanged += new System.EventHandler(this.dtp_backupdate_ValueChanged_1);
            // 
            // txt_date
            // 
            this.txt_date.Location = new System.Drawing.Point(79, 46);
            this.txt_date.Name = "txt_date";
            this.txt_date.Size = new System.Drawing.Size(149, 21);
            this.txt_date.TabIndex = 47;
            this.txt_date.Visible = false;
            this.txt_date.WordWrap = false;
            this.txt_date.Click += new System.EventHandler(this.txt_date_Click);
            // 
            // dgv_databasebackup
            // 
            this.dgv_databasebackup.AllowUserToAddRows = false;
            this.dgv_databasebackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv_databasebackup.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgv_databasebackup.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_databasebackup.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(182)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_databasebackup.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_databasebackup.ColumnHeadersHeight = 28;
            this.dgv_databasebackup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.serialnumber,
            this.data_pk,
            this.Column1,
            this.fileName,
            this.filePath});
            this.dgv_databasebackup.EnableHeadersVisualStyles = false;
            this.dgv_databasebackup.ImeMode = System.Windows.Forms.ImeMode.On;
            this.dgv_databasebackup.Location = new System.Drawing.Point(0, 6);
            this.dgv_databasebackup.Name = "dgv_databasebackup";
            this.dgv_databasebackup.RowHeadersVisible = false;
            this.dgv_databasebackup.RowHeadersWidth = 24;
            this.dgv_databasebackup.RowTemplate.Height = 23;
            this.dgv_databasebackup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_databasebackup.Size = new System.Drawing.Size(1140, 519);
            this.dgv_databasebackup.TabIndex = 53;
            this.dgv_databasebackup.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgv_databasebackup_CellFormatting);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1140, 90);
            this.panel2.TabIndex = 49;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.btn_reset);
            this.panel4.Controls.Add(this.btn_huanyuan);
            this.panel4.Controls.Add(this.btn_checkAll);
            this.panel4.Controls.Add(this.btn_backup);
            this.panel4.Controls.Add(this.dtp_backupdate);
            this.panel4.Controls.Add(this.txt_date);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.txt_fileName);
            this.panel4.Controls.Add(this.label2);
            this.panel4.Location = new System.Drawing.Point(6, 6);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(728, 78);
            this.panel4.TabIndex = 54;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_firstpage);
            this.panel3.Controls.Add(this.tab_page);
            this.panel3.Controls.Add(this.btn_prepage);
            this.panel3.Controls.Add(this.btn_lastpage);
            this.panel3.Controls.Add(this.btn_nextpage);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 621);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1140, 41);
            this.panel3.TabIndex = 59;
            // 
            // btn_firstpage
            // 
            this.btn_firstpage.BackColor = System.Drawing.Color.White;
            this.btn_firstpage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_firstpage.FlatAppearance.BorderSize = 0;
            this.btn_firstpage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_firstpage.Location = new System.Drawing.Point(340, 7);
            this.btn_firstpage.Name = "btn_firstpage";
            this.btn_firstpage.Size = new System.Drawing.Size(82, 24);
            this.btn_firstpage.TabIndex = 57;
            this.btn_firstpage.UseVisualStyleBackColor = false;
            this.btn_firstpage.Click += new System.EventHandler(this.btn_firstpage_Click);
            this.btn_firstpage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_firstpage_MouseDown);
            this.btn_firstpage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_firstpage_MouseUp);
            // 
            // tab_page
            // 
            this.tab_page.AutoSize = true;
            this.tab_page.Location = new System.Drawing.Point(558, 13);
            this.tab_page.Name = "tab_page";
            this.tab_page.Size = new System.Drawing.Size(41, 12);
            this.tab_page.TabIndex = 58;
            this.tab_page.Text = "页索引";
            // 
            // btn_prepage
            // 
            this.btn_prepage.BackColor = System.Drawing.Color.White;
            this.btn_prepage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_prepage.FlatAppearance.BorderSize = 0;
            this.btn_prepage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_prepage.Location = new System.Drawing.Point(438, 7);
            this.btn_prepage.Name = "btn_prepage";
            this.btn_prepage.Size = new System.Drawing.Size(82, 24);
            this.btn_prepage.TabIndex = 56;
            this.btn_prepage.UseVisualStyleBackColor = false;
            this.btn_prepage.Click += new System.EventHandler(this.btn_prepage_Click);
            this.btn_prepage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_prepage_MouseDown);
            this.btn_prepage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_prepage_MouseUp);
            // 
            // btn_lastpage
            // 
            this.btn_lastpage.BackColor = System.Drawing.Color.White;
            this.btn_lastpage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_lastpage.FlatAppearance.BorderSize = 0;
            this.btn_lastpage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_lastpage.Location = new System.Drawing.Point(731, 7);
            this.btn_lastpage.Name = "btn_lastpage";
            this.btn_lastpage.Size = new System.Drawing.Size(82, 24);
            this.btn_lastpage.TabIndex = 54;
            this.btn_lastpage.UseVisualStyleBackColor = false;
            this.btn_lastpage.Click += new System.EventHandler(this.btn_lastpage_Click);
            this.btn_lastpage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_lastpage_MouseDown);
            this.btn_lastpage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_lastpage_MouseUp);
            // 
            // btn_nextpage
            // 
            this.btn_nextpage.BackColor = System.Drawing.Color.White;
            this.btn_nextpage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_nextpage.FlatAppearance.BorderSize = 0;
            this.btn_nextpage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_nextpage.Location = new System.Drawing.Point(634, 7);
            this.btn_nextpage.Name = "btn_nextpage";
            this.btn_nextpage.Size = new System.Drawing.Size(82, 24);
            this.btn_nextpage.TabIndex = 55;
            this.btn_nextpage.UseVisualStyleBackColor = false;
            this.btn_nextpage.Click += new System.EventHandler(this.btn_nextpage_Click);
            this.btn_nextpage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_nextpage_MouseDown);
            this.btn_nextpage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btn_nextpage_MouseUp);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.panel1.Controls.Add(this.dgv_databasebackup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 90);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1140, 531);
            this.panel1.TabIndex = 60;
            // 
            // serialnumber
            // 
            this.serialnumber.DataPropertyName = "serialnumber";
            this.serialnumber.HeaderText = "序号";
            this.serialnumber.Name = "serialnumber";
            this.serialnumber.Width = 70;
            // 
            // data_pk
            // 
            this.data_pk.DataPropertyName = "data_pk";
            this.data_pk.HeaderText = "主键";
            this.data_pk.Name = "data_pk";
            this.data_pk.Visible = false;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "backup_date";
            this.Column1.HeaderText = "保存时间";
            this.Column1.MinimumWidth = 7;
            this.Column1.Name = "Column1";
            this.Column1.Width = 379;
            // 
            // fileName
            // 
            this.fileName.DataPropertyName = "fileName";
            this.fileName.HeaderText = "文件名称";
            this.fileName.MinimumWidth = 7;
            this.fileName.Name = "fileName";
            this.fileName.Width = 379;
            // 
            // filePath
            // 
            this.filePath.DataPropertyName = "filePath";
            this.filePath.HeaderText = "文件路径";
            this.filePath.MinimumWidth = 9;
            this.filePath.Name = "filePath";
            this.filePath.Width = 379;
            // 
            // DataBaseBackUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(182)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Name = "DataBaseBackUp";
            this.Size = new System.Drawing.Size(1140, 662);
            this.Load += new System.EventHandler(this.DataBaseBackUp_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_databasebackup)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_backup;
        private System.Windows.Forms.Button btn_huanyuan;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_fileName;
        private System.Windows.Forms.Button btn_checkAll;
        private System.Windows.Forms.TextBox txt_date;
        private System.Windows.Forms.DateTimePicker dtp_backupdate;
        private System.Windows.Forms.DataGridView dgv_databasebackup;
        private System.Windows.Forms.Button btn_reset;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label tab_page;
        private System.Windows.Forms.Button btn_prepage;
        private System.Windows.Forms.Button btn_lastpage;
        private System.Windows.Forms.Button btn_nextpage;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_firstpage;

        private JALVIVEX.IniFiles inf = new JALVIVEX.IniFiles(compath);//调用类IniFiles
        private static string compath = System.Environment.CurrentDirectory + "\\IPConfig.INI";
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialnumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn data_pk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn filePath;
 
    }
}
