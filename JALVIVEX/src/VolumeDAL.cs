/*
 * Computes stock totals per storage location from tab_outstockgood_log and reports stock-count
 * progress from tab_volume. The in, out and location methods sum outgoods_count for one
 * stock_state up to a cut-off date, either grouped by location or for a single location. The move
 * methods split a move key of the form source→target into its incoming and outgoing sides. The
 * tab_volume methods return a state or a count as int, and map an exception or a null result to 0.
 */
using VelvaTro;
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Data;

namespace JALVIVEX
{
   public class VolumeDAL
    {
        private DataConnection dbc;
        private MySqlConnection mysqlconn;
        //实例化构造器
        public VolumeDAL()
        {
            dbc = new DataConnection();
        }//构造器结束

        //转义拼入SQL语句的值
        private static string Escape(object value)
        {
            // Null becomes ''; quotes are escaped, while % and _ keep their LIKE meaning inside
            // the patterns below.
            return MySqlHelper.EscapeString(Convert.ToString(value));
        }

        //根据库位查找库存量到输入日期(盘点计划时间)到结束日期
   public   DataTable  selectinstock(string location,string mydate,string txt_kuweihao)
        {
            // At least one of the three branches below always assigns sql, because together their
            // conditions cover every combination of empty and non-empty inputs.
            string sql="";//定义字符串变量
            if(!string.IsNullOrEmpty(location))
            {
                // A substring match: each location containing the text gets its own row with its
                // incount.
                sql=" select sum(outgoods_count) as incount,fk_location_pk   from tab_outstockgood_log where outgoods_date<='"+Escape(mydate)+"' and stock_state='入库' and fk_location_pk like '%"+Escape(location)+"%'  group by fk_location_pk  ";
            }//if结束
            // Checked after the location branch, so when both values are given the exact location
            // number wins: location "A" with txt_kuweihao "A-01" sums only A-01.
            if(!string.IsNullOrEmpty(txt_kuweihao))
            {
               sql="select sum(outgoods_count) as incount,fk_location_pk   from tab_outstockgood_log where outgoods_date<='"+Escape(mydate)+"' and stock_state='入库' and fk_location_pk = '"+Escape(txt_kuweihao)+"'  group by fk_location_pk ";
            }//if结束
           if (string.IsNullOrEmpty(location) && string.IsNullOrEmpty(txt_kuweihao))
           {
               // With both empty, returns one summed row for each location that has entries in
               // this state up to mydate.
               sql = " select sum(outgoods_count) as incount,fk_location_pk   from tab_outstockgood_log where outgoods_date<='" + Escape(mydate) + "' and stock_state='入库'  group by fk_location_pk";
           }
            return dbc.Table(sql);
        }//方法结束

   public DataTable selectoutstock(string location, string mydate)
        { string sql = "";
           // No exact-location variant here: a non-empty location uses a substring match, and an
           // empty one returns every location.
           if (!string.IsNullOrEmpty(location))
            {
               sql = "select sum(outgoods_count) as outcount,fk_location_pk   from tab_outstockgood_log where outgoods_date<='" + Escape(mydate) + "' and stock_state='出库' and fk_location_pk like '%" + Escape(location) + "%' group by fk_location_pk";


           }//if结束
           else
           {
             sql = "select sum(outgoods_count) as outcount,fk_location_pk   from tab_outstockgood_log where outgoods_date<='" + Escape(mydate) + "' and stock_state='出库'  group by fk_location_pk";
           }//else结束
            return dbc.Table(sql);
        }//方法结束

       //根据库位查找出库的库存量到输入日期(盘点计划时间)
   public   DataTable selectoutstockByloaction(string location, string mydate)
        {
            string sql;
            // There is no GROUP BY, so the result is always one row, and outcount is NULL rather
            // than 0 when nothing matches.
            sql = "select sum(outgoods_count) as outcount   from tab_outstockgood_log where outgoods_date<='" + Escape(mydate) + "' and  fk_location_pk = '" + Escape(location) + "'  and stock_state='出库'";
            return dbc.Table(sql);
        }

       //根据库位查找移库的入库库存到输入日期(盘点计划时间)
 public    DataTable selectMoveByloactionIn(string location, string mydate)
        {
            string sql;
            // Move entries hold the location as source→target, and '%→loc' matches where loc is
            // the target: for the key B1→C2, passing C2 matches and B1 does not. The alias is
            // outcount even though this sums moves into the location, and the sum is NULL when
            // nothing matches.
            sql = "select sum(outgoods_count) as outcount  from tab_outstockgood_log where outgoods_date<='" + Escape(mydate) + "' and  fk_location_pk like '%→" + Escape(location) + "'  and stock_state='移库'";
            return dbc.Table(sql);
        }

  //根据库位查找移库的出库库存到输入日期(盘点计划时间)
    public    DataTable selectMoveByloactionOut(string loaction, string mydate)
        {
            string sql;
            // Matches keys that start with loc→, so loc is the source: for B1→C2, only B1 matches.
            sql = "select sum(outgoods_count) as outcount   from tab_outstockgood_log where outgoods_date<='" + Escape(mydate) + "' and  fk_location_pk like '" + Escape(loaction) + "→%'  and stock_state='移库'";
            return dbc.Table(sql);
        }

        //查询库位体积状态
        public int selectStrorageVolume(string storage_id, string volume_date)
        {
            try
            {
                string sql;

                // The state is read as a number; a missing row gives null, which Convert.ToInt32
                // turns into 0.
                sql = "SELECT volume_state FROM tab_volume WHERE storage_id='" + Escape(storage_id) + "' AND volume_date='" + Escape(volume_date) + "'";


                MySqlCommand cmd = new MySqlCommand();

                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql;

                object count = cmd.ExecuteScalar();

                dbc.Close();


                // A NULL or non-numeric state throws, and the catch returns 0, so 0 stands for no
                // row, a NULL state and any error alike.
                return Convert.ToInt32(count);

            }
            catch
            {
                return 0;
            }
        }
       #region 查询某库区有多少个库位盘点
        public int selectStrorageVolumeArea(string storage_area,string volume_date)
        {
            try
            {
                string sql;
                // Counts the locations recorded for this area and date, whatever their state.
                sql = "SELECT count(*) FROM tab_volume WHERE storage_area='" + Escape(storage_area) + "' AND volume_date='" + Escape(volume_date) + "'";


                MySqlCommand cmd = new MySqlCommand();

                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql;

                object count = cmd.ExecuteScalar();

                dbc.Close();


                return Convert.ToInt32(count);

            }
            catch
            {
                return 0;
            }


        }

        #endregion 查询库区有多少个库位要盘点

        #region 查询某库区某库存状态有多少个库位盘点
        public int selectStrorageVolumeAreacount(string storage_area, string volume_date,string volume_state)
        {
            try
            {
                string sql;
                // The area count narrowed to a single state.
                sql = "SELECT count(*) FROM tab_volume WHERE storage_area='" + Escape(storage_area) + "' AND volume_date='" + Escape(volume_date) + "' AND volume_state='" + Escape(volume_state) + "'";


                MySqlCommand cmd = new MySqlCommand();

                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql;

                object count = cmd.ExecuteScalar();

                dbc.Close();


                return Convert.ToInt32(count);

            }
            catch
            {
                return 0;
            }


        }
        #endregion 查询某库区有多少个库位盘点

        #region 查询库区有多少个库位盘点
        public int selectStrorageVolumeStatecount(string volume_date,string volume_state)
        {
            try
            {
                string sql;
                // The same state count, but across all areas.
                sql = "SELECT count(*) FROM tab_volume WHERE  volume_date='" + Escape(volume_date) + "' AND volume_state='" + Escape(volume_state) + "'";


                MySqlCommand cmd = new MySqlCommand();

                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql;

                object count = cmd.ExecuteScalar();

                dbc.Close();


                return Convert.ToInt32(count);

            }
            catch
            {
                return 0;
            }


        }
        #endregion 查询库位盘点


        #region 查询库位盘点共有多少要盘点
        public int selectStrorageVolumelocatiocount(string volume_date)
        {
            try
            {
                string sql;
                // Counts every tab_volume row for the date, in any area or state.
                sql = "SELECT count(*) FROM tab_volume WHERE  volume_date='" + Escape(volume_date) + "'";


                MySqlCommand cmd = new MySqlCommand();

                cmd.Connection = dbc.GetConn();
                cmd.CommandText = sql;

              
                object count = cmd.ExecuteScalar();

                dbc.Close();


                return Convert.ToInt32(count);

            }
            catch
            {
                return 0;
            }


        }
        #endregion 查询库位盘点
    }//类结束
}//命令空间
