/*
 * Stores and looks up the goods lines of stock-move orders in tab_movestock_goods. Each line holds
 * a goods number, a count, a source and a target location, and a status flag. AddGoods,
 * UpdateGoods and Delete run through DataConnection's transaction helper and return 1 when a row
 * changed and 2 otherwise. The paged Select and GetTotalCount share one set of filters so a page
 * and its total agree. UpdateGoods and SelectGoods read the public model field instead of an
 * argument, so the caller fills that field first, while AddGoods, Select and GetTotalCount take
 * their own MoveStockGoods.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using VelvaTro;

namespace JALVIVEX
{
    public class MoveStockGoodsDAL
    {
        /// <summary>
        /// 移动库存商品的信息
        /// </summary>
        public MoveStockGoods model = new MoveStockGoods();

        public int pageindex;//当前页数
        public int pagesize;//每页显示的记录数
        /// <summary>
        /// Shared by every method except Updata(DataTable), which creates its own DataConnection.
        /// </summary>
        DataConnection dc;
        public MoveStockGoodsDAL()
        {
            dc = new DataConnection();//营造构造函数
        }

        /// <summary>
        /// 执行带参数的查询
        /// </summary>
        /// <param name="myCommand">查询命令</param>
        /// <returns></returns>
        private DataTable Table(MySqlCommand myCommand)
        {
            // Fills a DataTable on dc's connection. The finally block disposes the adapter and the
            // command and closes the connection even when Fill throws.
            var dt = new DataTable();
            myCommand.Connection = dc.GetConn();
            var oda = new MySqlDataAdapter(myCommand);
            try
            {
                oda.Fill(dt);
            }
            finally
            {
                oda.Dispose();
                myCommand.Dispose();
                dc.Close();
            }
            return dt;
        }

        /// <summary>
        /// 参数值，null按空字符串处理
        /// </summary>
        private static string ParamValue(object value)
        {
            // Null becomes an empty string instead of DBNull, so a missing id matches only rows
            // whose column holds empty text.
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// 插入移库数据到数据库
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int AddGoods(MoveStockGoods model)
        {
            MySqlTransaction myTrans = null;
            var sb = new StringBuilder();
            sb.Append("INSERT INTO tab_movestock_goods ");
            sb.Append("(fk_movestock_pk,fk_goodsnub,fk_goods_pk,movestock_goods_count,fk_srclocation_pk,fk_tarlocation_pk,movestock_goods_flag) ");
            sb.Append(" VALUES ");
            sb.Append("(@fk_movestock_pk,@fk_goodsnub,@fk_goodsnub,@movestock_goods_count,@fk_srclocation_pk,@fk_tarlocation_pk,@movestock_goods_flag)");
            var myCommand = new MySqlCommand();
            myCommand.CommandText = sb.ToString();
            myCommand.Parameters.AddWithValue("@fk_movestock_pk", ParamValue(model.Fk_movestock_pk));
            // The model's Fk_goods_pk is stored in columns fk_goodsnub and fk_goods_pk.
            myCommand.Parameters.AddWithValue("@fk_goodsnub", ParamValue(model.Fk_goods_pk));
            // Movestock_goods_nub feeds the movestock_goods_count column.
            myCommand.Parameters.AddWithValue("@movestock_goods_count", ParamValue(model.Movestock_goods_nub));
            myCommand.Parameters.AddWithValue("@fk_srclocation_pk", ParamValue(model.Oldstock));
            myCommand.Parameters.AddWithValue("@fk_tarlocation_pk", ParamValue(model.Newstock));
            myCommand.Parameters.AddWithValue("@movestock_goods_flag", ParamValue(model.Movestock_goods_flag));
            myCommand.Connection = dc.GetConn();
            myTrans = dc.CreateTransaction();
            // A positive row count commits and returns 1, and a count of 0 rolls back and returns
            // 2, so callers test for 1 rather than for nonzero.
            if (dc.ExecuteNonQuery(myCommand, myTrans) > 0)
            {
                myTrans.Commit();
                myCommand.Dispose();
                dc.Close();
                return 1;
            }
            else
            {
                myTrans.Rollback();
                myCommand.Dispose();
                dc.Close();
                return 2;
            }
        }
        /// <summary>
        /// 更改移库数据到数据库
        /// </summary>
        /// <returns></returns>
        public int UpdateGoods()
        {
            // Reads the model field, so model.Movestock_goods_pk and the new values must be set
            // before the call.
            MySqlTransaction myTrans = null;
            var sb = new StringBuilder();
            sb.Append("UPDATE tab_movestock_goods ");
            // fk_goodsnub and fk_goods_pk both receive Fk_goods_pk, which keeps them equal as
            // AddGoods writes them. movestock_goods_flag and fk_movestock_pk are not changed.
            sb.Append("SET fk_goodsnub=@fk_goodsnub,movestock_goods_count=@movestock_goods_count,fk_srclocation_pk=@fk_srclocation_pk,fk_tarlocation_pk=@fk_tarlocation_pk,fk_goods_pk=@fk_goods_pk ");
            sb.Append("WHERE movestock_goods_pk=@movestock_goods_pk");
            var myCommand = new MySqlCommand();
            myCommand.CommandText = sb.ToString();
            myCommand.Parameters.AddWithValue("@fk_goodsnub", ParamValue(model.Fk_goods_pk));
            myCommand.Parameters.AddWithValue("@movestock_goods_count", ParamValue(model.Movestock_goods_nub));
            myCommand.Parameters.AddWithValue("@fk_srclocation_pk", ParamValue(model.Oldstock));
            myCommand.Parameters.AddWithValue("@fk_tarlocation_pk", ParamValue(model.Newstock));
            myCommand.Parameters.AddWithValue("@fk_goods_pk", ParamValue(model.Fk_goods_pk));
            myCommand.Parameters.AddWithValue("@movestock_goods_pk", ParamValue(model.Movestock_goods_pk));
            myCommand.Connection = dc.GetConn();
            myTrans = dc.CreateTransaction();
            // Returns 1 when the line with Movestock_goods_pk was updated, and 2 after a rollback
            // when no row matched.
            if (dc.ExecuteNonQuery(myCommand, myTrans) > 0)
            {
                myTrans.Commit();
                myCommand.Dispose();
                dc.Close();
                return 1;
            }
            else
            {
                myTrans.Rollback();
                myCommand.Dispose();
                dc.Close();
                return 2;
            }
        }

        /// <summary>
        /// 提取各种方法的数据集合
        /// </summary>
        /// <param name="pageindex">当前页数</param>
        /// <param name="pagesize">每页的记录数</param>
        /// <returns></returns>
        public DataTable Select(MoveStockGoods model, int pageindex, int pagesize)
        {
            var myCommand = new MySqlCommand();
            var sb = new StringBuilder();
            // WHERE 1=1 lets every optional filter begin with AND. Goods number, order and source
            // location match as substrings; target location and flag must match exactly.
            sb.Append("SELECT * FROM tab_movestock_goods WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sb.Append("AND fk_goodsnub  LIKE CONCAT('%',@fk_goodsnub,'%') ");
                myCommand.Parameters.AddWithValue("@fk_goodsnub", model.Fk_goods_pk);
            }

            if (!string.IsNullOrEmpty(model.Fk_movestock_pk))
            {
                sb.Append("AND fk_movestock_pk  LIKE CONCAT('%',@fk_movestock_pk,'%') ");
                myCommand.Parameters.AddWithValue("@fk_movestock_pk", model.Fk_movestock_pk);
            }

            if (!string.IsNullOrEmpty(model.Oldstock))
            {
                sb.Append("AND fk_srclocation_pk LIKE CONCAT('%',@fk_srclocation_pk,'%') ");
                myCommand.Parameters.AddWithValue("@fk_srclocation_pk", model.Oldstock);
            }

            if (!string.IsNullOrEmpty(model.Newstock))
            {
                sb.Append("AND fk_tarlocation_pk=@fk_tarlocation_pk ");
                myCommand.Parameters.AddWithValue("@fk_tarlocation_pk", model.Newstock);
            }

            if (!string.IsNullOrEmpty(model.Movestock_goods_flag))
            {
                sb.Append("AND movestock_goods_flag=@movestock_goods_flag ");
                myCommand.Parameters.AddWithValue("@movestock_goods_flag", model.Movestock_goods_flag);
            }

            // Rows sort by flag descending, then by order id descending. With pagesize 20,
            // pageindex 2 gives LIMIT 20,20, which is rows 21 to 40.
            sb.Append("ORDER BY movestock_goods_flag DESC,Fk_movestock_pk DESC " +
                      " LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);

            myCommand.CommandText = sb.ToString();
            return Table(myCommand);
        }
        /// <summary>
        /// 提取指定的移库商品数据
        /// </summary>
        /// <param name="movestockid"></param>
        /// <returns></returns>
        public DataTable SelectGoods(string movestockid)
        {
            var myCommand = new MySqlCommand();
            var sb = new StringBuilder();
            // Optional filters come from the model field and all match exactly. The order id is
            // always required and is appended last.
            sb.Append("SELECT * FROM tab_movestock_goods WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sb.Append("AND fk_goods_pk=@fk_goods_pk ");
                myCommand.Parameters.AddWithValue("@fk_goods_pk", model.Fk_goods_pk);
            }
            if (!string.IsNullOrEmpty(model.Id))
            {
                sb.Append("AND Id =@id ");
                myCommand.Parameters.AddWithValue("@id", model.Id);
            }
            if (!string.IsNullOrEmpty(model.Oldstock))
            {
                sb.Append("AND fk_srclocation_pk=@fk_srclocation_pk ");
                myCommand.Parameters.AddWithValue("@fk_srclocation_pk", model.Oldstock);
            }
            if (!string.IsNullOrEmpty(model.Newstock))
            {
                sb.Append("AND fk_tarlocation_pk=@fk_tarlocation_pk ");
                myCommand.Parameters.AddWithValue("@fk_tarlocation_pk", model.Newstock);
            }
            if (!string.IsNullOrEmpty(model.Movestock_goods_flag))
            {
                sb.Append("AND movestock_goods_flag=@movestock_goods_flag ");
                myCommand.Parameters.AddWithValue("@movestock_goods_flag", model.Movestock_goods_flag);
            }

            sb.Append("AND fk_movestock_pk=@fk_movestock_pk ");
            // A null movestockid is sent as empty text, so only lines with an empty order id would
            // match.
            myCommand.Parameters.AddWithValue("@fk_movestock_pk", ParamValue(movestockid));

            myCommand.CommandText = sb.ToString();
            return Table(myCommand);
        }
        /// <summary>
        /// 提取指定的移库商品数据
        /// </summary>
        /// <param name="movestockid"></param>
        /// <returns></returns>
        public DataTable SelectGoodsBrief(string movestockid)
        {
            var sb = new StringBuilder();
            // Returns five columns for every line of one order, with no paging and no ordering.
            sb.Append("SELECT fk_movestock_pk,fk_goodsnub,fk_srclocation_pk,fk_tarlocation_pk,movestock_goods_flag FROM tab_movestock_goods WHERE fk_movestock_pk =@aa ");

            var myCommand = new MySqlCommand(sb.ToString());
            myCommand.Parameters.AddWithValue("@aa", ParamValue(movestockid));
            return Table(myCommand);
        }
        /// <summary>
        /// 提取指定的移库商品数据
        /// </summary>
        /// <param name="movestockid"></param>
        /// <returns></returns>
        public DataTable SelectGoodsPage(string movestockid, int pageindex, int pagesize)
        {
            var sb = new StringBuilder();
            sb.Append("SELECT * FROM tab_movestock_goods WHERE fk_movestock_pk =@aa ");
            // No ORDER BY is given, so the split into pages follows the order MySQL returns.
            // pageindex is 1-based, as in Select.
            sb.Append("LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);

            var myCommand = new MySqlCommand(sb.ToString());
            myCommand.Parameters.AddWithValue("@aa", ParamValue(movestockid));
            return Table(myCommand);
        }
        /// <summary>
        /// 返回移库商品总数
        /// </summary>
        /// <param name="movestockid"></param>
        /// <returns></returns>
        public int GetGoodsCount(string movestockid)
        {
            var sb = new StringBuilder();
            // Counts the same rows that SelectGoodsPage pages through.
            sb.Append("SELECT count(*) FROM tab_movestock_goods WHERE fk_movestock_pk =@aa ");
            var myCommand = new MySqlCommand();
            myCommand.CommandText = sb.ToString();
            myCommand.Parameters.AddWithValue("@aa", ParamValue(movestockid));
            myCommand.Connection = dc.GetConn();
            var count = myCommand.ExecuteScalar();
            myCommand.Dispose();
            dc.Close();
            // A DBNull or null scalar maps to 0; otherwise the 64-bit count is narrowed to int.
            if ((object.Equals(count, DBNull.Value)) || (object.Equals(count, null)))
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(count);
            }

        }
        /// <summary>
        /// 删除指定移库商品
        /// </summary>
        /// <param name="goodsnum"></param>
        /// <param name="movestockid"></param>
        /// <returns></returns>
        public int Delete(string goodsnum, string movestockid)
        {
            MySqlTransaction myTrans = null;
            // && is MySQL's synonym for AND. The match uses fk_goods_pk, which AddGoods and
            // UpdateGoods fill with the same value as fk_goodsnub, and it can remove several lines
            // at once.
            string sql = "DELETE FROM tab_movestock_goods WHERE fk_goods_pk = @pk && fk_movestock_pk = @pk2 ";
            var myCommand = new MySqlCommand();
            myCommand.CommandText = sql;
            myCommand.Parameters.AddWithValue("@pk", ParamValue(goodsnum));
            myCommand.Parameters.AddWithValue("@pk2", ParamValue(movestockid));
            myCommand.Connection = dc.GetConn();
            myTrans = dc.CreateTransaction();
            // Returns 1 when at least one line was removed and 2 when nothing matched.
            if (dc.ExecuteNonQuery(myCommand, myTrans) > 0)
            {
                myTrans.Commit();
                myCommand.Dispose();
                dc.Close();
                return 1;
            }
            else
            {
                myTrans.Rollback();
                myCommand.Dispose();
                dc.Close();
                return 2;
            }
        }
        /// <summary>
        /// 删除指定移库商品
        /// </summary>
        /// <param name="movestockid"></param>
        /// <returns></returns>
        public void DeleteByMovestock(string movestockid)
        {
            MySqlCommand myCommand = null;
            MySqlTransaction myTrans = null;
            try
            {
                // Removes all lines of one order; deleting no rows is not treated as an error.
                string sql = "DELETE FROM tab_movestock_goods WHERE fk_movestock_pk = @pk2 ";
                myCommand = new MySqlCommand();
                myCommand.CommandText = sql;
                myCommand.Parameters.AddWithValue("@pk2", ParamValue(movestockid));
                myCommand.Connection = dc.GetConn();
                myTrans = dc.CreateTransaction();
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
            }
            catch
            {
                // Unlike the other writers here, this method rolls back on failure and rethrows
                // the exception to the caller.
                myTrans?.Rollback();
                throw;
            }
            finally
            {
                myCommand.Dispose();
                dc.conn.Close();
            }
        }
        /// <summary>
        /// 返回移库商品总数
        /// </summary>
        /// <returns></returns>
        public int GetTotalCount(MoveStockGoods model)
        {
            var myCommand = new MySqlCommand();
            var sb = new StringBuilder();
            // Builds exactly the WHERE clause of Select, without ORDER BY or LIMIT, so the count
            // is the total behind every page. A change to one method's filters has to be copied to
            // the other.
            sb.Append("SELECT count(*) FROM tab_movestock_goods WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sb.Append("AND fk_goodsnub  LIKE CONCAT('%',@fk_goodsnub,'%') ");
                myCommand.Parameters.AddWithValue("@fk_goodsnub", model.Fk_goods_pk);
            }

            if (!string.IsNullOrEmpty(model.Fk_movestock_pk))
            {
                sb.Append("AND fk_movestock_pk  LIKE CONCAT('%',@fk_movestock_pk,'%') ");
                myCommand.Parameters.AddWithValue("@fk_movestock_pk", model.Fk_movestock_pk);
            }

            if (!string.IsNullOrEmpty(model.Oldstock))
            {
                sb.Append("AND fk_srclocation_pk LIKE CONCAT('%',@fk_srclocation_pk,'%') ");
                myCommand.Parameters.AddWithValue("@fk_srclocation_pk", model.Oldstock);
            }

            if (!string.IsNullOrEmpty(model.Newstock))
            {
                sb.Append("AND fk_tarlocation_pk=@fk_tarlocation_pk ");
                myCommand.Parameters.AddWithValue("@fk_tarlocation_pk", model.Newstock);
            }

            if (!string.IsNullOrEmpty(model.Movestock_goods_flag))
            {
                sb.Append("AND movestock_goods_flag=@movestock_goods_flag ");
                myCommand.Parameters.AddWithValue("@movestock_goods_flag", model.Movestock_goods_flag);
            }

            myCommand.Connection = dc.GetConn();
            myCommand.CommandText = sb.ToString();
            var count = myCommand.ExecuteScalar();
            myCommand.Dispose();
            dc.Close();
            return Convert.ToInt32(count);
        }
        /// <summary>
        /// 得到商品id
        /// </summary>
        /// <returns></returns>
        public DataTable GoodsId()
        {
            var sb = new StringBuilder();
            sb.Append("SELECT goods_number FROM tab_goods");
            // dc.Table runs the plain SQL text with no parameters.
            return dc.Table(sb.ToString());
        }

        /// <summary>
        /// Returns the lines of one order whose flag equals flag exactly.
        /// </summary>
        public DataTable Goodsflag(string movestockid, string flag)
        {
            var sb = new StringBuilder();
            sb.Append("SELECT * FROM tab_movestock_goods where movestock_goods_flag = @flag AND fk_movestock_pk=@movestockid");
            var myCommand = new MySqlCommand(sb.ToString());
            myCommand.Parameters.AddWithValue("@flag", ParamValue(flag));
            myCommand.Parameters.AddWithValue("@movestockid", ParamValue(movestockid));
            return Table(myCommand);

        }
        //msql更新数据
        public void Updata(DataTable dt)
        {
            var dc2= new DataConnection();
            dt.TableName = "tab_movestock_goods";//数据库的表名
            string sql = "select * from tab_movestock_goods";//sql语句DataTble的表名
            var myCmmand = new MySqlCommand();
            myCmmand.CommandText = sql;
            // Works on the conn field of a fresh DataConnection rather than on dc. The adapter
            // opens a closed connection for the update and closes it again.
            var oda = new MySqlDataAdapter(sql, dc2.conn);
            // The command builder derives INSERT, UPDATE and DELETE statements from the SELECT *
            // schema, and oda.Update applies each row of dt by its RowState; exceptions reach the
            // caller.
            MySqlCommandBuilder mcd = new MySqlCommandBuilder(oda);
            oda.Update(dt);
            oda.Dispose();
            myCmmand.Dispose();
            dc2.conn.Close();
        }

        public int UpdateState(string srclocation, string goodsnum, string tarlocation, string movegoodscount)
        {
            int result = 0;
            MySqlCommand myCommand = null;
            MySqlTransaction myTrans = null;
            try
            {
                // Marks every line with this source location and goods number as '已移库' and
                // rewrites its target location and count, across all move orders, because no
                // fk_movestock_pk filter is applied.
                string sql = "UPDATE tab_movestock_goods SET fk_tarlocation_pk=@tarlocation," +
                             "movestock_goods_count=@movegoodscount," +
                             "movestock_goods_flag='已移库' WHERE fk_srclocation_pk=@srclocation AND fk_goodsnub=@goodsnum";
                myCommand = new MySqlCommand();
                myCommand.CommandText = sql;
                myCommand.Parameters.AddWithValue("@tarlocation", ParamValue(tarlocation));
                myCommand.Parameters.AddWithValue("@movegoodscount", ParamValue(movegoodscount));
                myCommand.Parameters.AddWithValue("@srclocation", ParamValue(srclocation));
                myCommand.Parameters.AddWithValue("@goodsnum", ParamValue(goodsnum));
                myCommand.Connection = dc.GetConn();
                myTrans = dc.CreateTransaction();
                result = myCommand.ExecuteNonQuery();
                myTrans.Commit();

            }
            catch
            {
                // Errors are rolled back and not rethrown, so result stays 0, the same value as
                // when nothing matched; otherwise result is the affected row count.
                myTrans?.Rollback();
            }
            finally
            {
                myCommand.Dispose();
                dc.Close();
            }
            return result;
        }
    }
}
