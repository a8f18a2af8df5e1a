/*
 * Walks goods through the warehouse against the shared database: inbound orders and their lines
 * are put into stock, and stock rows are queried, changed and moved. Outbound orders pick stock by
 * strategy and are closed, and stock-move orders track their lines. Order numbers come from
 * Db.NextNumber applied to the sequence the data layer reports, so the insert must follow before
 * another caller takes the same number. Flags and states are compared as the exact text the data
 * layer writes. Many assertions rely on earlier steps in the same test, so the order of calls
 * matters.
 */
using System;
using System.Data;
using System.Linq;
using JALVIVEX;
using LORRIRIA;
using VelvaTro;
using Xunit;

namespace Warehouse.Tests
{
    /// <summary>Inbound orders, stock, outbound orders with strategies, stock moves.</summary>
    [Collection("warehouse")]
    public class InventoryTests
    {
        [Fact]
        public void InboundOrderIsNumberedFilledAndPutIntoStock()
        {
            string t = Db.Tag(), today = DateTime.Now.ToString("yyyy-MM-dd"), g = "G" + t;
            var bll = new InstockBLL();
            // NextNumber appends last plus one, as four digits, to ZZ and today's date; if
            // GetTheLastThreeNumber reports 7, the new number ends in 0008.
            string num = Db.NextNumber(bll.GetTheLastThreeNumber());
            Assert.Equal(1, bll.Insert(new InstockModel { instock_number = num, fk_customer_pk = "Cus" + t, fk_staff_pk = "S" + t, instock_date = today, Instock_remark = "r" }));
            // Characters 10 to 13 follow the two-letter prefix and the eight date digits, so after
            // the insert the reported sequence equals the one just used.
            Assert.Equal(int.Parse(num.Substring(10, 4)), bll.GetTheLastThreeNumber());
            var byCustomer = new InstockModel { fk_customer_pk = "Cus" + t };
            Assert.Equal(1, bll.GetAllDataCount(byCustomer));
            DataRow order = bll.Select(byCustomer, 1, 10).Rows[0];
            // A new order starts with the flag text that the instock call later replaces.
            Assert.Equal("未完成", order["instock_flag"]);
            Assert.Equal(1, bll.Update(new InstockModel { instock_pk = order["instock_pk"].ToString(), instock_number = num, fk_customer_pk = "Cus" + t, fk_staff_pk = "T" + t, instock_date = today, Instock_remark = "r2" }));
            // The remark is read back from the instock_bz column, and the new staff filter finds
            // the order after the change.
            Assert.Equal("r2", bll.Select(new InstockModel { fk_staff_pk = "T" + t }, 1, 10).Rows[0]["instock_bz"]);
            Assert.Equal("Cus" + t, bll.SelectCustomerbyInstocknum(num));
            // An unknown order number yields an empty string.
            Assert.Equal("", bll.SelectCustomerbyInstocknum("No" + t));
            Assert.Contains(Db.Rows(bll.findCustomer()), r => r[0].ToString() == "Cus" + t);
            Assert.Equal(num, bll.findInstockNumberByCustomer("Cus" + t).Rows[0]["instock_number"]);
            Assert.Contains(Db.Rows(bll.SelectInstocknumber()), r => r[0].ToString() == num);

            var lines = new InstockgoodsDAL();
            // Two lines have parent 0 and one has parent 1; GetDataCount, selectState, TestState
            // and UpdateState each take the parent value and act only on that group.
            Assert.True(lines.Insert(new InstockgoodsModel { fk_instock_pk = num, fk_goods_pk = g, instock_goods_flag = "待入库", instock_ydcount = "10", instock_sdcount = "10", instock_parent = "0", instock_goods_spec = "s", instock_goods_date = today }));
            Assert.True(lines.Insert(new InstockgoodsModel { fk_instock_pk = num, fk_goods_pk = "H" + t, instock_goods_flag = "待入库", instock_ydcount = "5", instock_sdcount = "5", instock_parent = "0", instock_goods_spec = "s", instock_goods_date = today }));
            Assert.True(lines.Insert(new InstockgoodsModel { fk_instock_pk = num, fk_goods_pk = g, instock_goods_flag = "待入库", instock_ydcount = "10", instock_sdcount = "10", instock_parent = "1", instock_goods_spec = "s", instock_goods_date = today }));
            var byOrder = new InstockgoodsModel { fk_instock_pk = num };
            // With parent 0 the result is 2 lines and 10 + 5 = 15 goods, and the parent-1 line is
            // left out; the third value is 0 before anything is stocked.
            Assert.Equal(new[] { 2, 15, 0 }, lines.GetDataCount(byOrder, 0));
            // Db.Conn reads the data object's own connection by reflection, which shows that
            // GetDataCount closes it after use.
            Assert.Equal(ConnectionState.Closed, Db.Conn(lines).conn.State);
            DataTable page = lines.Select(byOrder, 0, 1, 10);
            Assert.Equal(new[] { g, "H" + t }, Db.Rows(page).Select(r => r["fk_goods_pk"].ToString()));
            Assert.Equal(2, lines.Select(num, 0).Rows.Count);
            // The H line's count goes from 5 to 6, so the total becomes 10 + 6 = 16.
            Assert.Equal(1, lines.Updata(new InstockgoodsModel { instock_goods_pk = page.Rows[1]["instock_goods_pk"].ToString(), instock_goods_flag = "待入库", instock_goods_spec = "s2", instock_sdcount = "6", instock_taoxiang = "t", instock_goods_xiehuo = "x", instock_goods_date = today }));
            Assert.Equal(16, lines.GetDataCount(byOrder, 0)[1]);
            // Deleting the H line leaves G pending under parent 0, so TestState is false, while
            // selectState still counts the one parent-1 line.
            Assert.True(lines.DeleteChild("H" + t, 0));
            Assert.False(lines.TestState(num, 0));
            Assert.Equal(1, lines.selectState(num, 1));

            var stock = new StockModel { Fk_goods_pk = g, Fk_location_pk = "L" + t, Stock_date = today, Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "10" };
            var log = new OutGoodsLogModel { Outgoods_name = g, Outgoods_count = "10", Outgoods_date = today, Outstock_number = num, Fk_location_pk = "L" + t, Stock_state = "入库", Beizhu = "" };
            var line = new InstockgoodsModel { instock_goods_pk = page.Rows[0]["instock_goods_pk"].ToString(), instock_goods_flag = "已入库", instock_goods_spec = "s", instock_taoxiang = "t", instock_sdcount = "10", instock_goods_xiehuo = "x", instock_goods_date = today + " 10:00:00" };
            // instock takes the stock row, the log entry, the finished line and the order number
            // together, and afterwards the stock, the log, the line state and the order flag all
            // show the change.
            Assert.True(bll.instock(stock, log, line, num) > 0);
            // The new stock row's surplus equals the ten units put in.
            Assert.Equal(10, Db.Int(new StockDAL().FindStockBygoodsLocation("L" + t, g).Rows[0]["loaction_surplus"]));
            Assert.Single(new OutGoodsLogDAL().selectBygoodnumByoutfromNumber(num, g).Rows);
            // With the last parent-0 line done, TestState turns true and the order's flag changes.
            Assert.True(lines.TestState(num, 0));
            Assert.Equal("已完成", bll.Select(byCustomer, 1, 10).Rows[0]["instock_flag"]);
            // UpdateState settles the parent-1 line, so selectState drops to 0 and TestState turns
            // true for that group.
            lines.UpdateState(num, 1);
            Assert.Equal(0, lines.selectState(num, 1));
            Assert.True(lines.TestState(num, 1));
        }

        [Fact]
        public void StockIsQueriedByLocationGoodsDateAndMonthUpdatedMovedAndReported()
        {
            string t = Db.Tag(), g = "G" + t, l1 = "L1" + t, l2 = "L2" + t, l3 = "L3" + t;
            var dal = new StockDAL();
            Assert.Equal(1, dal.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = l1, Stock_date = "2025-01-05", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "30" }));
            Assert.Equal(1, dal.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = l2, Stock_date = "2025-02-10", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "50" }));
            Assert.Equal(1, dal.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = l2, Stock_date = "2025-02-20", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "20" }));
            var bll = new StockBLL();
            // 30 + 50 + 20 = 100 across the three rows; goods that do not exist sum to 0.
            Assert.Equal(100, bll.SelectStockcountBygoods(g));
            Assert.Equal(100, dal.selectStocksurplus(g));
            Assert.Equal(0, dal.selectStocksurplus("No" + t));
            // The expected month holds the second and third rows, which are both the latest and
            // the larger total, 70 against 30.
            Assert.Equal("25-02", bll.selectMaxByMoth(g).Rows[0]["mymouth"]);
            // The month query returns that month's two rows in insert order.
            Assert.Equal(new[] { 50, 20 }, Db.Rows(bll.selectbymothAndGoodsNumber(g, "25-02")).Select(r => Db.Int(r["loaction_surplus"])));
            Assert.Equal(2, dal.FindGooodsnumberBylocation(l2).Rows.Count);
            Assert.Equal(2, dal.Selectchild(l2).Rows.Count);
            Assert.Equal(3, bll.findLoctionByNumber(g).Rows.Count);
            Assert.Single(Db.Rows(dal.SelectByDatetime("2025-01-05")), r => r["fk_goods_pk"].ToString() == g);
            Assert.Contains(l2, dal.Select());
            Assert.Contains(l2, dal.SelectLoactionByGoodsNumebr());
            // Only a lower bound holds, since other tests' stock shares the table.
            Assert.True(dal.findUsedLoction("2025-12-31") >= 2);

            // pk1 is the l1 row, which is changed, moved and deleted below.
            int pk1 = Db.Int(dal.FindStockBygoodsLocation(l1, g).Rows[0]["stock_pk"]);
            Assert.Equal(1, bll.updateStockCount(25, "已入库", pk1));
            Assert.Equal(1, dal.update_stock(new StockModel { Stock_pk = pk1.ToString(), Loaction_surplus = "24" }));
            // The total follows surplus: 24 + 50 + 20 = 94.
            Assert.Equal(94, bll.SelectStockcountBygoods(g));
            // UpdateStock moves the l1 row to l3, so l1 shows nothing until move_stock_update sets
            // it back by key.
            Assert.Equal(1, dal.UpdateStock(l1, l3, g, "24"));
            Assert.Empty(dal.FindStockBygoodsLocation(l1, g).Rows);
            Assert.Equal(1, dal.move_stock_update(pk1.ToString(), l1));
            Assert.Equal(1, dal.move_inset(new StockModel { Fk_goods_pk = g, Fk_location_pk = l3, Stock_date = "2025-03-01", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "5", Loaction_surplus = "4" }));
            // With the new l3 row's surplus of 4 and pk1's surplus set to 20, the total is again
            // 20 + 50 + 20 + 4 = 94.
            Assert.Equal(1, dal.move_update(pk1, 20));
            Assert.Equal(94, bll.SelectStockcountBygoods(g));
            Assert.Equal(1, dal.UpdateStockCount(l1, 40, pk1));
            Assert.Equal(40, Db.Int(dal.FindGooodsnumberBylocation(l1).Rows[0]["loaction_count"]));

            var byLocation = new StockModel { Fk_goods_pk = g, Mybiaozhi = "按货位号" };
            DataTable report = dal.selectStock(byLocation, 1, 10);
            // Grouped by location, the two l2 rows merge into one of 50 + 20 = 70, which leaves
            // three rows for l1, l2 and l3.
            Assert.Equal(70, Db.Int(Db.Rows(report).Single(r => r["fk_location_pk"].ToString() == l2)["loaction_count"]));
            Assert.Equal(3, report.Rows.Count);
            Assert.Equal(3, dal.SelectDataCount(byLocation));
            // The Excel query lists all four stock rows without grouping.
            Assert.Equal(4, dal.stock_Excleimport(byLocation, "").Rows.Count);
            Assert.Equal(114, Db.Int(dal.selectSumBygoodsNum(new StockModel { Fk_goods_pk = g }, 1, 10).Rows[0]["ingoodscount"]));
            Assert.Equal(1, dal.getCountSumBygoodsNum(new StockModel { Fk_goods_pk = g, Mybiaozhi = "按货物号" }));
            Assert.Equal(4, dal.selectInStockGoodsByNum(new StockModel { Mybiaozhi = "按货物号" }, g).Rows.Count);
            Assert.Equal(1, dal.Delete(new StockModel { Stock_pk = pk1.ToString() }));
            // Deleting pk1 removes its 20: 94 - 20 = 74.
            Assert.Equal(74, bll.SelectStockcountBygoods(g));
        }

        [Fact]
        public void OutboundOrderLinesStrategiesAndCompletion()
        {
            string t = Db.Tag(), num = "CK" + t, g = "G" + t;
            var forms = new OutStockFormsDAL();
            Assert.Equal(1, forms.Insert(new OutStockFormsModel { Outstock_number = num, Fk_customer_pk = "C" + t, Fk_staff_pk = "S", Outstock_date = "2025-04-01", Outstock_count = "3", Outstock_remark = "fragile" }));
            var byNumber = new OutStockFormsModel { Outstock_number = num };
            Assert.Equal(1, forms.GetDatacount(byNumber));
            DataRow form = new OutStockFormsBLL().Select(byNumber, 1, 10).Rows[0];
            // A new outbound form starts in the state text that updateOutStockFromNumber later
            // replaces.
            Assert.Equal("未处理", form["outstock_state"]);
            string formPk = form["outstock_pk"].ToString();
            Assert.Equal(1, forms.Change(new OutStockFormsModel { Outstock_pk = formPk, Outstock_number = num, Fk_customer_pk = "C" + t, Fk_staff_pk = "S", Outstock_date = "2025-04-01", Outstock_remark = "keep dry" }));
            Assert.Equal("keep dry", forms.findoutstockNumberByCustomer("C" + t).Rows[0]["outstock_remark"]);
            // InstockBLL reads the outbound form's remark by its number, so the change made above
            // shows there too.
            Assert.Equal("keep dry", new InstockBLL().SelectBeizhuByNumber(num));
            Assert.True(forms.findBytime("2025-04-01") >= 1);
            Assert.Equal(0, forms.selectInStockCount("No" + t));

            var stock = new StockDAL();
            stock.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = "L1", Stock_date = "2025-01-10", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "5" });
            stock.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = "L2", Stock_date = "2025-03-10", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "7" });
            // By stock date the rows run L1, L3, L2, which differs from insert order.
            stock.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = "L3", Stock_date = "2025-02-10", Fk_staff_pk = "S", Stock_flag = "已入库", Location_count = "9" });
            var goods = new OutStockGoodsBLL();
            // XIXO lists the earliest stock first and HIXO the latest first, giving L1, L3, L2 and
            // its reverse.
            Assert.Equal(new[] { "L1", "L3", "L2" }, Db.Rows(goods.findBystrategyXIXO(g)).Select(r => r["fk_location_pk"].ToString()));
            Assert.Equal(new[] { "L2", "L3", "L1" }, Db.Rows(goods.findBystrategyHIXO(g)).Select(r => r["fk_location_pk"].ToString()));

            var lines = new OutStockGoodsDAL();
            Assert.Equal(1, lines.insertOutStockGoods(new OutStockGoodsModel { Fk_outstock_pk = num, Fk_goods_pk = g, Goods_name = "bolt" }, "12"));
            var byOrder = new OutStockGoodsModel { Fk_outstock_pk = num };
            // The grid from Select is edited in memory by changing the existing line's strategy
            // and adding a new line; saveOrUpdate returns 2, one update and one insert.
            DataTable grid = goods.Select(byOrder, 1, 10);
            grid.Rows[0]["outstock_strategy"] = "后进先出";
            DataRow added = grid.NewRow();
            added["fk_outstock_pk"] = num;
            added["fk_goods_pk"] = "H" + t;
            added["outstock_count"] = 4;
            added["goods_outcount"] = 0;
            added["outstock_goods_flag"] = "未处理";
            added["outstock_strategy"] = "先进先出";
            grid.Rows.Add(added);
            Assert.Equal(2, goods.saveOrUpdate(grid));
            Assert.Equal(2, goods.GetDatacount(byOrder));
            DataRow first = goods.Select(new OutStockGoodsModel { Fk_outstock_pk = num, Fk_goods_pk = g }, 1, 10).Rows[0];
            Assert.Equal("后进先出", first["outstock_strategy"]);
            // outsock_goods_pk is the column name exactly as the query returns it.
            int linePk = Db.Int(first["outsock_goods_pk"]);
            // The two-argument call writes 12 as the out count, and the one-argument call then
            // marks the line shipped, which the flag filter below finds.
            Assert.Equal(1, goods.UpdataOutsock_goods(12, linePk));
            Assert.Equal(12, lines.findgoods_outcount(linePk));
            Assert.Equal(1, goods.UpdataOutsock_goods(linePk));
            Assert.Equal(2, lines.findGoodsCountByformumber(num));
            Assert.Equal(1, lines.findGoodsCountByFlag(num));
            // The shipped line's date is read back so that findGoodByoutStockNumber can match on
            // number and date.
            string shipped = goods.Select(new OutStockGoodsModel { Fk_outstock_pk = num, Outstock_goods_flag = "已出库" }, 1, 10).Rows[0]["outstock_date"].ToString();
            Assert.Single(lines.findGoodByoutStockNumber(num, shipped).Rows);

            var strategy = new OutstrategyBLL();
            // The first XIXO row is the earliest stock, the L1 row, whose key the first strategy
            // record holds.
            int stockPk = Db.Int(goods.findBystrategyXIXO(g).Rows[0]["stock_pk"]);
            Assert.Equal(1, strategy.Insert(new OutstrategyModel { Fk_outstock_number = num, Fk_goods_number = g, Fk_instock_date = "2025-01-10", Fk_storage_pk = "L1", Goods_count = "5", Outstrategy_name = "先进先出", Outstrategy_state = "未处理", Stock_pk = stockPk, Loaction_surplus = 5 }));
            // A manually chosen line is stored without a stock key or a stock date.
            Assert.Equal(1, strategy.Insert(new OutstrategyModel { Fk_outstock_number = num, Fk_goods_number = "H" + t, Fk_storage_pk = "L9", Goods_count = "4", Outstrategy_name = "人工选择", Outstrategy_state = "未处理" }));
            DataTable picked = strategy.selectKuwei(num);
            // selectKuwei renames its columns for display, so locations are read under the display
            // header and sorted.
            Assert.Equal(new[] { "L1", "L9" }, Db.Rows(picked).Select(r => r["库位编号"].ToString()).OrderBy(s => s));
            Assert.Equal(1, strategy.updatestate(stockPk.ToString()));
            // Delete with a goods number removes only the H record, which leaves one record for
            // Delete by order number alone.
            Assert.Equal(1, strategy.Delete(num, "H" + t));
            Assert.Equal(1, strategy.Delete(num));

            Assert.Equal(1, new OutStockFormsBLL().updateOutStockFromNumber(num));
            Assert.Equal(1, forms.GetDatacount(new OutStockFormsModel { Outstock_number = num, Outstock_state = "已完成" }));
            // Both lines of the form are removed in one call.
            Assert.Equal(2, lines.DeleteByformNumber(num));
            Assert.Equal(1, forms.Delete(new OutStockFormsModel { Outstock_pk = formPk }));
            Assert.Equal(0, forms.GetDatacount(byNumber));
        }

        [Fact]
        public void StockMovesAreRecordedNumberedAndTheirLinesMoved()
        {
            string t = Db.Tag(), g = "G" + t, src = "L1" + t, tar = "L2" + t, today = DateTime.Now.ToString("yyyy-MM-dd");
            var moves = new MoveDAL();
            Assert.Equal(1, moves.Insert(g, "6", src, tar, "S" + t, "2025-05-01"));
            Assert.Equal(1, moves.GetDataCount(g, src, "S" + t, "2025-05-01"));
            // The tag alone and a month prefix still match, so the goods and date filters match on
            // part of the value.
            Assert.Equal(1, moves.GetDataCount(t, "", "", "2025-05"));
            Assert.Equal(6, Db.Int(moves.Select(g, src, "", "", 1, 10).Rows[0]["move_goodscount"]));
            Assert.Single(moves.FindGooodsnumberBylocation(tar, src).Rows);

            // MoveStockDAL, like CustomerDAL, reads paging from pageindex and pagesize and its
            // filter from model.
            var orders = new MoveStockDAL { pageindex = 1, pagesize = 10 };
            // Numbering works as for inbound orders, here from GetTheLastFourNumber, and the check
            // after Add confirms that the sequence just used is reported.
            string num = Db.NextNumber(orders.GetTheLastFourNumber());
            Assert.Equal(1, orders.Add(new MoveStockModel { movestock_number = num, fk_staff_pk = "S" + t, movestock_date = today, movestock_bz = "b", movestock_state = "未完成" }));
            Assert.Equal(int.Parse(num.Substring(10, 4)), orders.GetTheLastFourNumber());
            orders.model = new MoveStockModel { fk_staff_pk = "S" + t };
            Assert.Equal(1, orders.GetTotalCount());
            string pk = orders.Select().Rows[0]["movestock_pk"].ToString();
            Assert.Equal(1, orders.Update(new MoveStockModel { movestock_pk = pk, movestock_number = num, fk_staff_pk = "S" + t, movestock_date = today, movestock_bz = "b2", movestock_state = "未完成" }));
            Assert.Equal("b2", orders.Select().Rows[0]["movestock_bz"]);
            Assert.True(orders.findBytime(today) >= 1);
            Assert.Contains(Db.Rows(orders.SelectALLMovestocknum()), r => r[0].ToString() == num);

            var lines = new MoveStockGoodsDAL();
            // Lines refer to their order by number, not by key.
            Assert.Equal(1, lines.AddGoods(new MoveStockGoods { Fk_movestock_pk = num, Fk_goods_pk = g, Movestock_goods_nub = "6", Oldstock = src, Newstock = tar, Movestock_goods_flag = "未移库" }));
            Assert.Equal(1, lines.GetGoodsCount(num));
            var byGoods = new MoveStockGoods { Fk_goods_pk = g };
            Assert.Equal(1, lines.GetTotalCount(byGoods));
            // Movestock_goods_nub is read back as movestock_goods_count.
            Assert.Equal(6, Db.Int(lines.Select(byGoods, 1, 10).Rows[0]["movestock_goods_count"]));
            Assert.Equal(g, lines.SelectGoodsBrief(num).Rows[0]["fk_goodsnub"]);
            Assert.Single(lines.SelectGoodsPage(num, 1, 10).Rows);
            // UpdateGoods reads model, finds the line by the key taken from the grid, and cuts the
            // count from 6 to 4.
            lines.model = new MoveStockGoods { Movestock_goods_pk = lines.Select(byGoods, 1, 10).Rows[0]["movestock_goods_pk"].ToString(), Fk_goods_pk = g, Movestock_goods_nub = "4", Oldstock = src, Newstock = tar };
            Assert.Equal(1, lines.UpdateGoods());
            Assert.Equal(4, Db.Int(lines.Select(byGoods, 1, 10).Rows[0]["movestock_goods_count"]));
            lines.model = new MoveStockGoods { Fk_goods_pk = g };
            // SelectGoods filters by the goods in model as well as by the order number.
            Assert.Single(lines.SelectGoods(num).Rows);
            Assert.Single(lines.Goodsflag(num, "未移库").Rows);
            // UpdateState finds the line by source location and goods, sets the new target and
            // changes the flag text, as the next flag query shows.
            Assert.Equal(1, lines.UpdateState(src, g, "L4" + t, "5"));
            DataRow moved = lines.Goodsflag(num, "已移库").Rows[0];
            Assert.Equal("L4" + t, moved["fk_tarlocation_pk"]);
            Assert.Equal(1, lines.Delete(g, num));
            // With its only line gone, the order has zero goods.
            Assert.Equal(0, lines.GetGoodsCount(num));

            Assert.Equal(1, orders.UpdateState(num));
            Assert.Equal(1, orders.Delete(pk));
            // The staff filter in model now matches nothing.
            Assert.Equal(0, orders.GetTotalCount());
        }
    }
}
