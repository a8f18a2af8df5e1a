/*
 * Takes one outbound goods line out of stock from a location the user picks. The caller fills the
 * static fields and UnderCarriageGoods.outStockNumber and mysbeizhu before showing the window. On
 * load, it lists the locations holding the goods and proposes the quantity still to ship. On
 * confirm, it lowers the stock of the chosen location, logs the movement, and raises the line's
 * out-count. When that count reaches the required total, it marks the line and the outbound
 * strategy row for that stock key as done.
 */
using LORRIRIA;
using VelvaTro;
using System;
using System.Data;
using System.Windows.Forms;

namespace MELBEVEL.GoodsOutStock
{
    /// <summary>
    /// 货位出库：列出存放该货物的库位，从选中的库位取出数量
    /// </summary>
    public class StockCarriageWindow : Form
    {
        /// <summary>
        /// These statics are the window's input. They are read on load and on confirm, so they must
        /// be set before the window is shown.
        /// </summary>
        public static int stockgoodCount;//出库数量
        public static string stockgoodNum;//货物编号
        public static string outstock_strategy;//出库策略
        public static int mygoodsnumber;//已出库数量
        public static int outstock_goods_pk;//出库单商品主键
        public static string outstock_goods_flag;//出库单商品状态
        public static int mybegincount;//出库数量

        StockBLL _stockBll = new StockBLL();
        OutGoodsLogBLL _outGoodsLogBll = new OutGoodsLogBLL();
        OutStockGoodsBLL _osgbll = new OutStockGoodsBLL();
        OutstrategyBLL _outstrategyBll = new OutstrategyBLL();
        private DataGridView dgv_stock = new DataGridView();
        private TextBox txt_count = new TextBox();
        private Label lbl_info = new Label();
        private Button btn_ok = new Button();

        public StockCarriageWindow()
        {
            Text = "货位出库";
            Width = 640;
            Height = 400;
            lbl_info.Dock = DockStyle.Top;
            dgv_stock.Dock = DockStyle.Fill;
            dgv_stock.ReadOnly = true;
            dgv_stock.AllowUserToAddRows = false;
            dgv_stock.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_stock.MultiSelect = false;
            FlowLayoutPanel bottom = new FlowLayoutPanel();
            bottom.Dock = DockStyle.Bottom;
            bottom.Height = 32;
            btn_ok.Text = "确定";
            btn_ok.Click += new EventHandler(btn_ok_Click);
            Button btn_cancel = new Button();
            btn_cancel.Text = "取消";
            btn_cancel.DialogResult = DialogResult.Cancel;
            bottom.Controls.AddRange(new Control[] { new Label { Text = "出库数量", AutoSize = true }, txt_count, btn_ok, btn_cancel });
            // The Fill grid is added first, so the top label and the bottom strip are laid out
            // before it and the grid gets only the space left over.
            Controls.Add(dgv_stock);
            Controls.Add(bottom);
            Controls.Add(lbl_info);
            Load += new EventHandler(StockCarriageWindow_Load);
        }

        private void StockCarriageWindow_Load(object sender, EventArgs e)
        {
            lbl_info.Text = "货物编号：" + stockgoodNum + "  出库策略：" + outstock_strategy + "  状态：" + outstock_goods_flag + "  已出库 " + mygoodsnumber + " / " + mybegincount;
            dgv_stock.DataSource = _stockBll.findLoctionByNumber(stockgoodNum);
            // The proposed quantity is what remains to ship. For example, a required 10 with 4
            // already shipped gives 6.
            txt_count.Text = Convert.ToString(stockgoodCount - mygoodsnumber);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (dgv_stock.CurrentRow == null)
            {
                MessageBox.Show("请选择库位！");
                return;
            }
            // The cast works because the grid is bound to a DataTable, whose rows come through as
            // DataRowView.
            DataRowView row = (DataRowView)dgv_stock.CurrentRow.DataBoundItem;
            int surplus = Convert.ToInt32(row["loaction_surplus"]);
            int count;
            // The quantity must be a positive integer no larger than the location's remainder or
            // the amount still owed. For example, with surplus 8, required 10 and shipped 4, only
            // values from 1 to 6 pass.
            if (!int.TryParse(txt_count.Text, out count) || count <= 0 || count > surplus || count > stockgoodCount - mygoodsnumber)
            {
                MessageBox.Show("出库数量须大于0，且不超过库位剩余数量和未出库数量！");
                return;
            }
            int stock_pk = Convert.ToInt32(row["stock_pk"]);
            // The location's new remainder is surplus minus count. When that reaches 0, the flag
            // becomes "已出库"; for example, 8 − 6 leaves 2 and keeps "已入库".
            _stockBll.updateStockCount(surplus - count, surplus == count ? "已出库" : "已入库", stock_pk);
            OutGoodsLogModel log = new OutGoodsLogModel();
            log.Outgoods_name = stockgoodNum;
            log.Outgoods_count = Convert.ToString(count);
            // The timestamp comes from the local clock, with 24-hour time and seconds.
            log.Outgoods_date = String.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
            log.Outstock_number = UnderCarriageGoods.outStockNumber;
            log.Fk_location_pk = Convert.ToString(row["fk_location_pk"]);
            log.Stock_state = "出库";
            log.Beizhu = UnderCarriageGoods.mysbeizhu;
            _outGoodsLogBll.Insert(log);
            // The line's out-count is set to the cumulative total, for example 4 + 6 = 10, and the
            // static mygoodsnumber is left as it was.
            _osgbll.UpdataOutsock_goods(mygoodsnumber + count, outstock_goods_pk);
            // The closing steps run only on an exact match. With 10 required and 10 now shipped,
            // the line is marked shipped and the strategy row for this stock key is updated.
            if (mygoodsnumber + count == stockgoodCount)
            {
                _osgbll.UpdataOutsock_goods(outstock_goods_pk);
                _outstrategyBll.updatestate(Convert.ToString(stock_pk));
            }
            // Setting DialogResult closes the window when it was opened with ShowDialog, and tells
            // the caller that stock was taken.
            DialogResult = DialogResult.OK;
        }
    }
}
