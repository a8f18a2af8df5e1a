/*
 * Stores and searches backup records in tab_databasebackup through one DataConnection per
 * instance. Insert writes a single row inside a transaction. Select returns one page of rows
 * filtered by file name and backup date, and SelectDataCount applies the same two filters to give
 * the total for paging. Every value passes through Escape before it is concatenated into SQL, and
 * the methods that call GetConn close the connection with Close before returning.
 */
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Text;
using System.Data;
using VelvaTro;

namespace JALVIVEX
{
  public class DataBaseBackupDAL
    {
        /// <summary>
        /// Created by the constructor and exposed through Model; Insert, Select and SelectDataCount
        /// read their own model parameter instead.
        /// </summary>
        private DataBaseBackupModel model;
        //属性定义
        public DataBaseBackupModel Model
        {
            get { return model; }
            set { model = value; }
        }
        private DataConnection dbc = new DataConnection();//连接数据库实例化对象
        public DataBaseBackupDAL()
        {
            model = new DataBaseBackupModel();//赋值
        }

        //转义拼入SQL语句的值
        private static string Escape(object value)
        {
            // Convert.ToString turns null into an empty string, so an unset field is stored as ''.
            // EscapeString then escapes quotes and backslashes, so a quote inside a value does not
            // end the surrounding literal.
            return MySqlHelper.EscapeString(Convert.ToString(value));
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(DataBaseBackupModel model)
        {
            // Stays 0 if the failure happens before ExecuteNonQuery returns; otherwise it holds
            // the affected row count, which is 1 for this single-row insert.
            int count = 0;//初始值
            MySqlTransaction ts = null;
            try
            {
                string sql = "INSERT INTO tab_databasebackup(filename,filepath,backup_date) VALUES('" + Escape(model.FileName) + "','" + Escape(model.FilePath) + "','" + Escape(model.Backup_date) + "')";
                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                ts = dbc.CreateTransaction();
                cmd.CommandText = sql;
                count = cmd.ExecuteNonQuery();
                ts.Commit();
                dbc.Close();
            }
            catch
            {
                // ts is still null if GetConn or CreateTransaction threw, hence the
                // null-conditional Rollback.
                ts?.Rollback();
                dbc.Close();
            }
            return count;
        }
     
        /// <summary>
        /// 通过多条件查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable Select(DataBaseBackupModel model, int pageindex, int pagesize)
        {
            StringBuilder sb = new StringBuilder();
            // The derived table b seeds the user variable with the page offset, so serialnumber
            // continues across pages: pageindex 3 with pagesize 10 seeds 20, and the rows are
            // numbered 21 to 30. MySQL user variable names ignore case, so @rowNO and @rowNo are
            // one variable.
            sb.Append("SELECT *,(@rowNO := @rowNo+1) as serialnumber FROM tab_databasebackup,(select @rowNO :=" + ((pageindex - 1) * pagesize) + ") b WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.FileName))
            {
                sb.Append("AND fileName LIKE '%" + Escape(model.FileName) + "%'");
            }
                 
           if (!string.IsNullOrEmpty(model.Backup_date))
            {
                sb.Append("AND Backup_date LIKE '%" + Escape(model.Backup_date) + "%'");
            }
            // pageindex is 1-based, so pageindex 1 gives LIMIT 0,pagesize.
            sb.Append(" LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);//分页
            return dbc.Table(sb.ToString());
        }
        /// <summary>
        /// 通过多条件查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int SelectDataCount(DataBaseBackupModel model)
        {
            StringBuilder sb = new StringBuilder();
            // These filters must stay identical to Select's so the count matches the rows that
            // Select pages through.
            sb.Append("SELECT count(*) FROM tab_databasebackup WHERE 1=1 ");
            MySqlCommand cmd;
            if (!string.IsNullOrEmpty(model.FileName))
            {
                sb.Append("AND fileName LIKE '%" + Escape(model.FileName) + "%'");
            }
            if (!string.IsNullOrEmpty(model.Backup_date))
            {
                sb.Append("AND Backup_date LIKE '%" + Escape(model.Backup_date) + "%'");
            }
            cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sb.ToString();
            object count = cmd.ExecuteScalar();//是select语句试用
            dbc.Close();
            // count(*) always returns one row, so the scalar is a number, which is 0 when nothing
            // matches.
            return Convert.ToInt32(count);
        }//方法结束
        
    }//类结束
}//命名空间
