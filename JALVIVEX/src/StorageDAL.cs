/*
 * Reads and writes tab_storage rows through a DataConnection helper. AddStorage and UpdateStorage
 * bind values from the public model, while paging, counting and export take a filter model
 * argument; SelectStoragePage, GetTotalCount and SelectExcel share AddFilters so their filters
 * match. Each write runs in a transaction through the helper's ExecuteNonQuery, committing and
 * returning 1 when a row was affected, otherwise rolling back and returning 2. Lookups return a
 * DataTable, a string list or a count.
 */
namespace JALVIVEX
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using VelvaTro;
    using MySql.Data.MySqlClient;

    public class StorageDAL
    {
        /// <summary>
        /// Connection helper used by every method.
        /// </summary>
        private DataConnection dc;
        /// <summary>
        /// Values for AddStorage and UpdateStorage; the caller fills it before those calls.
        /// </summary>
        public StorageModel model = new StorageModel();

        public StorageDAL()
        {
            this.dc = new DataConnection();
        }

        /// <summary>
        /// Attaches the shared connection, buffers all rows into a new DataTable and closes the
        /// connection.
        /// </summary>
        private DataTable FillTable(MySqlCommand command)
        {
            command.Connection = this.dc.GetConn();
            DataTable table = new DataTable();
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
            {
                adapter.Fill(table);
            }
            this.dc.Close();
            return table;
        }

        private static void AddFilters(StringBuilder builder, MySqlCommand command, StorageModel storagemodel)
        {
            if (!string.IsNullOrEmpty(storagemodel.Storagemodel_Area))
            {
                builder.Append("AND storage_area LIKE @storage_area ");
                command.Parameters.AddWithValue("@storage_area", "%" + storagemodel.Storagemodel_Area + "%");
            }
            if (!string.IsNullOrEmpty(storagemodel.Storagemodel_Id))
            {
                builder.Append("AND storage_id  LIKE @storage_id ");
                command.Parameters.AddWithValue("@storage_id", "%" + storagemodel.Storagemodel_Id + "%");
            }
            if (!string.IsNullOrEmpty(storagemodel.Storagemodel_Type))
            {
                builder.Append("AND storage_type LIKE @storage_type ");
                command.Parameters.AddWithValue("@storage_type", "%" + storagemodel.Storagemodel_Type + "%");
            }
        }

        /// <summary>
        /// Returns 1 when a row is inserted and 2 otherwise. An exception rolls the transaction
        /// back and propagates.
        /// </summary>
        public int AddStorage()
        {
            MySqlTransaction tran = null;
            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO tab_storage ");
            builder.Append("(storage_area,storage_id,storage_usablearea,storage_type) ");
            builder.Append(" VALUES ");
            builder.Append("(@storage_area,@storage_id,@storage_usablearea,@storage_type)");
            MySqlCommand command = new MySqlCommand
            {
                CommandText = builder.ToString(),
                Connection = this.dc.GetConn()
            };
            command.Parameters.AddWithValue("@storage_area", this.model.Storagemodel_Area ?? "");
            command.Parameters.AddWithValue("@storage_id", this.model.Storagemodel_Id ?? "");
            command.Parameters.AddWithValue("@storage_usablearea", this.model.Storagemodel_Usableaera);
            command.Parameters.AddWithValue("@storage_type", this.model.Storagemodel_Type ?? "");
            tran = this.dc.CreateTransaction();
            // Commits only when the insert reported an affected row; a zero count rolls back and
            // yields 2.
            if (this.dc.ExecuteNonQuery(command, tran) > 0)
            {
                tran.Commit();
                command.Dispose();
                this.dc.Close();
                return 1;
            }
            tran.Rollback();
            command.Dispose();
            this.dc.Close();
            return 2;
        }

        /// <summary>
        /// Rewrites area, usable area, type and storage id of the row whose id equals model.Id.
        /// Returns 1 when a row was affected and 2 otherwise, including when no row has that id.
        /// </summary>
        public int UpdateStorage()
        {
            MySqlTransaction tran = null;
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE tab_storage ");
            builder.Append("SET storage_area=@storage_area,storage_usablearea=@storage_usablearea,storage_type =@storage_type,storage_id=@storage_id ");
            builder.Append("WHERE id=@id");
            MySqlCommand command = new MySqlCommand
            {
                CommandText = builder.ToString(),
                Connection = this.dc.GetConn()
            };
            command.Parameters.AddWithValue("@storage_area", this.model.Storagemodel_Area ?? "");
            command.Parameters.AddWithValue("@storage_usablearea", this.model.Storagemodel_Usableaera);
            command.Parameters.AddWithValue("@storage_type", this.model.Storagemodel_Type ?? "");
            command.Parameters.AddWithValue("@storage_id", this.model.Storagemodel_Id ?? "");
            command.Parameters.AddWithValue("@id", this.model.Id);
            tran = this.dc.CreateTransaction();
            if (this.dc.ExecuteNonQuery(command, tran) > 0)
            {
                tran.Commit();
                command.Dispose();
                this.dc.Close();
                return 1;
            }
            tran.Rollback();
            command.Dispose();
            this.dc.Close();
            return 2;
        }

        /// <summary>
        /// Every storage row, unfiltered and unpaged, via the helper's Table method.
        /// </summary>
        public DataTable SelectStorage()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT * FROM tab_storage WHERE 1=1 ");
            return this.dc.Table(builder.ToString());
        }

        /// <summary>
        /// One page of rows matching the filter model, highest id first. The offset is (pageindex -
        /// 1) * pagesize, so pageindex 2 with pagesize 15 gives LIMIT 15,15; pageindex is 1-based.
        /// </summary>
        public DataTable SelectStoragePage(StorageModel model, int pageindex, int pagesize)
        {
            StringBuilder builder = new StringBuilder();
            MySqlCommand command = new MySqlCommand();
            builder.Append("SELECT * FROM tab_storage WHERE 1=1 ");
            AddFilters(builder, command, model);
            builder.Append("ORDER BY id DESC  LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);
            command.CommandText = builder.ToString();
            return this.FillTable(command);
        }

        /// <summary>
        /// Deletes the row with this id; returns 1 if a row was deleted and 2 if none matched.
        /// </summary>
        public int Delete(int pk)
        {
            MySqlTransaction tran = null;
            string cmdText = "DELETE FROM tab_storage WHERE id  IN ('" + pk + "')";
            MySqlCommand command = new MySqlCommand
            {
                CommandText = cmdText,
                Connection = this.dc.GetConn()
            };
            tran = this.dc.CreateTransaction();
            if (this.dc.ExecuteNonQuery(command, tran) > 0)
            {
                tran.Commit();
                command.Dispose();
                this.dc.Close();
                return 1;
            }
            tran.Rollback();
            command.Dispose();
            this.dc.Close();
            return 2;
        }

        /// <summary>
        /// Total for the pager under the same filters as SelectStoragePage; it fetches every
        /// matching row and counts them in memory rather than running COUNT.
        /// </summary>
        public int GetTotalCount(StorageModel storagemodel)
        {
            StringBuilder builder = new StringBuilder();
            MySqlCommand command = new MySqlCommand();
            builder.Append("SELECT * FROM tab_storage WHERE 1=1 ");
            AddFilters(builder, command, storagemodel);
            command.CommandText = builder.ToString();
            DataTable table = this.FillTable(command);
            return table.Rows.Count;
        }

        /// <summary>
        /// Distinct storage ids in ascending order: the SQL returns them sorted and the Contains
        /// check skips repeats, so each id appears once in that order.
        /// </summary>
        public List<string> GetAllStorage()
        {
            string cmdText = "SELECT storage_id FROM tab_storage ORDER BY storage_id";
            MySqlCommand command = new MySqlCommand
            {
                Connection = this.dc.GetConn(),
                CommandText = cmdText
            };
            MySqlDataReader reader = command.ExecuteReader();
            List<string> list = new List<string>();
            while (reader.Read())
            {
                if (!list.Contains(reader[0].ToString()))
                {
                    list.Add(reader[0].ToString());
                }
            }
            command.Dispose();
            reader.Close();
            this.dc.Close();
            return list;
        }

        /// <summary>
        /// Number of rows in tab_storage.
        /// </summary>
        public int findAllStorage()
        {
            string cmdText = "select count(*) from tab_storage";
            MySqlCommand command = new MySqlCommand
            {
                Connection = this.dc.GetConn(),
                CommandText = cmdText
            };
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// Number of rows whose area equals storage_area exactly; null is compared as an empty
        /// string.
        /// </summary>
        public int findStorage_area(string storage_area)
        {
            string cmdText = "select count(*) from tab_storage where storage_area=@storage_area";
            MySqlCommand command = new MySqlCommand
            {
                Connection = this.dc.GetConn(),
                CommandText = cmdText
            };
            command.Parameters.AddWithValue("@storage_area", storage_area ?? "");
            return Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// Every row matching the filter model with only area, id and type, ordered by area
        /// descending; no LIMIT is applied.
        /// </summary>
        public DataTable SelectExcel(StorageModel model, int pageindex, int pagesize)
        {
            StringBuilder builder = new StringBuilder();
            MySqlCommand command = new MySqlCommand();
            builder.Append("SELECT storage_area,storage_id,storage_type FROM tab_storage WHERE 1=1 ");
            AddFilters(builder, command, model);
            builder.Append("ORDER BY storage_area DESC");
            command.CommandText = builder.ToString();
            return this.FillTable(command);
        }

        /// <summary>
        /// A duplicate check on area and id. A non-zero id excludes that row so an edited
        /// record does not match itself. Pass 0 for new records.
        /// </summary>
        public DataTable selectStorageByStorageName(string storagemodel_Area, string storagemodel_Id, int id)
        {
            // A non-empty result means the area and id pair is already used by another row.
            string cmdText = "";
            if (id != 0)
            {
                cmdText = "select * from tab_storage where storage_area=@storage_area and storage_id = @storage_id and id != '" + id + "' ";
            }
            else
            {
                cmdText = "select * from tab_storage where storage_area=@storage_area and storage_id = @storage_id";
            }
            MySqlCommand command = new MySqlCommand { CommandText = cmdText };
            command.Parameters.AddWithValue("@storage_area", storagemodel_Area ?? "");
            command.Parameters.AddWithValue("@storage_id", storagemodel_Id ?? "");
            return this.FillTable(command);
        }
    }
}
