/*
 * Reads and writes stock-move records in the tab_movestock table through a shared DataConnection.
 * Listing depends on state set beforehand: a caller fills model with filter values and sets
 * pageindex and pagesize, then calls Select. GetTotalCount applies the same filters without
 * paging, so its count matches the rows Select can list. Add, Update and Delete each run one
 * statement inside a transaction. They commit and return 1 when a row changed, and roll back and
 * return 2 otherwise. GetTheLastFourNumber and findBytime look up records by date, and UpdateState
 * marks every record with a given number as finished.
 */
using System;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
namespace JALVIVEX
{
    public class MoveStockDAL
    {
        /// <summary>
        /// Used by every method except Updata. The methods close it when done, so the same instance
        /// is reused from call to call.
        /// </summary>
        DataConnection dc;
        /// <summary>
        /// Holds the filter values read by Select and GetTotalCount. A null or empty field adds no
        /// condition.
        /// </summary>
        public VelvaTro.MoveStockModel model = new VelvaTro.MoveStockModel();
        public int pageindex = 0;
        /// <summary>
        /// A value of 999 makes Select return all matching rows with no LIMIT clause.
        /// </summary>
        public int pagesize = 0;

        /// <summary>
        /// 初始化DataConnection类
        /// </summary>
        public MoveStockDAL()
        {
            dc = new DataConnection();
        }
        /// <summary>
        /// Inserts one record with every value passed through DataConnection.Escape. Returns 1
        /// after a commit when the insert affected a row, otherwise 2 after a rollback.
        /// </summary>
        public int Add(VelvaTro.MoveStockModel moveStockModel)
        {
            MySqlTransaction tran = null;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO tab_movestock ");
            strSql.Append("(movestock_number,fk_staff_pk,movestock_date,movestock_bz,movestock_state) ");
            strSql.Append(" VALUES ");
            strSql.Append("('" + DataConnection.Escape(moveStockModel.movestock_number) + "','" + DataConnection.Escape(moveStockModel.fk_staff_pk) + "','" + DataConnection.Escape(moveStockModel.movestock_date) + "','" + DataConnection.Escape(moveStockModel.movestock_bz) + "','" + DataConnection.Escape(moveStockModel.movestock_state) + "')");

            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandText = strSql.ToString();
            cmd.Connection = dc.GetConn();
            // The command takes its connection from dc before the transaction is opened on dc. On
            // both branches the command is disposed and then dc is closed.
            tran = dc.CreateTransaction();
            int rowAffected = dc.ExecuteNonQuery(cmd, tran);
            if (rowAffected > 0)
            {
                tran.Commit();
                cmd.Dispose();
                dc.Close();
                return 1;
            }
            else
            {
                tran.Rollback();
                cmd.Dispose();
                dc.Close();
                return 2;
            }
        }


        public DataTable Select()
        {
            StringBuilder strSql = new StringBuilder();
            // The user variable @rowNO starts at the number of rows on earlier pages, so
            // serialnumber continues across pages. For example, pageindex 3 with pagesize 10
            // starts it at 20, and the first row gets 21.
            strSql.Append("SELECT movestock_pk,movestock_number,fk_staff_pk,movestock_date,movestock_bz," +
               "(@rowNO := @rowNo+1) " +
               "AS serialnumber FROM tab_movestock,(select @rowNO :=" + (pageindex - 1) * pagesize + ") b " +
               "WHERE 1=1 ");
            // The staff key and the number match as substrings, while the date must match exactly
            // as text.
            if (!string.IsNullOrEmpty(model.fk_staff_pk))
            {
                strSql.Append("AND fk_staff_pk LIKE '%" + DataConnection.Escape(model.fk_staff_pk) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.movestock_number))
            {
                strSql.Append("AND movestock_number LIKE '%" + DataConnection.Escape(model.movestock_number) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.movestock_date))
            {
                strSql.Append("AND movestock_date ='" + DataConnection.Escape(model.movestock_date) + "' ");
            }
            strSql.Append("order by  movestock_number desc ");
            if (pagesize != 999)
            {
                // pageindex is one-based. A pageindex of 0 gives a negative offset, which MySQL
                // rejects, and Table passes the error on.
                strSql.Append("LIMIT " + (pageindex - 1) * pagesize + "," + pagesize);
            }
            return dc.Table(strSql.ToString());
        }
        /// <summary>
        /// Overwrites every editable column of the row whose movestock_pk matches. Returns 1 when a
        /// row changed, otherwise 2 after a rollback.
        /// </summary>
        public int Update(VelvaTro.MoveStockModel moveStockModel)
        {
            MySqlTransaction tran = null;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("UPDATE tab_movestock ");
            strSql.Append("SET movestock_number='" + DataConnection.Escape(moveStockModel.movestock_number) + "',fk_staff_pk='" + DataConnection.Escape(moveStockModel.fk_staff_pk) + "',"
                + "movestock_date='" + DataConnection.Escape(moveStockModel.movestock_date) + "',movestock_bz='" + DataConnection.Escape(moveStockModel.movestock_bz) 
                +"',movestock_state='" + DataConnection.Escape(moveStockModel.movestock_state) + "' ");
            strSql.Append("WHERE movestock_pk='" + DataConnection.Escape(moveStockModel.movestock_pk)+"'");

            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandText = strSql.ToString();
            cmd.Connection = dc.GetConn();
            tran = dc.CreateTransaction();
            int rowAffected = dc.ExecuteNonQuery(cmd, tran);
            if (rowAffected > 0)
            {
                tran.Commit();
                cmd.Dispose();
                dc.Close();
                return 1;
            }
            else
            {
                tran.Rollback();
                cmd.Dispose();
                dc.Close();
                return 2;
            }
        }
        public int Delete(string pk)
        {
            MySqlTransaction tran = null;
            MySqlCommand cmd = new MySqlCommand();
            string[] keys = pk.Split(',');
            string[] names = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                names[i] = "@pk" + i;
                cmd.Parameters.AddWithValue(names[i], keys[i].Trim().Trim('\'', '"'));
            }
            string sql = "DELETE FROM tab_movestock WHERE movestock_pk IN (" + string.Join(",", names) + ")";//in是用来列举数据例如：movestock pk IN(“1”,”3”,”4”）
            cmd.CommandText = sql;
            cmd.Connection = dc.GetConn();
            tran = dc.CreateTransaction();
            int rowAffected = dc.ExecuteNonQuery(cmd, tran);
            if (rowAffected > 0)
            {
                tran.Commit();
                cmd.Dispose();
                dc.Close();
                return 1;
            }
            else
            {
                tran.Rollback();
                cmd.Dispose();
                dc.Close();
                return 2;
            }
        }
        /// <summary>
        /// Applies the same three filters as Select but no paging, so the result is the number of
        /// rows Select could list across all pages.
        /// </summary>
        public int GetTotalCount()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT COUNT(*) FROM tab_movestock WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.fk_staff_pk))
            {
                strSql.Append("AND fk_staff_pk LIKE '%" + DataConnection.Escape(model.fk_staff_pk) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.movestock_number))
            {
                strSql.Append("AND movestock_number LIKE '%" + DataConnection.Escape(model.movestock_number) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.movestock_date))
            {
                strSql.Append("AND movestock_date ='" + DataConnection.Escape(model.movestock_date) + "' ");
            }


            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dc.GetConn();
            cmd.CommandText = strSql.ToString();
            Object count = cmd.ExecuteScalar();
            dc.Close();
            return Convert.ToInt32(count);
        }
        /// <summary>
        /// Parses characters 10 to 13 (zero-based) of the highest movestock_number dated today and
        /// returns that number, or 0 when no record has today's date.
        /// </summary>
        public int GetTheLastFourNumber()
        {
            // Today's date is formatted as yyyy-MM-dd, so the query only matches dates stored in
            // that text form.
            string sql = "SELECT movestock_number FROM tab_movestock WHERE movestock_date ='"+ string.Format("{0:yyyy-MM-dd}",DateTime.Now) + "' ORDER BY movestock_number DESC ";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dc.GetConn();
            cmd.CommandText = sql;
            // ExecuteScalar returns the first column of the first row. Under the descending order,
            // that is today's highest number.
            Object result = cmd.ExecuteScalar();
            cmd.Dispose();
            dc.Close();
            if (result == null || (result == DBNull.Value))
            {
                return 0;
            }
            else
            {
                String movestocknumber = result.ToString();
                // A value such as "ABCDEFGHIJ0042" yields "0042" and so 42. A value shorter than
                // 14 characters makes Substring throw ArgumentOutOfRangeException.
                movestocknumber = movestocknumber.Substring(10, 4);
                return Convert.ToInt32(movestocknumber);
            }
        }
        /// <summary>
        ///  更新数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int Updata(DataTable dt)
        {
            DataConnection dc = new DataConnection();
            dt.TableName = "tab_movestock";
            string sql_string = "select * from tab_movestock";
            //生成命令对象
            MySqlCommand cmd = new MySqlCommand();
            cmd.CommandText = sql_string;
            //生成数据适配器对象
            MySqlDataAdapter da = new MySqlDataAdapter("select * from tab_movestock", dc.conn);
            //使数据适配器对象与表结构吻合
            MySqlCommandBuilder builder = new MySqlCommandBuilder(da);
            try
            {
                da.Update(dt);
                return 1;
            }
            catch
            {
                return 0;
            }
            finally
            {
                dc.conn.Close();
            }
        }

        /// <summary>
        /// 改变货品移库状态
        /// </summary>
        /// <param name="movestock_number"></param>
        /// <returns></returns>
        public int UpdateState(string movestock_number)
        {
            int result = 0;
            MySqlCommand cmd = null;
            MySqlTransaction tran = null;
            try
            {
                string sql = "UPDATE tab_movestock SET movestock_state='已完成' WHERE movestock_number='" + DataConnection.Escape(movestock_number) + "'";
                cmd = new MySqlCommand();
                cmd.CommandText = sql;
                cmd.Connection = dc.GetConn();
                tran = dc.CreateTransaction();
                result = cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch
            {
                // The null check covers a failure that happens before the transaction was created.
                tran?.Rollback();
            }
            finally
            {
                cmd.Dispose();
                dc.Close();
            }
            return result;
        }

        /// <summary>
        /// 查询该条移库编号
        /// </summary>
        /// <returns></returns>
        public DataTable SelectALLMovestocknum()
        {
            string sql = "SELECT movestock_number FROM tab_movestock ORDER BY movestock_number DESC";
            return dc.Table(sql);
        }

        /// <summary>
        ///根据日期判断微有多少数据
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public int findBytime(string dateTime)
        {
            string sql = "select count(*) from tab_movestock where movestock_date='" + DataConnection.Escape(dateTime) + "'";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dc.GetConn();
            cmd.CommandText = sql;
            Object count = cmd.ExecuteScalar();
            cmd.Dispose();
            dc.Close();
            return Convert.ToInt32(count);
        }
    }
}
