/*
 * Manages tab_unrate records, each with a customer name, a name, a cratedate text value, an amount
 * and an image held as bytes. Insert and Updata escape the text fields into the SQL, bind the
 * image as the Blob parameter ?imageByte, and run in a transaction begun through the shared dbc.
 * Select and SelectDataCount apply the same LIKE filters: the first returns one numbered page in
 * descending unrate_pk order, the second the total, so a caller can page through the results. The
 * write methods return the affected row count, which stays 0 when the statement did not run.
 */
using System;
using System.Linq;
using System.Text;
using VelvaTro;
using MySql.Data.MySqlClient;
using System.Data;

namespace JALVIVEX
{
  public  class UnRateDAL
    {
       /// <summary>
       /// One DataConnection is shared by every method of an instance.
       /// </summary>
       DataConnection dbc = new DataConnection();

        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(UnRateModel model)
        {
            int count = 0;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                MySqlCommand SqlCmd = new MySqlCommand();
                string sqlstr = "INSERT INTO tab_unrate (customerName,name,cratedate,myamount,myimage) " +
                                "VALUES('" + Escape(model.CustomerName) + "','" + Escape(model.Name) + "','" + Escape(model.Cratedate) + "','" + model.Myamount + "',?imageByte)";
                SqlCmd.Connection = dbc.GetConn();
                mySqlTransaction = dbc.CreateTransaction();
                SqlCmd.CommandText = sqlstr;

                SqlCmd.CommandType = CommandType.Text;
                SqlCmd.Parameters.Add(new MySqlParameter("?imageByte", MySqlDbType.Blob)).Value = model.Myimage;
                count = SqlCmd.ExecuteNonQuery();
                SqlCmd.Dispose();
                mySqlTransaction.Commit();
                dbc.Close();
            }
            catch
            {
                mySqlTransaction?.Rollback();
                dbc.Close();
            }
            return count;
        }
        /// <summary>
        /// 分页查找
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable Select(UnRateModel model, int pageindex, int pagesize)
        {
            StringBuilder sqlstr = new StringBuilder();
            // The seed is (pageindex - 1) * pagesize. With pageindex 2 and pagesize 10 it is 10,
            // so rows are numbered 11 to 20, and LIMIT 10,10 skips the first page. @rowNO and
            // @rowNo are one variable because MySQL user variable names ignore case. SELECT * also
            // brings along the single column of the seeding subquery b.
            sqlstr.Append("SELECT *,(@rowNO := @rowNo+1) AS serialnumber FROM tab_unrate,(select @rowNO :="+ ((pageindex - 1) * pagesize) + ") b  WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.CustomerName))
            {
                sqlstr.Append("AND customerName LIKE '%" + Escape(model.CustomerName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Name))
            {
                sqlstr.Append("AND name LIKE '%" + Escape(model.Name) + "%'");
            }
            // cratedate is compared as text with LIKE, so any part of the stored value matches.
            if (!string.IsNullOrEmpty(model.Cratedate))
            {
                sqlstr.Append("AND cratedate  LIKE '%" + Escape(model.Cratedate) + "%'");
            }
            // The highest unrate_pk comes first, before LIMIT takes the page.
            sqlstr.Append(" ORDER BY unrate_pk DESC");
            sqlstr.Append(" LIMIT " +( (pageindex - 1) * pagesize) + "," + pagesize);

            return dbc.Table(sqlstr.ToString());
        }
        /// <summary>
        /// 查找总数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int SelectDataCount(UnRateModel model)
        {
            StringBuilder sqlstr = new StringBuilder();
            // Applies the same three filters as Select so the total matches the rows that Select
            // pages through.
            sqlstr.Append("SELECT COUNT(*) FROM tab_unrate WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.CustomerName))
            {
                sqlstr.Append("AND customerName LIKE '%" + Escape(model.CustomerName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Name))
            {
                sqlstr.Append("AND name LIKE '%" + Escape(model.Name) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Cratedate))
            {
                sqlstr.Append("AND cratedate  LIKE '%" + Escape(model.Cratedate) + "%'");
            }
            MySqlCommand SqlCmd = new MySqlCommand();

            SqlCmd.Connection = dbc.GetConn();
            SqlCmd.CommandText = sqlstr.ToString();
            // ExecuteScalar returns COUNT(*) as an object, and Convert.ToInt32 turns it into the
            // returned int.
            object count = SqlCmd.ExecuteScalar();

            dbc.Close();

            return Convert.ToInt32(count);
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int delete(UnRateModel model)
        {
            int count = 0;

            MySqlTransaction mySqlTransaction = null;
            try
            {
                // Removes the row with this unrate_pk. count is 0 when no row has that key or the
                // delete did not run.
                string sqlstr = "DELETE FROM tab_unrate WHERE unrate_pk='" + model.Unrate_pk + "'";

                MySqlCommand SqlCmd = new MySqlCommand();
                SqlCmd.Connection = dbc.GetConn();
                mySqlTransaction = dbc.CreateTransaction();

                SqlCmd.CommandText = sqlstr;
                count = SqlCmd.ExecuteNonQuery();

                mySqlTransaction.Commit();
                dbc.Close();
            }
            catch
            {
                mySqlTransaction?.Rollback();
                dbc.Close();
            }
            return count;
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Updata(UnRateModel model)
        {
            int count = 0;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                MySqlCommand SqlCmd = new MySqlCommand();
                // Overwrites every column including myimage. The model must carry the current
                // image even when only text fields change; otherwise the stored picture is
                // replaced by whatever Myimage holds.
                string sqlstr = "UPDATE tab_unrate SET customerName='" + Escape(model.CustomerName) + "',name='" + Escape(model.Name) + "',cratedate='" + Escape(model.Cratedate) + "',myamount='" + model.Myamount + "',myimage=?imageByte  WHERE unrate_pk='" + model.Unrate_pk + "'";

                SqlCmd.Connection = dbc.GetConn();
                mySqlTransaction = dbc.CreateTransaction();

                SqlCmd.CommandText = sqlstr;

                SqlCmd.CommandType = CommandType.Text;
                // The parameter name matches the ?imageByte placeholder in the UPDATE text.
                SqlCmd.Parameters.Add(new MySqlParameter("?imageByte", MySqlDbType.Blob)).Value = model.Myimage;
                count = SqlCmd.ExecuteNonQuery();

                mySqlTransaction.Commit();
                SqlCmd.Dispose();
                dbc.Close();
            }
            catch
            {
                mySqlTransaction?.Rollback();
                dbc.Close();
            }
            return count;
        }
        /// <summary>
        /// 通过客户名和月份查询
        /// </summary>
        /// <param name="customerName"></param>
        /// <param name="cratedate"></param>
        /// <returns></returns>
        public DataTable SelectdateAndCname(String customerName, String cratedate)
        {
            // Both conditions are exact matches, not LIKE.
            string sqlstr= "select * from tab_unrate where customerName='" + Escape(customerName) + "' and  cratedate='" + Escape(cratedate) + "'";
         // Returns every record for that customer and date, which may be more than one row.
         return dbc.Table(sqlstr);
        }
        /// <summary>
        /// 根据id查找
        /// </summary>
        /// <returns></returns>
        public DataTable selectByid(int unrate_pk)
        {
            // unrate_pk is an int, so the literal holds only digits. The result is empty when no
            // record has that key.
            string sqlstr ="select * from tab_unrate where unrate_pk='" + unrate_pk + "'";
            return dbc.Table(sqlstr);
        }
    }
}
