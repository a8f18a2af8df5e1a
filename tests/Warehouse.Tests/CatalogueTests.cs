/*
 * Drives the goods, customer, staff, group, privilege and storage classes against the shared
 * warehouse database. Each test walks one kind of record through insert, key lookup, update,
 * filtered and paged reads, and delete. Every test prefixes its values with a fresh Db.Tag, so its
 * filters and counts see only its own rows, and checks over a whole table use lower bounds.
 * Several data classes are stateful: the caller assigns model (and, for customers, pageindex and
 * pagesize) before a call, so each query follows the model it filters on.
 */
using System.Data;
using System.Linq;
using JALVIVEX;
using LORRIRIA;
using VelvaTro;
using Xunit;

namespace Warehouse.Tests
{
    /// <summary>Goods, customers, staff with groups and privileges, storage locations.</summary>
    [Collection("warehouse")]
    public class CatalogueTests
    {
        [Fact]
        public void GoodsAreAddedSearchedLookedUpExportedAndDeleted()
        {
            // t keeps this run's goods and customers apart from other rows; cus is the customer
            // number that every goods row below refers to.
            string t = Db.Tag(), cus = "N" + t;
            // No data-layer call in this test writes customers, so both go in by raw SQL; the
            // second customer serves only as a non-matching name for selectcustomerbygoodsNum
            // below.
            Db.Exec("INSERT INTO tab_customer(customer_name,customer_number) VALUES(@p0,@p1),(@p2,@p3)", "Cus" + t, cus, "Other" + t, "O" + t);
            var bll = new GoodsBLL();
            Assert.Equal(1, bll.Insert(new GoodsModel { fk_customer_number = cus, goods_number = t + "G1", goods_name = "bolt" + t, goods_unit = "box", goods_spec = "10", per_unit = "0.5", goods_tray = "0.1", batch_number = "1" }));
            Assert.Equal(1, bll.Insert(new GoodsModel { fk_customer_number = cus, goods_number = t + "G2", goods_name = "nut" + t, goods_unit = "box", goods_spec = "20", per_unit = "0.2", goods_tray = "0.1", batch_number = "1" }));
            // The key is read back from the database because Insert returns only a row count, and
            // Updata, the exclusion check and Delete all need it.
            string pk = bll.findcustomerBygoodsNum(t + "G2").Rows[0]["goods_pk"].ToString();
            Assert.Equal(1, bll.Updata(new GoodsModel { goods_pk = pk, fk_customer_number = cus, goods_number = t + "G2", goods_name = "washer" + t, goods_unit = "bag", goods_spec = "30", per_unit = "0.3", goods_tray = "0.2", batch_number = "2" }));
            Assert.Equal("washer" + t, bll.findByGoodNumber(t + "G2").Rows[0]["goods_name"]);

            var filter = new GoodsModel { fk_customer_number = cus };
            Assert.Equal(2, bll.SelectPageCount(filter));
            // With page 2 and one row per page, the single row returned is the second goods, G2,
            // and it carries the customer name joined from the customer table.
            DataRow second = bll.Select(filter, 2, 1).Rows[0];
            Assert.Equal(t + "G2", second["goods_number"]);
            Assert.Equal("Cus" + t, second["customer_name"]);
            // Passing only "washer" still finds the renamed goods, so the name filter matches on
            // part of the name.
            Assert.Single(bll.Select(new GoodsModel { fk_customer_number = cus, goods_name = "washer" }, 1, 10).Rows);

            Assert.Equal(new[] { t + "G1", t + "G2" }, bll.Select(cus));
            Assert.Equal(new[] { t + "G1", t + "G2" }, bll.SelectGoodsNumberByCusNumber(cus));
            Assert.Contains(t + "G1", bll.Select());
            // The names are sorted before comparing; bolt is unchanged and washer is the renamed
            // G2.
            Assert.Equal(new[] { "bolt" + t, "washer" + t }, bll.SelectGoodsNameBycName("Cus" + t).OrderBy(n => n));
            Assert.Single(bll.selectcustomerbygoodsNum(t + "G1", "Cus" + t).Rows);
            Assert.Empty(bll.selectcustomerbygoodsNum(t + "G1", "Other" + t).Rows);
            // The last argument is a key to leave out: with 0 the goods clash with themselves,
            // while passing their own key drops them, as a duplicate check during an edit needs.
            Assert.Single(bll.selectGoodsByCustomerNumberAndGoodsName(cus, "washer" + t, t + "G2", 0).Rows);
            Assert.Empty(bll.selectGoodsByCustomerNumberAndGoodsName(cus, "washer" + t, t + "G2", int.Parse(pk)).Rows);
            // Page 1 of size 1 still yields both rows, so this query does not page.
            Assert.Equal(2, bll.SelectExcel(filter, 1, 1).Rows.Count);
            DataTable export = bll.SelectExcelexport(filter);
            // The export renames its columns for display, so the goods number is read under its
            // display header and sorted.
            Assert.Equal(new[] { t + "G1", t + "G2" }, Db.Rows(export).Select(r => r["货物编号"].ToString()).OrderBy(n => n));

            Assert.Equal(1, bll.Delete(new GoodsModel { goods_pk = pk }));
            // Only G1 remains under the customer filter.
            Assert.Equal(1, bll.SelectPageCount(filter));
        }

        [Fact]
        public void CustomersAreAddedPagedChangedToggledAndDeleted()
        {
            string t = Db.Tag();
            // CustomerDAL takes its filter from model and its paging from pageindex and pagesize,
            // so each later call works on whatever model was last assigned.
            var dal = new CustomerDAL { pageindex = 1, pagesize = 10 };
            dal.model = new CustomerModel { customer_name = "Acme" + t, customer_number = "A" + t, pact_number = "P" + t, pact_start = "2026-01-01", pact_end = "2026-12-31", person_name = "Li", person_phone = "1", person_email = "li@x", storage_address = "dock", storage_area = "10" };
            Assert.Equal(1, dal.Insert());
            dal.model = new CustomerModel { customer_name = "Bcme" + t, customer_number = "B" + t, pact_number = "Q" + t, pact_start = "2026-06-01", pact_end = "2027-05-31" };
            Assert.Equal(1, dal.Insert());

            // A filter holding only the tag matches both customers by part of their names.
            dal.model = new CustomerModel { customer_name = t };
            Assert.Equal(2, dal.GetDatacount());
            DataTable page = dal.Select();
            // Bcme, the later insert, is expected first, so Rows[1] below is Acme.
            Assert.Equal(new[] { "Bcme" + t, "Acme" + t }, Db.Rows(page).Select(r => r["customer_name"].ToString()));
            string pk = page.Rows[1]["customer_pk"].ToString();
            // Acme's contract starts before the window's start while Bcme's starts inside it, and
            // only Bcme is expected, so an overlapping contract alone does not match.
            dal.model = new CustomerModel { customer_name = t, pact_start = "2026-05-01", pact_end = "2026-07-01" };
            Assert.Equal(1, dal.GetDatacount());
            Assert.Equal("Bcme" + t, dal.Select().Rows[0]["customer_name"]);

            dal.model = new CustomerModel { customer_pk = pk, customer_name = "Acme2" + t, customer_number = "A" + t, pact_number = "P" + t, pact_start = "2026-01-01", pact_end = "2026-12-31" };
            Assert.Equal(1, dal.Change());
            Assert.Contains("A" + t, dal.SelectALLCustomerNumber());
            Assert.Contains("Acme2" + t, dal.SelectALLCustomerName());
            Assert.Contains("Q" + t, dal.SelectALLPact());
            Assert.Equal("A" + t, dal.SelectCustomerNumber("Acme2" + t));
            Assert.Equal("B" + t, dal.SelectCustomerNumberByName("Bcme" + t));
            // The untagged name matches nothing and yields an empty string, so this lookup needs
            // the whole name.
            Assert.Equal("", dal.SelectCustomerNumberByName("Bcme"));
            Assert.Contains(Db.Rows(dal.selectName()), r => r["customer_number"].ToString() == "A" + t);
            Assert.Equal(new[] { "Acme2" + t }, dal.SelectByList("Acme2" + t));
            // A key of 0 checks the name and code against every customer, while the customer's own
            // key leaves it out.
            Assert.Single(dal.selectCustomerByCustomerAndCustomerCode("Acme2" + t, "A" + t, 0).Rows);
            Assert.Empty(dal.selectCustomerByCustomerAndCustomerCode("Acme2" + t, "A" + t, int.Parse(pk)).Rows);

            Assert.Single(dal.selecthetong("Acme2" + t, "").Rows);
            // The row is listed before any state change, drops out after the first state text and
            // returns after the second, so selecthetong filters on this state.
            Assert.Equal(1, dal.updatestate(pk, "启用"));
            Assert.Empty(dal.selecthetong("Acme2" + t, "").Rows);
            Assert.Equal(1, dal.updatestate(pk, "停用"));
            Assert.Single(dal.selecthetong("Acme2" + t, "").Rows);

            dal.model = new CustomerModel { customer_pk = pk };
            Assert.Equal(1, dal.Delete());
            dal.model = new CustomerModel { customer_name = t };
            // One customer, Bcme, remains.
            Assert.Equal(1, dal.GetDatacount());
        }

        [Fact]
        public void StaffLogInAndGroupsCarryPrivileges()
        {
            string t = Db.Tag();
            var staff = new StaffDAL();
            // fk_group_pk holds group text here rather than a number, and SelectPrivilegeName
            // later returns that same text.
            staff.model = new StaffModel { staff_number = "S" + t, staff_name = "Li" + t, staff_password = "pw", fk_group_pk = "库管" };
            Assert.Equal(1, staff.Insert());
            // SelectLogin returns the staff name when number and password match, and an empty
            // string otherwise.
            Assert.Equal("Li" + t, staff.SelectLogin(new StaffModel { staff_number = "S" + t, staff_password = "pw" }));
            Assert.Equal("", staff.SelectLogin(new StaffModel { staff_number = "S" + t, staff_password = "bad" }));
            Assert.Equal("库管", staff.SelectPrivilegeName("Li" + t));
            Assert.Contains("S" + t, staff.GetAllStaff());
            Assert.Contains("S" + t, staff.Getallstaff());
            staff.model = new StaffModel { staff_number = "S" + t };
            Assert.Equal(1, staff.SelectPage());
            Assert.Single(staff.Select(1, 10).Rows);
            staff.model = new StaffModel { staff_name = "No" + t };
            Assert.Empty(staff.Select(1, 10).Rows);
            // Update finds the staff by number and changes the password, which the next login
            // confirms.
            Assert.Equal(1, staff.Update(new StaffModel { staff_number = "S" + t, staff_password = "pw2" }));
            Assert.Equal("Li" + t, staff.SelectLogin(new StaffModel { staff_number = "S" + t, staff_password = "pw2" }));

            string pk = staff.selectByStaffName("Li" + t).Rows[0]["staff_pk"].ToString();
            Assert.Single(staff.selectStaffByStaffName("Li" + t, "库管", 0).Rows);
            Assert.Empty(staff.selectStaffByStaffName("Li" + t, "库管", int.Parse(pk)).Rows);
            // Change rewrites the row found by key, including the group text that is read back
            // next.
            staff.model = new StaffModel { staff_pk = pk, staff_number = "S" + t, staff_name = "Wang" + t, staff_password = "pw2", fk_group_pk = "admin" };
            Assert.Equal(1, staff.Change());
            Assert.Equal("admin", staff.SelectPrivilegeName("Wang" + t));
            staff.model = new StaffModel { staff_pk = pk };
            Assert.Equal(1, staff.Delete());
            // After Delete the same credentials no longer log in.
            Assert.Equal("", staff.SelectLogin(new StaffModel { staff_number = "S" + t, staff_password = "pw2" }));

            var groups = new GroupDAL();
            Assert.Equal(1, groups.InsetGroup(new GroupModel { Group_name = "G" + t }));
            string gpk = groups.SelectIdByName("G" + t).Rows[0]["group_pk"].ToString();
            Assert.Equal(1, groups.updataGroup(new GroupModel { Group_pk = gpk, Group_name = "H" + t }));
            Assert.Contains(Db.Rows(groups.SelectAllGroup()), r => r["group_name"].ToString() == "H" + t);

            // Privileges go in by raw SQL; Db.Exec returns the inserted row's id, which becomes
            // the child's parent key.
            long top = Db.Exec("INSERT INTO tab_privilege(privilege_name) VALUES(@p0)", "top" + t);
            long child = Db.Exec("INSERT INTO tab_privilege(privilege_name,privilege_parents) VALUES(@p0,@p1)", "child" + t, top);
            var privileges = new PrivilegesDAL();
            Assert.Contains(Db.Rows(privileges.findTopList()), r => r["privilege_name"].ToString() == "top" + t);
            // Only the child names the top privilege as its parent, so exactly one name is
            // expected.
            Assert.Equal(new[] { "child" + t }, Db.Rows(privileges.findChildById((int)top)).Select(r => r["privilege_name"].ToString()));

            var granted = new GroupPrivilegeDAL();
            Assert.Equal(1, granted.InsetGroupPrivilege(gpk, top.ToString()));
            Assert.Equal(1, granted.InsetGroupPrivilege(gpk, child.ToString()));
            // The group has two grants; both the grant-table read and the group's privilege read
            // see them, and deleteById removes both at once.
            Assert.Equal(2, granted.selectById(gpk).Rows.Count);
            Assert.Equal(2, groups.SelectPrivilegeByGroup(gpk).Rows.Count);
            Assert.Equal(2, granted.deleteById(gpk));
            Assert.Empty(granted.selectById(gpk).Rows);
            Assert.Equal(1, groups.deleteGroup(new GroupModel { Group_pk = gpk }));
            Assert.Empty(groups.SelectIdByName("H" + t).Rows);
        }

        [Fact]
        public void StorageLocationsAreAddedPagedCountedAndDeleted()
        {
            string t = Db.Tag(), area = "A" + t;
            var dal = new StorageDAL();
            // AddStorage, like the other calls here, reads its values from model.
            dal.model = new StorageModel { Storagemodel_Area = area, Storagemodel_Id = t + "-01", Storagemodel_Usableaera = "12", Storagemodel_Type = "shelf" };
            Assert.Equal(1, dal.AddStorage());
            dal.model = new StorageModel { Storagemodel_Area = area, Storagemodel_Id = t + "-02", Storagemodel_Usableaera = "8", Storagemodel_Type = "floor" };
            Assert.Equal(1, dal.AddStorage());

            var filter = new StorageModel { Storagemodel_Area = area };
            Assert.Equal(2, dal.GetTotalCount(filter));
            // Page 1 with one row holds -02, the later insert; its id is the key used for the
            // update and the deletes.
            DataRow newest = dal.SelectStoragePage(filter, 1, 1).Rows[0];
            Assert.Equal(t + "-02", newest["storage_id"]);
            int id = Db.Int(newest["id"]);
            // UpdateStorage finds the row by Id and turns -02 into -03 as a floor location, which
            // the type filter then finds.
            dal.model = new StorageModel { Id = id.ToString(), Storagemodel_Area = area, Storagemodel_Id = t + "-03", Storagemodel_Usableaera = "9", Storagemodel_Type = "floor" };
            Assert.Equal(1, dal.UpdateStorage());
            Assert.Equal(t + "-03", dal.SelectStoragePage(new StorageModel { Storagemodel_Area = area, Storagemodel_Type = "floor" }, 1, 10).Rows[0]["storage_id"]);

            Assert.Equal(2, dal.findStorage_area(area));
            // The table is shared, so only a lower bound holds for the whole count.
            Assert.True(dal.findAllStorage() >= 2);
            Assert.Contains(t + "-03", dal.GetAllStorage());
            Assert.Contains(Db.Rows(dal.SelectStorage()), r => r["storage_id"].ToString() == t + "-01");
            // Both rows come back despite a page size of 1, so this query does not page.
            Assert.Equal(2, dal.SelectExcel(filter, 1, 1).Rows.Count);
            Assert.Single(dal.selectStorageByStorageName(area, t + "-03", 0).Rows);
            // Passing the row's own id leaves it out of the duplicate check.
            Assert.Empty(dal.selectStorageByStorageName(area, t + "-03", id).Rows);
            Assert.Equal(1, dal.Delete(id));
            Assert.Equal(2, dal.Delete(id));
            // Only -01 is left in the area.
            Assert.Equal(1, dal.GetTotalCount(filter));
        }
    }
}
