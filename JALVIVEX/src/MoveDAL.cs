/*
 * Reads and writes stock-move records in tab_move. Select returns one filtered page of moves
 * joined to tab_goods for the goods name. GetDataCount counts the same filtered join so callers
 * can work out page totals, and both methods match each non-empty filter as a substring with LIKE.
 * Insert records one move inside a transaction, and FindGooodsnumberBylocation returns every move
 * between an exact target and source location. Every value placed in SQL passes through Escape
 * first.
 */
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Text;
using System.Data;
using VelvaTro;

namespace JALVIVEX
{
   public class MoveDAL
    {
        /// <summary>
        /// Shared by all methods; the methods that open it through GetConn close it with Close
        /// before returning.
        /// </summary>
        private DataConnection dbc;
        public MoveDAL()
        {
            dbc = new DataConnection();
        }

        //转义拼入SQL语句的值
        private static string Escape(object value)
        {
            return MySqlHelper.EscapeString(Convert.ToString(value));
        }

          /// <summary>
        /// 通过多条件查询
        /// </summary>
        /// <returns></returns>
        public DataTable Select(string goodsnumber, string srclocation, string staff,string movedate, int pageindex, int pagesize)
        {
            // The LEFT JOIN keeps moves whose goods number has no tab_goods row, and leaves
            // goods_name null for them. The derived table c seeds @rowNO with the page offset, so
            // with pageindex 2 and pagesize 15 the serial numbers start at 16.
            StringBuilder sb = new StringBuilder(" SELECT (@rowNO := @rowNo+1) AS serialnumber,A.move_pk,A.move_goodsnumber,B.goods_name,A.move_goodscount,A.move_srclocation,A.move_tarlocation,A.move_staff,A.move_date FROM tab_move AS A LEFT JOIN tab_goods AS B ON A.move_goodsnumber=B.goods_number,(select @rowNO :=" + ((pageindex - 1) * pagesize) + ") c WHERE 1=1 ");
            // A null or empty filter is skipped, so with all four empty every move is returned.
            // Each appended clause ends with a space so that the next one can follow it.
            if (!string.IsNullOrEmpty(goodsnumber))
            {
                sb.Append("AND A.move_goodsnumber LIKE '%" + Escape(goodsnumber) + "%' ");

            }
            if (!string.IsNullOrEmpty(srclocation))
            {
                sb.Append("AND A.move_srclocation LIKE '%" + Escape(srclocation) + "%' ");

            }
            if (!string.IsNullOrEmpty(staff))
            {
                sb.Append("AND A.move_staff LIKE '%" + Escape(staff) + "%' ");

            }
            if (!string.IsNullOrEmpty(movedate))
            {
                sb.Append("AND A.move_date LIKE '%" + Escape(movedate) + "%' ");

            }
            // Returns the highest move_pk first, then takes the page window; pageindex is 1-based.
            sb.Append("ORDER BY A.move_pk DESC LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize );
            return dbc.Table(sb.ToString());
        }

        /// <summary>
        /// 通过多条件查询数据条数
        /// </summary>
        /// <returns></returns>
        public int GetDataCount(string goodsnumber, string srclocation, string staff, string movedate)
        {
            // Uses the same join and the same four filters as Select, so the count equals the
            // number of rows that Select can page through.
            StringBuilder sb = new StringBuilder("SELECT Count(*) FROM tab_move AS A LEFT JOIN tab_goods AS B ON A.move_goodsnumber=B.goods_number WHERE 1=1 ");
            MySqlCommand cmd;
            if (!string.IsNullOrEmpty(goodsnumber))
            {
                sb.Append("AND A.move_goodsnumber LIKE '%" + Escape(goodsnumber) + "%' ");

            }
            if (!string.IsNullOrEmpty(srclocation))
            {
                sb.Append("AND A.move_srclocation LIKE '%" + Escape(srclocation) + "%' ");

            }
            if (!string.IsNullOrEmpty(staff))
            {
                sb.Append("AND A.move_staff LIKE '%" + Escape(staff) + "%' ");

            }
            if (!string.IsNullOrEmpty(movedate))
            {
                sb.Append("AND A.move_date LIKE '%" + Escape(movedate) + "%' ");

            }
            cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sb.ToString();
            // count(*) returns a single row, so Convert.ToInt32 receives a number and returns the
            // total.
            object count = cmd.ExecuteScalar();
            cmd.Dispose();
            dbc.Close();
            return Convert.ToInt32(count);
        }
       
        #region 添加移库记录
        public int Insert(string goodsnumber,string goodscount, string srclocation,string tarlocation,string staff,string date)
        {
            //先假定没有执行任何的SQL语句
            int count = 0;
            //执行SQL语句的命令类
            MySqlCommand cmd = null;
            //开启事务
            MySqlTransaction ts = null;
            try
            {

                //拼接要执行的SQL语句
                string sql = "INSERT INTO tab_move(move_goodsnumber,move_goodscount,move_srclocation,move_tarlocation,move_staff,move_date) VALUES('" + Escape(goodsnumber) + "','" + Escape(goodscount) + "','" + Escape(srclocation) + "','" + Escape(tarlocation) + "','"+Escape(staff)+"','"+Escape(date)+"')";

                cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                ts = dbc.CreateTransaction();
                cmd.CommandText = sql;
                //Execute***：指定ADO.net操作时所应用的事务
                count = cmd.ExecuteNonQuery();
                //提交事务
                ts.Commit();
            }
            catch
            {
                //回滚事务
                ts?.Rollback();
            }
            finally
            {
                // The finally block runs after both Commit and Rollback, so the command is
                // disposed and the connection closed on either path.
                cmd.Dispose();
                dbc.Close();
            }
            // Returns 0 if the insert failed before ExecuteNonQuery returned; otherwise returns
            // the affected row count.
            return count;
        }

 #endregion
        //通过库位的编号查询历史库位
public    DataTable  FindGooodsnumberBylocation(string tarlocation,string srclocation)
{
    //定义字符串
    string sql;
    // Both locations must match exactly, unlike the LIKE filters in Select. The result holds every
    // column of each matching move.
    sql="select *  from tab_move where move_tarlocation='"+Escape(tarlocation)+"' AND move_srclocation='"+Escape(srclocation)+"'";
    return dbc.Table(sql);
}//方法结束
   } //类结束
}
