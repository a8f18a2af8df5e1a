/*
 * Manages outbound order lines in tab_outstock_goods and picks stock rows from tab_stock, over
 * MySQL through one DataConnection per instance. Filtered queries build WHERE 1=1 plus an
 * exact-match AND clause for each non-empty model field, and Select and GetDatacount share the
 * same filters for paging. Most write methods wrap one statement in a transaction from
 * dbc.CreateTransaction and commit it; on an exception they roll back and return 0 instead of
 * throwing, and their finally block disposes the command and closes the connection. The three
 * findBystrategy variants return the same in-stock rows for a goods key: unsorted, newest first or
 * oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
using VelvaTro;
namespace JALVIVEX
{
  public class OutStockGoodsDAL
    {
        DataConnection dbc = new DataConnection();
        public int pageindex;
        public int pagesize;

        /// <summary>
        /// A null value is sent as an empty string instead of SQL NULL.
        /// </summary>
        private static MySqlParameter Param(string name, object value)
        {
            return new MySqlParameter(name, value ?? "");
        }

        /// <summary>
        /// Fills a new DataTable with the parameterised query. The finally block disposes the
        /// command and closes dbc even if Fill throws, and the exception still propagates.
        /// </summary>
        private DataTable Table(string sqlstr, params MySqlParameter[] parameters)
        {
            MySqlCommand sqlcommand = new MySqlCommand(sqlstr, dbc.GetConn());
            sqlcommand.Parameters.AddRange(parameters);
            MySqlDataAdapter da = new MySqlDataAdapter(sqlcommand);
            DataTable dt = new DataTable();
            try
            {
                da.Fill(dt);
            }
            finally
            {
                sqlcommand.Dispose();
                dbc.Close();
            }
            return dt;
        }


        /// <summary>
        /// 分页查询商品
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable Select(OutStockGoodsModel model, int pageindex, int pagesize)
        {
            StringBuilder sqlstr = new StringBuilder();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            sqlstr.Append("SELECT * FROM tab_outstock_goods WHERE 1=1 ");
            // Each filter is an exact match and is skipped when the field is null or empty.
            if (!string.IsNullOrEmpty(model.Fk_outstock_pk))
            {
                sqlstr.Append("AND fk_outstock_pk =@fk_outstock_pk ");
                parameters.Add(Param("@fk_outstock_pk", model.Fk_outstock_pk));
            }
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sqlstr.Append("AND fk_goods_pk =@fk_goods_pk ");
                parameters.Add(Param("@fk_goods_pk", model.Fk_goods_pk));
            }
            if (!string.IsNullOrEmpty(model.Outstock_goods_flag))
            {
                sqlstr.Append("AND outstock_goods_flag=@outstock_goods_flag ");
                parameters.Add(Param("@outstock_goods_flag", model.Outstock_goods_flag));
            }

            // The offset is (pageindex - 1) * pagesize, using the method arguments rather than the
            // fields of the same name. For example, pageindex 3 and pagesize 20 give LIMIT 40,20.
            sqlstr.Append("" + " LIMIT " + (pageindex - 1) * pagesize + "," + pagesize + "");

            return Table(sqlstr.ToString(), parameters.ToArray());
        }


        public int GetDatacount(OutStockGoodsModel model)
        {
            StringBuilder sqlstr = new StringBuilder();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            sqlstr.Append("SELECT count(*)  FROM tab_outstock_goods WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Fk_outstock_pk))
            {
                sqlstr.Append("AND fk_outstock_pk =@fk_outstock_pk ");
                parameters.Add(Param("@fk_outstock_pk", model.Fk_outstock_pk));
            }
            if (!string.IsNullOrEmpty(model.Fk_goods_pk))
            {
                sqlstr.Append("AND fk_goods_pk =@fk_goods_pk ");
                parameters.Add(Param("@fk_goods_pk", model.Fk_goods_pk));
            }
            if (!string.IsNullOrEmpty(model.Outstock_goods_flag))
            {
                sqlstr.Append("AND outstock_goods_flag=@outstock_goods_flag ");
                parameters.Add(Param("@outstock_goods_flag", model.Outstock_goods_flag));
            }
            // The scalar is the single COUNT(*) value, which is 0 when nothing matches.
            MySqlCommand sqlcommand = new MySqlCommand();
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText =sqlstr.ToString();
            sqlcommand.Parameters.AddRange(parameters.ToArray());
            object count = sqlcommand.ExecuteScalar();
            sqlcommand.Dispose();
            dbc.Close();
            return Convert.ToInt32(count);
        }



        /// <summary>
        /// 保存或者更新
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int saveOrUpdate(DataTable dt)
        {
            // The SELECT * adapter lets MySqlCommandBuilder generate row commands from the table
            // schema. da.Update returns the number of rows it applied, and its exceptions are not
            // caught here.
            MySqlDataAdapter da = new MySqlDataAdapter("select * from tab_outstock_goods", dbc.GetConn());
            MySqlCommandBuilder cb = new MySqlCommandBuilder(da);
            int update = da.Update(dt);
            dbc.GetConn().Close();
            return update;

        }

        /// <summary>
        /// 出库查找
        /// </summary>
        /// <param name="fk_goods_pk"></param>
        /// <returns></returns>
        public DataTable findBystrategy(string fk_goods_pk)
        {
            // Returns only stock rows with stock_flag '已入库' for the goods key, with no ORDER BY.
            string sqlstr = "select * from tab_stock where fk_goods_pk=@fk_goods_pk and stock_flag='已入库'";
            return Table(sqlstr, Param("@fk_goods_pk", fk_goods_pk));
        }


    public DataTable findBystrategyHIXO(string fk_goods_pk)
    {
        // Same rows as findBystrategy, with the most recent stock_date first.
        string sqlstr = "select * from tab_stock where fk_goods_pk=@fk_goods_pk and stock_flag='已入库'  ORDER BY stock_date DESC ";
        return Table(sqlstr, Param("@fk_goods_pk", fk_goods_pk));
    }

    public DataTable findBystrategyXIXO(string fk_goods_pk)
    {
        // Same rows as findBystrategy, with the oldest stock_date first.
        string sqlstr = "select * from tab_stock where fk_goods_pk=@fk_goods_pk and stock_flag='已入库'  ORDER BY stock_date ASC ";
        return Table(sqlstr, Param("@fk_goods_pk", fk_goods_pk));
    }
        /// <summary>
        /// 修改出库单商品出库数量
        /// </summary>
        /// <param name="goods_outcount"></param>
        /// <param name="outstock_goods_pk"></param>
        /// <returns></returns>
        public int UpdataOutsock_goods(int goods_outcount,int outstock_goods_pk)
        {
            int result = 0;
            MySqlCommand sqlcommand = null;
            MySqlTransaction transaction = null;
            try
            {
                // Both ints are written into the SQL text as quoted literals. The key column here
                // is outsock_goods_pk. The method returns ExecuteNonQuery's count, or 0 after a
                // failure.
                string sqlstr = "UPDATE tab_outstock_goods SET  goods_outcount='"+goods_outcount+"'"+" where outsock_goods_pk='"+outstock_goods_pk+"'";
                sqlcommand = new MySqlCommand();
                sqlcommand.Connection = dbc.GetConn();
                transaction = dbc.CreateTransaction();
                sqlcommand.CommandText = sqlstr;
                result = sqlcommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch
            {
                transaction?.Rollback();
            }
            finally
            {
                sqlcommand.Dispose();
                dbc.Close();
            }
            return result;
        }



        public int findgoods_outcount(int outstock_goods_pk)
        {
            // If no line matches, Convert.ToInt32(null) returns 0.
            string sqlstr = "select goods_outcount from  tab_outstock_goods where outsock_goods_pk=" + "'" + outstock_goods_pk + "'";
            MySqlCommand sqlcommand = new MySqlCommand();
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            // A NULL goods_outcount comes back as DBNull, and Convert.ToInt32 throws on that
            // value.
            object goods_outcount = sqlcommand.ExecuteScalar();
            dbc.Close();
            return Convert.ToInt32(goods_outcount);
        }






        /// <summary>
        /// 将出库单商品标记为已出库
        /// </summary>
        /// <param name="outstock_goods_pk"></param>
        /// <returns></returns>
        public int UpdataOutsock_goods(int outstock_goods_pk)
        {
            int result = 0;
            MySqlCommand sqlcommand = null;
            MySqlTransaction transaction = null;
            try
            {
                // Stamps outstock_date with the current local time in yyyy-MM-dd HH:mm:ss format.
                // findGoodByoutStockNumber matches this exact string, and findoutstockgoodcount
                // filters on it by range.
                string sqlstr = "UPDATE tab_outstock_goods SET  outstock_goods_flag='已出库', outstock_date='" + String.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now) + "' where outsock_goods_pk=" + "'" + outstock_goods_pk + "'";
                sqlcommand = new MySqlCommand();
                sqlcommand.Connection = dbc.GetConn();
                transaction = dbc.CreateTransaction();
                sqlcommand.CommandText = sqlstr;
                result = sqlcommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch
            {
                transaction?.Rollback();
            }
            finally
            {
                sqlcommand.Dispose();
                dbc.Close();
            }
            return result;
        }


        public int findGoodsCountByformumber(string fromNumber)
        {
            // Counts every line of the order whatever its flag. Subtracting findGoodsCountByFlag
            // from this gives the number of lines not yet marked '已出库'.
            string sqlstr = "select count(*) from tab_outstock_goods where fk_outstock_pk=@fromNumber";
            MySqlCommand sqlcommand = new MySqlCommand();
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            sqlcommand.Parameters.Add(Param("@fromNumber", fromNumber));
            int count=Convert.ToInt32(sqlcommand.ExecuteScalar());
            sqlcommand.Dispose();
            dbc.Close();
            return count;
        }

        /// <summary>
        /// 根据出库单号查询出库货物条数
        /// </summary>
        /// <param name="fromNumber"></param>
        /// <returns></returns>
        public int findGoodsCountByFlag(string fromNumber)
        {
            // Only lines already marked '已出库' are counted.
            string sqlstr = "select count(*) from tab_outstock_goods where fk_outstock_pk=@fromNumber and outstock_goods_flag='已出库'";
            MySqlCommand sqlcommand = new MySqlCommand();
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            sqlcommand.Parameters.Add(Param("@fromNumber", fromNumber));
            int count = Convert.ToInt32(sqlcommand.ExecuteScalar());
            sqlcommand.Dispose();
            dbc.Close();
            return count;
        }


        /// <summary>
        /// 根据出库单号和出货时间查找出备货的货物
        /// </summary>
        /// <param name="fk_outstock_pk"></param>
        /// <param name="outstock_date"></param>
        /// <returns></returns>
        public DataTable findGoodByoutStockNumber(string fk_outstock_pk,string outstock_date)
        {
            // outstock_date is compared by equality, so the caller must pass the same text that
            // was stored when the line was marked shipped.
            string sqlstr = "select * from tab_outstock_goods where outstock_date=@outstock_date and  fk_outstock_pk=@fk_outstock_pk and outstock_goods_flag='已出库'";
            return Table(sqlstr, Param("@outstock_date", outstock_date), Param("@fk_outstock_pk", fk_outstock_pk));
        }

        public int insertOutStockGoods(OutStockGoodsModel model,string scount)
        {
            int result = 0;
            MySqlCommand sqlcommand = null;
            MySqlTransaction transaction = null;
            try
            {
                // A new line always starts as '未处理' with goods_outcount '0'. The outstock_count
                // comes from scount, not from the model.
                string sqlstr = "insert into tab_outstock_goods(fk_outstock_pk,fk_goods_pk,outstock_count,goods_name,outstock_goods_flag,goods_outcount) VALUES(@fk_outstock_pk,@fk_goods_pk,@outstock_count,@goods_name,'未处理','0')";
                sqlcommand = new MySqlCommand();
                sqlcommand.Connection = dbc.GetConn();
                transaction = dbc.CreateTransaction();
                sqlcommand.CommandText = sqlstr;
                sqlcommand.Parameters.Add(Param("@fk_outstock_pk", model.Fk_outstock_pk));
                sqlcommand.Parameters.Add(Param("@fk_goods_pk", model.Fk_goods_pk));
                sqlcommand.Parameters.Add(Param("@outstock_count", scount));
                sqlcommand.Parameters.Add(Param("@goods_name", model.Goods_name));
                result = sqlcommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch
            {
                transaction?.Rollback();
            }
            finally
            {
                sqlcommand.Dispose();
                dbc.Close();
            }
            return result;

        }




         public int DeleteByformNumber(string fk_outstock_pk)
        {
            int result = 0;
            MySqlCommand sqlcommand = null;
            MySqlTransaction transaction = null;
            try
            {

                // Deletes every line of the order in one statement. The result is the number of
                // rows removed, or 0 on failure.
                string sqlstr = "DELETE FROM tab_outstock_goods WHERE fk_outstock_pk=@fk_outstock_pk";
                sqlcommand = new MySqlCommand();
                sqlcommand.Connection = dbc.GetConn();
                transaction = dbc.CreateTransaction();
                sqlcommand.CommandText = sqlstr;
                sqlcommand.Parameters.Add(Param("@fk_outstock_pk", fk_outstock_pk));
                result = sqlcommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch
            { 
            	 transaction?.Rollback();
            }
            finally
            {
            	sqlcommand.Dispose();
                dbc.Close();
            }

            return result;
        }


         /// <summary>
         /// 计算费的时候根据时间查询已经出库的商品
         /// </summary>
         /// <param name="begintime"></param>
         /// <param name="endtime"></param>
         /// <param name="customer_name"></param>
         /// <returns></returns>
         public DataTable findoutstockgoodcount(string begintime,string endtime,string customer_name)
         {
             // The WHERE condition on c.customer_name drops rows that have no matching goods or
             // customer, so both left joins act as inner joins here. Both time bounds are strict,
             // so lines stamped exactly at begintime or at endtime are left out.
             string sqlstr = "select osg.*,g.goods_spec,g.goods_tray,g.per_unit,g.goods_unit,g.batch_number  from tab_outstock_goods osg left join  tab_goods  g on g.goods_number=osg.fk_goods_pk left join tab_customer c on g.fk_customer_number=c.customer_number where c.customer_name=@customer_name and outstock_date>@begintime and outstock_date<@endtime and outstock_goods_flag='已出库'";

             return Table(sqlstr, Param("@customer_name", customer_name), Param("@begintime", begintime), Param("@endtime", endtime));
         }
    }
}
