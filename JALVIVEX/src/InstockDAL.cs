/*
 * Reads and writes inbound stock orders in tab_instock over MySQL, with every call going through
 * the shared DataConnection in dbc. Filtered queries start from WHERE 1=1 and add one AND clause
 * and one parameter for each non-empty model field, then pass the text to the private Table
 * helper, which fills a DataTable and closes the connection. Select and GetAllDataCount apply the
 * same four filters, so a caller can show one page of rows next to the total count. UpdateState
 * and instock run their statements inside a transaction from dbc.CreateTransaction and commit
 * after execution. instock asks InstockgoodsDAL for a count first, and that count decides whether
 * the same batch also closes the whole order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelvaTro;
using System.Data;
using MySql.Data.MySqlClient;

namespace JALVIVEX
{
   public class InstockDAL
    {
        /// <summary>
        /// Only instock uses this, to call selectState before it builds its batch.
        /// </summary>
        private InstockgoodsDAL instockgoodsDal;

        /// <summary>
        /// Both helpers are created here because every method calls dbc.GetConn, and instock needs
        /// instockgoodsDal.
        /// </summary>
        public InstockDAL()
        {
            this.instockgoodsDal = new InstockgoodsDAL();
            dbc = new DataConnection();
        }

        /// <summary>
        /// A null value is sent as an empty string instead of SQL NULL, so a null model field is
        /// written or compared as ''.
        /// </summary>
        private static MySqlParameter Param(string name, object value)
        {
            return new MySqlParameter(name, value ?? "");
        }

        /// <summary>
        /// Adds the parameters to a command on dbc's connection and fills a new DataTable through
        /// an adapter. The finally block disposes the command and calls dbc.Close even when Fill
        /// throws; the exception still reaches the caller.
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
        /// 分页查询查询
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public System.Data.DataTable Select(VelvaTro.InstockModel model, int pageindex, int pagesize)
        {
            StringBuilder sqlstr = new StringBuilder();
            List<MySqlParameter> parameters = new List<MySqlParameter>();

            // The derived table b seeds the user variable with the page offset, and each returned
            // row adds 1 to it, so serialnumber continues across pages. For example, pageindex 3
            // and pagesize 10 seed 20, and the first row gets 21. MySQL user variable names ignore
            // case, so @rowNO and @rowNo are the same variable. pageindex is 1-based: pageindex 1
            // gives offset 0.
            sqlstr.Append("SELECT instock_number,fk_customer_pk,fk_staff_pk,instock_date,instock_flag,instock_bz,instock_pk,(@rowNO := @rowNo+1) AS serialnumber FROM tab_instock,(select @rowNO :=" + (pageindex - 1) * pagesize + ") b WHERE 1=1 ");

            // A null or empty field adds no condition. The number, customer and staff filters are
            // wrapped in % for a substring match, while the date must match exactly.
            if (!string.IsNullOrEmpty(model.instock_number))
            {
                sqlstr.Append("AND instock_number LIKE @instock_number ");
                parameters.Add(Param("@instock_number", "%" + model.instock_number + "%"));
            }
            if (!string.IsNullOrEmpty(model.fk_customer_pk))
            {
                sqlstr.Append("AND fk_customer_pk   LIKE @fk_customer_pk ");
                parameters.Add(Param("@fk_customer_pk", "%" + model.fk_customer_pk + "%"));
            }
            if (!string.IsNullOrEmpty(model.instock_date))
            {
                sqlstr.Append("AND instock_date =@instock_date ");
                parameters.Add(Param("@instock_date", model.instock_date));
            }
            if (!string.IsNullOrEmpty(model.fk_staff_pk))
            {
                sqlstr.Append("AND fk_staff_pk LIKE @fk_staff_pk ");
                parameters.Add(Param("@fk_staff_pk", "%" + model.fk_staff_pk + "%"));
            }
            // Rows are sorted by flag and then by number, both descending, and LIMIT takes the
            // same offset that seeded the row counter. For example, pageindex 2 and pagesize 15
            // give LIMIT 15,15.
            sqlstr.Append("ORDER BY  instock_flag DESC, instock_number DESC LIMIT " + (pageindex - 1) * pagesize + "," + pagesize + "");

            return Table(sqlstr.ToString(), parameters.ToArray());

        }

        /// <summary>
        /// 查询总数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int GetAllDataCount(VelvaTro.InstockModel model)
        {
            StringBuilder sqlstr = new StringBuilder();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // Uses the same filters as Select but has no ORDER BY or LIMIT, so the result is the
            // total number of matching rows.
            sqlstr.Append("SELECT COUNT(*) FROM tab_instock WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.instock_number))
            {
                sqlstr.Append("AND instock_number LIKE @instock_number ");
                parameters.Add(Param("@instock_number", "%" + model.instock_number + "%"));
            }
            if (!string.IsNullOrEmpty(model.fk_customer_pk))
            {
                sqlstr.Append("AND fk_customer_pk   LIKE @fk_customer_pk ");
                parameters.Add(Param("@fk_customer_pk", "%" + model.fk_customer_pk + "%"));
            }
            if (!string.IsNullOrEmpty(model.instock_date))
            {
                sqlstr.Append("AND instock_date =@instock_date ");
                parameters.Add(Param("@instock_date", model.instock_date));
            }
            if (!string.IsNullOrEmpty(model.fk_staff_pk))
            {
                sqlstr.Append("AND fk_staff_pk like @fk_staff_pk ");
                parameters.Add(Param("@fk_staff_pk", "%" + model.fk_staff_pk + "%"));
            }
           

            DataTable dt = Table(sqlstr.ToString(), parameters.ToArray());

            // COUNT(*) always returns exactly one row, so Rows[0][0] exists even when nothing
            // matches. The 64-bit count is narrowed to int here.
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>
        /// 查询入库单号
        /// </summary>
        /// <returns></returns>
        public DataTable SelectInstocknumber()
        {
            string sqlstr = "SELECT instock_number FROM tab_instock";
            // This uses DataConnection's own Table method instead of the private helper, because
            // there are no parameters.
            return dbc.Table(sqlstr);
        }

        /// <summary>
        /// 获取单据号后三位
        /// </summary>
        /// <returns></returns>
        public int GetTheLastThreeNumber()
        {
            // Picks the orders dated today in yyyy-MM-dd format and sorts their numbers in
            // descending string order. ExecuteScalar then returns only the first column of the
            // first row, which is the highest number.
            string sqlstr = "SELECT instock_number FROM tab_instock WHERE instock_date='" + string.Format("{0:yyyy-MM-dd}", DateTime.Now) + "' ORDER BY instock_number DESC ";
            MySqlCommand sqlcommad = new MySqlCommand();
            sqlcommad.Connection = dbc.GetConn();
            sqlcommad.CommandText = sqlstr;
            object result = sqlcommad.ExecuteScalar();
            dbc.Close();
            if (!(result == null) && !(result == DBNull.Value))
            {
                string instocknumber = result.ToString();
                // Takes four characters starting at index 10 and parses them as an int. A number
                // shorter than 14 characters, or one with non-digits in that range, throws here.
                instocknumber = instocknumber.Substring(10, 4);
                return Convert.ToInt32(instocknumber);
            }
            else
            {
                // When there is no order for today, the result is 0.
                return 0;
            }
        }



        /// <summary>
        /// 执行添加单据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int Updata(DataTable dt)
        {
            // The SELECT * adapter lets MySqlCommandBuilder generate INSERT, UPDATE and DELETE
            // commands from the table schema. da.Update then applies each row according to its
            // RowState.
            dt.TableName = "tab_instock";
            string sqlstr = "SELECT * FROM tab_instock";
            MySqlDataAdapter da = new MySqlDataAdapter(sqlstr, dbc.GetConn());
            MySqlCommandBuilder builder = new MySqlCommandBuilder(da);
            try
            {
                da.Update(dt);
                dbc.conn.Close();
                return 1;
            }
            catch (Exception)
            {
                dbc.conn.Close();
                return 0;
            }
        }


        public DataTable findCustomer()
        {
            StringBuilder sb = new StringBuilder();

            // Returns each customer key that appears on any order, listed once.
            sb.Append("select distinct fk_customer_pk as fk_customer_pk from tab_instock ");
            return dbc.Table(sb.ToString());
        }



        public DataTable findInstockNumberByCustomer(string customer)
        {
            StringBuilder sb = new StringBuilder();
            // This is an exact match on the customer key, unlike the LIKE filter in Select.
            sb.Append("select fk_customer_pk,instock_number from tab_instock where fk_customer_pk=@customer");
            return Table(sb.ToString(), Param("@customer", customer));
        }


        /// <summary>
        /// Marks one order as complete by its order number. Any error is rolled back and passed on
        /// to the caller.
        /// </summary>
        public void UpdateState(string instocknum)
        {
            MySqlCommand sqlCommand = null;
            MySqlTransaction transaction = null;
            try
            {
                string sqlstr = "Update tab_instock SET instock_flag='已完成' WHERE instock_number=@instocknum";
                sqlCommand = new MySqlCommand();
                sqlCommand.CommandText = sqlstr;
                sqlCommand.Parameters.Add(Param("@instocknum", instocknum));
                sqlCommand.Connection = dbc.GetConn();
                // The transaction is started on the connection that the command was given just
                // above.
                transaction = dbc.CreateTransaction();
                sqlCommand.ExecuteNonQuery();
                
                transaction.Commit();
            }
            catch
            {
                // The null check covers a failure that happens before CreateTransaction has
                // returned. After the rollback, the original exception is rethrown.
                transaction?.Rollback();
                throw;
            }
            finally
            {
                sqlCommand.Dispose();
                dbc.Close();
            }
           

        }

        public string SelectCustomerbyInstocknum(string instocknum)
        {
            // When several rows match, ExecuteScalar returns the first one.
            string sqlstr = "SELECT fk_customer_pk FROM tab_instock WHERE instock_number=@instocknum";
            MySqlCommand sqlcommand = new MySqlCommand();

            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            sqlcommand.Parameters.Add(Param("@instocknum", instocknum));
            // An order number with no row gives an empty string. This method leaves the connection
            // open.
            return Convert.ToString(sqlcommand.ExecuteScalar());
        }

        public string SelectBeizhuByNumber(string instockNumber)
        {
            // This reads the remark from tab_outstockform by outstock_number. Convert.ToString
            // returns an empty string when there is no row or the column is NULL.
            string sqlstr = "Select outstock_remark from tab_outstockform where outstock_number=@instockNumber";
            MySqlCommand sqlcommand = new MySqlCommand();
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            sqlcommand.Parameters.Add(Param("@instockNumber", instockNumber));
            string beizhu = Convert.ToString(sqlcommand.ExecuteScalar());
            sqlcommand.Dispose();
            dbc.Close();
            return beizhu;

        }

        /// <summary>
        /// 执行综合单入库添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(InstockModel model)
        {
            // A new order always starts with instock_flag '未完成', and no caller value can set the
            // flag. The method returns the affected row count, which is 1 when the insert
            // succeeds.
            string sqlstr = "INSERT INTO tab_instock (instock_number,fk_customer_pk,fk_staff_pk,instock_date,instock_flag,instock_bz) VALUES(@instock_number,@fk_customer_pk,@fk_staff_pk,@instock_date,'未完成',@instock_bz)";
            MySqlCommand sqlcommand = new MySqlCommand();
            
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            sqlcommand.Parameters.Add(Param("@instock_number", model.instock_number));
            sqlcommand.Parameters.Add(Param("@fk_customer_pk", model.fk_customer_pk));
            sqlcommand.Parameters.Add(Param("@fk_staff_pk", model.fk_staff_pk));
            sqlcommand.Parameters.Add(Param("@instock_date", model.instock_date));
            sqlcommand.Parameters.Add(Param("@instock_bz", model.Instock_remark));
            return sqlcommand.ExecuteNonQuery();
            

        }


        /// <summary>
        /// 修改入库单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Update(InstockModel model)
        {
            // The row is found by instock_pk, so the order number itself can be changed.
            // instock_flag is not in the SET list, so the order keeps its current status.
            string sqlstr = "UPDATE tab_instock SET instock_number= @instock_number,fk_customer_pk=@fk_customer_pk,fk_staff_pk=@fk_staff_pk,instock_date=@instock_date,instock_bz=@instock_bz where instock_pk=@instock_pk";
            MySqlCommand sqlcommand = new MySqlCommand();
            sqlcommand.Connection = dbc.GetConn();
            sqlcommand.CommandText = sqlstr;
            sqlcommand.Parameters.Add(Param("@instock_number", model.instock_number));
            sqlcommand.Parameters.Add(Param("@fk_customer_pk", model.fk_customer_pk));
            sqlcommand.Parameters.Add(Param("@fk_staff_pk", model.fk_staff_pk));
            sqlcommand.Parameters.Add(Param("@instock_date", model.instock_date));
            sqlcommand.Parameters.Add(Param("@instock_bz", model.Instock_remark));
            sqlcommand.Parameters.Add(Param("@instock_pk", model.instock_pk));
            // The result is 0 when instock_pk matches no row.
            int result = sqlcommand.ExecuteNonQuery();
            dbc.Close();
            return result;
        }

        /// <summary>
        /// Puts one goods line into stock as a single batch: a stock row, a log row and an update
        /// to the goods line, all in one transaction. If pendingCount is 1, the same batch also marks the
        /// remaining lines and the whole order as finished. On failure it rolls back and returns 0.
        /// </summary>
        public int instock(VelvaTro.StockModel stockmodel, VelvaTro.OutGoodsLogModel outgoodslogmodel, VelvaTro.InstockgoodsModel instockgoodsmodel,string instocknum)//执行综合单入库添加
        {
            // This value is whatever selectState returns for this order number with argument 1. It
            // is read before the transaction starts, and at the check below the value 1 adds the
            // statements that close the order.
            int pendingCount = instockgoodsDal.selectState(instocknum, 1);
            int result = 0;
            MySqlCommand sqlcommand = null; 
            MySqlTransaction transaction = null;
            try
            {
                // The three statements each end with ';' and are joined into one CommandText, so a
                // single ExecuteNonQuery runs them all in the transaction. The s_, l_ and g_
                // prefixes keep their parameter names apart in the shared collection.
                string stockSql = "INSERT INTO tab_stock(fk_goods_pk,fk_location_pk,stock_date,fk_staff_pk,stock_flag,loaction_count,loaction_surplus) VALUES(@s_goods,@s_location,@s_date,@s_staff,@s_flag,@s_count,@s_surplus);";

                string logSql = "INSERT INTO tab_outstockgood_log (outgoods_name,outgoods_count,outgoods_date,outstock_number,fk_location_pk,stock_state,beizhu) VALUES(@l_name,@l_count,@l_date,@l_number,@l_location,@l_state,@l_beizhu);";

                string goodsSql = "UPDATE tab_instock_goods SET instock_goods_flag=@g_flag,instock_goods_spec=@g_spec,instock_taoxiang=@g_taoxiang,instock_sdcount=@g_sdcount,instock_goods_xiehuo=@g_xiehuo,instock_goods_date=@g_date WHERE instock_goods_pk=@g_pk;";

                sqlcommand = new MySqlCommand();
                sqlcommand.Connection = dbc.GetConn();
                transaction = dbc.CreateTransaction();
                sqlcommand.CommandText = stockSql;
                sqlcommand.CommandText += logSql;
                sqlcommand.CommandText += goodsSql;

                sqlcommand.Parameters.Add(Param("@s_goods", stockmodel.Fk_goods_pk));
                sqlcommand.Parameters.Add(Param("@s_location", stockmodel.Fk_location_pk));
                sqlcommand.Parameters.Add(Param("@s_date", stockmodel.Stock_date));
                sqlcommand.Parameters.Add(Param("@s_staff", stockmodel.Fk_staff_pk));
                sqlcommand.Parameters.Add(Param("@s_flag", stockmodel.Stock_flag));
                sqlcommand.Parameters.Add(Param("@s_count", stockmodel.Location_count));
                // Both @s_count and @s_surplus take Location_count, so a new stock row starts with
                // the surplus equal to the stored count.
                sqlcommand.Parameters.Add(Param("@s_surplus", stockmodel.Location_count));

                sqlcommand.Parameters.Add(Param("@l_name", outgoodslogmodel.Outgoods_name));
                sqlcommand.Parameters.Add(Param("@l_count", outgoodslogmodel.Outgoods_count));
                sqlcommand.Parameters.Add(Param("@l_date", outgoodslogmodel.Outgoods_date));
                sqlcommand.Parameters.Add(Param("@l_number", outgoodslogmodel.Outstock_number));
                sqlcommand.Parameters.Add(Param("@l_location", outgoodslogmodel.Fk_location_pk));
                sqlcommand.Parameters.Add(Param("@l_state", outgoodslogmodel.Stock_state));
                sqlcommand.Parameters.Add(Param("@l_beizhu", outgoodslogmodel.Beizhu));

                sqlcommand.Parameters.Add(Param("@g_flag", instockgoodsmodel.instock_goods_flag));
                sqlcommand.Parameters.Add(Param("@g_spec", instockgoodsmodel.instock_goods_spec));
                sqlcommand.Parameters.Add(Param("@g_taoxiang", instockgoodsmodel.instock_taoxiang));
                sqlcommand.Parameters.Add(Param("@g_sdcount", instockgoodsmodel.instock_sdcount));
                sqlcommand.Parameters.Add(Param("@g_xiehuo", instockgoodsmodel.instock_goods_xiehuo));
                sqlcommand.Parameters.Add(Param("@g_date", instockgoodsmodel.instock_goods_date));
                sqlcommand.Parameters.Add(Param("@g_pk", instockgoodsmodel.instock_goods_pk));
                
                if (pendingCount == 1)
                {
                    // Marks every line of the order that has instock_parent 0 as '已入库', stamped
                    // with the current local time. fk_instock_pk is compared with the order
                    // number, and the order-level statement below reuses the same @instocknum
                    // parameter, which is added once.
                    string linesSql = "UPDATE tab_instock_goods SET instock_goods_flag='已入库',instock_goods_date='" + String.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now) + "'  Where fk_instock_pk=@instocknum AND instock_parent='" + 0 + "';";
                    String orderSql = "Update tab_instock SET instock_flag='已完成' WHERE instock_number=@instocknum;";
                    sqlcommand.CommandText += linesSql;
                    sqlcommand.CommandText += orderSql;
                    sqlcommand.Parameters.Add(Param("@instocknum", instocknum));
                }

                
                // result stays 0 unless ExecuteNonQuery returns and the commit follows, so callers
                // can treat 0 as failure.
                result = sqlcommand.ExecuteNonQuery();
                transaction.Commit();
            }
            catch
            {
                // Unlike UpdateState, this does not rethrow the exception, so a failure shows up
                // only as the return value 0.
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
        /// Every method on an instance opens and closes this same DataConnection, so calls on one
        /// instance share its connection state.
        /// </summary>
        private DataConnection dbc;
    }
}
