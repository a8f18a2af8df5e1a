/*
 * Reads and writes rows of tab_customer through MySQL commands built over a DataConnection helper.
 * Callers fill the public model, and for paged listing pageindex and pagesize, before calling a
 * method. Insert and Change bind every model field, and Change and Delete key on
 * model.customer_pk. Select and GetDatacount turn the model's non-empty fields into the same
 * optional filters, so a page and its total count agree. The write methods run inside a
 * transaction from the helper and return the affected row count, or 0 after a caught failure,
 * while the other methods take plain arguments and return string lists, a single value or a
 * DataTable, some reaching into tab_goods and tab_stock.
 */
namespace JALVIVEX
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using VelvaTro;
    using MySql.Data.MySqlClient;

    public class CustomerDAL
    {
        /// <summary>
        /// 1-based page number read by Select; page 1 gives offset 0.
        /// </summary>
        public int pageindex;
        /// <summary>
        /// Rows per page for Select; multiplied by pageindex - 1 to get the LIMIT offset.
        /// </summary>
        public int pagesize;
        /// <summary>
        /// Connection helper used by every method for obtaining the connection, creating
        /// transactions and closing.
        /// </summary>
        private DataConnection dbc;
        /// <summary>
        /// Input record for Insert, Change, Delete, Select and GetDatacount, which take no
        /// arguments, so the caller must fill it before each of those calls.
        /// </summary>
        public CustomerModel model = new CustomerModel();

        public CustomerDAL()
        {
            this.dbc = new DataConnection();
        }

        /// <summary>
        /// Binds the ten column placeholders shared by the INSERT and UPDATE statements. A null
        /// field becomes an empty string, so every placeholder is bound and no column receives NULL
        /// from here.
        /// </summary>
        private void AddCustomerParameters(MySqlCommand command)
        {
            command.Parameters.AddWithValue("@customer_name", model.customer_name ?? "");
            command.Parameters.AddWithValue("@customer_number", model.customer_number ?? "");
            command.Parameters.AddWithValue("@pact_number", model.pact_number ?? "");
            command.Parameters.AddWithValue("@pact_start", model.pact_start ?? "");
            command.Parameters.AddWithValue("@pact_end", model.pact_end ?? "");
            command.Parameters.AddWithValue("@person_name", model.person_name ?? "");
            command.Parameters.AddWithValue("@person_phone", model.person_phone ?? "");
            command.Parameters.AddWithValue("@person_email", model.person_email ?? "");
            command.Parameters.AddWithValue("@storage_address", model.storage_address ?? "");
            command.Parameters.AddWithValue("@storage_area", model.storage_area ?? "");
        }

        /// <summary>
        /// Attaches the shared connection to a prepared command, buffers the whole result into a
        /// new DataTable and then closes the connection. Callers only set CommandText and
        /// parameters.
        /// </summary>
        private DataTable FillTable(MySqlCommand command)
        {
            command.Connection = this.dbc.GetConn();
            DataTable table = new DataTable();
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
            {
                adapter.Fill(table);
            }
            this.dbc.Close();
            return table;
        }

        /// <summary>
        /// Adds one customer from model and returns the affected row count, 1 on success. Any
        /// exception is caught, the transaction is rolled back if it was created, and 0 is
        /// returned, so callers must test the result rather than expect an exception.
        /// </summary>
        public int Insert()
        {
            int count = 0;
            MySqlTransaction tran = null;
            try
            {
                string cmdText = "INSERT INTO tab_customer(customer_name,customer_number,pact_number,pact_start,pact_end,person_name,person_phone,person_email,storage_address,storage_area) VALUES (@customer_name,@customer_number,@pact_number,@pact_start,@pact_end,@person_name,@person_phone,@person_email,@storage_address,@storage_area)";
                MySqlCommand command = new MySqlCommand
                {
                    Connection = this.dbc.GetConn()
                };
                // The transaction is created after the connection is obtained and before the
                // command runs, so the insert falls inside it.
                tran = this.dbc.CreateTransaction();
                command.CommandText = cmdText;
                this.AddCustomerParameters(command);
                count = command.ExecuteNonQuery();
                tran.Commit();
                this.dbc.Close();
            }
            catch
            {
                // tran is still null if GetConn or CreateTransaction threw, hence the
                // null-conditional call.
                tran?.Rollback();
                this.dbc.Close();
            }
            return count;
        }

        /// <summary>
        /// Returns every customer_number in table order, duplicates included; a NULL value becomes
        /// an empty string through ToString.
        /// </summary>
        public List<string> SelectALLCustomerNumber()
        {
            string cmdText = "SELECT customer_number FROM tab_customer ";
            MySqlCommand command = new MySqlCommand
            {
                Connection = this.dbc.GetConn(),
                CommandText = cmdText
            };
            MySqlDataReader reader = command.ExecuteReader();
            List<string> list = new List<string>();
            while (reader.Read())
            {
                list.Add(reader[0].ToString());
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Same pattern for names, sorted ascending and without removing duplicates.
        /// </summary>
        public List<string> SelectALLCustomerName()
        {
            string cmdText = "SELECT customer_name FROM tab_customer Order by customer_name asc";
            MySqlCommand command = new MySqlCommand
            {
                Connection = this.dbc.GetConn(),
                CommandText = cmdText
            };
            MySqlDataReader reader = command.ExecuteReader();
            List<string> list = new List<string>();
            while (reader.Read())
            {
                list.Add(reader[0].ToString());
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Lists pact_number for every row, unsorted and without removing duplicates.
        /// </summary>
        public List<string> SelectALLPact()
        {
            string cmdText = "SELECT pact_number FROM tab_customer ";
            MySqlCommand command = new MySqlCommand
            {
                Connection = this.dbc.GetConn(),
                CommandText = cmdText
            };
            MySqlDataReader reader = command.ExecuteReader();
            List<string> list = new List<string>();
            while (reader.Read())
            {
                list.Add(reader[0].ToString());
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Finds a customer number by partial name: the name is wrapped in %, so "abc" matches any
        /// name containing it. With several matches ExecuteScalar yields the first row's value; no
        /// row or a NULL value returns an empty string. SelectCustomerNumberByName is the
        /// exact-match form.
        /// </summary>
        public string SelectCustomerNumber(string customername)
        {
            string cmdText = "SELECT customer_number FROM tab_customer WHERE customer_name LIKE @customername";
            MySqlCommand command = new MySqlCommand {
                Connection = this.dbc.GetConn(),
                CommandText = cmdText
            };
            command.Parameters.AddWithValue("@customername", "%" + customername + "%");
            object number = command.ExecuteScalar();
            this.dbc.Close();
            if ((number == null) || (number == DBNull.Value))
            {
                return "";
            }
            return number.ToString();
        }

        /// <summary>
        /// Returns one page of customers filtered by the non-empty model fields, highest
        /// customer_pk first, with an extra serialnumber column.
        /// </summary>
        public DataTable Select()
        {
            StringBuilder builder = new StringBuilder();
            MySqlCommand command = new MySqlCommand();
            // The cross join with a one-row derived table seeds the user variable at the page
            // offset, and each row increments it; with pageindex 3 and pagesize 10 it starts at
            // 20, so the first row it numbers gets 21. WHERE 1=1 lets every filter below begin
            // with AND.
            builder.Append("SELECT * ,(@rowNO := @rowNo+1) AS serialnumber FROM tab_customer,(select @rowNO :=" + ((this.pageindex - 1) * this.pagesize) + ") b WHERE 1=1 ");
            // Text filters match substrings and are added only for non-empty fields, so an empty
            // model lists all rows.
            if (!string.IsNullOrEmpty(model.customer_name))
            {
                builder.Append(" AND customer_name LIKE @customer_name");
                command.Parameters.AddWithValue("@customer_name", "%" + model.customer_name + "%");
            }
            if (!string.IsNullOrEmpty(model.customer_number))
            {
                builder.Append(" AND customer_number LIKE @customer_number");
                command.Parameters.AddWithValue("@customer_number", "%" + model.customer_number + "%");
            }
            if (!string.IsNullOrEmpty(model.pact_number))
            {
                builder.Append(" AND pact_number LIKE @pact_number");
                command.Parameters.AddWithValue("@pact_number", "%" + model.pact_number + "%");
            }
            // Date bounds are passed as the caller's strings and compared by the database; both
            // the lower and the upper bound are applied to the pact_start column.
            if (!string.IsNullOrEmpty(model.pact_start))
            {
                builder.Append(" AND pact_start >=@pact_start ");
                command.Parameters.AddWithValue("@pact_start", model.pact_start);
            }
            if (!string.IsNullOrEmpty(model.pact_end))
            {
                builder.Append(" AND pact_start <=@pact_end");
                command.Parameters.AddWithValue("@pact_end", model.pact_end);
            }
            builder.Append(" order by customer_pk desc");
            // LIMIT offset,count: pageindex 3 and pagesize 10 give LIMIT 20,10, rows 21 to 30 of
            // the ordered result. pageindex must be at least 1, since 0 yields a negative offset.
            builder.Append(" LIMIT " + ((this.pageindex - 1) * this.pagesize) + "," + this.pagesize);
            command.CommandText = builder.ToString();
            return this.FillTable(command);
        }

        /// <summary>
        /// Counts rows using the same conditions on model as Select, so it can drive the page
        /// count; for example 45 rows with pagesize 10 means five pages.
        /// </summary>
        public int GetDatacount()
        {
            StringBuilder builder = new StringBuilder();
            MySqlCommand command = new MySqlCommand();
            builder.Append("SELECT count(*) FROM tab_customer WHERE 1=1");
            if (!string.IsNullOrEmpty(model.customer_name))
            {
                builder.Append(" AND customer_name LIKE @customer_name");
                command.Parameters.AddWithValue("@customer_name", "%" + model.customer_name + "%");
            }
            if (!string.IsNullOrEmpty(model.customer_number))
            {
                builder.Append(" AND customer_number LIKE @customer_number");
                command.Parameters.AddWithValue("@customer_number", "%" + model.customer_number + "%");
            }
            if (!string.IsNullOrEmpty(model.pact_number))
            {
                builder.Append(" AND pact_number LIKE @pact_number");
                command.Parameters.AddWithValue("@pact_number", "%" + model.pact_number + "%");
            }
            if (!string.IsNullOrEmpty(model.pact_start))
            {
                builder.Append(" AND pact_start >=@pact_start ");
                command.Parameters.AddWithValue("@pact_start", model.pact_start);
            }
            if (!string.IsNullOrEmpty(model.pact_end))
            {
                builder.Append(" AND pact_start <=@pact_end  order by customer_name");
                command.Parameters.AddWithValue("@pact_end", model.pact_end);
            }
            command.Connection = this.dbc.GetConn();
            command.CommandText = builder.ToString();
            object count = command.ExecuteScalar();
            this.dbc.Close();
            return Convert.ToInt32(count);
        }

        /// <summary>
        /// Overwrites all ten columns of the row whose customer_pk equals model.customer_pk.
        /// Returns the affected row count, or 0 when no row has that key or an exception was caught
        /// and rolled back.
        /// </summary>
        public int Change()
        {
            int count = 0;
            MySqlTransaction tran = null;
            try
            {
                string cmdText = "UPDATE tab_customer SET customer_name= @customer_name,customer_number=@customer_number,pact_number=@pact_number,pact_start=@pact_start,pact_end=@pact_end,person_name=@person_name,person_phone=@person_phone,person_email=@person_email,storage_address=@storage_address,storage_area=@storage_area WHERE customer_pk=@customer_pk";
                MySqlCommand command = new MySqlCommand
                {
                    Connection = this.dbc.GetConn()
                };
                tran = this.dbc.CreateTransaction();
                command.CommandText = cmdText;
                this.AddCustomerParameters(command);
                // The key is bound after the shared ten so the WHERE clause targets that row.
                command.Parameters.AddWithValue("@customer_pk", model.customer_pk);
                count = command.ExecuteNonQuery();
                tran.Commit();
                this.dbc.Close();
            }
            catch
            {
                tran?.Rollback();
                this.dbc.Close();
            }
            return count;
        }

        /// <summary>
        /// Removes the row with model.customer_pk and returns the number of deleted rows, or 0 when
        /// none matched or an exception was caught and rolled back.
        /// </summary>
        public int Delete()
        {
            int count = 0;
            MySqlTransaction tran = null;
            try
            {
                string cmdText = "DELETE FROM tab_customer WHERE customer_pk=@customer_pk";
                MySqlCommand command = new MySqlCommand
                {
                    CommandText = cmdText,
                    Connection = this.dbc.GetConn()
                };
                command.Parameters.AddWithValue("@customer_pk", model.customer_pk);
                tran = this.dbc.CreateTransaction();
                count = command.ExecuteNonQuery();
                tran.Commit();
                this.dbc.Close();
            }
            catch
            {
                tran?.Rollback();
                this.dbc.Close();
            }
            return count;
        }

        /// <summary>
        /// Name and number of every customer, read through the helper's own Table method.
        /// </summary>
        public DataTable selectName()
        {
            string cmdText = "SELECT customer_name,customer_number FROM tab_customer";
            return this.dbc.Table(cmdText);
        }

        public List<string> SelectByList(string cname)
        {
            List<string> list = new List<string>();
            string cmdText = "select  distinct customer_name from  tab_customer";
            if (!string.IsNullOrEmpty(cname))
            {
                cmdText = "select  distinct customer_name from  tab_customer where customer_name like @cname";
            }
            MySqlCommand command = new MySqlCommand(cmdText, this.dbc.GetConn());
            command.Parameters.AddWithValue("@cname", cname + "%");
            MySqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(reader[0].ToString());
            }
            this.dbc.conn.Close();
            return list;
        }

        /// <summary>
        /// Exact-name lookup of customer_number; a null name is compared as an empty string.
        /// Returns an empty string when nothing is found or the value is NULL, and the first row's
        /// value if names repeat.
        /// </summary>
        public string SelectCustomerNumberByName(string customername)
        {
            string cmdText = "SELECT customer_number FROM tab_customer WHERE customer_name=@customername";
            MySqlCommand command = new MySqlCommand {
                Connection = this.dbc.GetConn(),
                CommandText = cmdText
            };
            command.Parameters.AddWithValue("@customername", customername ?? "");
            object number = command.ExecuteScalar();
            this.dbc.Close();
            if ((number == null) || (number == DBNull.Value))
            {
                return "";
            }
            return number.ToString();
        }

        /// <summary>
        /// Stock rows dated on or before stockdatetime for goods of the named customer, with goods
        /// number and unit. Stock links to goods through fk_goods_pk = goods_number and goods to
        /// customers through fk_customer_number; the customer_name condition in WHERE drops rows
        /// where the left joins found no customer.
        /// </summary>
        public DataTable selecStockbyCustomer(string customerName, string stockdatetime)
        {
            string cmdText = "select ts.stock_date,tc.customer_name, tg.goods_number,ts.loaction_surplus,tg.goods_unit from tab_stock ts left join tab_goods tg  on ts.fk_goods_pk=tg.goods_number left join tab_customer tc  on tc.customer_number=tg.fk_customer_number where customer_name=@customerName and ts.stock_date<=@stockdatetime";
            MySqlCommand command = new MySqlCommand { CommandText = cmdText };
            command.Parameters.AddWithValue("@customerName", customerName ?? "");
            command.Parameters.AddWithValue("@stockdatetime", stockdatetime ?? "");
            return this.FillTable(command);
        }

        /// <summary>
        /// Duplicate check on name and number together. A non-zero customerId excludes that row so
        /// an edited customer does not match itself; pass 0 when adding. A non-empty result means
        /// the pair is already used.
        /// </summary>
        public DataTable selectCustomerByCustomerAndCustomerCode(string customerName, string customerNumber, int customerId)
        {
            string cmdText = "";
            if (customerId != 0)
            {
                cmdText = "select * from tab_customer tc where tc.customer_name=@customerName and tc.customer_number=@customerNumber and tc.customer_pk != '" + customerId + "'";
            }
            else
            {
                cmdText = "select * from tab_customer tc where tc.customer_name=@customerName and tc.customer_number=@customerNumber";
            }
            MySqlCommand command = new MySqlCommand { CommandText = cmdText };
            command.Parameters.AddWithValue("@customerName", customerName ?? "");
            command.Parameters.AddWithValue("@customerNumber", customerNumber ?? "");
            return this.FillTable(command);
        }

        /// <summary>
        /// goods_number of every goods row whose fk_customer_number matches a customer with this
        /// exact name; customers sharing a name all contribute their goods.
        /// </summary>
        public List<string> SelectByListByName(string customerName)
        {
            List<string> list = new List<string>();
            string cmdText = " select goods_number from tab_goods,tab_customer where customer_number=fk_customer_number and customer_name=@customerName";
            MySqlCommand command = new MySqlCommand(cmdText, this.dbc.GetConn());
            command.Parameters.AddWithValue("@customerName", customerName ?? "");
            MySqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(reader[0].ToString());
            }
            this.dbc.conn.Close();
            return list;
        }

        /// <summary>
        /// Rows for this exact customer name whose customer_state is '启用', one of the two values
        /// updatestate switches between.
        /// </summary>
        public DataTable selecthetong(string customername, string mydate)
        {
            string cmdText = "select * from tab_customer where customer_name=@customername and customer_state='启用'";
            MySqlCommand command = new MySqlCommand { CommandText = cmdText };
            command.Parameters.AddWithValue("@customername", customername ?? "");
            return this.FillTable(command);
        }

        /// <summary>
        /// Flips customer_state based on the mystate argument, not the stored value: '启用' stores
        /// '停用', and any other value, including null, stores '启用'. Runs without a transaction and
        /// returns the affected row count.
        /// </summary>
        public int updatestate(string customer_pk, string mystate)
        {
            string cmdText = null;
            if (mystate == "启用")
            {
                cmdText = "UPDATE tab_customer SET customer_state='停用' WHERE customer_pk=@customer_pk";
            }
            else
            {
                cmdText = "UPDATE tab_customer SET customer_state='启用' WHERE customer_pk=@customer_pk";
            }
            MySqlCommand command = new MySqlCommand {
                Connection = this.dbc.GetConn(),
                CommandText = cmdText
            };
            command.Parameters.AddWithValue("@customer_pk", customer_pk ?? "");
            int count = command.ExecuteNonQuery();
            this.dbc.Close();
            return count;
        }
    }
}
