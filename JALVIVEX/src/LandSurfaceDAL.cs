/*
 * Stores and reads pictures in tab_landsurface, where each row holds a name, a path and the image
 * bytes in myimage. Insert escapes the name and path into the SQL text and binds the bytes as the
 * Blob parameter ?imageByte. deleteById and SelectById address rows by picture_pk, and Select
 * returns the whole table. The two writes run in a transaction begun through the shared dbc. Their
 * finally blocks dispose the command and close the connection whether or not the statement
 * succeeds.
 */
using System;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Data;
using VelvaTro;

namespace JALVIVEX
{
    public class LandSurfaceDAL
    {
        DataConnection dbc;
        public LandSurfaceDAL()
        {
            dbc = new DataConnection();
        }

        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// 插入图标
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(LandSurfaceModel model)
        {
            int count = 0;
            MySqlCommand SqlCmd = null;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                SqlCmd = new MySqlCommand();
                string sqlstr = "INSERT INTO tab_landsurface (pictureName,picturePath,myimage) " +
                                "VALUES('" + Escape(model.PictureName) + "','" + Escape(model.PicturePath) + "',?imageByte)";
                SqlCmd.Connection = dbc.GetConn();
                mySqlTransaction = dbc.CreateTransaction();

                SqlCmd.CommandText = sqlstr;

                SqlCmd.CommandType = CommandType.Text;
                // The image bytes are bound as a Blob parameter instead of being written into the
                // SQL string, so the binary value reaches MySQL unchanged. The name ?imageByte
                // must match the placeholder in the INSERT text.
                SqlCmd.Parameters.Add(new MySqlParameter("?imageByte", MySqlDbType.Blob)).Value = model.ImageByte;
                count = SqlCmd.ExecuteNonQuery();
                mySqlTransaction.Commit();
            }
            catch
            {
                // The null-conditional call covers a failure before CreateTransaction has produced
                // a transaction.
                mySqlTransaction?.Rollback();
            }
            finally
            {
                //关闭、释放资源
                SqlCmd.Dispose();
                dbc.Close();
            }
            return count;
        }
        /// <summary>
        /// 查询图标
        /// </summary>
        /// <returns></returns>
        public DataTable Select()
        {
            // Returns every row, including each picture's full byte content in myimage.
            string sqlstr = "select * from tab_landsurface ";
            return dbc.Table(sqlstr);
        }
        /// <summary>
        /// 根据ID删除图表
        /// </summary>
        /// <param name="picture_pk"></param>
        /// <returns></returns>
        public int deleteById(int picture_pk)
        {
            int count = 0;
            MySqlCommand SqlCmd = null;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                // picture_pk is an int, so the quoted literal holds only digits, which MySQL
                // compares with the key column.
                string sqlstr = "DELETE FROM tab_landsurface WHERE picture_pk='" + picture_pk + "'";
                SqlCmd = new MySqlCommand();
                SqlCmd.CommandText = sqlstr;
                SqlCmd.Connection = dbc.GetConn();
                mySqlTransaction = dbc.CreateTransaction();
                // Here the command text and connection are set before the transaction begins.
                // count is 0 when no row has that key.
                count = SqlCmd.ExecuteNonQuery();
                mySqlTransaction.Commit();
            }
            catch
            {
                mySqlTransaction?.Rollback();
            }
            finally
            {
                //关闭、释放资源
                SqlCmd.Dispose();
                dbc.Close();
            }
            return count;
        }

        /// <summary>
        /// 根据ID查询图表
        /// </summary>
        /// <param name="picture_pk"></param>
        /// <returns></returns>
        public DataTable SelectById(int picture_pk)
        {
            // Returns the row with this picture_pk, or an empty table when the key does not exist.
            string sqlstr = "select * from tab_landsurface WHERE picture_pk='" + picture_pk + "'";
         return dbc.Table(sqlstr);
        }
    }
}
