using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using JALVIVEX;
using MySql.Data.MySqlClient;
using Xunit;

namespace Warehouse.Tests
{
    /// <summary>
    /// The warehouse tests share one database and some queries count across all rows, so
    /// they run one after another.
    /// </summary>
    [CollectionDefinition("warehouse")]
    public class WarehouseCollection
    {
    }

    /// <summary>
    /// Unique tags, and raw SQL for the rows that no data-layer call writes.
    /// </summary>
    internal static class Db
    {
        public static string Tag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>The order number after today's last one, of the form ZZyyyyMMddnnnn.</summary>
        public static string NextNumber(int last)
        {
            return "ZZ" + DateTime.Now.ToString("yyyyMMdd") + (last + 1).ToString("0000");
        }

        public static long Exec(string sql, params object[] args)
        {
            var dc = new DataConnection();
            var cmd = new MySqlCommand(sql, dc.GetConn());
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            cmd.ExecuteNonQuery();
            long id = cmd.LastInsertedId;
            dc.Close();
            return id;
        }

        /// <summary>The data layer object's own connection.</summary>
        public static DataConnection Conn(object dal)
        {
            return (DataConnection)dal.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(f => f.FieldType == typeof(DataConnection)).GetValue(dal);
        }

        /// <summary>Points the data layer object at a port where no server listens.</summary>
        public static T Unreachable<T>(T dal)
        {
            MySqlConnection conn = Conn(dal).conn;
            conn.ConnectionString = new MySqlConnectionStringBuilder(conn.ConnectionString) { Port = 1 }.ConnectionString;
            return dal;
        }

        public static List<DataRow> Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().ToList();
        }

        public static int Int(object value)
        {
            return Convert.ToInt32(value);
        }
    }
}
