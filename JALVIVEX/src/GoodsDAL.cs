/*
 * Reads and writes the tab_goods table of goods keyed by customer number and goods number,
 * building each SQL statement as a string and running it through the shared DataConnection dbc.
 * Queries go through dbc.Table, or through a command on dbc.GetConn() for counts and string lists.
 * Each write runs in the same order: get the connection, begin a transaction through dbc, execute,
 * commit, close. Select and SelectDataCount apply the same three LIKE filters, so a page and the
 * total describe the same set of rows. Text fields pass through Escape before they are placed
 * between single quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelvaTro;
using MySql.Data.MySqlClient;
using System.Data;

namespace JALVIVEX
{
    public class GoodsDAL
    {
        /// <summary>
        /// One DataConnection is shared by every method of an instance, so calls on the same
        /// instance all run against the same connection object.
        /// </summary>
        DataConnection dbc = new DataConnection();

        GoodsModel goodsModel = new GoodsModel();

        /// <summary>
        /// Escapes quote and backslash characters with MySqlHelper.EscapeString so the value can
        /// sit inside a single-quoted SQL literal. Null comes back as null, and string
        /// concatenation turns that into nothing, so a null field is written as ''.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        #region 查询
        /// <summary>
        /// 分页获取货物信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable Select(GoodsModel model, int pageindex, int pagesize)
        {
            StringBuilder sqlstr = new StringBuilder();
            // serialnumber numbers rows across pages. The subquery b seeds the user variable with
            // the page offset, and each row adds one to it. With pageindex 3 and pagesize 20 the
            // seed is 40, so that page is numbered 41 to 60. @rowNO and @rowNo are the same
            // variable because MySQL user variable names ignore case. WHERE 1=1 lets every
            // optional filter start with AND.
            sqlstr.Append("SELECT customer_name,(@rowNO := @rowNo+1) AS serialnumber,goods_pk,fk_customer_number,goods_number,goods_name,goods_unit,goods_spec,per_unit,goods_tray,batch_number FROM tab_goods g left join tab_customer c ON g.fk_customer_number=c.customer_number"
                + ",(select @rowNO :=" + ((pageindex - 1) * pagesize) + ") b WHERE 1=1 ");

            // Each filter is a substring match. A null or empty field adds no condition, so an
            // empty model returns every goods row.
            if (!string.IsNullOrEmpty(model.fk_customer_number))
            {
                sqlstr.Append("AND fk_customer_number LIKE '%" + Escape(model.fk_customer_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_number))
            {
                sqlstr.Append("AND goods_number LIKE '%" + Escape(model.goods_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_name))
            {
                sqlstr.Append("AND goods_name  LIKE '%" + Escape(model.goods_name) + "%'");
            }
            // Rows are sorted by customer and then goods number before LIMIT takes the page.
            // pageindex counts from 1, because 0 would make the offset negative. With pageindex 3
            // and pagesize 20, LIMIT 40,20 skips the first two pages.
            sqlstr.Append("ORDER BY fk_customer_number,goods_number"+"  LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);

            // dbc.Table runs the assembled text, and its DataTable is returned as is.
            return dbc.Table(sqlstr.ToString());
        }
        /// <summary>
        /// 按条件导出excel报表
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable SelectExcel(GoodsModel model, int pageindex, int pagesize)
        {
            StringBuilder sqlstr = new StringBuilder();
            // Uses the same filters as Select but reads tab_goods alone, with no customer name, no
            // row number and no LIMIT, so every matching row comes back, ordered by customer
            // number only.
            sqlstr.Append("SELECT  fk_customer_number,goods_number,goods_name,goods_unit,goods_spec,per_unit,goods_tray,batch_number FROM tab_goods WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.fk_customer_number))
            {
                sqlstr.Append("AND fk_customer_number LIKE '%" + Escape(model.fk_customer_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_number))
            {
                sqlstr.Append("AND goods_number LIKE '%" + Escape(model.goods_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_name))
            {
                sqlstr.Append("AND goods_name  LIKE '%" + Escape(model.goods_name) + "%'");
            }
            sqlstr.Append("ORDER BY fk_customer_number");

            return dbc.Table(sqlstr.ToString());
        }
        /// <summary>
        /// 查询总数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int SelectDataCount(GoodsModel model)
        {
            StringBuilder sqlstr = new StringBuilder();
            // Counts with the same filters as Select so a caller can size its pages. For example,
            // 45 matches with pagesize 20 make three pages.
            sqlstr.Append("SELECT COUNT(*) FROM tab_goods WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.fk_customer_number))
            {
                sqlstr.Append("AND fk_customer_number LIKE '%" + Escape(model.fk_customer_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_number))
            {
                sqlstr.Append("AND goods_number  LIKE '%" + Escape(model.goods_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_name))
            {
                sqlstr.Append("AND goods_name LIKE '%" + Escape(model.goods_name) + "%'");
            }

            MySqlCommand SqlCmd = new MySqlCommand();

            SqlCmd.Connection = dbc.GetConn();
            SqlCmd.CommandText = sqlstr.ToString();
            // ExecuteScalar returns COUNT(*) as an object, which Convert.ToInt32 turns into the
            // int result.
            object count = SqlCmd.ExecuteScalar();

            dbc.Close();

            return Convert.ToInt32(count);
        }
        #endregion

        #region 增、改、删
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(GoodsModel model)
        {
            // count holds the rows affected as reported by ExecuteNonQuery. It stays 0 when a
            // failure happens before the statement runs. Exceptions are caught here, so the caller
            // learns of a failure only through the returned value.
            int count = 0;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                string sqlstr = "INSERT INTO tab_goods   (fk_customer_number,goods_number,goods_name,goods_unit,goods_spec,per_unit,goods_tray,batch_number) " +
                    "VALUES('" + Escape(model.fk_customer_number) + "','" + Escape(model.goods_number) + "','" + Escape(model.goods_name) + "','" + Escape(model.goods_unit) + "','" + Escape(model.goods_spec) + "','" + Escape(model.per_unit) + "','" + Escape(model.goods_tray) + "','" + Escape(model.batch_number) + "')";

                MySqlCommand SqlCmd = new MySqlCommand();
                SqlCmd.Connection = dbc.GetConn();
                // The transaction is begun through dbc only after the connection has been fetched,
                // and it is committed only after the statement has run.
                mySqlTransaction = dbc.CreateTransaction();

                SqlCmd.CommandText = sqlstr;
                count = SqlCmd.ExecuteNonQuery();

                mySqlTransaction.Commit();
                dbc.Close();
            }
            catch
            {
                // The null-conditional call covers a failure in GetConn or CreateTransaction,
                // before any transaction exists.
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
        public int Updata(GoodsModel model)
        {
            int count = 0;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                // Rewrites every column of the row picked by goods_pk. A field left null in the
                // model is therefore stored as an empty string rather than keeping its old value.
                string sqlstr = "UPDATE tab_goods SET fk_customer_number='" + Escape(model.fk_customer_number) + "',goods_number='" + Escape(model.goods_number) + "',batch_number='" + Escape(model.batch_number) + "',goods_name='" + Escape(model.goods_name) + "',goods_unit='" + Escape(model.goods_unit) + "',goods_spec='" + Escape(model.goods_spec) + "',per_unit='" + Escape(model.per_unit) + "',goods_tray='" + Escape(model.goods_tray) + "'WHERE goods_pk='" + model.goods_pk + "'";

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
        /// 删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Delete(GoodsModel model)
        {
            // Returns the number of rows removed: 0 when no row has that goods_pk or when the
            // delete did not run.
            int count = 0;

            MySqlTransaction mySqlTransaction = null;
            try
            {
                string sqlstr = "DELETE FROM tab_goods WHERE goods_pk='" + model.goods_pk + "'";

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
        #endregion
        /// <summary>
        /// 根据货号查找货物名称
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public DataTable findByGoodNumber(String goodsNumber)
        {
            // Exact match, not LIKE. The table holds one row per tab_goods row with that number
            // and is empty when there is none.
            string sqlstr= "select goods_name from  tab_goods  where goods_number='" + Escape(goodsNumber) + "'";
            return dbc.Table(sqlstr);
        }
        /// <summary>
        /// 根据客户编号查找货物编号
        /// </summary>
        /// <param name="customernumber"></param>
        /// <returns></returns>
        public List<string> Select(string customernumber)
        {
            // Returns one customer's goods numbers sorted ascending, or an empty list when the
            // customer has none. Each value comes from column 0 through ToString, so a NULL
            // goods_number appears as an empty string.
            List<string> goodsnumber = new List<string>();

            string sqlstr = "select goods_number from  tab_goods WHERE fk_customer_number='" + Escape(customernumber) + "' ORDER BY goods_number";

            MySqlCommand cmd = new MySqlCommand(sqlstr, dbc.GetConn());

            MySqlDataReader sdr = cmd.ExecuteReader();

            while (sdr.Read())
            {
                goodsnumber.Add(sdr[0].ToString());
            }
            sdr.Close();

            return goodsnumber;

        }
        public List<string> Select()
        {
            // Lists every goods number in tab_goods with no filter and no ORDER BY, so the order
            // is whatever the server returns.
            List<string> goodsnumber = new List<string>();

            string sqlstr = "select goods_number from  tab_goods";

            MySqlCommand cmd = new MySqlCommand(sqlstr, dbc.GetConn());

            MySqlDataReader sdr = cmd.ExecuteReader();

            while (sdr.Read())
            {
                goodsnumber.Add(sdr[0].ToString());
            }
            sdr.Close();

            return goodsnumber;

        }


        #region 根据客户编号提取货物名称
        /// <summary>
        /// 在LingtMake窗体下，扫码补录3。6
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public DataTable SelectGoods(string goodsNumber)
        {
            StringBuilder sqlstr = new StringBuilder();
            // SELECT * returns all tab_goods columns for rows whose goods number matches exactly.
            sqlstr.Append("SELECT * FROM tab_goods WHERE goods_number = '" + Escape(goodsNumber) + "' ");

            return dbc.Table(sqlstr.ToString());
        }
        /// <summary>
        /// 指定客户编号，提取只属于所选择客户的商品编号
        /// </summary>
        /// <param name="fk_customer_number"></param>
        /// <returns></returns>
        public List<string> SelectGoodsNumberByCusNumber(string fk_customer_number)
        {
            List<string> goodsnumber = new List<string>();
            // Runs the same query as Select(string) and returns the same sorted list. Afterwards
            // it closes dbc.conn rather than the reader.
            String sqlstr = "select goods_number from  tab_goods where fk_customer_number='" + Escape(fk_customer_number) + "' ORDER BY goods_number";

            MySqlCommand cmd = new MySqlCommand(sqlstr, dbc.GetConn());

            MySqlDataReader sdr = cmd.ExecuteReader();
            while (sdr.Read())
            {
                goodsnumber.Add(sdr[0].ToString());
            }
            dbc.conn.Close();

            return goodsnumber;

        }

        public List<string> SelectGoodsNameBycName(string cname)
        {
            List<string> list = new List<string>();
            // Joins goods to customers on customer number and keeps goods names for customers
            // whose name matches exactly. DISTINCT collapses names repeated across goods rows. If
            // several customers share the name, their goods names are merged into one list.
            string sqlstr = "select distinct goods_name from tab_goods,tab_customer where fk_customer_number=customer_number and customer_name='" + Escape(cname) + "'";

            MySqlCommand cmd = new MySqlCommand(sqlstr, dbc.GetConn());

            MySqlDataReader sdr = cmd.ExecuteReader();
            while (sdr.Read())
            {
                list.Add(sdr[0].ToString());
            }
            dbc.conn.Close();
            return list;
        }

        #endregion
        /// <summary>
        /// 根据货物编号查找客户编号，货物名称，货物编号
        /// </summary>
        /// <param name="goods_number"></param>
        /// <returns></returns>
        public DataTable findcustomerBygoodsNum(string goods_number)
        {
           // Same query as SelectGoods: all columns of every row with this exact goods number.
           string sqlstr ="select * FROM tab_goods WHERE goods_number='" + Escape(goods_number) + "'";
            return dbc.Table(sqlstr);
        }
        /// <summary>
        /// 导出EXCEL表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable SelectExcelexport(GoodsModel model)
        {
            StringBuilder sqlstr = new StringBuilder();
            // The aliases become the column names of the returned DataTable. Those containing a
            // slash are quoted so MySQL accepts them as identifiers.
            sqlstr.Append("SELECT fk_customer_number as 客户编号,goods_name as 货物名称,goods_number as 货物编号,goods_unit as 单位,goods_spec as 每托盘包装数量,per_unit as '立方米/单位',goods_tray as '吨/单位',batch_number as '平方米/单位'  FROM tab_goods WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.fk_customer_number))
            {
                sqlstr.Append("AND fk_customer_number LIKE '%" + Escape(model.fk_customer_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_number))
            {
                sqlstr.Append("AND goods_number LIKE '%" + Escape(model.goods_number) + "%'");
            }
            if (!string.IsNullOrEmpty(model.goods_name))
            {
                sqlstr.Append("AND goods_name  LIKE '%" + Escape(model.goods_name) + "%'");
            }
           // There is no ORDER BY, so the row order is left to the server.
           return dbc.Table(sqlstr.ToString());
        }
        /// <summary>
        /// 根据客户名称和货物编号查询货物信息
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <param name="customerName"></param>
        /// <returns></returns>
        public DataTable selectcustomerbygoodsNum(string goodsNumber,string customerName)
        {
            // Inner join, so a goods row without a matching customer is never returned. Each
            // result row carries the columns of both tables.
            string sqlstr = "select * from tab_goods g,tab_customer c where g.fk_customer_number=c.customer_number and g.goods_number='" + Escape(goodsNumber) + "' and c.customer_name='" + Escape(customerName) + "'";
            return dbc.Table(sqlstr);
        }
        /// <summary>
        /// 根据客户编号，货物编码，货物名称查寻是否重复货物
        /// </summary>
        /// <param name="customerNumber"></param>
        /// <param name="goodsName"></param>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public DataTable selectGoodsByCustomerNumberAndGoodsName(string customerNumber, string goodsName, string goodsNumber, int goodsId)
        {
            String sqlstr = "";
            // A nonzero goodsId is the goods_pk of the row being edited, and it is left out so the
            // row does not count as a duplicate of itself. Zero means a new record, so every
            // matching row counts.
            if (goodsId != 0)
            {
                sqlstr = "select * from tab_goods g where g.goods_number='"  + Escape(goodsNumber) + "' and g.FK_customer_number='"  + Escape(customerNumber) +  "' and g.goods_name = '" + Escape(goodsName) + "' and g.goods_pk !='" + goodsId + "'";
            }
            else
            {
                sqlstr = "select * from tab_goods g where g.goods_number='" + Escape(goodsNumber) + "' and g.FK_customer_number='" + Escape(customerNumber) + "' and g.goods_name = '" + Escape(goodsName) + "'";
            }
            
            // Any row in the result means another record already has the same goods number,
            // customer number and goods name. An empty table means there is no duplicate.
            return dbc.Table(sqlstr);
        }
        
    }
}
