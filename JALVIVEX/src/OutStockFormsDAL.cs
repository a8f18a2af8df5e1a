/*
 * Reads and writes outbound stock orders in tab_outstockform, and looks up inbound goods, inbound
 * orders and stock rows that relate to a customer or a goods key. Every method works through the
 * one DataConnection in dbc. The write methods open it with GetConn, begin a transaction, execute
 * the command and commit. If an exception occurs they roll back and return 0, and their finally
 * block disposes the command and closes the connection. Select and GetDatacount build the same
 * filter clauses from a model, so the total matches the paged rows. The read helpers close the
 * connection before returning, either through Table or through an explicit Close.
 */
using System;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
namespace JALVIVEX
{
    /// <summary>
    /// Data access for outbound stock orders in tab_outstockform. The pageindex and pagesize fields
    /// are not read here, since Select takes its paging as arguments.
    /// </summary>
    public class OutStockFormsDAL
    {
        /// <summary>
        /// Created with the instance. Each method opens and closes this same connection, so calls
        /// run one after another on it.
        /// </summary>
        DataConnection dbc = new DataConnection();
        public int pageindex = 0;
        public int pagesize = 0;
        /// <summary>
        /// New orders are always stored with the state 未处理. Returns the number of inserted rows, or
        /// 0 on failure.
        /// </summary>
        public int Insert(VelvaTro.OutStockFormsModel model)
        {
            // Stays 0 if anything throws, so a 0 result can mean either that no row was inserted
            // or that the insert failed.
            int result = 0;
            MySqlCommand cmd = null;
            MySqlTransaction tran = null;
            try
            {
                // Null model fields pass through Escape and are stored as empty strings.
                string sql = "INSERT INTO tab_outstockform (outstock_number,fk_customer_pk,fk_staff_pk,outstock_date,outstock_count,outstock_state,outstock_remark) VALUES('" +
               DataConnection.Escape(model.Outstock_number) + "','" +
               DataConnection.Escape(model.Fk_customer_pk) + "','" +
               DataConnection.Escape(model.Fk_staff_pk) + "','" +
               DataConnection.Escape(model.Outstock_date) + "','" +
               DataConnection.Escape(model.Outstock_count) + "','" + "未处理" + "','" +
               DataConnection.Escape(model.Outstock_remark) + "')";
               cmd = new MySqlCommand();
               // GetConn must open the connection before CreateTransaction, because
               // BeginTransaction needs an open connection.
               cmd.Connection = dbc.GetConn();
               // The transaction is begun before the command runs.
               tran = dbc.CreateTransaction();
               cmd.CommandText = sql;
               result = cmd.ExecuteNonQuery();
               tran.Commit();
            }
            catch
            {
                // tran is still null when the failure happened before the transaction began, for
                // example when the connection could not be opened.
                tran?.Rollback();
            }
            finally
            {
                // Runs after either the commit or the rollback, so the connection is closed on
                // both paths.
                cmd.Dispose();
                dbc.Close();
            }

            return result;
        }
        /// <summary>
        /// 出库单查询
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable Select(VelvaTro.OutStockFormsModel model, int pageindex, int pagesize)
        {
            StringBuilder strSql = new StringBuilder();
            // The row counter starts at the page offset. With pageindex 2 and pagesize 10 it
            // starts at 10, so the first row on the page gets serial number 11.
            strSql.Append("SELECT outstock_number,fk_customer_pk,fk_staff_pk,outstock_date,outstock_state,outstock_remark,outstock_pk" +
                ",outstock_count," +
                "(@rowNO := @rowNo+1) " +
                "AS serialnumber FROM tab_outstockform," +
                "(select @rowNO :=" + (pageindex - 1) * pagesize + ") b " +
                " WHERE 1=1 ");
            // Each filter is added only when its model value is non-empty. Number, staff and
            // customer match as substrings through LIKE '%…%', while date and state must match
            // exactly.
            if (!string.IsNullOrEmpty(model.Outstock_number))
            {
                strSql.Append("  AND outstock_number LIKE '%" + DataConnection.Escape(model.Outstock_number) + "%'");//出库单编号
            }
            if (!string.IsNullOrEmpty(model.Outstock_date))
            {
                strSql.Append("  AND outstock_date ='" + DataConnection.Escape(model.Outstock_date) + "'");//出库单日期
            }
            if (!string.IsNullOrEmpty(model.Fk_staff_pk))
            {
                strSql.Append("  AND fk_staff_pk LIKE '%" + DataConnection.Escape(model.Fk_staff_pk) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Fk_customer_pk))
            {
                strSql.Append("  AND fk_customer_pk LIKE '%" + DataConnection.Escape(model.Fk_customer_pk) + "%'");//客户编号
            }
            if (!string.IsNullOrEmpty(model.Outstock_state))
            {
                strSql.Append(" AND outstock_state='" + DataConnection.Escape(model.Outstock_state) + "'");//出库单状态
            }
            // LIMIT is always applied here. A pagesize of 0 returns no rows, and a pageindex of 0
            // gives a negative offset that MySQL rejects; Table then closes the connection and
            // rethrows.
            strSql.Append(" ORDER BY  outstock_number " +
            "DESC " +
            " LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);//limit {offset,size}

            return dbc.Table(strSql.ToString());
        }
        /// <summary>
        /// 得到出库单的总条数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int GetDatacount(VelvaTro.OutStockFormsModel model)
        {
            // Uses the same filters as Select, so this total matches the paged result.
            StringBuilder strSql = new StringBuilder();
            // WHERE 1=1 lets every optional filter start with AND.
            strSql.Append("SELECT count(*) FROM tab_outstockform WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Outstock_number))
            {
                strSql.Append(" AND outstock_number LIKE '%" + DataConnection.Escape(model.Outstock_number) + "%'");//出库单编号
            }
            if (!string.IsNullOrEmpty(model.Outstock_date))
            {
                strSql.Append(" AND outstock_date ='" + DataConnection.Escape(model.Outstock_date) + "'");//出库单日期
            }
            if (!string.IsNullOrEmpty(model.Fk_staff_pk))
            {
                strSql.Append("  AND fk_staff_pk LIKE '%" + DataConnection.Escape(model.Fk_staff_pk) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Fk_customer_pk))
            {
                strSql.Append("  AND fk_customer_pk LIKE '%" + DataConnection.Escape(model.Fk_customer_pk) + "%'");//客户编号
            }
            if (!string.IsNullOrEmpty(model.Outstock_state))
            {
                strSql.Append(" AND outstock_state='" + DataConnection.Escape(model.Outstock_state) + "'");//出库单状态
            }
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = strSql.ToString();
            // COUNT(*) comes back as a 64-bit integer, and Convert.ToInt32 narrows it.
            Object count = cmd.ExecuteScalar();
            dbc.Close();
            return Convert.ToInt32(count);
        }


        /// <summary>
        /// 修改出库单表中的内容
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Change(VelvaTro.OutStockFormsModel model)
        {
            int result = 0;
            MySqlCommand cmd = null;
            MySqlTransaction tran = null;
            try
            {
                // Only the number, customer, staff, date and remark are written, so outstock_state
                // and outstock_count keep their stored values.
                string sql = "UPDATE tab_outstockform " +
                     "SET " +
                     "outstock_number= '" + DataConnection.Escape(model.Outstock_number) +
                    "',fk_customer_pk='" + DataConnection.Escape(model.Fk_customer_pk) +
                    "',fk_staff_pk='" + DataConnection.Escape(model.Fk_staff_pk) +
                    "',outstock_date='" + DataConnection.Escape(model.Outstock_date) +
                    "',outstock_remark='" + DataConnection.Escape(model.Outstock_remark) +
                    "' where outstock_pk='" + DataConnection.Escape(model.Outstock_pk) + "'";
                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tran = dbc.CreateTransaction();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch
            {
                tran?.Rollback();
            }
            finally
            {
                cmd.Dispose();
                dbc.Close();
            }
            return result;
        }
        /// <summary>
        /// Deletes one order by Outstock_pk and returns the number of affected rows, or 0 on
        /// failure.
        /// </summary>
        public int Delete(VelvaTro.OutStockFormsModel model)
        {
            int result = 0;
            MySqlCommand cmd = null;
            MySqlTransaction tran = null;
            try
            {
                // The key is passed as a command parameter rather than placed in the SQL text.
                string sql = "DELETE FROM tab_outstockform WHERE outstock_pk= @outstock_pk";
                cmd = new MySqlCommand();
                cmd.CommandText = sql;
                // AddWithValue infers the parameter type from the runtime type of Outstock_pk.
                cmd.Parameters.AddWithValue("@outstock_pk", model.Outstock_pk);
                cmd.Connection = dbc.GetConn();
                tran = dbc.CreateTransaction();
                result = cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch
            {
                tran?.Rollback();
            }
            finally
            {
                cmd.Dispose();
                dbc.Close();
            }

            return result;
        }
        public DataTable selectInGoodsByCustomer(string fk_customer_pk)
        {
            // Joins the inbound goods to their inbound orders through fk_instock_pk =
            // instock_number, and keeps those for the given customer. A goods key appears once for
            // each matching line.
            string sql = "select fk_goods_pk from tab_instock_goods,tab_instock where fk_instock_pk =instock_number and fk_customer_pk='" + DataConnection.Escape(fk_customer_pk) + "'";
            return dbc.Table(sql);
 
        }
        /// <summary>
        /// Returns the total instock_sdcount for the goods, 0 when it has no inbound rows.
        /// </summary>
        public int selectInStockCount(string goodsNumber)
        {
            // SUM over no matching rows yields NULL, which arrives as DBNull.
            string sql = "select sum(instock_sdcount) from tab_instock_goods where fk_goods_pk='" + DataConnection.Escape(goodsNumber) + "'";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;
            Object sum = cmd.ExecuteScalar();
            cmd.Dispose();
            dbc.Close();
            // Convert.ToInt32 throws when the sum lies outside the int range.
            return sum == DBNull.Value ? 0 : Convert.ToInt32(sum);
        }
        public DataTable findLocationByNumber(string fk_goods_pk)
        {
            // Returns every stock row for the goods key. A goods key can sit in several locations.
            string sql = "select * from tab_stock where fk_goods_pk='" + DataConnection.Escape(fk_goods_pk) + "'";
            return dbc.Table(sql);
        }
        /// <summary>
        /// 修改时批量更新数据
        /// </summary>
        ///  <param name="dt"></param>
        /// <returns></returns>
        public int saveOrUpdate(DataTable dt)
        {
            // Gives the table the database table's name before its changes are pushed.
            dt.TableName = "tab_outstockform";
            string sql_string = "select * from tab_outstockform";//结构化语言，查询（执行）语句

            // GetConn opens the shared connection, so the adapter runs Update on it instead of
            // opening its own.
            MySqlDataAdapter da = new MySqlDataAdapter(sql_string, dbc.GetConn());//生成数据适配器对象
            // The builder derives INSERT, UPDATE and DELETE commands from the SELECT's schema.
            // Updates and deletes need the table to have a primary key.
            MySqlCommandBuilder builder = new MySqlCommandBuilder(da);//使数据适配器对象与表结构吻合
            try
            {
                // Each row is applied according to its RowState: Added rows are inserted, Modified
                // rows are updated and Deleted rows are deleted. No transaction wraps these
                // statements.
                da.Update(dt);
                dbc.conn.Close();
                return 1;
            }
            catch (Exception)
            {
                // Any exception returns 0 after closing the connection. Rows that were applied
                // before the failure stay in the database.
                dbc.conn.Close();
                return 0;
            }
        }
        public int findBytime(string dateTime)
        {
            // Counts the orders whose date equals the given string exactly.
            string sql = "select count(*) from tab_outstockform where outstock_date='" + DataConnection.Escape(dateTime) + "'";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;
            Object count = cmd.ExecuteScalar();
            cmd.Dispose();
            dbc.Close();
            return Convert.ToInt32(count);
        }
        /// <summary>
        /// Marks every order with the given outstock_number as 已完成 and returns the number of
        /// affected rows, or 0 on failure.
        /// </summary>
        public int updateOutStockFromNumber(String outstock_number)
        {
            int result = 0;
            MySqlCommand cmd = null;
            MySqlTransaction tran = null;
            try
            {
                // Every order row that carries this number is marked 已完成, not only one row.
                string sql = "UPDATE tab_outstockform SET outstock_state='已完成' where outstock_number='" + DataConnection.Escape(outstock_number) + "'";
                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tran = dbc.CreateTransaction();
                cmd.CommandText = sql;
                result = cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch
            {
                tran?.Rollback();
            }
            finally
            {
                cmd.Dispose();
                dbc.Close();
            }

            return result;
        }
        public DataTable findoutstockNumberByCustomer(string fk_customer_pk)
        {
            // Returns all columns of every order for the customer, with no paging and no ordering.
            string sql = "select * from tab_outstockform where fk_customer_pk='" + DataConnection.Escape(fk_customer_pk) + "'";
            return dbc.Table(sql);
        }
    }
  
}
