/*
 * Reads and writes warehouse stock rows in the MySQL table tab_stock, joining tab_goods and
 * tab_customer for names, and reads tab_outstockgood_log and tab_outstock_goods for movement
 * reports. SQL text is built by concatenation: text values pass through EscapeSql and sit inside
 * single quotes, while int arguments are appended directly. Most queries keep only rows whose
 * stock_flag is '已入库'. Most write methods share one pattern: bind a command to dbc's connection,
 * open a transaction through dbc, execute, commit, and roll back on any exception, returning the
 * affected row count or 0. Paged queries turn a 1-based page index into a LIMIT offset, and count
 * methods wrap a grouped subquery in count(*) to count groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using MySql.Data.MySqlClient;
using VelvaTro;

namespace JALVIVEX
{
    /// <summary>
    /// 功能描述: StockDal数据层
    /// </summary>
    public class StockDAL
    {
        #region 变量
        /// <summary>
        /// The one DataConnection created for each StockDAL and shared by all its methods for
        /// connections, transactions and DataTable queries; most methods call dbc.Close() before
        /// returning.
        /// </summary>
        private DataConnection dbc;
        #endregion

        #region 构造函数
        //构造函数
        public StockDAL()
        {
            dbc = new DataConnection();
        }
        #endregion
        #region 方法

        /// <summary>
        /// 转义拼接到SQL语句中的字符串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Null passes through as null, and concatenating null into a C# string adds nothing,
            // so a null argument becomes the empty literal ''. Other values go through
            // MySqlHelper.EscapeString, which escapes quote and backslash characters so the value
            // stays within its surrounding single quotes.
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// 返回所有已经存在库位位置
        /// </summary>
        /// <returns></returns>
        public List<String> Select()
        {
            // Returns each location that holds in-stock goods once. Rows arrive sorted by
            // fk_location_pk and a location is added only the first time it is seen, so the list
            // stays sorted; for example, rows A1, A1, B2 give [A1, B2].
            List<String> nameList = new List<String>();
            String queryString = "select fk_location_pk from  tab_stock WHERE stock_flag='已入库' Order By fk_location_pk";
            //执行查询
            MySqlCommand command = new MySqlCommand(queryString, dbc.GetConn());
            MySqlDataReader dr = command.ExecuteReader();
            while (dr.Read())
            {
                if (!nameList.Contains(dr[0].ToString()))
                {
                    nameList.Add(dr[0].ToString());
                }
            }
            dr.Close();
            dbc.Close();

            return nameList;
        }

        /// <summary>
        /// 查询指定库位上移库的货位和货物
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public DataTable FindGooodsnumberBylocation(string location)
        {
            // Returns every column of the in-stock rows at one exact location, ordered by goods
            // number so that rows of the same goods sit together.
            string sql = "select *  from tab_stock where fk_location_pk='" + EscapeSql(location) + "' AND stock_flag='已入库' ORDER BY fk_goods_pk";
            return dbc.Table(sql);
        }

        /// <summary>
        /// 根据库位和货物编号查找货物
        /// </summary>
        /// <param name="location"></param>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public DataTable FindStockBygoodsLocation(string location, string goodsNumber)
        {
            // Narrows the rows to one location and one goods number and adds goods_name from
            // tab_goods. The left join keeps a stock row even when no tab_goods row matches;
            // goods_name is then null.
            string sql = "select stock_pk,fk_goods_pk,goods_name,loaction_surplus,fk_location_pk,stock_date from tab_stock s left join tab_goods g  ON s.fk_goods_pk=g.goods_number WHERE fk_location_pk='" + EscapeSql(location) + "' AND fk_goods_pk='" + EscapeSql(goodsNumber) + "' And  stock_flag='已入库' ORDER BY fk_goods_pk";
            return dbc.Table(sql);
        }

        /// <summary>
        /// 根据货位和货物更新库存中的库位
        /// </summary>
        /// <param name="srclocation">原货位编号</param>
        /// <param name="tarlocation">目标货位编号</param>
        /// <param name="goodsnum">货物编号</param>
        /// <param name="movestockgoodscount">移库数量</param>
        /// <returns></returns>
        public int UpdateStock(string srclocation, string tarlocation, string goodsnum, string movestockgoodscount)
        {
            // Moves at most one in-stock row from srclocation to tarlocation. The row must also
            // hold exactly movestockgoodscount as loaction_surplus, and LIMIT 1 stops a second
            // identical row from moving too. For example, with rows of 30 and 50 at srclocation,
            // "50" moves only the 50 row and returns 1; "40" matches nothing and returns 0.
            int result = 0;

            MySqlCommand command = null;
            MySqlTransaction tr = null;
            // If any step throws before ExecuteNonQuery returns, result keeps its 0, so callers
            // read 0 as nothing updated. The catch swallows the exception and rolls back only when
            // the transaction was already created.
            try
            {
                string sql = "UPDATE tab_stock SET fk_location_pk='" + EscapeSql(tarlocation) + "' WHERE fk_location_pk='" + EscapeSql(srclocation) + "' AND fk_goods_pk='" + EscapeSql(goodsnum) + "'" + " And stock_flag='已入库' And loaction_surplus='" + EscapeSql(movestockgoodscount) + "' LIMIT 1";
                command = new MySqlCommand();
                command.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                command.CommandText = sql;
                result = command.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            command.Dispose();
            // This runs after both commit and rollback, because the catch does not rethrow.
            dbc.Close();
            return result;
        }

        /// <summary>
        /// 根据货物和库位更新库存中的数量
        /// </summary>
        /// <param name="srclocation"></param>
        /// <param name="srccount"></param>
        /// <param name="pk"></param>
        /// <returns></returns>
        public int UpdateStockCount(string srclocation, int srccount, int pk)
        {
            // Resets a row to a new quantity by writing srccount into both loaction_count and
            // loaction_surplus on the row chosen by stock_pk. Because srccount and pk are ints,
            // they are appended without EscapeSql; srccount 80 and pk 12 produce
            // loaction_count='80',loaction_surplus='80' WHERE stock_pk='12'.
            int result = 0;

            MySqlCommand command = null;
            MySqlTransaction tr = null;
            try
            {
                String sql = "UPDATE tab_stock SET loaction_count='" + srccount + "'," + "loaction_surplus='" + srccount + "'" + " WHERE stock_pk='" + pk + "'";
                command = new MySqlCommand();
                command.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                command.CommandText = sql;
                result = command.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            command.Dispose();
            dbc.Close();
            return result;
        }

        /// <summary>
        /// 根据货物编码查询货物对应的库位信息
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public DataTable findLoctionByNumber(string goodsNumber)
        {
            // Has no stock_flag filter, so rows of any status for the goods number are returned.
            String sql = "select * from tab_stock where fk_goods_pk='" + EscapeSql(goodsNumber) + "'";
            return dbc.Table(sql);
        }

    
        /// <summary>
        /// 扣除库存的库存数
        /// </summary>
        /// <param name="loaction_surplus"></param>
        /// <param name="stock_flag"></param>
        /// <returns></returns>
        public int updateStockCount(int loaction_surplus, String stock_flag, int stock_pk)
        {
            // The name differs from UpdateStockCount only in letter case. This one writes the
            // remaining quantity and stock_flag together on one row and leaves loaction_count
            // unchanged, so a deduction and a status change land in one statement. For example, 0,
            // a flag value and 7 set loaction_surplus='0' and that flag where stock_pk='7'.
            int result = 0;
            MySqlCommand command = null;
            MySqlTransaction tr = null;
            try
            {
                String sql = "UPDATE tab_stock SET loaction_surplus='" + loaction_surplus + "'" + ",stock_flag='" + EscapeSql(stock_flag) + "'" + " where stock_pk='" + stock_pk + "'";
                command = new MySqlCommand();
                command.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                command.CommandText = sql;
                result = command.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            command.Dispose();
            dbc.Close();
            return result;

        }

        /// <summary>
        /// 查询库位管理
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable selectStock(StockModel model, int pageindex, int pagesize)
        {
            // Lists in-stock rows with customer and goods names; each non-empty model field adds a
            // substring LIKE match. The column named loaction_count actually holds
            // sum(loaction_surplus) for each group.
            StringBuilder sql = new StringBuilder();
            sql.Append("select customer_name,goods_name,sum(loaction_surplus) as loaction_count ,fk_location_pk,fk_goods_pk,stock_pk  from tab_stock s left join tab_goods g on g.goods_number=fk_goods_pk left join tab_customer  t on t.customer_number= g.fk_customer_number where stock_flag='已入库'");
            if (!string.IsNullOrEmpty(model.CustomerName))
            {
                sql.Append(" AND customer_name LIKE '%" + EscapeSql(model.CustomerName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sql.Append(" AND fk_goods_pk LIKE '%" + EscapeSql(model.Fk_goods_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.Fk_location_pk))
            {
                sql.Append(" AND fk_location_pk LIKE '%" + EscapeSql(model.Fk_location_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.GoodsName))
            {
                sql.Append(" AND goods_name LIKE '%" + EscapeSql(model.GoodsName) + "%'");
            }
            // Mybiaozhi picks the grouping, and its equality tests exclude each other, so at most
            // one applies. Paging uses a 1-based pageindex: pageindex 3 with pagesize 20 gives
            // LIMIT 40,20, which skips 40 groups. With no matching value, neither GROUP BY nor
            // LIMIT is added, so sum() folds all matched rows into one result row.
            if (model.Mybiaozhi == "按客户名称")
            {
                sql.Append(" group by customer_name " + " LIMIT " + (pageindex - 1) * pagesize + "," + pagesize);
            }
            if (model.Mybiaozhi == "按货位号")
            {
                sql.Append(" group by fk_location_pk " + " LIMIT " + (pageindex - 1) * pagesize + "," + pagesize);
            }
            if (model.Mybiaozhi == "按货物号")
            {
                sql.Append(" group by fk_goods_pk " + " LIMIT " + (pageindex - 1) * pagesize + "," + pagesize);
            }

            return dbc.Table(sql.ToString());
        }

        /// <summary>
        /// 查询所有符合条件的库存数据(EXCEL导出用)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable stock_Excleimport(StockModel model, string goods_number)
        {
            StringBuilder sql = new StringBuilder();
            // Uses the same joins and filters as selectStock, but returns individual rows with
            // aliased column names instead of sums, and adds no paging.
            sql.Append("select customer_name as 客户名称, fk_goods_pk as 货物编号,goods_name as 货物名称,fk_location_pk as 库位编号,loaction_surplus as 库位存放数量   from tab_stock s left join tab_goods g on g.goods_number=fk_goods_pk left join tab_customer  t on t.customer_number= g.fk_customer_number where stock_flag='已入库'");
            if (!string.IsNullOrEmpty(model.CustomerName))
            {
                sql.Append(" AND customer_name LIKE '%" + EscapeSql(model.CustomerName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sql.Append(" AND fk_goods_pk LIKE '%" + EscapeSql(model.Fk_goods_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.Fk_location_pk))
            {
                sql.Append(" AND fk_location_pk LIKE '%" + EscapeSql(model.Fk_location_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.GoodsName))
            {
                sql.Append(" AND goods_name LIKE '%" + EscapeSql(model.GoodsName) + "%'");
            }
            // Here Mybiaozhi chooses only the sort order; an unmatched value adds no ORDER BY.
            if (model.Mybiaozhi == "按客户名称")
            {
                sql.Append(" order by customer_name");
            }
            if (model.Mybiaozhi == "按货位号")
            {
                sql.Append(" order by fk_location_pk");
            }
            if (model.Mybiaozhi == "按货物号")
            {
                sql.Append(" order by fk_goods_pk");
            }


            return dbc.Table(sql.ToString());
        }
        /// <summary>
        /// 库位管理记录数
        /// </summary>
        /// <returns></returns>
        public int SelectDataCount(StockModel model)
        {
            StringBuilder sql = new StringBuilder();
            // Counts groups, not rows. The inner query groups the matching in-stock rows by
            // fk_location_pk, and the outer count(*) counts those groups; five rows spread over
            // two locations give 2. Only the goods-number and location filters are applied here.
            sql.Append("select count(*) from (select count(*) from tab_stock  where stock_flag='已入库'  ");
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sql.Append(" AND tab_stock.fk_goods_pk LIKE '%" + EscapeSql(model.Fk_goods_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.Fk_location_pk))
            {
                sql.Append(" AND tab_stock.fk_location_pk LIKE '%" + EscapeSql(model.Fk_location_pk) + "%'");
            }
            // MySQL requires every derived table to have an alias, hence the a after the closing
            // parenthesis.
            sql.Append(" group by fk_location_pk) a ");
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql.ToString();
            // ExecuteScalar returns the single count value, and Convert.ToInt32 turns it into the
            // int result.
            object count = cmd.ExecuteScalar();
            dbc.Close();
            return Convert.ToInt32(count);
        }

        /// <summary>
        /// 根据DataTable内容更新
        /// </summary>
        /// <param name="dt">DataTable集合</param>
        /// <returns>返回更新的行数</returns>
        public int saveOrUpdate(DataTable dt)
        {
            // The adapter's select * gives MySqlCommandBuilder the tab_stock schema, from which it
            // generates INSERT, UPDATE and DELETE commands. Update then applies each row of dt
            // according to its RowState (Added, Modified or Deleted), skips Unchanged rows, and
            // returns how many rows changed.
            MySqlDataAdapter sda = new MySqlDataAdapter("select * from tab_stock", dbc.GetConn());
            // The builder is not read again; constructing it is what attaches the generated
            // commands to sda. Building UPDATE and DELETE needs a primary key or unique column in
            // the selected schema.
            MySqlCommandBuilder sCommmandBuilder = new MySqlCommandBuilder(sda);
            int res = sda.Update(dt);
            this.dbc.GetConn().Close();
            return res;
        }
        /// <summary>
        /// 根据编号删除库存
        /// </summary>
        /// <returns></returns>
        public int Delete(StockModel model)
        {
            // Deletes the row whose stock_pk equals model.Stock_pk, with the value appended as is,
            // without quotes or EscapeSql. Returns the number of deleted rows, or 0 when none
            // matched or a step threw.
            int result = 0;

            MySqlCommand cmd = null;
            MySqlTransaction tr = null;

            try
            {
               

                string sql = "DELETE FROM tab_stock WHERE stock_pk= " + model.Stock_pk;
                cmd = new MySqlCommand();
                cmd.CommandText = sql;
                cmd.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                result = cmd.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            cmd.Dispose();
            dbc.Close();
            return result;
        }


        /// <summary>
        /// 查询客户入库物品总数
        /// </summary>
        /// <param name="customerName"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="goodsName"></param>
        /// <returns></returns>
        public DataTable selectInGoods(string customerName, string beginTime, string endTime, string goodsName)
        {
            // Both branches read the movement log rather than tab_stock. They keep '入库' entries
            // for one exact customer between beginTime and endTime inclusive and sum
            // outgoods_count for each day via date_format. The second branch only drops the
            // goods_name filter; the two conditions are exact opposites, so sql is always set.
            string sql = null;
            if (!string.IsNullOrEmpty(goodsName))
            { sql = "select str_to_date(outgoods_date,'%Y - %m - %d') as outgoods_date ,sum(outgoods_count) as outgoods_count  from tab_outstockgood_log s left join tab_goods g on s.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where stock_state='入库' and outgoods_date>='" + EscapeSql(beginTime) + "' and outgoods_date<='" + EscapeSql(endTime) + "' and c.customer_name='" + EscapeSql(customerName) + "' and goods_name='" + EscapeSql(goodsName) + "' group by date_format(outgoods_date,'%y-%m-%d')"; }
            if (string.IsNullOrEmpty(goodsName))
            { sql = "select str_to_date(outgoods_date,'%Y - %m - %d') as outgoods_date ,sum(outgoods_count) as outgoods_count  from tab_outstockgood_log s left join tab_goods g on s.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where stock_state='入库' and outgoods_date>='" + EscapeSql(beginTime) + "' and outgoods_date<='" + EscapeSql(endTime) + "' and c.customer_name='" + EscapeSql(customerName) + "' group by date_format(outgoods_date,'%y-%m-%d')"; }
            return dbc.Table(sql);
        }

        /// <summary>
        /// 插入库存数据（已入库）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(StockModel model)
        {
            // Writes model.Location_count into both loaction_count and loaction_surplus, so a new
            // row starts with its remaining quantity equal to its stored quantity, e.g. 100 and
            // 100.
            int result = 0;

            MySqlCommand command = null;
            MySqlTransaction tr = null;
            try
            {
                String sql = "INSERT INTO tab_stock(fk_goods_pk,fk_location_pk,stock_date,fk_staff_pk,stock_flag,loaction_count,loaction_surplus) VALUES('" + EscapeSql(model.Fk_goods_pk) + "','" + EscapeSql(model.Fk_location_pk) + "','" + EscapeSql(model.Stock_date) + "','" + EscapeSql(model.Fk_staff_pk) + "','" + EscapeSql(model.Stock_flag) + "','" + EscapeSql(model.Location_count) + "','" + EscapeSql(model.Location_count) + "')";
                command = new MySqlCommand();
                command.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                command.CommandText = sql;
                result = command.ExecuteNonQuery();
                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            command.Dispose();
            dbc.Close();
            return result;
        }


        /// <summary>
        /// 根据时间查询库存表的数据
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public DataTable SelectByDatetime(string date)
        {
            // Matches stock_date by exact equality, with no stock_flag filter.
            String sql = "SELECT * FROM tab_stock WHERE stock_date='" + EscapeSql(date) + "'";
            return dbc.Table(sql);

        }
        /// <summary>
        /// 根据库货位编号查询库存中的总库位数
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public int SelectStockcountBygoods(string goodsNumber)
        {
            try
            {
                // Totals the remaining quantity of one goods across its in-stock rows. With no
                // matching row, sum() yields NULL, Convert.ToInt32(DBNull.Value) throws
                // InvalidCastException, and the catch turns that into 0; any other failure also
                // returns 0.
                String sql = "select sum(loaction_surplus) from tab_stock where stock_flag='已入库' and fk_goods_pk='" + EscapeSql(goodsNumber) + "'";
                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql;
                object sum = cmd.ExecuteScalar();
                dbc.Close();
                return Convert.ToInt32(sum);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 查询库位记录
        /// </summary>
        /// <param name="fk_location_pk"></param>
        /// <returns></returns>
        public DataTable Selectchild(String fk_location_pk)
        {
            // Lists the in-stock rows at one exact location with the owning customer's name,
            // reaching tab_customer through tab_goods.fk_customer_number.
            String sql = "select s.loaction_surplus,s.stock_pk,s.fk_location_pk,s.stock_date,s.fk_goods_pk,c.customer_name from tab_stock as s left join tab_goods as g on s.fk_goods_pk=g.goods_number left join tab_customer as c on c.customer_number=g.fk_customer_number where fk_location_pk='" + EscapeSql(fk_location_pk) + "' and stock_flag='已入库' ";
            return dbc.Table(sql);
        }

        /// <summary>
        /// 查询库存中已使用的库位数
        /// </summary>
        /// <returns></returns>
        public int findUsedLoction(string stock_date)
        {
            // Counts distinct locations that hold in-stock rows stocked on or before stock_date.
            // date_format renders stock_date as yyyy-MM-dd text and compares it with the argument
            // as text, so the argument needs the same zero-padded year-month-day form to order
            // correctly.
            String sql = "select count(*) from (select distinct fk_location_pk from tab_stock where date_format(stock_date,'%Y-%m-%d')<='" + EscapeSql(stock_date) + "' and stock_flag='已入库') a";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;
            object count = cmd.ExecuteScalar();
            dbc.Close();
            return Convert.ToInt32(count);
        }
        /// <summary>
        /// 根据货物编号以月为单位获取库位记录中库位个数最多的月
        /// </summary>
        /// <param name="fk_goods_pk"></param>
        /// <returns></returns>
        public DataTable selectMaxByMoth(String fk_goods_pk)
        {
            // Returns no per-month total. It takes the single in-stock row of the goods with the
            // largest loaction_surplus and returns that row's month as two-digit year and month
            // ('%y-%m'). An empty table means the goods has no in-stock row.
            String sql = "select date_format(stock_date,'%y-%m') as mymouth from tab_stock where stock_flag='已入库' and fk_goods_pk='" + EscapeSql(fk_goods_pk) + "' order by loaction_surplus desc limit 1";
            return dbc.Table(sql);
        }


        /// <summary>
        /// 查询库存货件库位计量明镜账
        /// </summary>
        /// <param name="fk_goods_pk"></param>
        /// <param name="mydate"></param>
        /// <returns></returns>
        public DataTable selectbymothAndGoodsNumber(String fk_goods_pk, String mydate)
        {
            // mydate is matched against the same '%y-%m' text, so a value returned by
            // selectMaxByMoth fits directly. Rows come largest remaining quantity first.
            String sql = "select * from tab_stock where stock_flag='已入库' and date_format(stock_date,'%y-%m')='" + EscapeSql(mydate) + "' and fk_goods_pk='" + EscapeSql(fk_goods_pk) + "' order by loaction_surplus DESC";
            return dbc.Table(sql);
        }

        /// <summary>
        /// 查询在库汇总表数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable selectSumBygoodsNum(StockModel model, int pageindex, int pagesize)
        {
            // Returns one row per goods number with its total remaining quantity and customer
            // name, always grouped by fk_goods_pk and paged like selectStock; pageindex 1 with
            // pagesize 10 gives LIMIT 0,10. Only the customer, goods-number and location filters
            // apply.
            StringBuilder sql = new StringBuilder();
            sql.Append("select sum(loaction_surplus) as ingoodscount,fk_goods_pk,c.customer_name from tab_stock s left join tab_goods g on s.fk_goods_pk=g.goods_number left join  tab_customer c on c.customer_number=g.fk_customer_number  where stock_flag='已入库'");
            if (!string.IsNullOrEmpty(model.CustomerName))
            {
                sql.Append(" AND c.customer_name LIKE '%" + EscapeSql(model.CustomerName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sql.Append(" AND s.fk_goods_pk LIKE '%" + EscapeSql(model.Fk_goods_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.Fk_location_pk))
            {
                sql.Append(" AND s.fk_location_pk LIKE '%" + EscapeSql(model.Fk_location_pk) + "%'");
            }

            sql.Append(" group by fk_goods_pk " + " LIMIT " + (pageindex - 1) * pagesize + "," + pagesize);
            return dbc.Table(sql.ToString());
        }
        /// <summary>
        /// 查询在库汇总表记录数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int getCountSumBygoodsNum(StockModel model)
        {
            StringBuilder sql = new StringBuilder();
            // The inner query selects joined in-stock rows with the same four filters as
            // selectStock. The Mybiaozhi branches below append the closing parenthesis and alias,
            // so count(*) counts groups for a grouping choice, or plain rows when Mybiaozhi is
            // null or empty. For example, rows of two customers under 按客户名称 give 2.
            sql.Append("select count(*) from (select s.*,customer_name,goods_name from tab_stock s left join tab_goods g on g.goods_number=fk_goods_pk left join tab_customer  t on t.customer_number= g.fk_customer_number where stock_flag='已入库'");
            if (!string.IsNullOrEmpty(model.CustomerName))
            {
                sql.Append(" AND customer_name LIKE '%" + EscapeSql(model.CustomerName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sql.Append(" AND fk_goods_pk LIKE '%" + EscapeSql(model.Fk_goods_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.Fk_location_pk))
            {
                sql.Append(" AND fk_location_pk LIKE '%" + EscapeSql(model.Fk_location_pk) + "%'");
            }

            if (!string.IsNullOrEmpty(model.GoodsName))
            {
                sql.Append(" AND goods_name LIKE '%" + EscapeSql(model.GoodsName) + "%'");
            }
            if (model.Mybiaozhi == "按客户名称")
            {
                sql.Append(" group by customer_name) a");
            }
            if (model.Mybiaozhi == "按货位号")
            {
                sql.Append(" group by fk_location_pk) a");
            }
            if (model.Mybiaozhi == "按货物号")
            {
                sql.Append(" group by fk_goods_pk) a ");
            }
            if (string.IsNullOrEmpty(model.Mybiaozhi))
            {
                sql.Append(") a ");
            }



            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql.ToString();
            object count = cmd.ExecuteScalar();
            dbc.Close();
            return Convert.ToInt32(count);
        }

        /// <summary>
        /// 查询在库汇总货位号
        /// </summary>
        /// <param name="model"></param>
        /// <param name="goods_number"></param>
        /// <returns></returns>
        public DataTable selectInStockGoodsByNum(StockModel model, string goods_number)
        {

            // goods_number carries whatever key Mybiaozhi groups by: a customer name under 按客户名称,
            // a location under 按货位号 (where model.CustomerName must also match), or a goods number
            // under 按货物号. Mybiaozhi must hold one of these three values, because sql otherwise
            // stays null.
            string sql = null;
            if (model.Mybiaozhi == "按客户名称")
            {
                sql = " select s.*,customer_name,goods_name from tab_stock s left join tab_goods g on g.goods_number=fk_goods_pk left join tab_customer  t on t.customer_number= g.fk_customer_number where  stock_flag='已入库'  and  customer_name='" + EscapeSql(goods_number) + "'";
            }
            if (model.Mybiaozhi == "按货位号")
            {
                sql = " select s.*,customer_name,goods_name from tab_stock s left join tab_goods g on g.goods_number=fk_goods_pk left join tab_customer  t on t.customer_number= g.fk_customer_number where  stock_flag='已入库'  and  fk_location_pk='" + EscapeSql(goods_number) + "' and customer_name='" + EscapeSql(model.CustomerName) + "'";
            }
            if (model.Mybiaozhi == "按货物号")
            {
                sql = " select s.*,customer_name,goods_name from tab_stock s left join tab_goods g on g.goods_number=fk_goods_pk left join tab_customer  t on t.customer_number= g.fk_customer_number where  stock_flag='已入库'  and  fk_goods_pk='" + EscapeSql(goods_number) + "'";
            }

            return dbc.Table(sql.ToString());
        }


        /// <summary>
        /// 库位移库用到货位列表下拉框数据绑定
        /// </summary>
        /// <returns></returns>
        public List<String> SelectLoactionByGoodsNumebr()
        {
            // Lists every distinct location that holds in-stock rows. DISTINCT does the
            // de-duplication that Select does in its loop, but with no ORDER BY the list comes
            // back in whatever order MySQL returns.
            List<String> nameList = new List<String>();
            String queryString = "select distinct fk_location_pk from tab_stock where stock_flag='已入库' ";

            //执行查询
            MySqlCommand command = new MySqlCommand(queryString, dbc.GetConn());
            MySqlDataReader dr = command.ExecuteReader();
            while (dr.Read())
            {
                nameList.Add(dr[0].ToString());
            }
            dbc.conn.Close();
            return nameList;
        }

        /// <summary>
        /// 修改库存信息（数量）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int update_stock(StockModel model)
        {
            // Overwrites only loaction_surplus on the row chosen by model.Stock_pk, with both
            // model values appended without EscapeSql. move_update writes the same column from two
            // int arguments.
            int result = 0;

            MySqlCommand cmd = null;
            MySqlTransaction tr = null;

            try
            {


                string sql = "UPDATE tab_stock SET loaction_surplus='" + model.Loaction_surplus + "' where stock_pk='" + model.Stock_pk + "'";
                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            cmd.Dispose();
            dbc.Close();
            return result;
        }


        /// <summary>
        /// 根据货物编号查询该编号的总库存数量
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public int selectStocksurplus(string goodsNumber)
        {
            String sql = "select sum(loaction_surplus) from tab_stock where fk_goods_pk='" + EscapeSql(goodsNumber) + "'";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;
            object sum = cmd.ExecuteScalar();
            dbc.Close();
            // No matching row gives DBNull, which counts as 0. Unlike SelectStockcountBygoods,
            // this sum counts rows of every status.
            return sum == DBNull.Value ? 0 : Convert.ToInt32(sum);
        }

        /// <summary>
        /// 查询进出库明细账(入库)
        /// </summary>
        /// <param name="begintime"></param>
        /// <param name="endtime"></param>
        /// <param name="customer_name"></param>
        /// <returns></returns>
        public DataTable selectInstockCount(string begintime, string endtime, string customer_name)
        {
            //将结束时间加大一天
            string endtimeone = String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(endtime).AddDays(1));
            // endtimeone, computed before the try, is the end date plus one day in yyyy-MM-dd form
            // and serves as the inclusive upper bound, so entries with a time on the end day still
            // fall inside. endtime must parse as a date even when begintime is empty, and a parse
            // failure there does not reach the catch.
            try
            {
                StringBuilder sql = new StringBuilder();
                // where 1=1 lets every optional filter start with AND. With no GROUP BY, sum()
                // returns one row that totals all matching '入库' entries.
                sql.Append("select g.goods_spec,g.per_unit,g.goods_tray,g.batch_number,g.goods_unit,sum(outgoods_count) as dayinstockcount  from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(begintime))
                {
                    // begintime is parsed and reformatted to yyyy-MM-dd rather than escaped, and
                    // the date range is applied only when begintime is given.
                    sql.Append(" AND outgoods_date>='" + String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(begintime)) + "'");
                    sql.Append(" AND outgoods_date<='" + endtimeone + "'");
                }
                if (!string.IsNullOrEmpty(customer_name))
                {
                    sql.Append(" AND customer_name  LIKE '%" + EscapeSql(customer_name) + "%'");
                }
                sql.Append(" AND stock_state ='入库'");
                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql.ToString();
                // The scalar result is discarded; the returned DataTable comes from dbc.Table
                // running the same SQL again after the connection is closed.
                cmd.ExecuteScalar();
                dbc.Close();
                
                return dbc.Table(sql.ToString());
            }
            catch
            {
                // Closes the connection and rethrows with throw;, which keeps the original
                // exception and stack trace for the caller.
                dbc.Close();
                throw;
            }

        }
     

        /// <summary>
        /// 查询进出库明细账(出库)
        /// </summary>
        /// <param name="begintime"></param>
        /// <param name="endtime"></param>
        /// <param name="customer_name"></param>
        /// <returns></returns>
        public DataTable selectOutStock(string begintime, string endtime, string customer_name)
        {

            //将结束时间加大一天
            string endtimeone = String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(endtime).AddDays(1));
            // Mirrors selectInstockCount for '出库' entries, summed as dayoutstockcount, except that
            // customer_name must match exactly instead of by substring.
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("select g.goods_spec,g.per_unit,g.goods_tray,g.batch_number,g.goods_unit,sum(outgoods_count) as dayoutstockcount from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(begintime))
                {
                    sql.Append(" AND outgoods_date>='" + String.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(begintime)) + "'");
                    sql.Append(" AND outgoods_date<='" + endtimeone + "'");
                }
                if (!string.IsNullOrEmpty(customer_name))
                {
                    sql.Append(" AND customer_name='" + EscapeSql(customer_name) + "'");
                }
                sql.Append(" AND stock_state = '出库'");
                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql.ToString();
                cmd.ExecuteScalar();
                dbc.Close();
                return dbc.Table(sql.ToString());
            }
            catch
            {
                dbc.Close();
                throw;
            }

        }

        /// <summary>
        /// 查询明细账总账的结存数
        /// </summary>
        /// <param name="begintime"></param>
        /// <param name="endtime"></param>
        /// <param name="customer_name"></param>
        /// <returns></returns>
        public DataTable selectOutstockCount(string begintime, string endtime, string customer_name)
        {

            // Reads tab_outstock_goods rather than the log. It returns one row per goods for an
            // exact customer name with flag '已出库' and sums outstock_count. Both date bounds are
            // strict, so entries equal to begintime or endtime are left out.
            string sql = "select s.*,g.goods_spec,g.per_unit,g.goods_tray,g.batch_number,g.goods_unit,sum(outstock_count) as daystockcount from tab_outstock_goods s left join tab_goods g on s.fk_goods_pk=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where customer_name='" + EscapeSql(customer_name) + "' and s.outstock_goods_flag='已出库' and  outstock_date<'" + EscapeSql(endtime) + "'  and  outstock_date >'" + EscapeSql(begintime) + "' group by fk_goods_pk";
            return dbc.Table(sql);
        }

        /// <summary>
        /// 移库时更改库存货物的库位
        /// </summary>
        /// <param name="pk"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public int move_stock_update(string pk, string location)
        {
            // Moves one stock row, chosen by its stock_pk passed as text, to a new location and
            // leaves its quantities untouched; unlike UpdateStock, no quantity has to match.
            int result = 0;

            MySqlCommand cmd = null;
            MySqlTransaction tr = null;

            try
            {


                string sql = "UPDATE tab_stock SET fk_location_pk='" + EscapeSql(location) + "' where stock_pk='" + EscapeSql(pk) + "'";
                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            cmd.Dispose();
            dbc.Close();
            return result;
        }

        /// <summary>
        /// 添加货位
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int move_inset(StockModel model)
        {
            // Inserts a stock row as Insert does, except that loaction_surplus comes from
            // model.Loaction_surplus, so the remaining quantity can differ from loaction_count.
            int result = 0;

            MySqlCommand cmd = null;
            MySqlTransaction tr = null;

            try
            {


                string sql = "INSERT INTO tab_stock (fk_goods_pk,fk_location_pk,stock_date,fk_staff_pk,stock_flag,loaction_count,loaction_surplus) VALUES('" + EscapeSql(model.Fk_goods_pk) + "','" + EscapeSql(model.Fk_location_pk) + "','" + EscapeSql(model.Stock_date) + "','" + EscapeSql(model.Fk_staff_pk) + "','" + EscapeSql(model.Stock_flag) + "','" + EscapeSql(model.Location_count) + "','" + model.Loaction_surplus + "')";
                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }

            // Runs whether the insert committed or rolled back, since the catch does not rethrow.
            dbc.Close();
            return result;
        }
        /// <summary>
        /// 移库中修改库存数量
        /// </summary>
        /// <param name="stock_pk"></param>
        /// <param name="loaction_surplus"></param>
        /// <returns></returns>
        public int move_update(int stock_pk, int loaction_surplus)
        {
            // Sets loaction_surplus on one row chosen by stock_pk: 12 and 70 give SET
            // loaction_surplus='70' where stock_pk='12'. Returns the affected row count, or 0 if a
            // step threw.
            int result = 0;

            MySqlCommand cmd = null;
            MySqlTransaction tr = null;

            try
            {


                string sql = "UPDATE tab_stock SET loaction_surplus='" + loaction_surplus + "' where stock_pk='" + stock_pk + "'";
                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tr = dbc.CreateTransaction();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();

                tr.Commit();
            }
            catch
            {
                tr?.Rollback();
            }
            cmd.Dispose();
            dbc.Close();
            return result;
        }
    }
}
#endregion
