/*
 * Reads and writes the goods lines of inbound orders in tab_instock_goods, joining tab_goods for
 * the goods name and unit when listing. Every method works through the one DataConnection held in
 * dbc: it attaches a command to dbc.GetConn() and closes the connection before returning on its
 * normal path. Rows are split by instock_parent, which most methods take as an int and write into
 * the SQL as a quoted literal, while caller-supplied text goes in as parameters passed through
 * ParamValue. The paged Select and GetDataCount apply the same filters so a list page and its
 * totals agree. TestState, selectState and UpdateState read or set the instock_goods_flag values
 * '待入库' and '已入库' for every line of one order.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using VelvaTro;

namespace JALVIVEX
{
    public class InstockgoodsDAL
    {
        /// <summary>
        /// Shared by every method; each call opens it through GetConn and ends with dbc.Close() or
        /// dbc.conn.Close(), so on the normal path no connection stays open between calls.
        /// </summary>
        DataConnection dbc = new DataConnection();

        /// <summary>
        /// 执行带参数的查询
        /// </summary>
        /// <param name="myCommand">查询命令</param>
        /// <returns></returns>
        private DataTable Table(MySqlCommand myCommand)
        {
            // Fills a new DataTable from the command on the shared connection. The finally block
            // disposes the adapter and the command and closes the connection even when Fill
            // throws, so a caller must not reuse myCommand after passing it here.
            var dt = new DataTable();
            myCommand.Connection = dbc.GetConn();
            var oda = new MySqlDataAdapter(myCommand);
            try
            {
                oda.Fill(dt);
            }
            finally
            {
                oda.Dispose();
                myCommand.Dispose();
                dbc.Close();
            }
            return dt;
        }

        /// <summary>
        /// 参数值，null按空字符串处理
        /// </summary>
        private static string ParamValue(object value)
        {
            // A null value becomes an empty string rather than DBNull, so a null key sent to an
            // equality test matches only rows whose column holds empty text; any other value is
            // sent as its ToString() text.
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// 入库商品信息查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable Select(InstockgoodsModel model, int parent, int pageindex, int pagesize)
        {
            // The parameter collection is filled alongside the WHERE text, so a filter that is not
            // set adds neither SQL nor a parameter.
            var myCommand = new MySqlCommand();
            // serialnumber is produced by the user variable @rowNO, which the derived table c
            // seeds with the page offset; each row adds one, so with pageindex 3 and pagesize 10
            // the counter starts at 20 and a full page carries the values 21 to 30. MySQL user
            // variable names ignore case, so @rowNO and @rowNo are the same variable. parent is an
            // int, so it appears as a literal such as instock_parent='0'.
            StringBuilder sql = new StringBuilder("SELECT " +
                                                  "(@rowNO := @rowNo+1) AS serialnumber," +
                                                  "A.instock_goods_pk," +
                                                  "A.fk_instock_pk," +
                                                  "A.fk_goods_pk," +
                                                  "B.goods_name," +
                                                  "B.goods_unit," +
                                                  "A.instock_ydcount," +
                                                  "A.instock_sdcount," +
                                                  "A.instock_taoxiang," +
                                                  "A.instock_goods_xiehuo," +
                                                  "A.instock_goods_spec," +
                                                  "A.instock_goods_date," +
                                                  "A.instock_goods_flag," +
                                                  "A.instock_parent " +
                                                  " FROM " +
                                                  "tab_instock_goods AS A " +
                                                  "LEFT JOIN " +
                                                  "tab_goods AS B " +
                                                  "ON " +
                                                  " A.fk_goods_pk=B.goods_number," +
                                                  "(select @rowNO :=" + ((pageindex - 1) * pagesize) + ") c " +
                                                  "WHERE A.instock_parent='" + parent + "' ");

            // Both filters are substring matches: fk_instock_pk containing 12 also finds 112 and
            // 1203.
            if (!string.IsNullOrEmpty(model.fk_instock_pk))
            {
                sql.Append("AND fk_instock_pk LIKE CONCAT('%',@fk_instock_pk,'%') ");
                myCommand.Parameters.AddWithValue("@fk_instock_pk", model.fk_instock_pk);
            }
            if (!string.IsNullOrEmpty(model.fk_goods_pk))
            {
                sql.Append("AND fk_goods_pk LIKE CONCAT('%',@fk_goods_pk,'%') ");
                myCommand.Parameters.AddWithValue("@fk_goods_pk", model.fk_goods_pk);
            }
            // Both branches append the same ordering and page window. The offset is (pageindex -
            // 1) * pagesize, so pageindex is 1-based: page 1 starts at row 0, and page 2 with
            // pagesize 15 gives LIMIT 15,15.
            if(parent==0)
            {
                sql.Append("ORDER BY " +
                           " A.fk_instock_pk DESC,A.instock_goods_pk ASC" +
                           " LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);
            }
            else
            {
                sql.Append("ORDER BY A.fk_instock_pk DESC,A.instock_goods_pk ASC" + " LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);
            }

            myCommand.CommandText = sql.ToString();
            // Table attaches the connection, runs the query and disposes myCommand.
            return Table(myCommand);
        }

        /// <summary>
        /// Returns three values: [0] is the number of matching lines, [1] is the sum of
        /// instock_sdcount for lines still 待入库, and [2] is the same sum for lines 已入库. The filters
        /// repeat those of the paged Select so the totals describe the same list. An exception is
        /// passed on after the connection is closed.
        /// </summary>
        public int[] GetDataCount(InstockgoodsModel model, int parent)
        {
            int[] data = new int[3];
            try
            {
                // Uses the same join and filters as the paged Select, without LIMIT, so data[0]
                // counts the lines across all pages.
                StringBuilder sql = new StringBuilder("SELECT count(*) FROM " +
                                                      "tab_instock_goods AS A " +
                                                      "LEFT JOIN " +
                                                      "tab_goods AS B " +
                                                      "ON " +
                                                      " A.fk_goods_pk=B.goods_number" +
                                                      " WHERE A.instock_parent='" + parent + "' ");
                if (!string.IsNullOrEmpty(model.fk_instock_pk))
                {
                    sql.Append("AND fk_instock_pk LIKE CONCAT('%',@fk_instock_pk,'%') ");
                }
                if (!string.IsNullOrEmpty(model.fk_goods_pk))
                {
                    sql.Append("AND fk_goods_pk LIKE CONCAT('%',@fk_goods_pk,'%') ");
                }
                var myCommand = new MySqlCommand();
                // Both parameters are added whatever the filters, because this one command is
                // reused for all three queries and each text may name either; ParamValue keeps
                // null out of AddWithValue.
                myCommand.Parameters.AddWithValue("@fk_instock_pk", ParamValue(model.fk_instock_pk));
                myCommand.Parameters.AddWithValue("@fk_goods_pk", ParamValue(model.fk_goods_pk));
                myCommand.Connection = dbc.GetConn();
                myCommand.CommandText = sql.ToString();
                // count(*) comes back as a 64-bit integer; Convert.ToInt32 narrows it and throws
                // OverflowException above Int32.MaxValue.
                data[0] = Convert.ToInt32(myCommand.ExecuteScalar());

                // The status test sits in the fixed WHERE text, and the optional filters are
                // appended after it.
                StringBuilder sql1 = new StringBuilder("SELECT " +
                                                       "SUM(instock_sdcount) " +
                                                       "FROM " +
                                                       "tab_instock_goods AS A " +
                                                       "LEFT JOIN " +
                                                       "tab_goods AS B " +
                                                       "ON " +
                                                       " A.fk_goods_pk=B.goods_number" +
                                                       " WHERE A.instock_parent='" + parent + "' And  instock_goods_flag='待入库'");
                if (!string.IsNullOrEmpty(model.fk_instock_pk))
                {
                    sql1.Append("AND fk_instock_pk LIKE CONCAT('%',@fk_instock_pk,'%') ");
                }
                if (!string.IsNullOrEmpty(model.fk_goods_pk))
                {
                    sql1.Append("AND fk_goods_pk LIKE CONCAT('%',@fk_goods_pk,'%') ");
                }

                // Swapping CommandText keeps the parameters and the open connection from the count
                // query.
                myCommand.CommandText = sql1.ToString();
                var pending = myCommand.ExecuteScalar();
                // SUM over no matching rows yields SQL NULL, which ExecuteScalar reports as
                // DBNull.Value; mapping it to 0 avoids the InvalidCastException that
                // Convert.ToInt32 would raise.
                if (pending == DBNull.Value)
                {
                    data[1] = 0;
                }
                else
                {
                    data[1] = Convert.ToInt32(pending);
                }


                // Same sum for lines flagged '已入库'. Lines carrying any other flag are in data[0]
                // but in neither sum.
                StringBuilder sql2 = new StringBuilder("SELECT " +
                                                       "SUM(instock_sdcount) " +
                                                       "FROM " +
                                                       "tab_instock_goods AS A " +
                                                       "LEFT JOIN " +
                                                       "tab_goods AS B " +
                                                       "ON " +
                                                       " A.fk_goods_pk=B.goods_number" +
                                                       " WHERE A.instock_parent='" + parent + "' And  instock_goods_flag='已入库'");
                if (!string.IsNullOrEmpty(model.fk_instock_pk))
                {
                    sql2.Append("AND fk_instock_pk LIKE CONCAT('%',@fk_instock_pk,'%') ");
                }
                if (!string.IsNullOrEmpty(model.fk_goods_pk))
                {
                    sql2.Append("AND fk_goods_pk LIKE CONCAT('%',@fk_goods_pk,'%') ");
                }
                myCommand.CommandText = sql2.ToString();
                var received = myCommand.ExecuteScalar();
                if (received == DBNull.Value)
                {
                    data[2] = 0;
                }
                else
                {
                    data[2] = Convert.ToInt32(received);
                }
            }
            finally
            {
                dbc.Close();
            }
            return data;
        }
        /// <summary>
        /// 根据订单号查询
        /// </summary>
        /// <returns></returns>
        public DataTable Select(string instock_number, int parent)
        {
            // Exact match on fk_instock_pk within one parent, ordered by instock_goods_pk, with no
            // paging and no serialnumber column, so every line of the order comes back in key
            // order.
            string sql = "SELECT " +
                         "A.instock_goods_pk," +
                         "A.fk_instock_pk," +
                         "A.fk_goods_pk," +
                         "B.goods_name," +
                         "B.goods_unit," +
                         "A.instock_ydcount," +
                         "A.instock_sdcount," +
                         "A.instock_taoxiang," +
                         "A.instock_goods_xiehuo," +
                         "A.instock_goods_spec," +
                         "A.instock_goods_date," +
                         "A.instock_goods_flag," +
                         "A.instock_parent " +
                         " FROM " +
                         "tab_instock_goods AS A " +
                         "LEFT JOIN " +
                         "tab_goods AS B " +
                         "ON " +
                         " A.fk_goods_pk=B.goods_number " +
                         "WHERE A.instock_parent='" + parent + "' AND fk_instock_pk=@instock_number" +
                         " ORDER BY A.instock_goods_pk";
            var myCommand = new MySqlCommand(sql);
            myCommand.Parameters.AddWithValue("@instock_number", ParamValue(instock_number));
            return Table(myCommand);
        }
        /// <summary>
        /// 更新入库商品信息
        /// </summary>
        /// <param name="dt">当前操作的DataTable对象</param>
        public int Updata(DataTable dt)
        {
            dt.TableName = "tab_instock_goods";
            var sql = "SELECT * FROM tab_instock_goods";
            // The command builder reads the schema of this SELECT to write INSERT, UPDATE and
            // DELETE statements. For UPDATE and DELETE to be built, the table's key column must be
            // part of that result.
            MySqlDataAdapter oda = new MySqlDataAdapter(sql, dbc.GetConn()); //调用MySqlDataAdapter对数据进行操作

            MySqlCommandBuilder mcb = new MySqlCommandBuilder(oda);//调用MySqlCommandBuilder对insert，update和delect的SQL自动生成
            // 更新入库订单数据
            try
            {
                // oda.Update applies each row of dt by its RowState (Added, Modified or Deleted)
                // and skips Unchanged rows. The method returns 1 when all rows are written and 0
                // when any exception is caught, which it does not rethrow.
                oda.Update(dt);
                dbc.conn.Close();
                return 1;
            }
            catch (Exception)
            {
                dbc.conn.Close();
                return 0;
            }
        }

        /// <summary>
        /// 更新入库商品信息
        /// </summary>
        /// <param name="model"></param>
        public int Updata(InstockgoodsModel model)
        {
            int result = 0;
            MySqlCommand myCommand = null;
            MySqlTransaction myTrans = null;
            try
            {
                // Rewrites the flag, spec, instock_taoxiang, instock_sdcount, instock_goods_xiehuo
                // and date of the one line found by instock_goods_pk; instock_ydcount, the goods
                // and the order key are left as they are.
                string sql = "UPDATE tab_instock_goods " +
                             "SET instock_goods_flag=@instock_goods_flag," +
                             "instock_goods_spec=@instock_goods_spec," +
                             "instock_taoxiang=@instock_taoxiang," +
                             "instock_sdcount=@instock_sdcount," +
                             "instock_goods_xiehuo=@instock_goods_xiehuo," +
                             "instock_goods_date=@instock_goods_date " +
                             "WHERE instock_goods_pk=@instock_goods_pk";
                myCommand = new MySqlCommand();
                myCommand.Parameters.AddWithValue("@instock_goods_flag", ParamValue(model.instock_goods_flag));
                myCommand.Parameters.AddWithValue("@instock_goods_spec", ParamValue(model.instock_goods_spec));
                myCommand.Parameters.AddWithValue("@instock_taoxiang", ParamValue(model.instock_taoxiang));
                myCommand.Parameters.AddWithValue("@instock_sdcount", ParamValue(model.instock_sdcount));
                myCommand.Parameters.AddWithValue("@instock_goods_xiehuo", ParamValue(model.instock_goods_xiehuo));
                myCommand.Parameters.AddWithValue("@instock_goods_date", ParamValue(model.instock_goods_date));
                myCommand.Parameters.AddWithValue("@instock_goods_pk", ParamValue(model.instock_goods_pk));
                myCommand.Connection = dbc.GetConn();
                // The transaction is opened on the connection GetConn has just supplied, and it
                // wraps the single UPDATE.
                myTrans = dbc.CreateTransaction();
                myCommand.CommandText = sql;
                // result is the row count from the UPDATE; it is 0 when no line has that key.
                result = myCommand.ExecuteNonQuery();
                myTrans.Commit();

            }
            catch
            {
                // The transaction is rolled back only if it was opened, and the exception is
                // dropped, so the caller sees 0 just as for a missing key.
                myTrans?.Rollback();
            }
            finally
            {
                myCommand.Dispose();
                dbc.Close();
            }
            return result;
        }


        /// <summary>
        /// 插入入库订单信息
        /// </summary>
        /// <param name="model">入库订单实例</param>
        /// <returns></returns>
        public bool Insert(InstockgoodsModel model)
        {
            MySqlTransaction myTrans = null;
            // Eight columns are written; instock_goods_pk, instock_taoxiang and
            // instock_goods_xiehuo are left for the table to fill.
            string sql = "INSERT INTO tab_instock_goods(fk_instock_pk,fk_goods_pk,instock_goods_flag,instock_ydcount,instock_sdcount,instock_parent,instock_goods_spec,instock_goods_date)" +
                         " VALUES(@fk_instock_pk," +
                         "@fk_goods_pk," +
                         "@instock_goods_flag," +
                         "@instock_ydcount," +
                         "@instock_sdcount," +
                         "@instock_parent," +
                         "@instock_goods_spec," +
                         "@instock_goods_date)";
            var myCommand = new MySqlCommand();
            myCommand.Parameters.AddWithValue("@fk_instock_pk", ParamValue(model.fk_instock_pk));
            myCommand.Parameters.AddWithValue("@fk_goods_pk", ParamValue(model.fk_goods_pk));
            myCommand.Parameters.AddWithValue("@instock_goods_flag", ParamValue(model.instock_goods_flag));
            myCommand.Parameters.AddWithValue("@instock_ydcount", ParamValue(model.instock_ydcount));
            myCommand.Parameters.AddWithValue("@instock_sdcount", ParamValue(model.instock_sdcount));
            myCommand.Parameters.AddWithValue("@instock_parent", ParamValue(model.instock_parent));
            myCommand.Parameters.AddWithValue("@instock_goods_spec", ParamValue(model.instock_goods_spec));
            myCommand.Parameters.AddWithValue("@instock_goods_date", ParamValue(model.instock_goods_date));
            myCommand.Connection = dbc.GetConn();
            myCommand.CommandText = sql;
            myTrans = dbc.CreateTransaction();
            // dbc.ExecuteNonQuery runs the command under myTrans. A positive row count commits and
            // returns true; a count of 0 rolls back and returns false.
            var result = dbc.ExecuteNonQuery(myCommand, myTrans);
            if (result > 0)
            {
                myTrans.Commit();
                myCommand.Dispose();
                dbc.Close();
                return true;
            }
            else
            {
                myTrans.Rollback();
                myCommand.Dispose();
                dbc.Close();
                return false;
            }
        }
        /// <summary>
        /// 删除入库订单信息
        /// </summary>
        /// <param name="instocknumber">入库订单号</param>
        /// <returns></returns>
        public bool Delete(string instocknumber)
        {
            MySqlTransaction myTrans = null;
            // Removes every line of the order whatever its instock_parent.
            string sql = "DELETE FROM tab_instock_goods WHERE fk_instock_pk=@instocknumber";
            var myCommand = new MySqlCommand();
            myCommand.Parameters.AddWithValue("@instocknumber", ParamValue(instocknumber));
            myCommand.Connection = dbc.GetConn();
            myTrans = dbc.CreateTransaction();
            myCommand.CommandText = sql;
            var result = myCommand.ExecuteNonQuery();
            // An order with no lines deletes nothing, and that is rolled back and reported as
            // false, the same result as a delete that found nothing to remove.
            if (result > 0)
            {
                myTrans.Commit();
                myCommand.Dispose();
                dbc.Close();
                return true;
            }
            else
            {
                myTrans.Rollback();
                myCommand.Dispose();
                dbc.Close();
                return false;
            }
        }

        /// <summary>
        /// 删除单条入库商品信息
        /// </summary>
        /// <param name="instockgoodsnumber">商品编号</param>
        /// <param name="parent">商品父订单号</param>
        /// <returns></returns>
        public bool DeleteChild(string instockgoodsnumber, int parent)
        {
            MySqlTransaction myTrans = null;
            // Matches only on goods number and parent, so a goods item's lines in every order
            // under that parent are removed, not only the lines of one order.
            string sql = "DELETE FROM tab_instock_goods WHERE fk_goods_pk=@instockgoodsnumber AND instock_parent='" + parent + "'";
            var myCommand = new MySqlCommand();
            myCommand.Parameters.AddWithValue("@instockgoodsnumber", ParamValue(instockgoodsnumber));
            myCommand.Connection = dbc.GetConn();
            myTrans = dbc.CreateTransaction();
            myCommand.CommandText = sql;
            var result = myCommand.ExecuteNonQuery();
            if (result > 0)
            {
                myTrans.Commit();
                myCommand.Dispose();
                dbc.Close();
                return true;
            }
            else
            {
                myTrans.Rollback();
                myCommand.Dispose();
                dbc.Close();
                return false;
            }
        }


        /// <summary>
        /// Despite its name, the first argument is compared with fk_instock_pk. instock_parent is
        /// fixed at '0', and instock_goods_date must equal instock_date exactly, with MySQL
        /// comparing the column against the given text.
        /// </summary>
        public DataTable findGoodByInStockNumber(string instock_goods_pk, string instock_date)
        {
            string sql = "select * from tab_instock_goods where fk_instock_pk=@instock_goods_pk and  instock_parent='0' and instock_goods_date=@instock_date";
            var myCommand = new MySqlCommand(sql);
            myCommand.Parameters.AddWithValue("@instock_goods_pk", ParamValue(instock_goods_pk));
            myCommand.Parameters.AddWithValue("@instock_date", ParamValue(instock_date));
            return Table(myCommand);
        }
        /// <summary>
        /// 测试是否所有入库商品已入
        /// </summary>
        /// <returns>返回状态</returns>
        public bool TestState(string instocknum, int parent)
        {
            // Starts true, so an order with no lines under this parent is reported as fully
            // received.
            var allReceived = true;
            string sql = "SELECT instock_goods_flag FROM tab_instock_goods WHERE fk_instock_pk=@instocknum AND instock_parent='" + parent + "'";
            var myCommand = new MySqlCommand();
            myCommand.CommandText = sql;
            myCommand.Parameters.AddWithValue("@instocknum", ParamValue(instocknum));
            myCommand.Connection = dbc.GetConn();
            var myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                // Any other flag, including NULL (which ToString turns into empty text), sets the
                // result to false; the loop still reads the remaining rows before the reader is
                // closed.
                if (myReader[0].ToString() != "已入库")
                {
                    allReceived = false;
                }
            }
            myReader.Close();
            myCommand.Dispose();
            dbc.Close();
            return allReceived;
        }
        /// <summary>
        /// 更新所有入库商品状态
        /// </summary>
        /// <returns>返回状态</returns>
        public void UpdateState(string instocknum, int parent)
        {
            MySqlTransaction myTrans = null;
            // The timestamp comes from the local clock, formatted in C# as yyyy-MM-dd HH:mm:ss and
            // written as a literal, so every line of the order gets the same time; only instocknum
            // is a parameter.
            string sql = "UPDATE tab_instock_goods SET instock_goods_flag='已入库',instock_goods_date='" + string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now) + "'" +
                         "  Where fk_instock_pk=@instocknum AND instock_parent='" + parent + "'";
            var myCommand = new MySqlCommand();
            myCommand.CommandText = sql;
            myCommand.Parameters.AddWithValue("@instocknum", ParamValue(instocknum));
            myCommand.Connection = dbc.GetConn();
            myTrans = dbc.CreateTransaction();
            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
            }
            catch
            {
                // A failure is rolled back and not rethrown. The method returns nothing, so a
                // caller that needs to know the outcome can check again with TestState or
                // selectState.
                myTrans?.Rollback();
            }
            finally
            {
                myCommand.Dispose();
                dbc.Close();
            }
        }

        /// <summary>
        /// 入库商品统计
        /// </summary>
        /// <param name="begintime">开始时间</param>
        /// <param name="endtime">结束时间</param>
        /// <param name="customer_name">客户名称</param>
        /// <returns></returns>
        public DataTable findinstockgoodcount(string begintime, string endtime, string customer_name)
        {
            // Although tab_customer is left-joined, the WHERE test on c.customer_name keeps only
            // lines whose goods belong to a customer with exactly that name. Both time bounds are
            // exclusive, so a line stamped exactly at begintime or endtime is left out. Only '已入库'
            // lines with instock_parent '0' are returned, each with osg.* plus the goods columns.
            string sql = "select osg.*,g.goods_spec,goods_tray,g.per_unit,g.goods_unit,g.batch_number from tab_instock_goods osg left join "
                        + " tab_goods  g on g.goods_number=osg.fk_goods_pk left join tab_customer c on g.fk_customer_number=c.customer_number"
                        + " where c.customer_name=@customer_name and instock_goods_date>@begintime and instock_goods_date<@endtime"
                        + " and instock_goods_flag='已入库' and instock_parent='0'";
            var myCommand = new MySqlCommand(sql);
            myCommand.Parameters.AddWithValue("@customer_name", ParamValue(customer_name));
            myCommand.Parameters.AddWithValue("@begintime", ParamValue(begintime));
            myCommand.Parameters.AddWithValue("@endtime", ParamValue(endtime));
            return Table(myCommand);
        }

        /// <summary>
        /// 测试是否存在待入库的数据
        /// </summary>
        /// <param name="instocknum"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public int selectState(string instocknum, int parent)
        {
            // Counts the order's lines still flagged '待入库' under this parent; 0 means none are
            // pending.
            string sql = "SELECT count(*) FROM tab_instock_goods WHERE fk_instock_pk=@instocknum AND instock_parent='" + parent + " 'and  instock_goods_flag='待入库'";
            var myCommand = new MySqlCommand();
            myCommand.Parameters.AddWithValue("@instocknum", ParamValue(instocknum));
            myCommand.Connection = dbc.GetConn();
            myCommand.CommandText = sql;
            var result = myCommand.ExecuteScalar();
            dbc.Close();
            // count(*) without GROUP BY always returns one row, so the scalar here is a number
            // rather than DBNull.
            return Convert.ToInt32(result);
        }

    }
}
