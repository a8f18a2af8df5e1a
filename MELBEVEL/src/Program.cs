/*
 * Chooses the first window from the command line. With no arguments, it hosts the DataBaseBackUp
 * control in a plain form. With an outbound order number, it looks the order up, copies its header
 * fields into the static fields of UnderCarriageGoods, and opens that form. An unknown number ends
 * the program with a message and exit code 1, and any arguments after the first are ignored.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LORRIRIA;
using VelvaTro;
using MELBEVEL.GoodsOutStock;

namespace MELBEVEL
{
    public static class Program
    {
        /// <summary>
        /// 程序入口：无参数时打开数据库备份；参数为出库单号时打开该出库单的出库界面
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form form;
            try
            {
                form = CreateForm(args);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException, which CreateForm throws for an unknown order number, is
                // caught here. Any other failure propagates.
                MessageBox.Show(ex.Message);
                return 1;
            }
            Application.Run(form);
            return 0;
        }

        public static Form CreateForm(string[] args)
        {
            if (args.Length == 0)
            {
                DataBaseBackUp backup = new DataBaseBackUp();
                Form form = new Form();
                form.Text = "数据库备份";
                // The form's client area takes the control's own size, and the control then fills
                // it.
                form.ClientSize = backup.Size;
                backup.Dock = DockStyle.Fill;
                form.Controls.Add(backup);
                return form;
            }
            // The filter model carries only the order number. Page 1 with size int.MaxValue
            // fetches every match at once.
            DataTable dt = new OutStockFormsBLL().Select(new OutStockFormsModel { Outstock_number = args[0] }, 1, int.MaxValue);
            foreach (DataRow row in dt.Rows)
            {
                // Only a row whose outstock_number equals the argument exactly is accepted, so
                // other rows the query returns are skipped.
                if (row["outstock_number"].ToString() == args[0])
                {
                    // The statics are set before the form is constructed. StockCarriageWindow
                    // later reads outStockNumber and mysbeizhu from them.
                    UnderCarriageGoods.outStockNumber = args[0];
                    UnderCarriageGoods.costomerName = row["fk_customer_pk"].ToString();
                    UnderCarriageGoods.staffName = row["fk_staff_pk"].ToString();
                    UnderCarriageGoods.createFormdate = row["outstock_date"].ToString();
                    UnderCarriageGoods.mysbeizhu = row["outstock_remark"].ToString();
                    UnderCarriageGoods.outstate = row["outstock_state"].ToString();
                    return new UnderCarriageGoods();
                }
            }
            throw new ArgumentException("没有出库单 " + args[0]);
        }
    }
}
