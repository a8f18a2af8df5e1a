/*
 * Builds one MySQL connection from host, user, password, database and port values read from
 * IPConfig.INI, and lets the data-access classes share it. GetConn opens the connection when it is
 * not already open, and a caller must call it before CreateTransaction. Table, Close and the
 * failure path of ExecuteNonQuery close the connection again, so each call sequence works within a
 * single open/close cycle. Escape prepares values that callers place inside single-quoted SQL
 * literals.
 */
using System;
using System.Data;
using MySql.Data.Common;
using MySql.Data.MySqlClient;
using System.Data.Odbc;
namespace JALVIVEX
{
    /// <summary>
    /// 数据库公共类
    /// </summary>
    public class DataConnection
    {
        /// <summary>
        /// Public, so callers such as data adapters can take the connection object directly.
        /// </summary>
        public MySqlConnection conn = null;
        /// <summary>
        /// The configuration file is resolved against the current working directory, not the
        /// executable's folder.
        /// </summary>
        private static string compath = System.Environment.CurrentDirectory + "\\IPConfig.INI";
        /// <summary>
        /// Static field initializers run before instance fields, so compath is already set when
        /// this reader is built.
        /// </summary>
        IniFiles inf = new IniFiles(compath);
        public DataConnection()
        {
            // Each setting is read from a section and a key that share the same name.
            string ip = inf.ReadString("IP", "IP", "");
            string user = inf.ReadString("User", "User", "");
            string mima = inf.ReadString("Password", "Password", "");
            string database = inf.ReadString("DBName", "DBName", "");
            string port = inf.ReadString("Port", "Port", "");
            // Allow User Variables=True lets queries use session variables such as @rowNO; without
            // it the connector treats them as missing parameters.
            string conStr = "Data Source=" + ip + ";User ID=" + user + ";" +
                    "Password=" + mima + ";Database=" + database + ";port=" + port + ";Allow User Variables=True";
            conn = new MySqlConnection(conStr);

        }

        /// <summary>
        /// 返回连接对象
        /// </summary>
        /// <returns></returns>
        public MySqlConnection GetConn()
        {
            //如果连接对象已打开
            if (conn.State == ConnectionState.Open)
            {
                //do nothing
            }
            else//连接未打开
            {
                // Opening a connection that is already open throws, which is why the state is
                // checked first.
                conn.Open();//打开连接
            }

            return conn;//返回打开后的连接对象
        }
        /// <summary>
         /// 返回数据集
        /// </summary>
        /// <param name="sql_string"></param>
        /// <returns></returns>
        public DataTable Table(string sql_string)
        {
            try
            {
                MySqlDataAdapter adapter = new MySqlDataAdapter(sql_string, conn);//构造数据适配器
                DataSet set = new DataSet();//定义数据集
                // Fill opens a closed connection itself, so Table works whether or not GetConn ran
                // first.
                adapter.Fill(set); //用数据适配器将数据填充至数据集
                // A statement that returns no result set leaves the DataSet empty, so this index
                // throws and the catch closes the connection.
                DataTable table = set.Tables[0];//定义数据表
                this.Close();
                return table;//返回数据集
            }
            catch
            {
                this.Close();
                // A bare throw keeps the original stack trace.
                throw;
            }

        }
        /// <summary>
        /// 申明事务
        /// </summary>
        /// <returns></returns>
        public MySqlTransaction CreateTransaction()
        {
            // Needs the connection already opened by GetConn.
            return conn.BeginTransaction();
        }
        public void Close()
        {
            conn.Close();
        }
        /// <summary>
        /// 在事务中执行命令；失败时回滚事务、释放命令、关闭连接，再抛出异常
        /// </summary>
        public int ExecuteNonQuery(MySqlCommand cmd, MySqlTransaction tran)
        {
            try
            {
                return cmd.ExecuteNonQuery();
            }
            catch
            {
                // The transaction is finished here, so callers must not commit or roll it back
                // after this method throws.
                tran.Rollback();
                cmd.Dispose();
                Close();
                throw;
            }
        }
        /// <summary>
        /// 转义SQL字符串中的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string Escape(object value)
        {
            // A null value becomes an empty string. Any other value is converted with ToString and
            // escaped for use between single quotes.
            return value == null ? "" : MySqlHelper.EscapeString(value.ToString());
        }
    }
}
