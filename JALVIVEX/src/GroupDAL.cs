/*
 * Reads and writes rows of tab_group and reads one group's rows in tab_group_privilege. Each write
 * method takes a GroupModel, binds its fields as parameters, runs one statement after getting a
 * connection and a transaction from the shared DataConnection, then commits and closes. On any
 * exception it rolls back if a transaction exists, closes, and returns the count without
 * rethrowing. Read methods build SQL text with escaped values and return the DataTable that
 * dbc.Table produces.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;

namespace JALVIVEX
{
    public class GroupDAL
    {
        /// <summary>
        /// Shared by all methods of one instance; each write method closes it before returning,
        /// whether it succeeded or failed.
        /// </summary>
        private DataConnection dbc;

        public GroupDAL()
        {
            dbc = new DataConnection();
        }

        /** 添加组 */
        public int InsetGroup(VelvaTro.GroupModel model)
        {
            int count = 0;
            // Declared outside try so the catch can reach it; it stays null if GetConn or
            // CreateTransaction throws, hence the null-conditional Rollback.
            MySqlTransaction tsn = null;
            try
            {
                string sql = "INSERT INTO tab_group (group_name) VALUES(@group_name)";

                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tsn = dbc.CreateTransaction();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@group_name", model.Group_name);
                // The rows affected are returned, so 1 means the group was added. count stays 0 if the
                // statement throws.
                count = cmd.ExecuteNonQuery();

                tsn.Commit();
                dbc.Close();
            }
            catch
            {
                tsn?.Rollback();
                dbc.Close();
            }
            return count;
        }

        /** 删除组 */
        public int deleteGroup(VelvaTro.GroupModel model)
        {
            int count = 0;
            MySqlTransaction tsn = null;
            try
            {
                string sql = "DELETE FROM tab_group WHERE group_pk=@group_pk";

                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tsn = dbc.CreateTransaction();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@group_pk", model.Group_pk);
                // Rows removed: 0 when no row has that group_pk.
                count = cmd.ExecuteNonQuery();

                tsn.Commit();
                dbc.Close();
            }
            catch
            {
                tsn?.Rollback();
                dbc.Close();
            }
            return count;
        }


        /** 更新组 */
        public int updataGroup(VelvaTro.GroupModel model)
        {
            int count = 0;
            MySqlTransaction tsn = null;
            try
            {
                string sql = "UPDATE tab_group SET group_name=@group_name WHERE group_pk=@group_pk";


                MySqlCommand cmd = new MySqlCommand();
                cmd.Connection = dbc.GetConn();
                tsn = dbc.CreateTransaction();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@group_name", model.Group_name);
                cmd.Parameters.AddWithValue("@group_pk", model.Group_pk);
                count = cmd.ExecuteNonQuery();

                tsn.Commit();
                dbc.Close();
            }
            catch
            {
                tsn?.Rollback();
                dbc.Close();
            }
            return count;
        }
        /** 查询组 */
        public DataTable SelectAllGroup()
        {
            // Derived table b sets the user variable to 0 and each row adds 1, so three groups get
            // serialnumber 1, 2, 3 in the order the server returns them, since there is no ORDER
            // BY.
            StringBuilder sql = new StringBuilder("select *,(@rowNO := @rowNo+1) AS serialnumber from tab_group,(select @rowNO :=0) b ");

            return dbc.Table(sql.ToString());
        }

        /** 通过组查询此组权限 */
        public DataTable SelectPrivilegeByGroup(string group_pk)
        {
            // The value sits inside a quoted literal and is escaped first, so a quote in group_pk
            // is escaped rather than ending the literal.
            StringBuilder sql = new StringBuilder("select * from tab_group_privilege where group_pk='" + Escape(group_pk) + "'");

            return dbc.Table(sql.ToString());
        }

        /** 通过组名获取该组id */
        public DataTable SelectIdByName(string groupName)
        {
            // Zero rows if no group has that name, several if names repeat.
            StringBuilder sql = new StringBuilder("select group_pk from tab_group where group_name='" + Escape(groupName) + "'");
            return dbc.Table(sql.ToString());
        }

        /// <summary>
        /// Null passes through as null; otherwise MySqlHelper.EscapeString backslash-escapes
        /// special characters, so O'Neil becomes O\'Neil.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }
    }
}
