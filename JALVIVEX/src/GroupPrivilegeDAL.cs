/*
 * Maintains tab_group_privilege, where each row pairs a group_pk with a privilege_pk.
 * InsetGroupPrivilege adds one pair, selectById reads every pair of a group, and deleteById
 * removes every pair of a group at once. Both writes run in a transaction begun through the shared
 * dbc and return the affected row count. That count is 0 when the statement did not run, because
 * exceptions are caught and rolled back.
 */
using System;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;

namespace JALVIVEX
{
    public class GroupPrivilegeDAL
    {
        DataConnection dbc;
        public GroupPrivilegeDAL()
        {
            dbc = new DataConnection();
        }

        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// 插入权限
        /// </summary>
        /// <param name="group_pk"></param>
        /// <param name="privilege_pk"></param>
        /// <returns></returns>
        public int InsetGroupPrivilege(string group_pk, string privilege_pk)
        {
            // Returns 1 when the pair is written. Any exception is swallowed after rollback and
            // shows up only as a returned 0.
            int count = 0;

            MySqlTransaction mySqlTransaction = null;
            try
            {
                string sqlstr = "INSERT INTO tab_group_privilege (group_pk,privilege_pk) " +
                "VALUES('" + Escape(group_pk) + "','" + Escape(privilege_pk) + "')";

                MySqlCommand SqlCmd = new MySqlCommand();
                SqlCmd.Connection = dbc.GetConn();
                // The transaction is begun only after the connection is attached to the command.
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
        /// 查询权限
        /// </summary>
        /// <param name="group_pk"></param>
        /// <returns></returns>
        public DataTable selectById(string group_pk)
        {
            StringBuilder sqlstr = new StringBuilder();
            // Returns all columns of the group's privilege rows. The table is empty when the group
            // has none.
            sqlstr.Append("select * from tab_group_privilege where group_pk= '" + Escape(group_pk) + "'");

            return dbc.Table(sqlstr.ToString());
        }
        /// <summary>
        /// 删除权限
        /// </summary>
        /// <param name="group_pk"></param>
        /// <returns></returns>
        public int deleteById(string group_pk)
        {
            int count = 0;
            MySqlCommand SqlCmd = null;
            MySqlTransaction mySqlTransaction = null;
            try
            {
                // Removes all privilege rows of the group in one statement. count is how many rows
                // were deleted, or 0 when the group had none.
                string sqlstr = "DELETE FROM tab_group_privilege WHERE group_pk='" + Escape(group_pk) + "'";
                SqlCmd = new MySqlCommand();
                SqlCmd.Connection = dbc.GetConn();
                mySqlTransaction = dbc.CreateTransaction();

                SqlCmd.CommandText = sqlstr;
                count = SqlCmd.ExecuteNonQuery();

                mySqlTransaction.Commit();
            }
            catch
            {
                mySqlTransaction?.Rollback();
            }
            finally
            {
                // The finally block disposes the command and closes the connection on both the
                // success path and the failure path.
                SqlCmd.Dispose();
                dbc.Close();
            }
            return count;
        }

    }
}
