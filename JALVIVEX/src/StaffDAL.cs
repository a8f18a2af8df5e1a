/*
 * Handles staff accounts in tab_staff: login lookup, group lookup by name, paged search, insert,
 * update, delete and lists of staff numbers. SelectLogin, SelectPrivilegeName, Update and the name
 * queries take their input as arguments. Select, SelectPage, Insert, Delete and Change instead
 * read the public model field, which the caller must fill before calling them. Select and
 * SelectPage build the same optional LIKE filters, so the count lines up with the paged rows.
 */
using VelvaTro;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace JALVIVEX
{
    public class StaffDAL
    {
        /// <summary>
        /// Shared connection wrapper; on their normal paths, the methods that call GetConn close it
        /// before returning.
        /// </summary>
        private DataConnection dbc;
        //实例化构造器
        public StaffDAL()
        {
            dbc = new DataConnection();
        }


        /// <summary>
        /// Input for Select, SelectPage, Insert, Delete and Change. Its fields persist between
        /// calls, so a value left over from one call still filters or gets written in the next
        /// unless it is reset.
        /// </summary>
        public VelvaTro.StaffModel model = new VelvaTro.StaffModel();

        //转义拼入SQL语句的值
        private static string Escape(object value)
        {
            // Convert.ToString maps null to an empty string before escaping, so unset model fields
            // become '' in SQL rather than NULL.
            return MySqlHelper.EscapeString(Convert.ToString(value));
        }


        #region 通过员工编号和密码查询员工姓名
        public string SelectLogin(VelvaTro.StaffModel model)
        {
            MySqlCommand cmd = new MySqlCommand();

            // The number and the password must both match exactly; staff_name is the single column
            // that ExecuteScalar reads.
            string sql = "SELECT staff_name FROM tab_staff WHERE staff_number='" + Escape(model.staff_number) + "' AND staff_password= '" + Escape(model.staff_password) + "'";
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;



            //ExecuteScalar方法仅返回查询的第一行第一列的结果
            //如果没有符合条件的用户名和密码，将执行第一行第一列为null
            string staffName = Convert.ToString(cmd.ExecuteScalar());
            // Convert.ToString maps a missing row (null) and DBNull to an empty string, so a
            // failed login returns "".
            if (staffName == null)
            {
                cmd.Dispose();
                dbc.Close();
                return "";//返回空
            }
            else
            {
                cmd.Dispose();
                dbc.Close();
                return staffName;
            }
        }

        #endregion


        #region 通过登录的员工姓名查询其权限
        public string SelectPrivilegeName(string useName)
        {
            MySqlCommand cmd = new MySqlCommand();

            // Looks staff up by name, not by number; if several staff share a name, ExecuteScalar
            // returns the group of the first row.
            string sql = "SELECT fk_group_pk FROM tab_staff WHERE  staff_name= '" + Escape(useName) + "'";
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;


            object curPrivilegeName = cmd.ExecuteScalar();
            // null means no staff has that name. A row whose group is NULL gives DBNull, whose
            // ToString is an empty string, so both cases return "".
            if (curPrivilegeName == null)
            {
                cmd.Dispose();
                dbc.Close();
                return "";
            }
            else
            {
                cmd.Dispose();
                dbc.Close();
                return curPrivilegeName.ToString();
            }
        }
        #endregion


        public DataTable Select(int pageindex, int pagesize)
        {
            StringBuilder sb = new StringBuilder();
            // Each non-empty model field adds a substring LIKE; with all fields empty, the page
            // covers every staff row.
            sb.Append("SELECT * FROM tab_staff WHERE 1=1 ");

            if (!string.IsNullOrEmpty(model.staff_number))
            {
                sb.Append("AND staff_number LIKE '%" + Escape(model.staff_number) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.staff_name))
            {
                sb.Append("AND staff_name LIKE '%" + Escape(model.staff_name) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.fk_group_pk))
            {
                sb.Append("AND fk_group_pk LIKE '%" + Escape(model.fk_group_pk) + "%' ");
            }
            // The password is also matched as a substring when set, so a password left in model
            // narrows the search.
            if (!string.IsNullOrEmpty(model.staff_password))
            {
                sb.Append("AND staff_password LIKE '%" + Escape(model.staff_password) + "%' ");
            }


            // pageindex is 1-based: pageindex 2 with pagesize 20 gives LIMIT 20,20, which returns
            // rows 21 to 40.
            sb.Append("LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);
            return dbc.Table(sb.ToString());
        }


        public int SelectPage()
        {
            StringBuilder sb = new StringBuilder();
            // Uses the same four filters as Select in a different order; because the conditions
            // are joined by AND, the order does not change the count.
            sb.Append("SELECT count(*) FROM tab_staff WHERE 1=1 ");
            MySqlCommand cmd;
            if (!string.IsNullOrEmpty(model.staff_number))
            {
                sb.Append("AND staff_number LIKE '%" + Escape(model.staff_number) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.staff_name))
            {
                sb.Append("AND staff_name LIKE '%" + Escape(model.staff_name) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.staff_password))
            {
                sb.Append("AND staff_password LIKE '%" + Escape(model.staff_password) + "%' ");
            }
            if (!string.IsNullOrEmpty(model.fk_group_pk))
            {
                sb.Append("AND fk_group_pk LIKE '%" + Escape(model.fk_group_pk) + "%' ");
            }

            cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sb.ToString();
            // count(*) always returns one row, so the conversion yields the number of matches.
            object count = cmd.ExecuteScalar();
            cmd.Dispose();
            dbc.Close();
            return Convert.ToInt32(count);
        }
        #region 员工密码修改
        /// <summary>
        /// Sets a new password for one staff_number, taken from the argument rather than the model
        /// field. Returns the rows changed, which is 0 if the number is unknown or if the statement
        /// failed before it ran.
        /// </summary>
        public int Update(StaffModel model)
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
                string sql = "UPDATE tab_staff SET staff_password='" + Escape(model.staff_password) + "' WHERE staff_number='" + Escape(model.staff_number) + "'";
                cmd = new MySqlCommand();
                cmd.CommandText = sql;
                cmd.Connection = dbc.GetConn();
                ts = dbc.CreateTransaction();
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
            // Reached after both the commit and the catch, so cleanup happens on either path.
            cmd.Dispose();
            dbc.Close();
            return count;
        }


        #endregion


        #region 员工信息添加
        /// <summary>
        /// Inserts a row from the model's number, name, password and group; staff_pk is not in the
        /// column list.
        /// </summary>
        public int Insert()
        {
            //开启事务
            MySqlTransaction ts = null;
            //拼接要执行的sql语句
            string sql = "Insert into tab_staff(staff_number,staff_name,staff_password,fk_group_pk) values ('" + Escape(model.staff_number) + "','" + Escape(model.staff_name) + "','" + Escape(model.staff_password) + "','" + Escape(model.fk_group_pk) + "')";
            //执行SQL语句的命令类
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            ts = dbc.CreateTransaction();
            cmd.CommandText = sql;
            // Commits only when a row was written; zero rows means a rollback and a return of 0.
            // An exception raised here is not caught inside this method and propagates to the
            // caller.
            if (dbc.ExecuteNonQuery(cmd, ts) > 0)
            {
                ts.Commit();
                cmd.Dispose();
                dbc.Close();
                return 1;//插入成功
            }
            else
            {
                ts.Rollback();
                cmd.Dispose();
                dbc.Close();
                return 0;//插入失败
            }
        }


        #endregion


        #region 员工信息删除
        public int Delete()
        {
            //开启事务
            MySqlTransaction ts = null;

            // Deletes by the model's staff_pk only; the other model fields are ignored.
            string sql = "DELETE FROM tab_staff Where staff_pk='" + Escape(model.staff_pk) + "'";
            //执行SQL语句的命令类
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            ts = dbc.CreateTransaction();
            cmd.CommandText = sql;
            // Zero rows means no staff had that key, so the transaction is rolled back and 0 is
            // returned.
            if (cmd.ExecuteNonQuery() > 0)
            {
                ts.Commit();
                cmd.Dispose();
                dbc.Close();
                return 1;//删除成功
            }
            else
            {
                ts.Rollback();
                cmd.Dispose();
                dbc.Close();
                return 0;//删除失败
            }


        }

        #endregion


        #region 员工信息修改
        /// <summary>
        /// Rewrites the name, password, group and number of the row whose staff_pk is in the model.
        /// Every one of those fields must be set, because an empty field is written as ''.
        /// </summary>
        public int Change()
        {
            //开启事务
            MySqlTransaction ts = null;
            //拼接SQL语句
            string sql = "UPDATE tab_staff SET staff_name='" + Escape(model.staff_name) + "',staff_password='" + Escape(model.staff_password) + "',fk_group_pk='" + Escape(model.fk_group_pk) + "',staff_number='" + Escape(model.staff_number) + "' WHERE staff_pk='" + Escape(model.staff_pk) + "'";
            //执行SQL语句的命令类
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            ts = dbc.CreateTransaction();
            cmd.CommandText = sql;
            if (cmd.ExecuteNonQuery() > 0)
            {
                ts.Commit();
                cmd.Dispose();
                dbc.Close();
                return 1;//修改成功
            }
            else
            {
                ts.Rollback();
                cmd.Dispose();
                dbc.Close();
                return 0;//修改失败
            }


        }
        #endregion
        //通过职工名字查询
        public DataTable selectByStaffName(string staff_name)
        {
            // Exact name match that returns every column; more than one row can come back when
            // names repeat.
            string sql = "select * from tab_staff where staff_name='" + Escape(staff_name) + "'";
            return dbc.Table(sql);
        }

        ////查询操作员【库管】
        public List<string> GetAllStaff()
        {
            // Selects only staff whose fk_group_pk equals the fixed group literal and returns
            // their numbers in the order the server gives.
            string sql = "SELECT staff_number FROM tab_staff WHERE fk_group_pk='库管'";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;
            MySqlDataReader mydr = cmd.ExecuteReader();
            List<string> items = new List<string>();
            while (mydr.Read())
            {

                // Column 0 is staff_number; a NULL value would become an empty string through
                // DBNull.ToString.
                items.Add(mydr[0].ToString());

            }
            //代码调试：此处必须要关闭数据阅读器，否则执行不完所有的代码断点
            mydr.Close();
            dbc.Close();
            return items;
        }
        /// <summary>
        /// 查询操作员【全部】
        /// </summary>
        /// <returns></returns>
        public List<string> Getallstaff()
        {
            // Same as GetAllStaff, but without the group filter.
            string sql = "SELECT staff_number FROM tab_staff ";
            MySqlCommand cmd = new MySqlCommand();
            cmd.Connection = dbc.GetConn();
            cmd.CommandText = sql;
            MySqlDataReader mydr = cmd.ExecuteReader();
            List<string> items = new List<string>();
            while (mydr.Read())
            {

                items.Add(mydr[0].ToString());

            }
            //代码调试：此处必须要关闭数据阅读器，否则执行不完所有的代码断点
            mydr.Close();
            dbc.Close();
            return items;
        }
        //根据员工姓名查询并以类型分组
        public DataTable selectStaffByStaffName(string staffName, string fk_group_pk, int staffId)
        {
            string sql = "";            //赋值行
            // A non-zero staffId excludes that staff_pk, so a record checked against the others
            // does not match itself; 0 excludes no row.
            if (staffId != 0)
            {
                sql = "select * from tab_staff where staff_name='" + Escape(staffName) + "' and fk_group_pk ='" + Escape(fk_group_pk) + "' and staff_pk != '" + staffId + "'";            //判断sql
            }
            else
            {
                sql = "select * from tab_staff where staff_name='" + Escape(staffName) + "' and fk_group_pk ='" + Escape(fk_group_pk) + "'";    //执行传入的sql
            }
            return dbc.Table(sql);                    //返回数据
        }//方法结束
    }
}
