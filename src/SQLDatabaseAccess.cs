/*
 * Stores and queries a home inventory in SQL Server, kept in three tables: a bulk-loaded UPC
 * catalogue, locally added items, and an owned-items table recording who each item is lent to and
 * when. Most interface methods open a fresh connection through resetAndReopenConnection, run
 * parameterised or plain commands through the shared m_SQLConnector, and close it again. The two
 * listing methods leave connection handling to SqlDataAdapter.Fill. The Items view unions the
 * catalogue with local items, so lookups for issue or return and both listings see both sources.
 * The queries depend on the tables and views that createDatabase builds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WheresMyStuff
{
    class SQLDatabaseAccess : IDatabaseAccess
    {

        /// <summary>
        /// Current connection; openConnection swaps in a new SqlConnection each time rather than
        /// reopening this object.
        /// </summary>
        private SqlConnection m_SQLConnector = new SqlConnection();
        /// <summary>
        /// Reassigned by every select or scalar helper, so only the latest adapter is kept.
        /// </summary>
        private SqlDataAdapter m_SQLAdapter;
        /// <summary>
        /// Read only when openConnection builds a new SqlConnection, so a change takes effect at
        /// the next open.
        /// </summary>
        private string m_ConnectionString = "";

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }

        public SQLDatabaseAccess() { }

        public SQLDatabaseAccess(string connectionString)
        {
            ConnectionString = connectionString;
        }
        
        bool IDatabaseAccess.databaseExists()
        {
            openConnection();
            // OBJECT_ID yields NULL when UPCItems is missing; the cell then holds DBNull, whose
            // ToString is empty, so the comparison is false. Only UPCItems is checked, not the
            // other tables or the views.
            bool result = (runScalarQuery("Select OBJECT_ID('dbo.UPCItems', 'U')") != "");
            closeConnection();
            return result;
        }
        
        void IDatabaseAccess.createDatabase()
        {
            openConnection();

            // MyItems and UPCItems share the ID, Units, Description layout so the Items view can
            // union them; only UPCItems gets a unique index on ID.
            runNonSelectQuery(@"CREATE TABLE [dbo].[MyItems](
                    [ID] [bigint] NOT NULL,
                    [Units] [varchar](100) COLLATE SQL_Latin1_General_CP1_CI_AS NULL,
                    [Description] [varchar](200) COLLATE SQL_Latin1_General_CP1_CI_AS NULL
                ) ON [PRIMARY]

                CREATE TABLE [dbo].[OwnedItems](
                    [ID] [bigint] NOT NULL,
                    [IssuedTo] [varchar](50) COLLATE SQL_Latin1_General_CP1_CI_AS NULL,
                    [DateOfIssue] [datetime] NULL
                ) ON [PRIMARY]

                CREATE TABLE [dbo].[UPCItems](
	                [ID] [bigint] NOT NULL,
	                [Units] [varchar](100) COLLATE SQL_Latin1_General_CP1_CI_AS NULL,
	                [Description] [varchar](200) COLLATE SQL_Latin1_General_CP1_CI_AS NULL
                ) ON [PRIMARY]

                CREATE UNIQUE NONCLUSTERED INDEX [UPCItemsByID] ON [dbo].[UPCItems] 
                (
	                [ID] ASC
                ) ON [PRIMARY]
                ");

            // Each view goes in its own batch because CREATE VIEW must be the first statement of a
            // batch, and Items must exist before the two views that join on it.
            runNonSelectQuery(@"CREATE VIEW [dbo].[Items]
                AS
                SELECT     ID, Units, Description
                FROM         dbo.UPCItems
                UNION ALL
                SELECT     ID, Units, Description
                FROM         dbo.MyItems");

            // TOP 100 Percent is what permits ORDER BY inside a view; rows whose IssuedTo is null,
            // meaning the item is in stock, are filtered out.
            runNonSelectQuery(@"CREATE VIEW [dbo].[ItemsLoanedOut]
                AS
                SELECT   TOP 100 Percent dbo.Items.Units AS Kind, dbo.Items.Description, dbo.OwnedItems.IssuedTo AS [Lent To], 
                          dbo.OwnedItems.DateOfIssue AS [On]
                FROM    dbo.Items INNER JOIN
                        dbo.OwnedItems ON dbo.Items.ID = dbo.OwnedItems.ID
                WHERE     (dbo.OwnedItems.IssuedTo IS NOT NULL)
                ORDER BY [On], [Lent To], dbo.Items.Description");

            // Joins every owned item whether lent or not; getAllItems reads this view.
            runNonSelectQuery(@"CREATE VIEW [dbo].[MyInventory]
                AS
                SELECT     dbo.Items.Units, dbo.Items.Description, dbo.OwnedItems.IssuedTo, dbo.OwnedItems.DateOfIssue
                FROM         dbo.Items INNER JOIN
                                      dbo.OwnedItems ON dbo.Items.ID = dbo.OwnedItems.ID");

            closeConnection();
        }

        /// <summary>
        /// The returned object goes out of use once the next openConnection replaces
        /// m_SQLConnector.
        /// </summary>
        public SqlConnection GetSQLConnector()
        {
            return m_SQLConnector;
        }

        bool IDatabaseAccess.lookupUPC(string UPCCode, out string description, out string units, out bool localItem)
        {
            resetAndReopenConnection();
            // UPCItems is searched first, so a barcode present in both tables reports the
            // catalogue entry with localItem false; MyItems is queried only on a miss. The string
            // parameter is converted by the server to the bigint ID, so a non-numeric barcode
            // makes the query throw.
            DataTable dt = runSelectQuery("select Description,Units from UPCItems where ID=@ID", new SqlParameter("@ID", UPCCode));
            if (dt != null && dt.Rows.Count != 0)
            {
                // Column 0 is Description and column 1 Units, following the select order; a DBNull
                // cell becomes an empty string through ToString.
                description = dt.Rows[0].ItemArray[0].ToString();
                units = dt.Rows[0].ItemArray[1].ToString();
                localItem = false;
                closeConnection();
                return true;
            }

            dt = runSelectQuery("select Description,Units from MyItems where ID=@ID", new SqlParameter("@ID", UPCCode));
            if (dt != null && dt.Rows.Count != 0)
            {
                description = dt.Rows[0].ItemArray[0].ToString();
                units = dt.Rows[0].ItemArray[1].ToString();
                localItem = true;
                closeConnection();
                return true;
            }
            closeConnection();
            // On a miss the out values are empty strings, never null.
            description = "";
            units = "";
            localItem = false;
            return false;
        }

        bool IDatabaseAccess.lookupItemForIssueOrReturn(string UPCCode, out string description, out string units)
        {    
            resetAndReopenConnection();
            // Queries the Items view, so catalogue and local items are both found; whether the
            // item is in OwnedItems is not checked here.
            DataTable dt = runSelectQuery("select Description,Units from Items where ID=@ID", new SqlParameter("@ID", UPCCode));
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

        void IDatabaseAccess.addItemToDb(bool addLocallyToo, string barcode, string description, string units)
        {
            resetAndReopenConnection();
            // A null result means the barcode has no OwnedItems row; an item already owned is left
            // untouched, including any local description.
            string result = runScalarQuery("select ID from OwnedItems where ID=@ID", new SqlParameter("@ID", barcode));
            if (result == null)
            {
                string cmd;

                // MyItems is written only when addLocallyToo is true, so a false value skips the
                // local description entirely.
                if (addLocallyToo)
                {
                    // A null units value is stored as an empty string rather than NULL, while the
                    // @Units parameter is still added to the command.
                    if (units == null)
                        cmd = "Insert into MyItems values (@ID,'',@Description)";
                    else
                        cmd = "Insert into MyItems values (@ID,@Units,@Description)";

                    System.Console.WriteLine(cmd);
                    // No column list is given, so the values rely on MyItems being ordered ID,
                    // Units, Description; a null description is sent as NULL.
                    runNonSelectQuery(cmd,
                        new SqlParameter("@ID", barcode),
                        new SqlParameter("@Units", (object)units ?? DBNull.Value),
                        new SqlParameter("@Description", (object)description ?? DBNull.Value));
                }

                cmd = "Delete from OwnedItems where ID = @ID";
                System.Console.WriteLine(cmd);
                runNonSelectQuery(cmd, new SqlParameter("@ID", barcode));

                // A row with null IssuedTo and DateOfIssue counts as in stock, which is why
                // ItemsLoanedOut leaves it out.
                cmd = "Insert into OwnedItems values (@ID,null,null)";
                System.Console.WriteLine(cmd);
                runNonSelectQuery(cmd, new SqlParameter("@ID", barcode));
            }
            closeConnection();
        }

        void IDatabaseAccess.issueItemTo(string barcode, string person)
        {
            resetAndReopenConnection();
            // The issue date comes from the server clock; an unknown barcode updates no rows and
            // raises no error, and a null person writes NULL, leaving the item shown as in stock.
            string cmd = "UPDATE OwnedItems SET IssuedTo = @Person,DateOfIssue=CURRENT_TIMESTAMP WHERE ID = @ID";
            System.Console.WriteLine(cmd);
            runNonSelectQuery(cmd,
                new SqlParameter("@Person", (object)person ?? DBNull.Value),
                new SqlParameter("@ID", barcode));
            closeConnection();
        }

        void IDatabaseAccess.returnItem(string barcode)
        {
            resetAndReopenConnection();
            // Nulling both columns is what returns the item to stock as far as ItemsLoanedOut is
            // concerned.
            string cmd = "UPDATE OwnedItems SET IssuedTo=NULL, DateOfIssue=NULL WHERE ID = @ID";
            System.Console.WriteLine(cmd);
            runNonSelectQuery(cmd, new SqlParameter("@ID", barcode));
            closeConnection();
        }


        DataTable IDatabaseAccess.getLoanedItems()
        {
            // No connection is opened here; Fill opens the closed m_SQLConnector for the call and
            // closes it again, using the connection string it was created with.
            return runSelectQuery(@"SELECT * FROM ItemsLoanedOut");
        }

        DataTable IDatabaseAccess.getAllItems()
        {
            // Units is aliased Kind, the same name ItemsLoanedOut gives it, and the holder and
            // date columns are left out.
            return runSelectQuery(@"SELECT Units as Kind, Description FROM dbo.MyInventory");
        }
        
        /// <summary>
        /// ExecuteNonQuery does not open the connection, so m_SQLConnector must already be open;
        /// createDatabase and LoadUPCItemsFromTable open it first.
        /// </summary>
        public void runNonSelectQuery(string iQuery)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = iQuery;
            myCommand.Connection = m_SQLConnector;
            myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Used for every statement built from caller input; the same open-connection precondition
        /// applies.
        /// </summary>
        private void runNonSelectQuery(string iQuery, params SqlParameter[] parameters)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = iQuery;
            myCommand.Connection = m_SQLConnector;
            myCommand.Parameters.AddRange(parameters);
            myCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Fill opens the connection itself when it is closed and leaves it as it found it, so this
        /// runs whether or not the connection is currently open.
        /// </summary>
        public DataTable runSelectQuery(string iQuery)
        {
            DataTable myTable = new DataTable();
            
            SqlCommand myCommand = new SqlCommand(iQuery);
            myCommand.Connection = m_SQLConnector;
            m_SQLAdapter = new SqlDataAdapter();
            m_SQLAdapter.SelectCommand = myCommand;

            m_SQLAdapter.Fill(myTable);
            
            return myTable;
        }

        private DataTable runSelectQuery(string iQuery, params SqlParameter[] parameters)
        {
            DataTable myTable = new DataTable();

            SqlCommand myCommand = new SqlCommand(iQuery);
            myCommand.Connection = m_SQLConnector;
            myCommand.Parameters.AddRange(parameters);
            m_SQLAdapter = new SqlDataAdapter();
            m_SQLAdapter.SelectCommand = myCommand;

            m_SQLAdapter.Fill(myTable);

            return myTable;
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when no row comes back; a SQL
        /// NULL cell yields an empty string, which databaseExists relies on.
        /// </summary>
        public string runScalarQuery(string iQuery)
        {
            DataTable myTable = new DataTable();

            SqlCommand myCommand = new SqlCommand(iQuery);
            myCommand.Connection = m_SQLConnector;
            m_SQLAdapter = new SqlDataAdapter();
            m_SQLAdapter.SelectCommand = myCommand;

            m_SQLAdapter.Fill(myTable);

            if (myTable != null && myTable.Rows.Count != 0)
                return myTable.Rows[0].ItemArray[0].ToString();
            return null;
        }

        private string runScalarQuery(string iQuery, params SqlParameter[] parameters)
        {
            // Reuses the parameterised select and then takes the same first-cell result.
            DataTable myTable = runSelectQuery(iQuery, parameters);

            if (myTable != null && myTable.Rows.Count != 0)
                return myTable.Rows[0].ItemArray[0].ToString();
            return null;
        }

        public void resetAndReopenConnection()
        {
            // Close and reopen the connectionif necessary
            if (m_SQLConnector.State == ConnectionState.Open) closeConnection();
            // Every call leaves m_SQLConnector as a newly opened connection, whatever its prior
            // state.
            openConnection();
        }

        public void openConnection()
        {
            m_SQLConnector = new SqlConnection(m_ConnectionString);
            m_SQLConnector.Open();
        }

        public void closeConnection()
        {
            // Closing an already closed SqlConnection does nothing, so repeated calls do not
            // throw.
            m_SQLConnector.Close();
        }


        int IDatabaseAccess.getUPCCount()
        {
            resetAndReopenConnection();
            try
            {
                // The finally block closes the connection even when the query or int.Parse throws.
                return int.Parse(runScalarQuery("Select count(ID) FROM UPCItems"));
            }
            finally { closeConnection(); }
        }

        int IDatabaseAccess.getCollectionCount()
        {
            resetAndReopenConnection();
            try
            {
                // Counts OwnedItems rows whether lent or not.
                return int.Parse(runScalarQuery("Select count(ID) FROM OwnedItems"));
            }
            finally { closeConnection(); }
        }

        /// <summary>
        /// Reads the rows into a DataTable and hands them on to the DataTable overload.
        /// </summary>
        public void LoadUPCItemsFromTable(System.Data.IDataReader table)
        {
            // DataTable.Load reads the reader to its end before the rows are handed on.
            DataTable rows = new DataTable();
            rows.Load(table);
            LoadUPCItemsFromTable(rows);
        }
        public void LoadUPCItemsFromTable(System.Data.DataTable table)
        {   /*Load the table UPCItems with all records from a given dataTable */
            
            // Every existing UPCItems row is deleted first, so the table ends up holding only the
            // supplied rows.
            resetAndReopenConnection();
            string cmd;
            cmd = "Delete FROM UPCItems";
            System.Console.WriteLine(cmd);
            runNonSelectQuery(cmd);

            try
            {
                // SqlBulkCopy maps columns by ordinal by default, so the source columns must come
                // in the order ID, Units, Description, and duplicate IDs collide with the unique
                // index.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(m_SQLConnector))
                {
                    bulkCopy.DestinationTableName = "UPCItems";
                    // For example, 2,500 rows are sent as batches of 1000, 1000 and 500.
                    bulkCopy.BatchSize = 1000;
                    bulkCopy.WriteToServer(table);
                }
            }
            finally { closeConnection(); }
        }
    }
}
