/*
 * Exercises the warehouse data layer against a live database through its DAL and BLL classes. Each
 * test writes a few rows keyed by a per-test tag, then checks the counts, sums, pages and exports
 * it reads back through the same layer. The goods log test builds a customer, a goods row and four
 * log rows, so every later figure can be traced back to those four quantities. Rates, monthly
 * records and unrated bills are written, re-read, updated and deleted per customer. Space usage
 * and stock checks count log movements per location up to a date, and the picture test round-trips
 * image bytes.
 */
using System.Data;
using System.Linq;
using JALVIVEX;
using LORRIRIA;
using VelvaTro;
using Xunit;

namespace Warehouse.Tests
{
    /// <summary>Goods in/out log, billing, space usage and stock checks, site pictures.</summary>
    [Collection("warehouse")]
    public class LedgerTests
    {
        /// <summary>
        /// Writes one log row and asserts that the insert reports exactly one affected row; the
        /// remark field is always set empty, so rows differ only in the six values passed.
        /// </summary>
        private static void Log(OutGoodsLogBLL bll, string goods, string count, string date, string order, string location, string state)
        {
            Assert.Equal(1, bll.Insert(new OutGoodsLogModel { Outgoods_name = goods, Outgoods_count = count, Outgoods_date = date, Outstock_number = order, Fk_location_pk = location, Stock_state = state, Beizhu = "" }));
        }

        [Fact]
        public void GoodsLogIsPagedFilteredSummedAndExported()
        {
            // Every key carries the tag from Db.Tag(), so the name filters below match only rows
            // this test wrote, even though the warehouse collection shares the database.
            string t = Db.Tag(), g = "G" + t, cus = "Cus" + t, order = "CK" + t;
            Db.Exec("INSERT INTO tab_customer(customer_name,customer_number) VALUES(@p0,@p1)", cus, "N" + t);
            // The log rows carry no customer of their own, so the customer-name counts below
            // depend on this goods row linking g to the customer's number.
            Db.Exec("INSERT INTO tab_goods(fk_customer_number,goods_number,goods_name) VALUES(@p0,@p1,@p2)", "N" + t, g, "bolt" + t);
            var dal = new OutGoodsLogDAL();
            var bll = new OutGoodsLogBLL();
            // Four movements of g: 10 in on 03-01 at L1, 5 in on 03-05 at L2, 4 out on 03-06, and
            // 3 moved from L1 to L2 on 03-07. Every sum below is built from these.
            Log(bll, g, "10", "2025-03-01", "RK" + t, "L1", "入库");
            Log(bll, g, "5", "2025-03-05", "RK" + t, "L2", "入库");
            Log(bll, g, "4", "2025-03-06", order, "L1", "出库");
            Log(bll, g, "3", "2025-03-07", "YK" + t, "L1→L2", "移库");

            // State "所有" lifts the state filter, so all four rows count whatever their state.
            var all = new OutGoodsLogModel { Kehumingcheng = cus, Stock_state = "所有" };
            Assert.Equal(4, dal.SelectDataCount(all));
            // Page 2 of size 3 holds only the fourth row, and that is the 03-01 row, so the
            // listing runs newest first (03-07, 03-06, 03-05 | 03-01). The value of goods_name
            // comes from the goods row, not from the log.
            DataTable last = dal.select(all, 2, 3);
            Assert.Equal("2025-03-01", last.Rows[0]["outgoods_date"]);
            Assert.Equal("bolt" + t, last.Rows[0]["goods_name"]);
            Assert.Equal(2, dal.SelectDataCount(new OutGoodsLogModel { Kehumingcheng = cus, Stock_state = "入库" }));
            // Dates 03-02 to 03-06 match the 03-05 and 03-06 rows, so both ends are inclusive,
            // while the 03-01 and 03-07 rows fall outside.
            Assert.Equal(2, dal.SelectDataCount(new OutGoodsLogModel { Outgoods_name = g, Begindate = "2025-03-02", Enddate = "2025-03-06" }));
            // The export ignores paging and returns all four rows.
            Assert.Equal(4, dal.selectExcelImport(all).Rows.Count);

            var byCustomer = new OutGoodsLogModel { Kehumingcheng = cus };
            // The in total is 10 + 5 = 15 and the out total is the 4 alone, so the 3 moved appear
            // in neither sum.
            Assert.Equal(15, dal.findINcount(byCustomer));
            Assert.Equal(4, dal.findOutcount(byCustomer));
            Assert.Equal(15, dal.findEndDatecount(new OutGoodsLogModel { Kehumingcheng = cus, Enddate = "2025-03-31" }));
            Assert.Equal(4, dal.findEndoutDatecount(new OutGoodsLogModel { Kehumingcheng = cus, Enddate = "2025-03-31" }));
            // Before 03-05 only the 10 counts: the 5 logged on the begin date itself is left out,
            // so this bound is strict. In the same way, before 03-07 takes only the 4 that went
            // out on 03-06.
            Assert.Equal(10, dal.findBeforeBeginDatecount(new OutGoodsLogModel { Kehumingcheng = cus, Begindate = "2025-03-05" }));
            Assert.Equal(4, dal.findBeforeBeginoutDatecount(new OutGoodsLogModel { Kehumingcheng = cus, Begindate = "2025-03-07" }));

            var stock = new StockDAL();
            // The next two sums read these stock rows by flag, not the log: the 已入库 row gives 10
            // and the 已出库 row gives 6, each from Location_count.
            stock.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = "L1", Stock_date = "2025-03-01", Stock_flag = "已入库", Location_count = "10" });
            stock.Insert(new StockModel { Fk_goods_pk = g, Fk_location_pk = "L2", Stock_date = "2025-03-05", Stock_flag = "已出库", Location_count = "6" });
            Assert.Equal(10, dal.findbeginDatecount(new OutGoodsLogModel { Kehumingcheng = cus, Enddate = "2025-12-31" }));
            Assert.Equal(6, dal.findbegoutDatecount(new OutGoodsLogModel { Kehumingcheng = cus, Enddate = "2025-12-31" }));

            // Finds the out row by its order number and state.
            Assert.Equal(g, dal.selectDataByForm(order, "出库").Rows[0]["outgoods_name"]);
            // Both in rows share the RK order, so two rows come back for that order and g.
            Assert.Equal(2, dal.selectBygoodnumByoutfromNumber("RK" + t, g).Rows.Count);
            // Out rows of the customer's bolt goods in March give only the 4.
            Assert.Equal(4, Db.Int(dal.selectoutGoods(cus, "2025-03-01", "2025-03-31", "bolt" + t).Rows[0]["outgoods_count"]));
            // In rows come back as 10 then 5, the 03-01 row first; the empty last filter is
            // skipped.
            Assert.Equal(new[] { 10, 5 }, Db.Rows(stock.selectInGoods(cus, "2025-03-01", "2025-03-31", "")).Select(r => Db.Int(r["outgoods_count"])));
            // Adds one more in and one more out, dated with a time on the last day of the range,
            // to show that the end date still covers them.
            Log(bll, g, "1", "2025-03-31 10:00:00", "RK" + t, "L1", "入库");
            Log(bll, g, "1", "2025-03-31 10:00:00", order, "L1", "出库");
            // In from 03-01 to 03-31 is 10 + 5 + 1 = 16 and out is 4 + 1 = 5. The two 10:00 rows
            // count, so the end date takes in its whole day.
            Assert.Equal(16, Db.Int(stock.selectInstockCount("2025-03-01", "2025-03-31", cus).Rows[0]["dayinstockcount"]));
            Assert.Equal(5, Db.Int(stock.selectOutStock("2025-03-01", "2025-03-31", cus).Rows[0]["dayoutstockcount"]));
            // From 03-02 the 10 on 03-01 drops out, giving 5 + 1 = 6. Out from 03-07 leaves only
            // the 1 on 03-31, because the 4 on 03-06 is earlier and the move is not an out.
            Assert.Equal(6, Db.Int(stock.selectInstockCount("2025-03-02", "2025-03-31", cus).Rows[0]["dayinstockcount"]));
            Assert.Equal(1, Db.Int(stock.selectOutStock("2025-03-07", "2025-03-31", cus).Rows[0]["dayoutstockcount"]));
        }

        [Fact]
        public void RatesRecordsAndUnratedBillsAreKeptPerCustomer()
        {
            string t = Db.Tag(), cus = "C" + t;
            var rates = new RateSetDAL();
            // Reading an unknown customer gives an empty table that has the rate columns; it
            // serves here as the shape for the new rows.
            DataTable set = rates.SelectByCoustomer(cus);
            foreach (string name in new[] { "storage", "handling" })
            {
                DataRow rate = set.NewRow();
                rate["customer_pk"] = cus;
                rate["rate_name"] = name;
                rate["rate_price"] = name == "storage" ? "1.5" : "8";
                set.Rows.Add(rate);
            }
            // Both added rows are written, so the call reports 2.
            Assert.Equal(2, rates.saveOrUpdate(set));
            Assert.Equal(2, rates.GetDatacount(new RateSetModel { Customer_pk = cus }));
            // The bare tag still finds both rates, so the customer filter matches part of the key.
            Assert.Equal(2, rates.GetDatacount(new RateSetModel { Customer_pk = t }));
            DataTable saved = rates.SelectByCoustomer(cus);
            // Only one price changes in the re-read table, and only that row is written back.
            saved.Rows[0]["rate_price"] = "2";
            Assert.Equal(1, rates.saveOrUpdate(saved));
            DataTable page = rates.Select(new RateSetModel { Customer_pk = cus }, 1, 10);
            // Prices are sorted before comparing, since the page order is not checked here.
            Assert.Equal(new[] { "2", "8" }, Db.Rows(page).Select(r => r["rate_price"].ToString()).OrderBy(p => p));

            var records = new RaterecordBLL();
            Assert.Equal(1, records.Insert(new RaterecordModel { Customer_name = "R" + t, My_date = "2025-01", Cangchufee = "100", Hejifee = "120", Taoxiang20 = "20" }));
            Assert.Equal(1, records.Insert(new RaterecordModel { Customer_name = "R" + t, My_date = "2025-02", Cangchufee = "90", Hejifee = "95" }));
            // Months 2025-01 to 2025-02 take in both records, so the range includes both ends.
            Assert.Equal(2, records.SelectDataCount(new RaterecordModel { Customer_name = "R" + t }, "2025-01", "2025-02"));
            // With the end month empty, the start month 2025-02 alone leaves just the February
            // record.
            DataTable february = records.Select(new RaterecordModel { Customer_name = "R" + t }, 1, 10, "2025-02", "");
            Assert.Equal("95", february.Rows[0]["hejifee"]);
            Assert.Single(february.Rows);
            // Empty months are skipped, so the export returns both records.
            Assert.Equal(2, records.excelImport("R" + t, "", "").Rows.Count);
            Assert.Equal("20", records.selectRecord("R" + t, "2025-01").Rows[0]["taoxiang20"]);
            // A record is removed by customer name and month, which leaves one.
            Assert.Equal(1, records.Delete("R" + t, "2025-01"));
            Assert.Equal(1, records.SelectDataCount(new RaterecordModel { Customer_name = "R" + t }, "", ""));

            var unrated = new UnRateDAL();
            // Bytes 0 and 255 sit among the image bytes, so the blob has to come back byte for
            // byte.
            byte[] image = { 1, 2, 3, 0, 255 };
            Assert.Equal(1, unrated.Insert(new UnRateModel { CustomerName = "U" + t, Name = "extra", Cratedate = "2025-06", Myamount = "12.5", Myimage = image }));
            var byName = new UnRateModel { CustomerName = "U" + t };
            Assert.Equal(1, unrated.SelectDataCount(byName));
            // The key of the new bill is read from the first page, since the insert only reports a
            // row count.
            string pk = unrated.Select(byName, 1, 10).Rows[0]["unrate_pk"].ToString();
            Assert.Single(unrated.SelectdateAndCname("U" + t, "2025-06").Rows);
            // Updata rewrites the bill found by Unrate_pk with every field given; the name change
            // is then read back by key.
            Assert.Equal(1, unrated.Updata(new UnRateModel { Unrate_pk = pk, CustomerName = "U" + t, Name = "extra2", Cratedate = "2025-06", Myamount = "13", Myimage = image }));
            DataRow row = unrated.selectByid(int.Parse(pk)).Rows[0];
            Assert.Equal("extra2", row["name"]);
            Assert.Equal(image, (byte[])row["myimage"]);
            // Delete needs only the key, and afterwards nothing matches the customer.
            Assert.Equal(1, unrated.delete(new UnRateModel { Unrate_pk = pk }));
            Assert.Equal(0, unrated.SelectDataCount(byName));
        }

        [Fact]
        public void SpaceUsageAndStockCheckCountMovementsToADate()
        {
            // Both locations share the prefix V plus the tag, so a search by that prefix covers
            // both and nothing from other tests.
            string t = Db.Tag(), g = "G" + t, l1 = "V" + t + "-1", l2 = "V" + t + "-2", day = "2025-07-31";
            var log = new OutGoodsLogBLL();
            Log(log, g, "8", "2025-07-01", "RK" + t, l1, "入库");
            Log(log, g, "3", "2025-07-02", "CK" + t, l1, "出库");
            // The move stores source and target in one location value joined by →, yet the counts
            // below credit the 2 to l2 as target and to l1 as source.
            Log(log, g, "2", "2025-07-03", "YK" + t, l1 + "→" + l2, "移库");

            var volume = new VolumeBLL();
            // The tag prefix alone finds the 8 brought in at l1. The next call finds the same
            // location by its exact name, and with both filters empty l1 is still among the rows.
            Assert.Equal(8, Db.Int(volume.selectinstock("V" + t, day, "").Rows[0]["incount"]));
            Assert.Equal(l1, volume.selectinstock("", day, l1).Rows[0]["fk_location_pk"]);
            Assert.Contains(Db.Rows(volume.selectinstock("", day, "")), r => r["fk_location_pk"].ToString() == l1);
            // Out counts only the 3 shipped, not the 2 moved.
            Assert.Equal(3, Db.Int(volume.selectoutstock("V" + t, day).Rows[0]["outcount"]));
            Assert.Equal(3, Db.Int(volume.selectoutstockByloaction(l1, day).Rows[0]["outcount"]));
            // The move of 2 counts as coming into l2 and as leaving l1, and both counts come back
            // in a column named outcount.
            Assert.Equal(2, Db.Int(volume.selectMoveByloactionIn(l2, day).Rows[0]["outcount"]));
            Assert.Equal(2, Db.Int(volume.selectMoveByloactionOut(l1, day).Rows[0]["outcount"]));

            string date = "D" + t;
            // Adds two volume rows in one area, l1 in state 1 and l2 in state 2. The date is a
            // tagged string, so the date-only counts see just these rows.
            Db.Exec("INSERT INTO tab_volume(storage_id,storage_area,volume_date,volume_state) VALUES(@p0,@p1,@p2,1),(@p3,@p1,@p2,2)", l1, "A" + t, date, l2);
            Assert.Equal(1, volume.selectStrorageVolume(l1, date));
            Assert.Equal(2, volume.selectStrorageVolumeArea("A" + t, date));
            // Of the area's two rows, only l2 has state "2".
            Assert.Equal(1, volume.selectStrorageVolumeAreacount("A" + t, date, "2"));
            Assert.Equal(2, volume.selectStrorageVolumelocatiocount(date));
            Assert.Equal(1, volume.selectStrorageVolumeStatecount(date, "1"));

            var check = new CheckStockBLL();
            // A far-future check date keeps this the newest date among the rows, so selectNewDate
            // returns it.
            Assert.Equal(1, check.Insert(new CheckStockModel { GoodsNumber = g, GoodsCount = "4", GoodsLoaction = l1, Checkdate = "2999-12-31" }));
            Assert.Equal(1, check.Insert(new CheckStockModel { GoodsNumber = g, GoodsCount = "6", GoodsLoaction = l2, Checkdate = "2999-12-31" }));
            Assert.Equal("2999-12-31", check.selectNewDate());
            Assert.Equal(2, check.select(new CheckStockModel { GoodsNumber = g }).Rows.Count);
            // Goods, location and date together pick the l2 check, whose count comes back as
            // sgoodsCount.
            Assert.Equal(6, Db.Int(check.select(new CheckStockModel { GoodsNumber = g, GoodsLoaction = l2, Checkdate = "2999-12-31" }).Rows[0]["sgoodsCount"]));
            // A location-only filter finds just g at l1.
            Assert.Equal(new[] { g }, Db.Rows(check.select(new CheckStockModel { GoodsLoaction = l1 })).Select(r => r["goodsNumber"].ToString()));
            // The movements are dated 07-01 to 07-03, before the Checkdate of 07-31, and all of
            // them count: 8 in and 3 out at l1, plus the move of 2 out of l1 and into l2.
            var since = new CheckStockModel { GoodsNumber = g, GoodsLoaction = l1, Checkdate = day };
            Assert.Equal(8, check.selectInStock(since));
            Assert.Equal(3, check.selectOutStock(since));
            Assert.Equal(2, check.selectMovetStock(since));
            Assert.Equal(2, check.selectMovetInStock(new CheckStockModel { GoodsNumber = g, GoodsLoaction = l2, Checkdate = day }));
        }

        [Fact]
        public void SitePicturesKeepTheirImageBytes()
        {
            string t = Db.Tag();
            // The 300 bytes run from 0 to 255 and then wrap to 0..43, so every byte value appears.
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            var bll = new LandSurfaceBLL();
            Assert.Equal(1, bll.Insert(new LandSurfaceModel { PictureName = "P" + t, PicturePath = "/img/" + t + ".png", ImageByte = image }));
            // Select lists every picture, and this test's row is picked out by its tagged name.
            DataRow row = Db.Rows(bll.Select()).Single(r => r["pictureName"].ToString() == "P" + t);
            int pk = Db.Int(row["picture_pk"]);
            Assert.Equal(image, (byte[])row["myimage"]);
            Assert.Equal(image, (byte[])bll.SelectById(pk).Rows[0]["myimage"]);
            Assert.Equal(1, bll.deleteById(pk));
            // After the delete, the key finds no row.
            Assert.Empty(bll.SelectById(pk).Rows);
        }
    }
}
