/*
 * Each public method builds one SQL statement against tab_raterecord, passes its values as
 * parameters, runs it on the instance's single DataConnection and closes that connection before a
 * normal return. Select, SelectDataCount and excelImport build the same optional WHERE clauses
 * from a customer-name fragment and a date range. Only Select adds ordering and a LIMIT. Insert
 * and Delete wrap their one statement in a transaction and report failure as 0 instead of
 * throwing. selectRecord and Delete find a bill by its exact customer name and date.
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
   /// <summary>
   /// Stores, searches, exports and deletes per-customer fee bills in tab_raterecord. A bill is
   /// identified by customer_name together with my_date.
   /// </summary>
   public class RaterecordDAL
    {
       /// <summary>
       /// One connection object per instance, shared by every method, so two calls running at once
       /// on one instance would use the same connection.
       /// </summary>
       DataConnection dbc = new DataConnection();

       /// <summary>
       /// A null model field becomes '' here, so Insert stores '' for it. A null customerName or
       /// mydate in Delete or selectRecord matches rows whose value is '', rather than matching
       /// nothing.
       /// </summary>
       private static MySqlParameter Param(string name, object value)
       {
           return new MySqlParameter(name, value ?? "");
       }

       /// <summary>
       /// Every read that returns rows goes through here. An exception from Fill still reaches the
       /// caller, after the command is disposed and the connection closed.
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
       /// 添加账单记录
       /// </summary>
       /// <returns></returns>
       public int Insert(RaterecordModel model)
       {
           // Stays 0 when any step throws, so 0 means the insert failed. On success,
           // ExecuteNonQuery returns 1 for this single-row INSERT.
           int result = 0;
           MySqlCommand sqlcommand = null;
           MySqlTransaction transaction = null;
           try
           {
               string sqlstr = "INSERT INTO tab_raterecord(customer_name,my_date,cangchufee,instock_chache,instock_renli,instock_chacherenli,taoxiang20,taoxiang40,outstockrenli,outstockchache,outstockchacherenli,feibiaozhun,hejifee,cangchudanwei,instockdanwei,oustockdanwei,cangchuliuliangfee) VALUES(@customer_name,@my_date,@cangchufee,@instock_chache,@instock_renli,@instock_chacherenli,@taoxiang20,@taoxiang40,@outstockrenli,@outstockchache,@outstockchacherenli,@feibiaozhun,@hejifee,@cangchudanwei,@instockdanwei,@oustockdanwei,@cangchuliuliangfee)";
               sqlcommand = new MySqlCommand();
               sqlcommand.Connection = dbc.GetConn();
               transaction = dbc.CreateTransaction();
               sqlcommand.CommandText = sqlstr;
               sqlcommand.Parameters.Add(Param("@customer_name", model.Customer_name));
               sqlcommand.Parameters.Add(Param("@my_date", model.My_date));
               sqlcommand.Parameters.Add(Param("@cangchufee", model.Cangchufee));
               sqlcommand.Parameters.Add(Param("@instock_chache", model.Instock_chache));
               sqlcommand.Parameters.Add(Param("@instock_renli", model.Instock_renli));
               sqlcommand.Parameters.Add(Param("@instock_chacherenli", model.Instock_chacherenli));
               sqlcommand.Parameters.Add(Param("@taoxiang20", model.Taoxiang20));
               sqlcommand.Parameters.Add(Param("@taoxiang40", model.Taoxiang40));
               sqlcommand.Parameters.Add(Param("@outstockrenli", model.Outstockrenli));
               sqlcommand.Parameters.Add(Param("@outstockchache", model.Outstockchache));
               sqlcommand.Parameters.Add(Param("@outstockchacherenli", model.Outstockchacherenli));
               sqlcommand.Parameters.Add(Param("@feibiaozhun", model.Feibiaozhun));
               sqlcommand.Parameters.Add(Param("@hejifee", model.Hejifee));
               sqlcommand.Parameters.Add(Param("@cangchudanwei", model.Cangchudanwei));
               sqlcommand.Parameters.Add(Param("@instockdanwei", model.Instockdanwei));
               sqlcommand.Parameters.Add(Param("@oustockdanwei", model.Oustockdanwei));
               sqlcommand.Parameters.Add(Param("@cangchuliuliangfee", model.Cangchuliuliangfee));
               result = sqlcommand.ExecuteNonQuery();
               transaction.Commit();
           }
           catch
           {
               // The exception is swallowed here. transaction is still null if the failure came
               // before CreateTransaction returned, which is why the call is null-conditional.
               transaction?.Rollback();
           }
           // Because the catch does not rethrow, these cleanup lines run on both the success path
           // and the failure path.
           sqlcommand.Dispose();
           dbc.Close();
           return result;
       }


       /// <summary>
       /// 分页查询账单记录
       /// </summary>
       /// <param name="model"></param>
       /// <param name="pageindex"></param>
       /// <param name="pagesize"></param>
       /// <returns></returns>
       public System.Data.DataTable Select(RaterecordModel model, int pageindex, int pagesize, string begindate, string enddate)
       {
           StringBuilder sqlstr = new StringBuilder();
           List<MySqlParameter> parameters = new List<MySqlParameter>();

           // Unlike the instock list, the row counter starts at 0 on every page, so serialnumber
           // restarts at 1 on each page.
           sqlstr.Append("SELECT * ,(@rowNO := @rowNo+1) AS serialnumber FROM tab_raterecord ,(select @rowNO :=0) b WHERE 1=1 ");

           // These filters must stay the same as those in SelectDataCount and excelImport, so that
           // the counts, the pages and the export all cover the same rows.
           if (!string.IsNullOrEmpty(model.Customer_name))
           {
               // Both ends get %, so a fragment anywhere in the name matches: 'ab' finds 'abc' and
               // 'xab'. A % or _ typed by the user also acts as a wildcard.
               sqlstr.Append("AND customer_name LIKE @customer_name ");
               parameters.Add(Param("@customer_name", "%" + model.Customer_name + "%"));
           }
           if (!string.IsNullOrEmpty(begindate))
           {
               // Both date bounds are inclusive. If either date is empty, that side of the range
               // is left open.
               sqlstr.Append("AND my_date>=@begindate ");
               parameters.Add(Param("@begindate", begindate));
           }
           if (!string.IsNullOrEmpty(enddate))
           {
               sqlstr.Append("AND my_date <=@enddate ");
               parameters.Add(Param("@enddate", enddate));
           }
           // pageindex starts at 1. For example, page 2 of size 15 gives LIMIT 15,15.
           sqlstr.Append(" order by my_date desc  LIMIT " + (pageindex - 1) * pagesize + "," + pagesize + "");
           dbc.Close();
           return Table(sqlstr.ToString(), parameters.ToArray());
       }

       /// <summary>
       /// Uses the same filters as Select but has no ORDER BY or LIMIT, so the count covers all
       /// pages. For example, 31 matching bills with pagesize 15 fill pages 1 and 2, and page 3
       /// (LIMIT 30,15) holds one row.
       /// </summary>
       public int SelectDataCount(RaterecordModel model, string begindate, string enddate)
       {
           StringBuilder sqlstr = new StringBuilder();
           List<MySqlParameter> parameters = new List<MySqlParameter>();
           sqlstr.Append("SELECT COUNT(*) FROM tab_raterecord WHERE 1=1 ");
           if (!string.IsNullOrEmpty(model.Customer_name))
           {
               sqlstr.Append("AND customer_name LIKE @customer_name ");
               parameters.Add(Param("@customer_name", "%" + model.Customer_name + "%"));
           }
           if (!string.IsNullOrEmpty(begindate))
           {
               sqlstr.Append("AND my_date>=@begindate ");
               parameters.Add(Param("@begindate", begindate));
           }
           if (!string.IsNullOrEmpty(enddate))
           {
               sqlstr.Append("AND my_date <=@enddate ");
               parameters.Add(Param("@enddate", enddate));
           }
           MySqlCommand sqlcommand = new MySqlCommand();
           sqlcommand.Connection = dbc.GetConn();
           sqlcommand.CommandText = sqlstr.ToString();
           sqlcommand.Parameters.AddRange(parameters.ToArray());
           // COUNT(*) returns a single row even when nothing matches, so count is then 0, not
           // null.
           object count=sqlcommand.ExecuteScalar();
           sqlcommand.Dispose();
           dbc.Close();
           return Convert.ToInt32(count);
       }


       /// <summary>
       /// Export query with no paging. The column order here is the order in which columns are
       /// exported.
       /// </summary>
       public DataTable excelImport(string customerName, string begindate, string enddate)
       {
           StringBuilder sbu = new StringBuilder();
           List<MySqlParameter> parameters = new List<MySqlParameter>();
           sbu.Append("SELECT customer_name,my_date,cangchudanwei,cangchufee,cangchuliuliangfee,instockdanwei,instock_chache,instock_renli,instock_chacherenli,taoxiang20,taoxiang40,oustockdanwei,outstockrenli,outstockchache,outstockchacherenli,feibiaozhun,hejifee  FROM tab_raterecord WHERE 1=1 ");
           if (!string.IsNullOrEmpty(customerName))
           {
               sbu.Append("AND customer_name LIKE @customer_name ");
               parameters.Add(Param("@customer_name", "%" + customerName + "%"));
           }
           if (!string.IsNullOrEmpty(begindate))
           {
               sbu.Append("AND my_date>=@begindate ");
               parameters.Add(Param("@begindate", begindate));
           }
           if (!string.IsNullOrEmpty(enddate))
           {
               sbu.Append("AND my_date <=@enddate ");
               parameters.Add(Param("@enddate", enddate));
           }
           // With no ORDER BY and no LIMIT, every matching bill is returned, in whatever order the
           // server produces.
           return Table(sbu.ToString(), parameters.ToArray());
       }

       /// <summary>
       /// 删除记录
       /// </summary>
       /// <param name="customerName"></param>
       /// <param name="mydate"></param>
       /// <returns></returns>
       public int Delete(string customerName, string mydate)
       {
           // Remains 0 on failure, which the caller cannot tell apart from a delete that matched
           // no bill.
           int result = 0;
           MySqlCommand sqlcommand = null;
           MySqlTransaction transaction = null;
           try
           {
               // Both columns are compared with =, not LIKE, so customerName must be the full
               // stored name. If several rows share the same name and date, all of them are
               // deleted and counted in result.
               string sqlstr = "DELETE FROM tab_raterecord WHERE customer_name=@customer_name and  my_date=@my_date";
               sqlcommand = new MySqlCommand();
               sqlcommand.Connection = dbc.GetConn();
               transaction = dbc.CreateTransaction();
               sqlcommand.CommandText = sqlstr;
               sqlcommand.Parameters.Add(Param("@customer_name", customerName));
               sqlcommand.Parameters.Add(Param("@my_date", mydate));
               result = sqlcommand.ExecuteNonQuery();
               transaction.Commit();
           }
           catch
           {
               // Errors are not passed on. The method falls through to cleanup and returns 0.
               transaction?.Rollback();
           }
           sqlcommand.Dispose();
           dbc.Close();
           return result;
       }

       public DataTable selectRecord(string customerName, string mydate)
       {
           // Uses the same exact name-and-date key as Delete, so it returns exactly the rows
           // Delete would remove. No match gives an empty table.
           string sql = "select * from  tab_raterecord where customer_name=@customer_name and  my_date=@my_date";
           
           return Table(sql, Param("@customer_name", customerName), Param("@my_date", mydate));
       }



    }
}
