/*
 * Tests the goods out-stock screen. Each test seeds a customer, three stock rows for one goods
 * code and an order with its lines, then opens the screen on that order number and works its grid
 * and buttons. Saving splits each line's count over the stock rows by the strategy chosen and
 * writes the splits to tab_outstrategy. Picking through the pick window lowers a location's
 * surplus, raises the line's shipped count and writes a log row. Other tests cover the order state
 * set when the screen closes, row colours, and myStrategy called directly.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JALVIVEX;
using MELBEVEL.GoodsOutStock;
using VelvaTro;
using Xunit;

namespace MELBEVEL.Tests
{
    [Collection("screens")]
    public class UnderCarriageGoodsTests
    {
        /// <summary>
        /// An order numbered tag for goods "G"+tag, one line per count, over three stock rows:
        /// L1 (January, 10), L2 (February, 8), L3 (March, 12).
        /// </summary>
        static void Order(string tag, params int[] counts)
        {
            var customer = new CustomerDAL();
            // The order refers to its customer by this name, which the screen shows in
            // txt_customerName.
            customer.model.customer_name = "客户" + tag;
            customer.model.customer_number = "C" + tag;
            customer.Insert();
            var stock = new StockDAL();
            stock.Insert(new StockModel { Fk_goods_pk = "G" + tag, Fk_location_pk = "L1", Stock_date = "2026-01-05", Stock_flag = "已入库", Location_count = "10" });
            stock.Insert(new StockModel { Fk_goods_pk = "G" + tag, Fk_location_pk = "L2", Stock_date = "2026-02-05", Stock_flag = "已入库", Location_count = "8" });
            stock.Insert(new StockModel { Fk_goods_pk = "G" + tag, Fk_location_pk = "L3", Stock_date = "2026-03-05", Stock_flag = "已入库", Location_count = "12" });
            // The remark is later copied into each stock log row.
            new OutStockFormsDAL().Insert(new OutStockFormsModel { Outstock_number = tag, Fk_customer_pk = "客户" + tag, Fk_staff_pk = "staff", Outstock_date = "2026-04-01", Outstock_count = "1", Outstock_remark = "r" + tag });
            foreach (int count in counts)
            {
                // Each count becomes one order line for the same goods, with the count passed as a
                // separate string.
                new OutStockGoodsDAL().insertOutStockGoods(new OutStockGoodsModel { Fk_outstock_pk = tag, Fk_goods_pk = "G" + tag, Goods_name = "货物" }, count.ToString());
            }
        }

        static Form Open(string tag)
        {
            // The order number argument opens the screen on that order.
            Form form = Program.CreateForm(new[] { tag });
            Ui.Drive(form.Show);
            return form;
        }

        static DataGridView Grid(Form form)
        {
            return Ui.Get<DataGridView>(form, "dgv_outStockGood");
        }

        static object[] Row(DataRow r, params string[] columns)
        {
            // Convert.ToString turns DBNull into an empty string, which is why a row with no
            // location prints a blank between two spaces.
            return columns.Select(c => (object)Convert.ToString(r[c])).ToArray();
        }

        [Fact]
        public void LinesLoadAreCheckedSavedWithTheirStrategiesAndDeleted()
        {
            string tag = Ui.Tag();
            // Four lines of 5, 15, 15 and 5 against stock of 10 at L1, 8 at L2 and 12 at L3, the
            // oldest first.
            Order(tag, 5, 15, 15, 5);
            using (Form form = Open(tag))
            {
                Assert.Equal("客户" + tag, Ui.Get<TextBox>(form, "txt_customerName").Text);
                DataGridView grid = Grid(form);
                Assert.Equal(4, grid.Rows.Count);

                // A count above stock raises one message box and the cell is reset to 0.
                var messages = Ui.Drive(() => grid.Rows[0].Cells["outstock_count"].Value = 1000, "OK");
                Assert.StartsWith("输入的出库数量大于库存", messages[0]);
                Assert.Equal(0, Convert.ToInt32(grid.Rows[0].Cells["outstock_count"].Value));
                // Row 0 then gets 15, so its split has to span two locations.
                grid.Rows[0].Cells["outstock_count"].Value = 15;

                string[] strategies = { "先进先出", "人工选择", "后进先出", "按月" };
                for (int i = 0; i < 4; i++) grid.Rows[i].Cells["outstock_strategy"].Value = strategies[i];
                // Saving runs with row 1 current; the query below shows that all four lines are
                // still saved.
                grid.CurrentCell = grid.Rows[1].Cells["goods_name"];
                Ui.Click(form, "btn_outSocksave");

                var rows = Ui.Query("SELECT * FROM tab_outstrategy WHERE fk_outstock_number=@p0 ORDER BY outstrategy_pk", tag).Rows.Cast<DataRow>()
                    .Select(r => string.Join(" ", Row(r, "outstrategy_name", "fk_storage_pk", "goods_count"))).ToArray();
                // Line one takes the oldest stock first: 10 from L1, then 5 of L2. Line two
                // records no location. Line three takes the newest first: 12 from L3, then 3 of
                // L2. Line four takes 5 from L3.
                Assert.Equal(new[] { "先进先出 L1 10", "先进先出 L2 5", "人工选择  15", "后进先出 L3 12", "后进先出 L2 3", "按月 L3 5" }, rows);
                var saved = Ui.Query("SELECT outstock_strategy, outstock_count FROM tab_outstock_goods WHERE fk_outstock_pk=@p0 ORDER BY outsock_goods_pk", tag);
                // Each line keeps the strategy it was given, in line order.
                Assert.Equal(strategies, saved.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());

                grid = Grid(form);
                grid.CurrentCell = grid.Rows[3].Cells["goods_name"];
                // Deletes the current line, row 3, from the database and from the grid.
                Ui.Click(form, "btn_outsockdelete");
                Assert.Equal(3, Ui.Query("SELECT * FROM tab_outstock_goods WHERE fk_outstock_pk=@p0", tag).Rows.Count);
                Assert.Equal(3, Grid(form).Rows.Count);
            }
        }

        static void Pick(Form form, string location, int count)
        {
            DataGridView grid = Grid(form);
            // The pick window opens from a content click on row 0's huowei cell.
            // OnCellContentClick is protected, so it is invoked by reflection.
            grid.CurrentCell = grid.Rows[0].Cells["huowei"];
            Ui.Drive(() => typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["huowei"].Index, 0) }), (Action<Form>)(window =>
                {
                    DataGridView stock = Ui.Get<DataGridView>(window, "dgv_stock");
                    stock.CurrentCell = stock.Rows.Cast<DataGridViewRow>().First(r => r.Cells["fk_location_pk"].Value.ToString() == location).Cells[0];
                    Ui.Get<TextBox>(window, "txt_count").Text = count.ToString();
                    Ui.Click(window, "btn_ok");
                }));
        }

        [Fact]
        public void PickingTakesTheCountFromTheChosenLocation()
        {
            string tag = Ui.Tag();
            Order(tag, 15);
            using (Form form = Open(tag))
            {
                Grid(form).Rows[0].Cells["outstock_strategy"].Value = "先进先出";
                Ui.Click(form, "btn_outSocksave");
                // Taking 10 from L1 empties it: surplus 0 and flag 已出库. The line stays 未处理 at 10
                // of its 15.
                Pick(form, "L1", 10);
                Assert.Equal(new object[] { "0", "已出库" }, Row(Ui.Query("SELECT * FROM tab_stock WHERE fk_goods_pk=@p0 AND fk_location_pk='L1'", "G" + tag).Rows[0], "loaction_surplus", "stock_flag"));
                Assert.Equal(new object[] { "10", "未处理" }, Row(Ui.Query("SELECT * FROM tab_outstock_goods WHERE fk_outstock_pk=@p0", tag).Rows[0], "goods_outcount", "outstock_goods_flag"));
                Assert.Equal(10, Convert.ToInt32(Grid(form).Rows[0].Cells["goods_outcount"].Value));

                // 5 more from L2 leaves 8 - 5 = 3 there, so L2 keeps 已入库. The line reaches 15 of
                // 15 and is flagged 已出库, and so is the strategy row for that stock row.
                Pick(form, "L2", 5);
                DataRow l2 = Ui.Query("SELECT * FROM tab_stock WHERE fk_goods_pk=@p0 AND fk_location_pk='L2'", "G" + tag).Rows[0];
                Assert.Equal(new object[] { "3", "已入库" }, Row(l2, "loaction_surplus", "stock_flag"));
                Assert.Equal(new object[] { "15", "已出库" }, Row(Ui.Query("SELECT * FROM tab_outstock_goods WHERE fk_outstock_pk=@p0", tag).Rows[0], "goods_outcount", "outstock_goods_flag"));
                Assert.Equal("已出库", Ui.Query("SELECT outstrategy_state FROM tab_outstrategy WHERE stock_pk=@p0", l2["stock_pk"]).Rows[0][0]);
                // One log row per pick, holding goods, location, count and the order's remark.
                var log = Ui.Query("SELECT * FROM tab_outstockgood_log WHERE outstock_number=@p0 ORDER BY outgoods_pk", tag).Rows.Cast<DataRow>()
                    .Select(r => string.Join(" ", Row(r, "outgoods_name", "fk_location_pk", "outgoods_count", "stock_state", "beizhu"))).ToArray();
                Assert.Equal(new[] { "G" + tag + " L1 10 出库 r" + tag, "G" + tag + " L2 5 出库 r" + tag }, log);
            }
        }

        [Fact]
        public void ClosingMarksTheOrderCompleteOnlyWhenEveryLineIsShipped()
        {
            string tag = Ui.Tag();
            Order(tag, 4, 6);
            var lines = Ui.Query("SELECT outsock_goods_pk FROM tab_outstock_goods WHERE fk_outstock_pk=@p0", tag).Rows;
            // Ships the first line fully, 4 of 4, through the DAL. Closing the screen must then
            // leave the order unfinished while the 6-count line is still unshipped.
            new OutStockGoodsDAL().UpdataOutsock_goods(4, Convert.ToInt32(lines[0][0]));
            Open(tag).Close();
            Assert.Equal("未处理", Ui.Query("SELECT outstock_state FROM tab_outstockform WHERE outstock_number=@p0", tag).Rows[0][0]);
            // Once the second line is shipped too, closing the screen must mark the order
            // complete.
            new OutStockGoodsDAL().UpdataOutsock_goods(6, Convert.ToInt32(lines[1][0]));
            Open(tag).Close();
            Assert.Equal("已完成", Ui.Query("SELECT outstock_state FROM tab_outstockform WHERE outstock_number=@p0", tag).Rows[0][0]);
        }

        [Fact]
        public void RowsAreColouredByTheirFlag()
        {
            string tag = Ui.Tag();
            Order(tag, 4, 6);
            // Only the first line is updated, through the one-argument overload, so the two rows
            // end up with different flags and colours.
            new OutStockGoodsDAL().UpdataOutsock_goods(Convert.ToInt32(Ui.Query("SELECT min(outsock_goods_pk) FROM tab_outstock_goods WHERE fk_outstock_pk=@p0", tag).Rows[0][0]));
            using (Form form = Open(tag))
            {
                DataGridView grid = Grid(form);
                // Reading FormattedValue makes the grid format the row before its colour is
                // checked.
                Assert.NotNull(grid.Rows[0].Cells["goods_name"].FormattedValue);
                Assert.Equal(Color.FromArgb(192, 255, 192), grid.Rows[0].DefaultCellStyle.BackColor);
                Assert.Equal(Color.FromArgb(255, 192, 192), grid.Rows[1].DefaultCellStyle.BackColor);
            }
        }

        [Fact]
        public void MyStrategyCountsTheStockRowsNeeded()
        {
            // myStrategy only needs the surplus column, here with rows of 10, 8 and 12.
            var table = new DataTable();
            table.Columns.Add("loaction_surplus", typeof(int));
            foreach (int surplus in new[] { 10, 8, 12 }) table.Rows.Add(surplus);
            using (var form = new UnderCarriageGoods())
            {
                // Rows are taken in order until their surplus covers the count: 10 < 15 and 10 + 8
                // = 18 >= 15, so two rows. 30 is covered exactly by all three, 100 still gets all
                // three, and 0 or a negative count gets none.
                Assert.Equal(new[] { 10, 8 }, form.myStrategy(table, 15).Rows.Cast<DataRow>().Select(r => (int)r[0]).ToArray());
                Assert.Equal(3, form.myStrategy(table, 30).Rows.Count);
                Assert.Equal(3, form.myStrategy(table, 100).Rows.Count);
                Assert.Equal(0, form.myStrategy(table, 0).Rows.Count);
                Assert.Equal(0, form.myStrategy(table, -5).Rows.Count);
            }
        }
    }
}
