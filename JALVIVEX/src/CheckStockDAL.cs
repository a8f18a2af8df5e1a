/*
 * Reads and writes stock-check data in MySQL through one shared DataConnection. Insert stores a
 * check record inside a transaction, and select returns grouped check totals. Four count methods
 * sum outgoods_count in tab_outstockgood_log for rows tagged 入库, 出库 or 移库; the two 移库 methods
 * differ by which side of the arrow in the location text the area appears on. Every method gets
 * its connection from dbc and calls dbc.Close before returning. Insert and the count methods turn
 * any exception into 0 instead of throwing, while select and selectNewDate have no catch of their
 * own.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using MySql.Data.MySqlClient;
using VelvaTro;

namespace JALVIVEX
{
    public class CheckStockDAL
    {
        /// <summary>
        /// Single DataConnection used by every method of this instance; each method pairs GetConn
        /// (or Table) with Close.
        /// </summary>
        DataConnection dbc = new DataConnection();
        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(CheckStockModel model)
        {
            // Stays 0 if anything throws, so callers get the same 0 for a failed insert as for no
            // rows written.
            int count = 0;
            // Declared outside the try so the catch can reach it; it is null until
            // CreateTransaction runs, hence the ?. in the catch.
            MySqlTransaction transaction = null;
            try
            {
                string MySqlStr = "INSERT INTO tab_checkstock (goodsNumber,goodsCount,goodsLoaction,checkdate)" +
            " " + "VALUES(@goodsNumber,@goodsCount,@goodsLoaction,@checkdate)";
                MySqlCommand Sqlcmd = new MySqlCommand();
                Sqlcmd.Connection = dbc.GetConn();//连接数据库
                // Each null model property is sent as an empty string rather than as SQL NULL.
                Sqlcmd.Parameters.AddWithValue("@goodsNumber", model.GoodsNumber ?? "");
                Sqlcmd.Parameters.AddWithValue("@goodsCount", model.GoodsCount ?? "");
                Sqlcmd.Parameters.AddWithValue("@goodsLoaction", model.GoodsLoaction ?? "");
                Sqlcmd.Parameters.AddWithValue("@checkdate", model.Checkdate ?? "");

                transaction = dbc.CreateTransaction();
                Sqlcmd.CommandText = MySqlStr;
                // ExecuteNonQuery returns the affected row count, so count is 1 on success, not a
                // generated key.
                count = Sqlcmd.ExecuteNonQuery();

                // Commit is reached only if ExecuteNonQuery did not throw.
                transaction.Commit();//提交事务
                dbc.Close();//关闭
            }
            catch
            {
                // If GetConn or CreateTransaction threw, transaction is still null and nothing is
                // rolled back; the exception is swallowed and count stays 0.
                transaction?.Rollback();
                dbc.Close();
            }
            return count;//返回受影响的行数

        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model">查询条件，商品名称，库区名称，时间（具体到哪一天）</param>
        /// <returns>查询结果的内容</returns>
        public DataTable select(CheckStockModel model)
        {
            StringBuilder sb = new StringBuilder();
            // WHERE 1=1 lets every optional filter below start with " and", whatever combination
            // of filters is set.
            sb.Append("SELECT *,sum(goodsCount) as sgoodsCount" +
            " FROM tab_checkstock WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.GoodsLoaction))
            {
                // Values are escaped with MySqlHelper.EscapeString and inlined as quoted literals
                // rather than bound as parameters.
                sb.Append(" and goodsLoaction='" + MySqlHelper.EscapeString(model.GoodsLoaction) + "'");
            }
            if (!string.IsNullOrEmpty(model.GoodsNumber))
            {
                sb.Append(" and goodsNumber='" + MySqlHelper.EscapeString(model.GoodsNumber) + "'");
            }
            if (!string.IsNullOrEmpty(model.Checkdate))
            {
                sb.Append(" and checkdate='" + MySqlHelper.EscapeString(model.Checkdate) + "'");
            }
            // Grouping depends on which filters are set. Area only gives one row per product, e.g.
            // GoodsLoaction="A1" builds "... WHERE 1=1 and goodsLoaction='A1' group by
            // goodsNumber". Product only gives one row per area, and neither also groups by area.
            // When both are set no GROUP BY is added, so the sum collapses to a single row.
            if (!string.IsNullOrEmpty(model.GoodsLoaction)&&string.IsNullOrEmpty(model.GoodsNumber))
            {
                sb.Append(" group by goodsNumber");
            }
            if (string.IsNullOrEmpty(model.GoodsLoaction) && !string.IsNullOrEmpty(model.GoodsNumber))
            {
                sb.Append(" group by goodsLoaction");
            }
            if (string.IsNullOrEmpty(model.GoodsLoaction)&&string.IsNullOrEmpty(model.GoodsNumber))
            {
                sb.Append(" group by goodsLoaction");
            }
            // The date filter here is an exact match on checkdate, unlike the count methods, which
            // use <=.
            return dbc.Table(sb.ToString());
        }


        /// <summary>
        /// 查询计算入库日志数据
        /// </summary>
        public int selectInStock(CheckStockModel model)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // SUM yields NULL when no row matches, which the conversion at the end turns into
                // the catch path.
                sb.Append("SELECT sum(outgoods_count) FROM tab_outstockgood_log WHERE 1=1 ");

                if (!string.IsNullOrEmpty(model.GoodsLoaction))
                {
                    sb.Append(" and fk_location_pk=@location");
                }
                if (!string.IsNullOrEmpty(model.GoodsNumber))
                {
                    sb.Append(" and outgoods_name=@goodsNumber");
                }
                if (!string.IsNullOrEmpty(model.Checkdate))
                {
                    // Takes every matching log row dated on or before the check date, so the
                    // result is a cumulative total rather than one day's movement.
                    sb.Append(" and outgoods_date<=@checkdate");
                }
                sb.Append(" and stock_state='入库'");
                MySqlCommand Sqlcmd = new MySqlCommand();
                Sqlcmd.Connection = dbc.GetConn();//连接数据库
                Sqlcmd.CommandText = sb.ToString();
                // All three parameters are bound even when their clause was not appended to the
                // SQL.
                Sqlcmd.Parameters.AddWithValue("@location", model.GoodsLoaction);
                Sqlcmd.Parameters.AddWithValue("@goodsNumber", model.GoodsNumber);
                Sqlcmd.Parameters.AddWithValue("@checkdate", model.Checkdate);
                object amount = Sqlcmd.ExecuteScalar();//执行
                Sqlcmd.Dispose();
                dbc.Close();//关闭
                // When no rows match, ExecuteScalar returns DBNull, Convert.ToInt32 throws on it,
                // and the catch returns 0; a non-null sum is converted to int.
                return Convert.ToInt32(amount);
            }
            catch
            {
                // Close is reached on both the success and the failure path.
                dbc.Close();
                return 0;
            }
        }


        /// <summary>
        /// 查询计算出库日志数据
        /// </summary>
        public int selectOutStock(CheckStockModel model)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT sum(outgoods_count) FROM tab_outstockgood_log WHERE 1=1 ");

                if (!string.IsNullOrEmpty(model.GoodsLoaction))
                {
                    sb.Append(" and fk_location_pk=@location");
                }
                if (!string.IsNullOrEmpty(model.GoodsNumber))
                {
                    sb.Append(" and outgoods_name=@goodsNumber");
                }
                if (!string.IsNullOrEmpty(model.Checkdate))
                {
                    sb.Append(" and outgoods_date<=@checkdate");
                }
                // Same query as selectInStock except for this state value.
                sb.Append(" and stock_state='出库'");
                MySqlCommand Sqlcmd = new MySqlCommand();
                Sqlcmd.Connection = dbc.GetConn();//连接数据库
                Sqlcmd.CommandText = sb.ToString();
                Sqlcmd.Parameters.AddWithValue("@location", model.GoodsLoaction);
                Sqlcmd.Parameters.AddWithValue("@goodsNumber", model.GoodsNumber);
                Sqlcmd.Parameters.AddWithValue("@checkdate", model.Checkdate);
                object amount = Sqlcmd.ExecuteScalar();//执行
                Sqlcmd.Dispose();
                dbc.Close();//关闭
                return Convert.ToInt32(amount);
            }
            catch
            {
                dbc.Close();
                return 0;
            }
        }




        /// <summary>
        /// 查询计算移库出库日志数据
        /// </summary>
        public int selectMovetStock(CheckStockModel model)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT sum(outgoods_count) FROM tab_outstockgood_log WHERE 1=1 ");

                if (!string.IsNullOrEmpty(model.GoodsLoaction))
                {
                    // Matched with LIKE because the pattern bound below looks for the area text
                    // next to an arrow, not for the whole column value.
                    sb.Append(" and fk_location_pk like @location");
                }
                if (!string.IsNullOrEmpty(model.GoodsNumber))
                {
                    sb.Append(" and outgoods_name=@goodsNumber");
                }
                if (!string.IsNullOrEmpty(model.Checkdate))
                {
                    sb.Append(" and outgoods_date<=@checkdate");
                }
                sb.Append(" and stock_state='移库'");
                MySqlCommand Sqlcmd = new MySqlCommand();
                Sqlcmd.Connection = dbc.GetConn();//连接数据库
                Sqlcmd.CommandText = sb.ToString();
                // "%X→%" matches rows where X appears just before the arrow. For X="A1" the
                // pattern is "%A1→%", which matches "A1→B2" but not "B2→A1", so this counts stock
                // moved out of the area.
                Sqlcmd.Parameters.AddWithValue("@location", "%" + model.GoodsLoaction + "→%");
                Sqlcmd.Parameters.AddWithValue("@goodsNumber", model.GoodsNumber);
                Sqlcmd.Parameters.AddWithValue("@checkdate", model.Checkdate);
                object amount = Sqlcmd.ExecuteScalar();//执行
                dbc.Close();//关闭
                return Convert.ToInt32(amount);
            }
            catch
            {
                dbc.Close();
                // As in the other count methods, a NULL sum or any query error ends here as 0.
                return 0;
            }
        }





        /// <summary>
        /// 查询计算移库入库日志数据
        /// </summary>
        public int selectMovetInStock(CheckStockModel model)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT sum(outgoods_count) FROM tab_outstockgood_log WHERE 1=1 ");
                
                if (!string.IsNullOrEmpty(model.GoodsLoaction))
                {
                    sb.Append(" and fk_location_pk like @location");
                }
                if (!string.IsNullOrEmpty(model.GoodsNumber))
                {
                    sb.Append(" and outgoods_name=@goodsNumber");
                }
                if (!string.IsNullOrEmpty(model.Checkdate))
                {
                    sb.Append(" and outgoods_date<=@checkdate");
                }
                // Same state value as selectMovetStock; only the LIKE pattern below decides the
                // direction of the transfer.
                sb.Append(" and stock_state='移库'");
                MySqlCommand Sqlcmd = new MySqlCommand();
                Sqlcmd.Connection = dbc.GetConn();//连接数据库
                Sqlcmd.CommandText = sb.ToString();
                // "%→X%" matches rows whose part after the arrow contains X, i.e. stock moved into
                // area X, mirroring the outbound-transfer pattern.
                Sqlcmd.Parameters.AddWithValue("@location", "%→" + model.GoodsLoaction + "%");
                Sqlcmd.Parameters.AddWithValue("@goodsNumber", model.GoodsNumber);
                Sqlcmd.Parameters.AddWithValue("@checkdate", model.Checkdate);
                object amount = Sqlcmd.ExecuteScalar();//执行
                
                dbc.Close();//关闭
                return Convert.ToInt32(amount);
            }
            catch
            {
                dbc.Close();
                return 0;
            }
        }




        /// <summary>
        /// 查询最新盘点日期
        /// </summary>
        public string selectNewDate()
        {
            // Descending order with limit 1 returns the single largest stored checkdate.
            string sql = "SELECT checkdate FROM tab_checkstock  order by  checkdate desc limit 1";
            MySqlCommand sqlcmd = new MySqlCommand();
            sqlcmd.Connection = dbc.GetConn();//连接数据库
            sqlcmd.CommandText = sql;
            object checkdate = sqlcmd.ExecuteScalar();
            dbc.Close();
            // ExecuteScalar gives null when the table has no rows and DBNull when the stored value
            // is NULL; both map to an empty string.
            if (checkdate != null && checkdate != DBNull.Value)
            {
                return checkdate.ToString();
            }
            else
            {
                return "";
            }
        }
    }
}
