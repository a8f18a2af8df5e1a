/*
 * Keeps the outbound-strategy rows in tab_outstrategy, which tie an outbound number to goods,
 * storage positions and stock records. Insert adds one row. The two Delete overloads remove either
 * every row of an outbound number or only the rows of one goods number within it. updatestate
 * marks rows by stock_pk, and selectKuwei lists an outbound number's rows with goods names for
 * display. Each write runs in its own transaction and returns the affected row count, or 0 if it
 * failed before executing. Every value goes through Escape before it is concatenated into SQL.
 */
using VelvaTro;
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Data;
namespace JALVIVEX
{
  public class OutstrategyDal
    {
         /// <summary>
         /// One connection object per instance; each write closes it after finishing.
         /// </summary>
         private DataConnection dbc = new DataConnection();                                                        //连接数据库实例化对象
       
      //转义拼入SQL语句的值
      private static string Escape(object value)
      {
          // Null becomes an empty string through Convert.ToString, and non-string values such as
          // counts are turned into text before escaping.
          return MySqlHelper.EscapeString(Convert.ToString(value));
      }

       
      public int Insert(OutstrategyModel model)                         //插入方法
        {
            int count = 0;     //定义变量
            MySqlCommand cmd = null;
            MySqlTransaction ts = null;
            try
            {
                // Nine columns, each written as a quoted literal in the same order as the column
                // list; keep both lists aligned when adding a field.
                string sql = "INSERT INTO tab_outstrategy(fk_outstock_number,fk_goods_number,fk_instock_date,fk_storage_pk,goods_count,outstrategy_name,outstrategy_state,stock_pk,loaction_surplus) VALUES('" + Escape(model.Fk_outstock_number) + "','" + Escape(model.Fk_goods_number) + "','" + Escape(model.Fk_instock_date) + "','" + Escape(model.Fk_storage_pk) + "','" + Escape(model.Goods_count) + "','" + Escape(model.Outstrategy_name) + "','" + Escape(model.Outstrategy_state) + "','" + Escape(model.Stock_pk) + "','" + Escape(model.Loaction_surplus) + "')";                      //执行sql
                cmd = new MySqlCommand();                       //实例化
                cmd.Connection = dbc.GetConn();                 //赋值
                ts = dbc.CreateTransaction();                   //赋值
                cmd.CommandText = sql;                          //赋值
                count = cmd.ExecuteNonQuery();                  //赋值
                ts.Commit();                                    //提交
            }
            catch
            {
                // ts is still null if the connection or the transaction could not be created.
                ts?.Rollback();
            }
            // Runs after both the success path and the catch path, so the connection is closed
            // either way.
            cmd.Dispose();                                      //释放
            dbc.Close();         //关闭数据库
            return count;     //返回受影响的数据行
        }

      //根据出库单号删除指定记录（主体）
      public int Delete(string fk_outstock_number )
      {
          int count = 0;
          MySqlCommand cmd = null;
          MySqlTransaction ts = null;
          try
          {
              // Removes every strategy row of this outbound number, whatever goods they hold.
              string sql = "DELETE FROM tab_outstrategy WHERE fk_outstock_number='" + Escape(fk_outstock_number) + "'";
              cmd = new MySqlCommand();
              cmd.Connection = dbc.GetConn();
              ts = dbc.CreateTransaction();
              cmd.CommandText = sql;
              count = cmd.ExecuteNonQuery();
              ts.Commit();
          }
          catch
          {
              ts?.Rollback();
          }
          finally
          {
              cmd.Dispose();
              dbc.Close();
          }

          return count;
      }///方法结束

      //根据出库单号删除指定记录（明细）
      public int Delete(string fk_outstock_number,string goodsNumber)
      {
          int count = 0;
          MySqlCommand cmd = null;
          MySqlTransaction ts = null;
          try
          {
              // Both keys must match, so the other goods lines of the same outbound number stay.
              string sql = "DELETE FROM tab_outstrategy WHERE fk_outstock_number='" + Escape(fk_outstock_number) + "' and fk_goods_number='"+Escape(goodsNumber)+"'";
              cmd = new MySqlCommand();
              cmd.Connection = dbc.GetConn();
              ts = dbc.CreateTransaction();
              cmd.CommandText = sql;
              count = cmd.ExecuteNonQuery();
              ts.Commit();
          }
          catch
          {
              ts?.Rollback();
          }
          finally
          {
              cmd.Dispose();
              dbc.Close();
          }

          return count;
      }///方法结束

      //根据出库单号检出库区
      public DataTable selectKuwei(string fk_outstock_number)
      {
          //定义sql字符串
          string sql;
          // The LEFT JOIN keeps strategy rows that have no matching tab_goods row, with a null
          // goods name. The aliases become the DataTable's column names, so any code that reads
          // this table by column name must use them.
          sql = "select fk_goods_number as 货物编号,goods_name as 货物名称 ,goods_count as 出库数量,outstrategy_name as 出库策略,fk_storage_pk as 库位编号,loaction_surplus as 出库前库存   from tab_outstrategy a left join tab_goods g on g.goods_number=a.fk_goods_number   where  fk_outstock_number='" + Escape(fk_outstock_number)+"'";                              //赋值
          return dbc.Table(sql);

      }

      //更新出库策略判断状态  
      public int updatestate(string stock_pk)
      {
          int count = 0;     //定义变量
          MySqlCommand cmd = null;
          MySqlTransaction ts = null;
          try
          {
              // Every row sharing this stock_pk receives the fixed state literal. The return value
              // is the number of rows changed, or 0 if none matched.
              string sql = "UPDATE tab_outstrategy SET outstrategy_state='已出库' where stock_pk='" + Escape(stock_pk) + "'";                      //执行sql
              cmd = new MySqlCommand();                       //实例化
              cmd.Connection = dbc.GetConn();                 //赋值
              ts = dbc.CreateTransaction();                   //赋值
              cmd.CommandText = sql;                          //赋值
              count = cmd.ExecuteNonQuery();                  //赋值
              ts.Commit();                                    //提交
          }
          catch
          {
              ts?.Rollback();
          }
          finally
          {
              cmd.Dispose();
              dbc.Close();
          }

          return count; 
      }//方法结束

    }//类结束
}///结束
