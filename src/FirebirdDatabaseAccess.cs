/*
 * Stores and queries a Firebird inventory of barcoded items: a UPC reference catalog, locally
 * defined items, and the owned collection with who each item is issued to and when. Most interface
 * operations open a fresh connection, run one or more parameterized queries, and close it again,
 * so callers do no connection handling of their own. Parameterized queries go through
 * createCommand, which binds positional values to @p0, @p1 and so on, and select results come back
 * as in-memory DataTables. createDatabase builds the tables and views that the other queries read.
 * Bulk loading empties UPCItems and then inserts reader rows in batches, each batch on its own
 * connection.
 */
using System;
using System.Data;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using System.Reflection;
using System.IO;


namespace WheresMyStuff
{
    /// <summary>
    /// Holds one connection at a time in m_SQLConnector. openConnection replaces that object, so a
    /// command built before a reopen still refers to the earlier connection.
    /// </summary>
    class FirebirdDatabaseAccess : IDatabaseAccess
    {
        #region fields
        /// <summary>
        /// Until openConnection runs, this instance has no connection string.
        /// resetAndReopenConnection reads only its State.
        /// </summary>
        FbConnection m_SQLConnector = new FbConnection();
        /// <summary>
        /// Reassigned on every select, so it only ever holds the adapter of the most recent query.
        /// </summary>
        FbDataAdapter m_SQLAdapter = new FbDataAdapter();
        string m_ConnectionString = "";
        string m_FileName = "";
        #endregion

        #region public methods

        /// <summary>
        /// Read by openConnection and createDatabase, so a change affects only connections opened
        /// afterwards.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
            }
        }

        /// <summary>
        /// Leaves the connection string empty, so ConnectionString must be set before anything
        /// opens a connection.
        /// </summary>
        public FirebirdDatabaseAccess()
        {
        }

        public FirebirdDatabaseAccess(string fileName)
        {
            // Builds the connection string for the given database file. The file name is also kept
            // so databaseExists can look for the file that the connection opens.
            ConnectionString = "ServerType=1;user=SYSDBA;Password=masterkey;Dialect=3;Database=" + fileName;
            m_FileName = fileName;
        }

        /// <summary>
        /// Runs SQL text without parameters on whatever connection is current, which must already
        /// be open. A call with only a query string binds to this overload, because C# prefers the
        /// normal form over the params form.
        /// </summary>
        public void runNonSelectQuery(string iQuery)
        {                  
            FbCommand command = new FbCommand();
            command.CommandText = iQuery;
            command.Connection = m_SQLConnector;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns an empty table rather than null when the query yields no rows. The adapter is
        /// stored in the shared field.
        /// </summary>
        public DataTable runSelectQuery(string iQuery)
        {
            DataTable dt = new DataTable();

            FbCommand sqlCommand;

            sqlCommand = new FbCommand(iQuery);
            sqlCommand.Connection = m_SQLConnector;

            m_SQLAdapter = new FbDataAdapter();
            m_SQLAdapter.SelectCommand = sqlCommand;
            m_SQLAdapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when there are no rows.
        /// getUPCCount and getCollectionCount pass only a query string, so they use this overload.
        /// </summary>
        public string runScalarQuery(string iQuery)
        {
            DataTable dt = new DataTable();

            FbCommand sqlCommand;

            sqlCommand = new FbCommand(iQuery);
            sqlCommand.Connection = m_SQLConnector;

            m_SQLAdapter = new FbDataAdapter();
            m_SQLAdapter.SelectCommand = sqlCommand;
            m_SQLAdapter.Fill(dt);

            if (dt == null || dt.Rows.Count == 0)
                return null;
            else
                return dt.Rows[0].ItemArray[0].ToString();
        }

        /// <summary>
        /// Closes the connection only if it is open, then always builds and opens a new one. Every
        /// operation therefore starts from a freshly opened connection, even if an earlier one was
        /// left open.
        /// </summary>
        public void resetAndReopenConnection()
        {
            if (m_SQLConnector.State == ConnectionState.Open)
            {
                closeConnection();
            }
            openConnection();
        }

        /// <summary>
        /// The previous connection object is replaced without being closed, so callers go through
        /// resetAndReopenConnection when one may still be open.
        /// </summary>
        public void openConnection()
        {
            m_SQLConnector = new FbConnection(m_ConnectionString);
            m_SQLConnector.Open();
        }

        public void closeConnection()
        {
            m_SQLConnector.Close();
        }
        #endregion

        #region IDatabaseAccess Members

        bool IDatabaseAccess.databaseExists()
        {
            // Resolves the file against the working directory, as the connection does with a bare
            // file name.
            string databaseLocation = Path.Combine(Environment.CurrentDirectory, m_FileName);
            return File.Exists(databaseLocation);
        }

        void IDatabaseAccess.createDatabase()
        {
            // The database file has to exist before openConnection can attach to it and run the
            // DDL below.
            FbConnection.CreateDatabase(ConnectionString);
            openConnection();

            runNonSelectQuery(@"CREATE TABLE MyItems (
                    ID DECIMAL(15,0) NOT NULL PRIMARY KEY, 
                    Units varchar(100) DEFAULT NULL,
                    Description varchar(200) DEFAULT NULL
                )");

            runNonSelectQuery(@"CREATE TABLE OwnedItems(
                    ID DECIMAL(15,0) NOT NULL PRIMARY KEY,
                    IssuedTo varchar(50) DEFAULT NULL,
                    DateOfIssue TIMESTAMP DEFAULT NULL
                )");

            runNonSelectQuery(@"CREATE TABLE UPCItems(
	                ID DECIMAL(15,0) NOT NULL PRIMARY KEY,
	                Units varchar(100) DEFAULT NULL,
	                Description varchar(200) DEFAULT NULL
                )");

            runNonSelectQuery(@"CREATE UNIQUE ASC INDEX UPCItemsByID ON UPCItems 
                (
	                ID
                )");

            // UNION drops rows that match in all three columns. An ID held in both tables with
            // different Units or Description therefore appears twice in Items.
            runNonSelectQuery(@"CREATE VIEW Items (ID, Units, Description)
                AS
                    SELECT     MyItems.ID, MyItems.Units, MyItems.Description FROM MyItems
                    UNION
                    SELECT     UPCItems.ID, UPCItems.Units, UPCItems.Description FROM UPCItems");

            // The LEFT OUTER JOIN keeps owned IDs that have no catalog entry, with null Units and
            // Description. The WHERE clause limits the view to items currently issued to someone.
            runNonSelectQuery(@"CREATE VIEW ItemsLoanedOut (ID, Units, Description, IssuedTo, DateOfIssue) 
                AS 
                SELECT Items.ID, Items.Units, Items.Description, OwnedItems.IssuedTo, OwnedItems.DateOfIssue 
                FROM OwnedItems LEFT OUTER JOIN Items ON Items.ID = OwnedItems.ID 
                WHERE (OwnedItems.IssuedTo IS NOT NULL) 
                ORDER BY DateOfIssue, IssuedTo, Description");

            // Unlike ItemsLoanedOut, this view lists every owned ID, whether issued or not.
            runNonSelectQuery(@"CREATE VIEW MyInventory (ID, Units, Description, IssuedTo, DateOfIssue) 
                AS 
                SELECT Items.ID, Items.Units, Items.Description, OwnedItems.IssuedTo, OwnedItems.DateOfIssue 
                FROM OwnedItems LEFT OUTER JOIN Items ON Items.ID = OwnedItems.ID");
            closeConnection();
        }

        /// <summary>
        /// Checks UPCItems before MyItems, so a code present in both reports the UPC catalog text
        /// with localItem false. Every exit assigns all out parameters, using empty strings and
        /// false when nothing is found.
        /// </summary>
        bool IDatabaseAccess.lookupUPC(string UPCCode, out string description, out string units, out bool localItem)
        {
            DataTable dt;
            resetAndReopenConnection();
            // The code is bound as @p0 by createCommand, not pasted into the SQL text.
            dt = runSelectQuery("select Description,Units from UPCItems where ID=@p0", UPCCode);
            if (dt != null && dt.Rows.Count != 0)
            {
                description = dt.Rows[0].ItemArray[0].ToString();
                units = dt.Rows[0].ItemArray[1].ToString();
                localItem = false;
                closeConnection();
                return true;
            }

            dt = runSelectQuery("select Description,Units from MyItems where ID=@p0", UPCCode);
            if (dt != null && dt.Rows.Count != 0)
            {
                description = dt.Rows[0].ItemArray[0].ToString();
                units = dt.Rows[0].ItemArray[1].ToString();
                localItem = true;
                closeConnection();
                return true;
            }

            closeConnection();
            description = "";
            units = "";
            localItem = false;
            return false;
        }

        /// <summary>
        /// Searches the Items view, so a code found in either catalog succeeds. If the view returns
        /// two rows for a code, the first row returned supplies the text.
        /// </summary>
        bool IDatabaseAccess.lookupItemForIssueOrReturn(string UPCCode, out string description, out string units)
        {            
            resetAndReopenConnection();
            DataTable dt = runSelectQuery("select Description,Units from Items where ID=@p0", UPCCode);
            if (dt != null && dt.Rows.Count != 0)
            {
                description = dt.Rows[0].ItemArray[0].ToString();
                units = dt.Rows[0].ItemArray[1].ToString();
                closeConnection();
                return true;
            }
            closeConnection();
            description = "";
            units = "";
            return false;
        }

        /// <summary>
        /// Writes nothing when the barcode is already owned, because the MyItems insert also sits
        /// inside that check. For example, a new barcode with addLocallyToo true and null units
        /// gives MyItems (barcode, '', description) and then OwnedItems (barcode, null, null),
        /// which marks it as owned and not issued.
        /// </summary>
        void IDatabaseAccess.addItemToDb(bool addLocallyToo, string barcode, string description, string units)
        {
            resetAndReopenConnection();
            string answer = runScalarQuery("select ID from OwnedItems where ID=@p0", barcode);
            if (answer == null)
            {
                string queryText;
                // The MyItems row is written only when addLocallyToo is true.
                if (addLocallyToo)
                {
                    if (units == null)
                    {
                        // Units is stored as an empty string, not NULL, when none is given.
                        queryText = @"Insert into MyItems values (@p0,'',@p1)";
                        Console.WriteLine(queryText);
                        // Each '@' in the description becomes a space before the row is stored.
                        runNonSelectQuery(queryText, barcode, description.Replace("@", " "));
                    }
                    else
                    {
                        queryText = @"Insert into MyItems values (@p0,@p1,@p2)";
                        Console.WriteLine(queryText);
                        runNonSelectQuery(queryText, barcode, units, description.Replace("@", " "));
                    }
                }
                queryText = @"Delete from OwnedItems where ID = @p0";
                Console.WriteLine(queryText);
                runNonSelectQuery(queryText, barcode);
                queryText = @"Insert into OwnedItems values (@p0,null,null)";
                Console.WriteLine(queryText);
                runNonSelectQuery(queryText, barcode);
            }
            closeConnection();
        }

        /// <summary>
        /// Stamps the issue time from the server clock. A null person is stored as an empty string,
        /// which still passes IS NOT NULL in ItemsLoanedOut, so the item is listed as loaned. A
        /// barcode that is not owned updates no rows and raises no error.
        /// </summary>
        void IDatabaseAccess.issueItemTo(string barcode, string person)
        {
            resetAndReopenConnection();
            string queryText = "UPDATE OwnedItems SET IssuedTo = @p0,DateOfIssue=CURRENT_TIMESTAMP WHERE ID = @p1";
            Console.WriteLine(queryText);
            runNonSelectQuery(queryText, person ?? "", barcode);
            closeConnection();
        }

        /// <summary>
        /// Clearing IssuedTo takes the item out of ItemsLoanedOut while it remains in MyInventory.
        /// </summary>
        void IDatabaseAccess.returnItem(string barcode)
        {
            resetAndReopenConnection();
            string queryText = "UPDATE OwnedItems SET IssuedTo=NULL, DateOfIssue=NULL WHERE ID = @p0";
            Console.WriteLine(queryText);
            runNonSelectQuery(queryText, barcode);
            closeConnection();
        }

        /// <summary>
        /// The column aliases become the DataTable column names Kind, Barcode, Description, Person
        /// and On. The finally block closes the connection after Fill, and the caller keeps using
        /// the filled in-memory table.
        /// </summary>
        DataTable IDatabaseAccess.getLoanedItems()
        {
            resetAndReopenConnection();
            try
            {
                return runSelectQuery("SELECT Units as \"Kind\", ID as \"Barcode\", Description as \"Description\", IssuedTo as \"Person\", DateOfIssue as \"On\" FROM ItemsLoanedOut");
            }
            finally
            {
                closeConnection();
            }
        }

        DataTable IDatabaseAccess.getAllItems()
        {
            resetAndReopenConnection();
            try
            {
                return runSelectQuery("SELECT Units as \"Kind\", ID as \"Barcode\", Description as \"Description\" FROM MyInventory");
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// count(ID) always yields one row, so the scalar string is a number for Int32.Parse. The
        /// finally block closes the connection after the parse.
        /// </summary>
        int  IDatabaseAccess.getUPCCount()
        {
            resetAndReopenConnection();
            try
            {
                return Int32.Parse(runScalarQuery("Select count(ID) FROM UPCItems"));
            }
            finally
            {
                closeConnection();
            }
        }

        int IDatabaseAccess.getCollectionCount()
        {
            resetAndReopenConnection();
            try
            {
                return Int32.Parse(runScalarQuery("Select count(ID) FROM OwnedItems"));                
            }
            finally
            {
                closeConnection();
            }
        }

        #endregion

        /// <summary>
        /// Turns the table into a reader and delegates to the buffered loader, not to
        /// LoadUPCItemsFromTableOld.
        /// </summary>
        public void LoadUPCItemsFromTable(DataTable InputTable)
        {
            LoadUPCItemsFromTable(InputTable.CreateDataReader());
        }

        /// <summary>
        /// Empties UPCItems, then inserts each reader row on one connection, which is reopened
        /// every 1000 rows. A failed insert is written to the console and the loop goes on to the
        /// next row.
        /// </summary>
        public void LoadUPCItemsFromTableOld(IDataReader InputTable)
        {
            resetAndReopenConnection();
            string delString = @"Delete FROM UPCItems";
            Console.WriteLine(delString);
            runNonSelectQuery(delString);
            closeConnection();

            resetAndReopenConnection();
            int i = 0;
            while (InputTable.Read())
            {
                i++;
                if (i % 1000 == 0)
                {
                    resetAndReopenConnection();
                    GC.Collect();
                    Console.WriteLine(i);
                }
                // Column 0 is read as the barcode and must be a non-null string, or GetString
                // throws.
                string code = InputTable.GetString(0);
                string units = "";
                string name = "";

                if (!InputTable.IsDBNull(1))
                {
                    units = InputTable.GetString(1).Replace("@", " ");
                }

                if (!InputTable.IsDBNull(2))
                {
                    name = InputTable.GetString(2);
                    if (name.Contains("OfficeMax 3/4\" wide Invisible Tape"))
                        name = InputTable.GetString(2).Replace("@", " ");
                }

                string queryText = @"Insert into UPCItems values (@p0,@p1,@p2)";
                try
                {
                    runNonSelectQuery(queryText, code, units, name);
                }
                catch (Exception e)
                {
                    Console.WriteLine(queryText + ": " + e.Message);
                }
            }
            closeConnection();
        }

        /// <summary>
        /// Each non-empty string is parsed as a script that may hold several statements, and all of
        /// them run on one connection. Any exception is only written to the console and is not
        /// rethrown.
        /// </summary>
        public void ExecuteBatchOfCommands(string[] commands)
        {
            resetAndReopenConnection();
            try
            {
                // FirebirdSql.Data.Isql.FbBatchExecution can be used to execute multiple queries in a single command.
                FbBatchExecution b = new FbBatchExecution(m_SQLConnector);   

                // Cram all the commands into the batch executor.
                foreach (string command in commands)
                {
                    if (!string.IsNullOrEmpty(command))
                    {
                        FbScript script = new FbScript(command);
                        script.Parse();
                        b.AppendSqlStatements(script);
                    }
                }

                // GO!
                b.Execute();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Clears UPCItems and then collects reader rows in a 100-slot buffer, handing each full
        /// buffer to insertUPCItems. With 250 rows, a batch of 100 is sent when row 101 is read,
        /// another when row 201 is read, and the last 50 after the loop.
        /// </summary>
        public void LoadUPCItemsFromTable(IDataReader InputTable)
        {
            resetAndReopenConnection();
            string delString = @"Delete FROM UPCItems";
            Console.WriteLine(delString);
            runNonSelectQuery(delString);
            closeConnection();

            int i = 0;
            int j = 0;
            int commandBuffSize = 100;
            object[][] commands = new object[commandBuffSize][];

            while (InputTable.Read())
            {
                if (j == commandBuffSize)
                {
                    // Buffer is full. Send off the current batch.
                    insertUPCItems(commands, j);

                    GC.Collect();
                    // At a flush, i is a multiple of 100, so progress is printed once every 5000
                    // rows.
                    if ((i % 5000) == 0)
                    {
                        Console.WriteLine(i);
                    }

                    // Refresh the array for re-use.
                    j = 0;
                    // Nulls the slots. insertUPCItems reads only the first count rows, so stale
                    // entries would never be sent.
                    Array.Clear(commands, 0, commands.Length);
                }

                string code = InputTable.GetString(0);
                string units = "";
                string name = "";

                // Prepare some nonempty strings. 
                if (!InputTable.IsDBNull(1))
                {
                    units = InputTable.GetString(1).Replace("@", " ");
                }
                if (!InputTable.IsDBNull(2))
                {
                    // Both units and name have '@' replaced by a space.
                    name = InputTable.GetString(2).Replace("@", " ");
                }

                // Add the row to the buffer.
                commands[j] = new object[] { code, units, name };

                j++;
                i++;
            }

            // Send off what is left in the buffer.
            if (j > 0)
            {
                insertUPCItems(commands, j);
            }
        }

        /// <summary>
        /// Sends one batch on its own connection. The first insert that throws ends the rest of
        /// that batch, the error is written to the console, and loading continues with the next
        /// batch.
        /// </summary>
        private void insertUPCItems(object[][] rows, int count)
        {
            resetAndReopenConnection();
            try
            {
                for (int k = 0; k < count; k++)
                {
                    // Each row array is passed as the params array, so its three values bind to
                    // @p0, @p1 and @p2 in that order.
                    runNonSelectQuery(@"Insert into UPCItems values (@p0,@p1,@p2)", rows[k]);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                closeConnection();
            }
        }

        private FbCommand createCommand(string iQuery, object[] values)
        {
            FbCommand command = new FbCommand(iQuery, m_SQLConnector);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Chosen whenever values are passed, so every insert and update above goes through
        /// createCommand.
        /// </summary>
        private void runNonSelectQuery(string iQuery, params object[] values)
        {
            FbCommand command = createCommand(iQuery, values);
            command.ExecuteNonQuery();
        }

        private DataTable runSelectQuery(string iQuery, params object[] values)
        {
            DataTable dt = new DataTable();

            m_SQLAdapter = new FbDataAdapter();
            m_SQLAdapter.SelectCommand = createCommand(iQuery, values);
            m_SQLAdapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Same result rules as the public overload, but with bound parameters.
        /// </summary>
        private string runScalarQuery(string iQuery, params object[] values)
        {
            DataTable dt = runSelectQuery(iQuery, values);

            if (dt == null || dt.Rows.Count == 0)
                return null;
            else
                return dt.Rows[0].ItemArray[0].ToString();
        }
    }
}
