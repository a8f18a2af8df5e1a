/*
 * Checks the rules the warehouse data layer keeps across its classes, each test on rows under a
 * fresh tag. Pages start at one and number their rows continuously. Empty filter values are left
 * out of the query. Values with quotes or backslashes are stored and matched as plain data. Writes
 * against an unreachable server either report 0 or throw, and a failed stock-in leaves none of its
 * writes behind.
 */
using System.Data;
using System.Linq;
using JALVIVEX;
using LORRIRIA;
using MySql.Data.MySqlClient;
using VelvaTro;
using Xunit;

namespace Warehouse.Tests
{
    /// <summary>The rules the data layer rests on: paging, skipped filters, quoting, rollback.</summary>
    [Collection("warehouse")]
    public class RuleTests
    {
        [Fact]
        public void PageOneStartsAtTheFirstRowAndSerialNumbersContinue()
        {
            string t = Db.Tag();
            var unrated = new UnRateDAL();
            // Inserts three bills a, b and c for one customer, in that order.
            foreach (string name in new[] { "a", "b", "c" })
            {
                Assert.Equal(1, unrated.Insert(new UnRateModel { CustomerName = "U" + t, Name = name, Cratedate = "2025-06", Myamount = "1" }));
            }
            var filter = new UnRateModel { CustomerName = "U" + t };
            // Page 1 and page 2, both of size 2, split the three rows into 2 + 1.
            DataTable first = unrated.Select(filter, 1, 2), second = unrated.Select(filter, 2, 2);
            // The newest insert comes first: page 1 holds c and b, numbered 1 and 2.
            Assert.Equal(new[] { "c", "b" }, Db.Rows(first).Select(r => r["name"].ToString()));
            Assert.Equal(new[] { 1, 2 }, Db.Rows(first).Select(r => Db.Int(r["serialnumber"])));
            // Page 2 holds a and numbers it 3, so serialnumber continues from earlier pages: (page
            // - 1) × size + position = 1 × 2 + 1.
            Assert.Equal("a", second.Rows[0]["name"]);
            Assert.Equal(3, Db.Int(second.Rows[0]["serialnumber"]));

            // This DAL takes its page and filter as properties set before Select, not as
            // arguments.
            var orders = new MoveStockDAL { pageindex = 1, pagesize = 999 };
            orders.model = new MoveStockModel { fk_staff_pk = "S" + t };
            for (int i = 0; i < 3; i++)
            {
                orders.Add(new MoveStockModel { movestock_number = "M" + t + i, fk_staff_pk = "S" + t, movestock_date = "2025-01-01" });
            }
            // A page size of 999 holds all three orders of the staff member.
            Assert.Equal(3, orders.Select().Rows.Count);
            orders.pagesize = 2;
            orders.pageindex = 2;
            // With size 2, page 2 starts with the first order added, M plus the tag plus 0, so
            // that order is third in the listing.
            Assert.Equal("M" + t + "0", orders.Select().Rows[0]["movestock_number"]);
        }

        [Fact]
        public void EmptyFiltersAreSkipped()
        {
            string t = Db.Tag();
            var bll = new InstockBLL();
            bll.Insert(new InstockModel { instock_number = "R1" + t, fk_customer_pk = "C" + t, fk_staff_pk = "S", instock_date = "2025-02-01" });
            bll.Insert(new InstockModel { instock_number = "R2" + t, fk_customer_pk = "C" + t, fk_staff_pk = "S", instock_date = "2025-02-02" });
            // Empty strings act as no filter, so only the customer narrows the rows.
            var blank = new InstockModel { instock_number = "", fk_customer_pk = "C" + t, instock_date = "", fk_staff_pk = "" };
            Assert.Equal(2, bll.GetAllDataCount(blank));
            Assert.Equal(2, bll.Select(blank, 1, 10).Rows.Count);
            // Setting one date then narrows the result to the 02-02 row alone.
            blank.instock_date = "2025-02-02";
            Assert.Equal(1, bll.GetAllDataCount(blank));

            Db.Exec("INSERT INTO tab_goods(goods_number,goods_name) VALUES(@p0,@p1)", "G" + t, "bolt");
            var log = new OutGoodsLogDAL();
            log.Insert(new OutGoodsLogModel { Outgoods_name = "G" + t, Outgoods_count = "1", Outgoods_date = "2025-02-01", Stock_state = "入库" });
            log.Insert(new OutGoodsLogModel { Outgoods_name = "G" + t, Outgoods_count = "2", Outgoods_date = "2025-02-02", Stock_state = "出库" });
            // Every other filter is empty, including state, so both the in row and the out row
            // count.
            var none = new OutGoodsLogModel { Outgoods_name = "G" + t, Begindate = "", Enddate = "", Huowumingcheng = "", Kehumingcheng = "", Stock_state = "" };
            Assert.Equal(2, log.SelectDataCount(none));
            Assert.Equal(2, log.select(none, 1, 10).Rows.Count);
            // The state filter keeps only the out row.
            none.Stock_state = "出库";
            Assert.Equal(1, log.SelectDataCount(none));
        }

        [Fact]
        public void ValuesWithQuotesAreStoredAndMatchedAsValues()
        {
            // The name holds a single quote, double quotes and a backslash, and the tag sets it
            // apart.
            string t = Db.Tag(), name = "O'Neil \"x\" \\ " + t;
            var goods = new GoodsBLL();
            Assert.Equal(1, goods.Insert(new GoodsModel { fk_customer_number = "C'" + t, goods_number = "G'" + t, goods_name = name }));
            Assert.Equal(1, goods.Insert(new GoodsModel { fk_customer_number = "C'" + t, goods_number = "H" + t, goods_name = "plain" }));
            // Searching "O'Neil" finds the full name, so the name filter matches part of a value
            // and reads the quote as text; the customer's plain row is left out.
            DataTable found = goods.Select(new GoodsModel { fk_customer_number = "C'" + t, goods_name = "O'Neil" }, 1, 10);
            Assert.Equal(name, found.Rows.Cast<DataRow>().Single()["goods_name"]);
            // The quoted customer's goods numbers come back in insert order.
            Assert.Equal(new[] { "G'" + t, "H" + t }, goods.SelectGoodsNumberByCusNumber("C'" + t));

            var staff = new StaffDAL();
            staff.model = new StaffModel { staff_number = "S'" + t, staff_name = "N'" + t, staff_password = "p'w", fk_group_pk = "g" };
            Assert.Equal(1, staff.Insert());
            // A matching login returns the staff name.
            Assert.Equal("N'" + t, staff.SelectLogin(new StaffModel { staff_number = "S'" + t, staff_password = "p'w" }));
            // A password made of quote and OR text matches nothing and returns an empty string.
            Assert.Equal("", staff.SelectLogin(new StaffModel { staff_number = "S'" + t, staff_password = "' OR '1'='1" }));
        }

        [Fact]
        public void WritesAnswerTheirFailureWhenTheServerCannotBeReached()
        {
            // Db.Unreachable hands back the DAL aimed at a server that cannot be reached. Insert,
            // Change, Delete, instock and the log and bill inserts answer 0, while UpdateState and
            // DeleteByMovestock throw MySqlException instead.
            Assert.Equal(0, Db.Unreachable(new CheckStockDAL()).Insert(new CheckStockModel()));
            var customers = Db.Unreachable(new CustomerDAL());
            Assert.Equal(0, customers.Insert());
            Assert.Equal(0, customers.Change());
            Assert.Equal(0, customers.Delete());
            Assert.Equal(0, Db.Unreachable(new InstockDAL()).instock(new StockModel(), new OutGoodsLogModel(), new InstockgoodsModel(), "R"));
            Assert.Throws<MySqlException>(() => Db.Unreachable(new InstockDAL()).UpdateState("R"));
            Assert.Equal(0, Db.Unreachable(new OutGoodsLogDAL()).Insert(new OutGoodsLogModel()));
            Assert.Equal(0, Db.Unreachable(new UnRateDAL()).Insert(new UnRateModel()));
            Assert.Throws<MySqlException>(() => Db.Unreachable(new MoveStockGoodsDAL()).DeleteByMovestock("M"));
        }

        [Fact]
        public void AFailedInstockRollsBackTheRowsItAlreadyWrote()
        {
            string t = Db.Tag(), g = "G" + t;
            var lines = new InstockgoodsDAL();
            Assert.ThrowsAny<MySqlException>(() => lines.Insert(new InstockgoodsModel { fk_instock_pk = "R" + t, fk_goods_pk = g, instock_ydcount = "four" }));
            lines.Insert(new InstockgoodsModel { fk_instock_pk = "R" + t, fk_goods_pk = g, instock_goods_flag = "待入库", instock_ydcount = "4", instock_sdcount = "4", instock_parent = "1" });
            // The key of the valid line is read back for the update below.
            string linePk = lines.Select("R" + t, 1).Rows[0]["instock_goods_pk"].ToString();
            var stock = new StockModel { Fk_goods_pk = g, Fk_location_pk = "L" + t, Stock_date = "2025-02-01", Stock_flag = "已入库", Location_count = "4" };
            var log = new OutGoodsLogModel { Outgoods_name = g, Outgoods_count = "4", Outgoods_date = "2025-02-01", Outstock_number = "R" + t, Fk_location_pk = "L" + t, Stock_state = "入库" };
            // The line update carries an sdcount of "four", which the server refuses, so the line
            // update inside instock fails.
            var line = new InstockgoodsModel { instock_goods_pk = linePk, instock_goods_flag = "已入库", instock_sdcount = "four" };

            // instock answers 0, and neither its stock row nor its log row remains, so its writes
            // roll back together; selectState still reports 1 for the line.
            Assert.Equal(0, new InstockBLL().instock(stock, log, line, "R" + t));
            Assert.Empty(new StockDAL().findLoctionByNumber(g).Rows);
            Assert.Empty(new OutGoodsLogDAL().selectBygoodnumByoutfromNumber("R" + t, g).Rows);
            Assert.Equal(1, lines.selectState("R" + t, 1));
        }
    }
}
