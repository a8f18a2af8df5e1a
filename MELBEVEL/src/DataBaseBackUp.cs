/*
 * Lists, searches and pages backup records for a MySQL database, and runs mysqldump or mysql
 * through Cmd.StartCmd to back up or restore it. Connection values come from the IPConfig.INI
 * reader inf, and a backup whose command exits with 0 is saved as a record through
 * DataBaseBackupBLL before the grid is reloaded. Most list refreshes go through ShowDGV, which
 * shares pageindex, pagesize, pagecount and datacount with the paging buttons, so pagesize must be
 * set before ShowDGV divides by it; Load sets it to 20. The search and paging buttons query with
 * cmodel, while Load, the backup refresh and ShowDGV's own count use model.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VelvaTro;
using LORRIRIA;
using JALVIVEX;

namespace MELBEVEL
{
    public partial class DataBaseBackUp : UserControl
    {
        /// <summary>
        /// Holds the record written after each backup; it is also the query argument for the
        /// initial list and for the count ShowDGV takes when datacount is 0.
        /// </summary>
        private DataBaseBackupModel model = new DataBaseBackupModel();
        private DataBaseBackupBLL _dataBaseBackupbll = new DataBaseBackupBLL();
        /// <summary>
        /// Rows per page; it is only assigned in Load and after a backup, and ShowDGV uses it as a
        /// divisor, so a value of 0 would throw.
        /// </summary>
        private int pagesize;
        /// <summary>
        /// One-based page number shown in tab_page as "pageindex /pagecount".
        /// </summary>
        private int pageindex = 1;
        private int pagecount;
        /// <summary>
        /// Cached total row count; 0 makes ShowDGV count again with model, which is how btn_reset
        /// forces a recount.
        /// </summary>
        private int datacount;
        /// <summary>
        /// Filter object filled from the search boxes and passed to every search and paging query,
        /// so paging stays within the current filter.
        /// </summary>
        private DataBaseBackupModel cmodel;

        public DataBaseBackUp()
        {
            cmodel = new DataBaseBackupModel();
            InitializeComponent();
        }

        private void btn_backup_Click(object sender, EventArgs e)
        {
            // Each connection value falls back to an empty string when its key is missing from the
            // INI file.
            String IP = inf.ReadString("IP", "IP", ""); //读出数据
            String User = inf.ReadString("User", "User", "");
            String Password = inf.ReadString("Password", "Password", "");
            String DBName = inf.ReadString("DBName", "DBName", "");
            String Port = inf.ReadString("Port", "Port", "");

            StringBuilder bak = new StringBuilder();
            StringBuilder data = new StringBuilder();
            data.AppendFormat("{0}", DateTime.Now.ToString()).Replace("-", "").Replace(":", "").Replace(" ", "");
            String time = data.ToString();
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "sql files(*.sql)|*.sql";
            sfd.AddExtension = false;
            sfd.DefaultExt = "sql";
            sfd.CheckFileExists = false;
            sfd.CheckPathExists = false;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                string filenames = sfd.FileName;
                MessageBox.Show(filenames);
                String path = sfd.FileName.Replace("\\", "/");
                // The password is joined to -p with no space, and the ">" redirect writes the dump
                // to the chosen path, quoted so that a path with spaces stays one argument.
                bak.Append("mysqldump -h " + IP + " -u " + User + " -p" + Password + " -P " + Port + " --default-character-set=gbk " + DBName + " > \"" + path + "\"");
                String strCmd = bak.ToString();
                String filePath = @"C:/Program Files/MySQL/MySQL Server 5.6/bin/";
                // The command runs from the MySQL 5.6 bin folder, so mysqldump must exist there.
                // A non-zero exit code means the dump failed: that is reported and no record is saved.
                if (Cmd.StartCmd(filePath, strCmd) != 0)
                {
                    MessageBox.Show("数据库备份失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                MessageBox.Show("数据库已成功备份到 " + path + " 文件中", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                //保存到数据库
                model.FileName = sfd.FileName.Substring(filenames.LastIndexOf(@"\") + 1);
                // FileName above keeps only the text after the last backslash, and FilePath keeps
                // the forward-slash form: choosing C:\bak\db.sql stores db.sql and C:/bak/db.sql.
                model.FilePath = path;
                // Only the date part of the current time is stored, in yyyy-MM-dd form.
                model.Backup_date = String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(DateTime.Now.ToString()));
                _dataBaseBackupbll.Insert(model);
                pagesize = 20;
                if (model.FileName != null)
                {
                   
                    // Name and date are cleared on model before it is passed to Select, which then
                    // gets the same object without the values just inserted.
                    model.FileName = null;
                    model.Backup_date = null;
                    // The grid is set directly rather than through ShowDGV, so tab_page and
                    // datacount keep their earlier values after a backup.
                    dgv_databasebackup.DataSource = _dataBaseBackupbll.Select(model, pageindex, pagesize);
                }
                
            }



        }

        private void btn_huanyuan_Click(object sender, EventArgs e)
        {

            String IP = inf.ReadString("IP", "IP", ""); //读出数据
            String User = inf.ReadString("User", "User", "");
            String Password = inf.ReadString("Password", "Password", "");
            String DBName = inf.ReadString("DBName", "DBName", "");
            String Port = inf.ReadString("Port", "Port", "");
            StringBuilder bak = new StringBuilder();
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                String path = ofd.FileName.Replace("\\", "/");
                // The "<" redirect feeds the chosen file to the mysql client, which replays it
                // into DBName with the same gbk character set the backup used.
                bak.Append("mysql -h " + IP + " -u " + User + " -p" + Password + "  -P " + Port + " --default-character-set=gbk " + DBName + " <\"" + path + "\"");
                String strCmd = bak.ToString();
                String filePath = @"C:/Program Files/MySQL/MySQL Server 5.6/bin/";
                // Nothing is run until the user confirms with Yes; choosing No leaves the database
                // untouched.
                DialogResult r = MessageBox.Show("您是否真的想覆盖以前的数据库吗？那么以前的数据库数据将丢失！！！", "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (r == DialogResult.Yes)
                {
                    // Cmd.StartCmd returning 0 is taken as success, as in the backup handler.
                    MessageBox.Show(Cmd.StartCmd(filePath, strCmd) == 0 ? "数据库还原成功！" : "数据库还原失败！");
                }
            }
        }

        private void DataBaseBackUp_Load(object sender, EventArgs e)
        {
            dgv_databasebackup.Columns["serialnumber"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Image.FromFile throws if an image is missing under skin001/center in the application
            // folder, which stops the rest of Load.
            btn_backup.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_backups.png");
            btn_reset.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_reset.png");
            btn_huanyuan.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_restore.png");
            btn_checkAll.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_select.png");
            btn_firstpage.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_first.png");
            btn_prepage.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_preview.png");
            btn_nextpage.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_next.png");
            btn_lastpage.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_last.png");
            this.DoubleBuffered = true;//双缓冲
            dtp_backupdate.CustomFormat = null;
            // Must be set before ShowDGV, whose page count divides by pagesize.
            pagesize = 20;
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(model, pageindex, pagesize));

        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="dgv">数据源</param>
        /// <param name="dt">数据表</param>
        /// <returns>无</returns>
        public void ShowDGV(DataGridView dgv, DataTable dt)
        {
            // When the query returns no rows, only a message is shown: the grid, tab_page and
            // pagecount keep their previous values.
            if (dt.Rows.Count == 0)
            {
                MessageBox.Show("没有符合条件的数据！");
            }
            else
            {
                if (datacount == 0)
                {
                    datacount = _dataBaseBackupbll.SelectPageCount(model);
                }
                // Page count rounds up: 45 rows at 20 per page gives 45 % 20 = 5, so 45 / 20 + 1 =
                // 3 pages, while 40 rows gives exactly 2.
                if (datacount % pagesize == 0)
                {
                    pagecount = datacount / pagesize;
                }
                else
                {
                    pagecount = datacount / pagesize + 1;
                }
                tab_page.Text = pageindex + " /" + pagecount;
                dgv_databasebackup.DataSource = dt;
            }
        }

        private void btn_checkAll_Click(object sender, EventArgs e)
        {

            // txt_date holds a yyyy-MM-dd date only after one has been picked, and is empty
            // otherwise.
            cmodel.FileName = txt_fileName.Text;
            cmodel.Backup_date = txt_date.Text;
            // The count and the rows below are both taken with cmodel, the object that holds the
            // filter text.
            datacount = _dataBaseBackupbll.SelectPageCount(cmodel);
            // A new search always starts again from the first page.
            pageindex = 1;
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(cmodel, pageindex, pagesize));

        }


        private void dtp_backupdate_ValueChanged(object sender, EventArgs e)
        {
            txt_date.Text = String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(dtp_backupdate.Text));
        }

        private void btn_firstpage_Click(object sender, EventArgs e)
        {
            pageindex = 1;
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(cmodel, pageindex, pagesize));
        }

        private void btn_prepage_Click(object sender, EventArgs e)
        {
            // On the first page the index stays at 1 and that page is loaded again.
            if (pageindex > 1)
            {
                pageindex -= 1;
            }
            else
            {
                Enabled = true;
            }
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(cmodel, pageindex, pagesize));
        }

        private void btn_nextpage_Click(object sender, EventArgs e)
        {
            // On the last page the index stays at pagecount, so for pagecount 3 at page 3 the
            // third page is reloaded.
            if (pageindex < pagecount)
            {
                pageindex += 1;
            }
            else
            {
                Enabled = true;
            }
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(cmodel, pageindex, pagesize));
        }

        private void btn_lastpage_Click(object sender, EventArgs e)
        {
            // pagecount is set only after ShowDGV has shown rows; before that it is 0, and
            // pageindex becomes 0.
            pageindex = pagecount;
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(cmodel, pageindex, pagesize));
        }


        private void btn_reset_Click(object sender, EventArgs e)
        {
            pageindex = 1;
            // Zeroing datacount makes the next ShowDGV call count rows again, which it does with
            // model rather than cmodel.
            datacount = 0;
            // txt_date is not cleared here, but cmodel's date is, so the next query has no date
            // filter while the box may still show one.
            txt_fileName.Text = "";
           
            cmodel.FileName = "";
            cmodel.Backup_date = "";
            ShowDGV(dgv_databasebackup, _dataBaseBackupbll.Select(cmodel, pageindex, pagesize));
        }

        /// <summary>
        /// Each MouseDown and MouseUp pair below shows a 1-pixel border while a flat, borderless
        /// button is held down and removes it on release.
        /// </summary>
        private void btn_checkAll_MouseDown(object sender, MouseEventArgs e)
        {
            btn_checkAll.FlatAppearance.BorderSize = 1;
        }

        private void btn_checkAll_MouseUp(object sender, MouseEventArgs e)
        {
            btn_checkAll.FlatAppearance.BorderSize = 0;
        }

        private void btn_reset_MouseDown(object sender, MouseEventArgs e)
        {
            btn_reset.FlatAppearance.BorderSize = 1;
        }

        private void btn_reset_MouseUp(object sender, MouseEventArgs e)
        {
            btn_reset.FlatAppearance.BorderSize = 0;
        }

        private void btn_firstpage_MouseDown(object sender, MouseEventArgs e)
        {
            btn_firstpage.FlatAppearance.BorderSize = 1;
        }

        private void btn_firstpage_MouseUp(object sender, MouseEventArgs e)
        {
            btn_firstpage.FlatAppearance.BorderSize = 0;
        }

        private void btn_prepage_MouseDown(object sender, MouseEventArgs e)
        {
            btn_prepage.FlatAppearance.BorderSize = 1;
        }

        private void btn_prepage_MouseUp(object sender, MouseEventArgs e)
        {
            btn_prepage.FlatAppearance.BorderSize = 0;
        }

        private void btn_nextpage_MouseDown(object sender, MouseEventArgs e)
        {
            btn_nextpage.FlatAppearance.BorderSize = 1;
        }

        private void btn_nextpage_MouseUp(object sender, MouseEventArgs e)
        {
            btn_nextpage.FlatAppearance.BorderSize = 0;
        }

        private void btn_lastpage_MouseDown(object sender, MouseEventArgs e)
        {
            btn_lastpage.FlatAppearance.BorderSize = 1;
        }

        private void btn_lastpage_MouseUp(object sender, MouseEventArgs e)
        {
            btn_lastpage.FlatAppearance.BorderSize = 0;
        }

        private void dtp_backupdate_ValueChanged_1(object sender, EventArgs e)
        {
            // txt_date and dtp_backupdate occupy the same spot, so only one is visible at a time;
            // picking a date swaps in the text box showing it as yyyy-MM-dd.
            txt_date.Visible = true;
            dtp_backupdate.Visible = false;
            txt_date.Text = String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(dtp_backupdate.Text));
           
        }

        private void txt_date_Click(object sender, EventArgs e)
        {
            // Clicking the text box brings the picker back and empties the date filter text until
            // a new date is picked.
            txt_date.Visible = false;
            dtp_backupdate.Visible = true;
            txt_date.Text = "";
        }

        private void dgv_databasebackup_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Every row's colour is set again each time any cell is formatted: even rows get
            // (247,248,248) and odd rows (239,239,239), so row 0 is lighter than row 1.
            for (int i = 0; i < dgv_databasebackup.Rows.Count; i++)
            {
                if (i % 2 == 0)
                {
                    dgv_databasebackup.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(247, 248, 248);
                }
                else
                {
                    dgv_databasebackup.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(239, 239, 239);
                }
            }
        }
    }
}
