/*
 * Reads and writes rows of tab_outstockgood_log, a log of goods movements, joined to goods in
 * tab_goods and customers in tab_customer; two methods also sum quantities from tab_stock. Every
 * query is built as SQL text, with each caller value passed through Esc before it is quoted in,
 * and all of them run on the single DataConnection held in dbc. List queries return a DataTable
 * from dbc.Table, while the insert and the aggregate queries run a MySqlCommand on dbc.GetConn()
 * and then call dbc.Close(). The filtered queries share one pattern: a base query ending in where
 * 1=1, then one AND clause for each non-empty field of OutGoodsLogModel, so an empty field adds no
 * restriction.
 */
using VelvaTro;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Text;

namespace JALVIVEX
{
    public class OutGoodsLogDAL
    {
        /// <summary>
        /// One connection wrapper per instance, shared by every method of it; the insert and scalar
        /// methods close it once their command has run, so each of those calls starts by asking
        /// GetConn for it again.
        /// </summary>
        private DataConnection dbc = new DataConnection();

        /// <summary>
        /// Turns any value into text with Convert.ToString, which gives an empty string for null,
        /// then escapes it with MySqlHelper.EscapeString so quote characters inside the value stay
        /// inside the SQL literal it is placed in. Numbers and dates from the model also go through
        /// here, so every value reaches the SQL as a quoted string.
        /// </summary>
        private static string Esc(object value)
        {
            return MySqlHelper.EscapeString(Convert.ToString(value));
        }

        /// <summary>
        /// Writes one log row from seven model fields and returns the affected-row count from
        /// ExecuteNonQuery, which is 1 when the insert succeeds. Any exception leaves count at 0,
        /// and that 0 is what the caller gets.
        /// </summary>
        public int Insert(OutGoodsLogModel model)
        {
            int count = 0;
            MySqlCommand sqlcom = null;
            MySqlTransaction trans = null;
            try
            {
                // The column list and the VALUES list are paired by position, so a new field must
                // be added to both at the same place.
                string sql = "INSERT INTO tab_outstockgood_log (outgoods_name,outgoods_count,outgoods_date,outstock_number,fk_location_pk,stock_state,beizhu) VALUES('" + Esc(model.Outgoods_name) + "','" + Esc(model.Outgoods_count) + "','" + Esc(model.Outgoods_date) + "','" + Esc(model.Outstock_number) + "','" + Esc(model.Fk_location_pk) + "','" + Esc(model.Stock_state) + "','" + Esc(model.Beizhu) + "')";
                sqlcom = new MySqlCommand();
                sqlcom.Connection = this.dbc.GetConn();
                trans = this.dbc.CreateTransaction();
                sqlcom.CommandText = sql;
                count = sqlcom.ExecuteNonQuery();
                // Commit is reached only when ExecuteNonQuery did not throw; otherwise control
                // goes straight to the catch.
                trans.Commit();
            }
            catch
            {
                // The exception is swallowed, and the method returns 0.
                trans?.Rollback();
            }
            finally
            {
                sqlcom.Dispose();
                this.dbc.Close();
            }
            return count;
        }

        /// <summary>
        /// Returns daily totals of movements for one customer between beginTime and endTime. Only
        /// rows whose stock_state equals the literal 出库 are summed, and they are grouped per
        /// calendar day. The customer name must match exactly. When goods_name is given it narrows
        /// the totals to that goods name; when it is null or empty, the goods condition is dropped.
        /// </summary>
        public DataTable selectoutGoods(string customerName, string beginTime, string endTime, string goods_name)
        {
            string sql = null;
            if (!string.IsNullOrEmpty(goods_name))
            {
                // beginTime and endTime are both inclusive bounds on outgoods_date; each result
                // row holds one day and the sum of outgoods_count for that day.
                sql = "select str_to_date(outgoods_date,'%Y - %m - %d') as outgoods_date ,sum(outgoods_count) as outgoods_count  from tab_outstockgood_log s left join tab_goods g on s.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where stock_state='出库' and outgoods_date>='" + Esc(beginTime) + "' and outgoods_date<='" + Esc(endTime) + "' and c.customer_name='" + Esc(customerName) + "' and goods_name='" + Esc(goods_name) + "' group by date_format(outgoods_date,'%y-%m-%d')";
            }
            else
            {
                // Same query as the branch above minus the goods_name condition, so all goods of
                // the customer are added together per day.
                sql = "select str_to_date(outgoods_date,'%Y - %m - %d') as outgoods_date ,sum(outgoods_count) as outgoods_count  from tab_outstockgood_log s left join tab_goods g on s.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where stock_state='出库' and outgoods_date>='" + Esc(beginTime) + "' and outgoods_date<='" + Esc(endTime) + "' and c.customer_name='" + Esc(customerName) + "' group by date_format(outgoods_date,'%y-%m-%d')";
            }
            return this.dbc.Table(sql);
        }

        /// <summary>
        /// All columns of the log rows whose outstock_number and outgoods_name both match exactly;
        /// outgoods_name holds a goods number, since the joins in this class compare it with
        /// goods_number.
        /// </summary>
        public DataTable selectBygoodnumByoutfromNumber(string outstock_number, string outgoods_name)
        {
            string sql = "select * from tab_outstockgood_log where outstock_number='" + Esc(outstock_number) + "' and outgoods_name='" + Esc(outgoods_name) + "'";
            return this.dbc.Table(sql);
        }

        /// <summary>
        /// Returns one page of log rows with goods and customer names, highest outgoods_pk first.
        /// Begindate and Enddate are inclusive bounds on outgoods_date, and the name fields are
        /// substring matches. Stock_state is also a substring match unless it is the literal 所有.
        /// SelectDataCount repeats these same conditions, so a change here needs the same change
        /// there for page counts to agree.
        /// </summary>
        public DataTable select(OutGoodsLogModel model, int pageindex, int pagesize)
        {
            StringBuilder strSql = new StringBuilder();
            // The left joins keep log rows that have no goods or customer row; goods_name and
            // customer_name are then null, and such rows fail any LIKE filter on those columns.
            strSql.Append("select olog.*,g.goods_name,c.customer_name,goods_number from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
            if (!string.IsNullOrEmpty(model.Enddate))
            {
                strSql.Append(" AND outgoods_date <='" + Esc(model.Enddate) + "'");
            }
            if (!string.IsNullOrEmpty(model.Begindate))
            {
                strSql.Append(" AND outgoods_date>='" + Esc(model.Begindate) + "'");
            }
            // Huowumingcheng matches goods_name, Kehumingcheng matches customer_name, and
            // Outgoods_name matches goods_number; each value is wrapped in % so it may appear
            // anywhere in the column.
            if (!string.IsNullOrEmpty(model.Huowumingcheng))
            {
                strSql.Append(" AND goods_name  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Kehumingcheng))
            {
                strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Outgoods_name))
            {
                strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Stock_state))
            {
                // The literal 所有 appends only a space, so every state is listed; an empty
                // Stock_state has the same effect.
                if (model.Stock_state == "所有")
                {
                    strSql.Append(" ");
                }
                else
                {
                    strSql.Append(" AND stock_state  LIKE '%" + Esc(model.Stock_state) + "%'");
                }
            }
            // pageindex is 1-based: pageindex 3 with pagesize 20 gives LIMIT 40,20, the rows
            // ranked 41 to 60. The two ints are appended as plain digits.
            strSql.Append("  ORDER BY outgoods_pk DESC  LIMIT " + (pageindex - 1) * pagesize + "," + pagesize);
            return this.dbc.Table(strSql.ToString());
        }

        /// <summary>
        /// Counts all rows that select would return across every page, using the same joins and
        /// filters but no ORDER BY or LIMIT. count(*) yields a number even when nothing matches, so
        /// that case returns 0. There is no catch here, so a database error reaches the caller.
        /// </summary>
        public int SelectDataCount(OutGoodsLogModel model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(*) from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
            if (!string.IsNullOrEmpty(model.Enddate))
            {
                strSql.Append(" AND outgoods_date <='" + Esc(model.Enddate) + "'");
            }
            if (!string.IsNullOrEmpty(model.Begindate))
            {
                strSql.Append(" AND outgoods_date>='" + Esc(model.Begindate) + "'");
            }
            if (!string.IsNullOrEmpty(model.Huowumingcheng))
            {
                strSql.Append(" AND goods_name  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Kehumingcheng))
            {
                strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Outgoods_name))
            {
                strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Stock_state))
            {
                if (model.Stock_state == "所有")
                {
                    strSql.Append(" ");
                }
                else
                {
                    strSql.Append(" AND stock_state  LIKE '%" + Esc(model.Stock_state) + "%'");
                }
            }
            MySqlCommand comm = new MySqlCommand();
            comm.Connection = this.dbc.GetConn();
            comm.CommandText = strSql.ToString();
            // ExecuteScalar returns the first column of the first row, which here is the count.
            object count = comm.ExecuteScalar();
            comm.Dispose();
            this.dbc.Close();
            return Convert.ToInt32(count);
        }

        /// <summary>
        /// Sums outgoods_count for rows whose stock_state contains 入库 anywhere, under the same date
        /// and name filters as select; the model's Stock_state is not read. When no row matches,
        /// SUM returns NULL, Convert.ToInt32 throws on the DBNull, and the catch turns that into 0,
        /// as it does for any database error.
        /// </summary>
        public int findINcount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(outgoods_count)  from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Enddate))
                {
                    strSql.Append(" AND outgoods_date <='" + Esc(model.Enddate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Begindate))
                {
                    strSql.Append(" AND outgoods_date>='" + Esc(model.Begindate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND goods_name  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                // This is a substring match, so any state that contains this text counts;
                // findEndDatecount uses equality instead.
                strSql.Append(" AND stock_state  LIKE '%入库%'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Mirror of findINcount for states that contain 出库; only the state literal differs between
        /// the two methods.
        /// </summary>
        public int findOutcount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(outgoods_count)  from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Enddate))
                {
                    strSql.Append(" AND outgoods_date <='" + Esc(model.Enddate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Begindate))
                {
                    strSql.Append(" AND outgoods_date>='" + Esc(model.Begindate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND goods_name  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_state  LIKE '%出库%'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Sums loaction_count in tab_stock, not the log table, for rows whose stock_flag contains
        /// 已入库 and whose stock_date falls on or before Enddate. Begindate is not read. Here
        /// Huowumingcheng is matched against fk_location_pk, and goods are joined through
        /// fk_goods_pk. No match or any failure gives 0.
        /// </summary>
        public int findbeginDatecount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(loaction_count)  from tab_stock olog left join tab_goods g on olog.fk_goods_pk=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Enddate))
                {
                    // date_format drops the time of day, so a stock_date later on the Enddate day
                    // still counts when Enddate is given as yyyy-MM-dd.
                    strSql.Append(" AND date_format(stock_date,'%Y-%m-%d')<='" + Esc(model.Enddate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND fk_location_pk  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_flag  LIKE '%已入库%'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Same tab_stock sum as findbeginDatecount, but for rows whose stock_flag contains 已出库.
        /// </summary>
        public int findbegoutDatecount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(loaction_count)  from tab_stock olog left join tab_goods g on olog.fk_goods_pk=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Enddate))
                {
                    strSql.Append(" AND date_format(stock_date,'%Y-%m-%d')<='" + Esc(model.Enddate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND fk_location_pk  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_flag  LIKE '%已出库%'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Running total of outgoods_count for stock_state exactly 入库 up to and including Enddate,
        /// with no lower bound; without Enddate it sums every such row. Huowumingcheng filters
        /// fk_location_pk here. A sum over no rows comes back as 0 through the catch.
        /// </summary>
        public int findEndDatecount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(outgoods_count)  from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Enddate))
                {
                    strSql.Append(" AND outgoods_date<='" + Esc(model.Enddate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND fk_location_pk  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_state ='入库'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Same running total as findEndDatecount, for stock_state exactly 出库.
        /// </summary>
        public int findEndoutDatecount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(outgoods_count)  from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Enddate))
                {
                    strSql.Append(" AND outgoods_date<='" + Esc(model.Enddate) + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND fk_location_pk  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_state = '出库'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Returns every row matching the same filters as select, without paging. Columns are
        /// renamed to display headings and ordered by stock_state, so rows of one state sit
        /// together. Only the listed columns are returned, in select-list order.
        /// </summary>
        public DataTable selectExcelImport(OutGoodsLogModel model)
        {
            StringBuilder strSql = new StringBuilder();
            // The aliases become the column names of the returned DataTable, so callers reading
            // columns by name must use these aliases, not the table column names.
            strSql.Append("select c.customer_name as 客户名称,olog.outstock_number 需求单号,g.goods_name as 货物名称,g.goods_number as 货物编号,olog.outgoods_count as 数量,olog.outgoods_date as 时间,olog.fk_location_pk as 库位号,olog.stock_state as 状态  from tab_outstockgood_log olog left join tab_goods g on olog.outgoods_name=g.goods_number left join tab_customer c on c.customer_number=g.fk_customer_number where 1=1");
            if (!string.IsNullOrEmpty(model.Enddate))
            {
                strSql.Append(" AND outgoods_date <='" + Esc(model.Enddate) + "'");
            }
            if (!string.IsNullOrEmpty(model.Begindate))
            {
                strSql.Append(" AND outgoods_date>='" + Esc(model.Begindate) + "'");
            }
            if (!string.IsNullOrEmpty(model.Huowumingcheng))
            {
                strSql.Append(" AND goods_name  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Kehumingcheng))
            {
                strSql.Append(" AND customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Outgoods_name))
            {
                strSql.Append(" AND goods_number  LIKE '%" + Esc(model.Outgoods_name) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Stock_state))
            {
                if (model.Stock_state == "所有")
                {
                    strSql.Append(" ");
                }
                else
                {
                    strSql.Append(" AND stock_state  LIKE '%" + Esc(model.Stock_state) + "%'");
                }
            }
            strSql.Append("  Order by stock_state");
            return this.dbc.Table(strSql.ToString());
        }

        /// <summary>
        /// Total of outgoods_count with stock_state exactly 入库 over every day before Begindate.
        /// With findEndDatecount, it gives the totals before the range starts and through its end.
        /// Without Begindate, no date limit applies.
        /// </summary>
        public int findBeforeBeginDatecount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(outgoods_count) from  tab_outstockgood_log tosg left join tab_goods tg on tg.goods_number=tosg.outgoods_name left join tab_customer tc on tc.customer_number=tg.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Begindate))
                {
                    // Begindate is parsed and moved back one day, so the bound leaves Begindate
                    // itself out: a Begindate on the first of a month becomes the last day of the
                    // month before. The formatted text holds only digits and hyphens and is
                    // appended without Esc. Text that Convert.ToDateTime cannot parse throws, and
                    // the method returns 0.
                    string beginDate = string.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(model.Begindate).AddDays(-1));
                    // Both sides are compared as yyyy-MM-dd text, so the time of day in
                    // outgoods_date plays no part.
                    strSql.Append(" AND date_format( tosg.outgoods_date,'%Y-%m-%d')<='" + beginDate + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND tosg.fk_location_pk  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND tc.customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    // Here Outgoods_name is matched against the log's own outgoods_name column
                    // rather than the joined goods_number.
                    strSql.Append(" AND tosg.outgoods_name  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_state = '入库'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Same as findBeforeBeginDatecount, for stock_state exactly 出库.
        /// </summary>
        public int findBeforeBeginoutDatecount(OutGoodsLogModel model)
        {
            int result;
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select sum(outgoods_count) from  tab_outstockgood_log tosg left join tab_goods tg on tg.goods_number=tosg.outgoods_name left join tab_customer tc on tc.customer_number=tg.fk_customer_number where 1=1");
                if (!string.IsNullOrEmpty(model.Begindate))
                {
                    string beginDate = string.Format("{0:yyyy-MM-dd}", Convert.ToDateTime(model.Begindate).AddDays(-1));
                    strSql.Append(" AND date_format( tosg.outgoods_date,'%Y-%m-%d')<='" + beginDate + "'");
                }
                if (!string.IsNullOrEmpty(model.Huowumingcheng))
                {
                    strSql.Append(" AND tosg.fk_location_pk  LIKE '%" + Esc(model.Huowumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Kehumingcheng))
                {
                    strSql.Append(" AND tc.customer_name  LIKE '%" + Esc(model.Kehumingcheng) + "%'");
                }
                if (!string.IsNullOrEmpty(model.Outgoods_name))
                {
                    strSql.Append(" AND tosg.outgoods_name  LIKE '%" + Esc(model.Outgoods_name) + "%'");
                }
                strSql.Append(" AND stock_state ='出库'");
                MySqlCommand comm = new MySqlCommand();
                comm.Connection = this.dbc.GetConn();
                comm.CommandText = strSql.ToString();
                object sum = comm.ExecuteScalar();
                comm.Dispose();
                this.dbc.Close();
                result = Convert.ToInt32(sum);
            }
            catch
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Returns the lines of one outstock_number in one stock_state, both matched exactly, with
        /// the goods name taken from tab_goods. Because of the left join, goods_name is null for a
        /// log row whose goods number has no goods row.
        /// </summary>
        public DataTable selectDataByForm(string number, string state)
        {
            string sql = "select outgoods_name,outgoods_count,outgoods_date,goods_name,fk_location_pk from tab_outstockgood_log ol left join tab_goods g on g.goods_number=ol.outgoods_name   where outstock_number='" + Esc(number) + "' and stock_state='" + Esc(state) + "'";
            return this.dbc.Table(sql);
        }
    }
}
