/*
 * Tests FirebirdDatabaseAccess against real database files. The constructor gives each test a
 * fresh folder under the temp path, and Dispose deletes it with everything in it, so tests start
 * without a database and leave none behind. The tests cover creating an empty database, adding
 * owned items with or without keeping their description, lending and returning, running a batch of
 * commands and replacing the UPC list from a DataTable.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace WheresMyStuff.Tests
{
    public class FirebirdDatabaseAccessTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance; xUnit builds one instance per test, so no two tests share a
        /// folder.
        /// </summary>
        readonly string m_Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The same object as m_Database, typed as the class, used where the tests call
        /// ExecuteBatchOfCommands.
        /// </summary>
        readonly FirebirdDatabaseAccess m_Firebird;
        readonly IDatabaseAccess m_Database;

        public FirebirdDatabaseAccessTests()
        {
            Directory.CreateDirectory(m_Folder);
            m_Firebird = new FirebirdDatabaseAccess(Path.Combine(m_Folder, "test.fdb"));
            m_Database = m_Firebird;
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void NewDatabaseIsCreatedEmpty()
        {
            // The fresh folder holds no file yet, so databaseExists starts false.
            Assert.False(m_Database.databaseExists());
            m_Database.createDatabase();
            Assert.True(m_Database.databaseExists());
            Assert.Equal(0, m_Database.getUPCCount());
            Assert.Equal(0, m_Database.getCollectionCount());

            // A bare file name is looked for in the working folder, where the connection opens it.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // A unique name keeps the file from clashing with other runs in the same folder;
            // finally deletes it even when an assertion fails.
            string fileName = Guid.NewGuid().ToString("N") + ".fdb";
            IDatabaseAccess bare = new FirebirdDatabaseAccess(fileName);
            try
            {
                bare.createDatabase();
                Assert.True(bare.databaseExists());
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void AddedItemIsOwnedOnceAndListed()
        {
            m_Database.createDatabase();
            string description, units;
            bool localItem;
            Assert.False(m_Database.lookupUPC("4006381333931", out description, out units, out localItem));

            // Adding the same barcode twice still counts once: the collection total below is 2
            // after three calls.
            m_Database.addItemToDb(true, "4006381333931", "Pencil", "box");
            m_Database.addItemToDb(true, "4006381333931", "Pencil", "box");
            m_Database.addItemToDb(true, "123", "Mug", null);

            Assert.True(m_Database.lookupUPC("4006381333931", out description, out units, out localItem));
            Assert.Equal("Pencil", description);
            Assert.Equal("box", units);
            Assert.True(localItem);
            Assert.True(m_Database.lookupUPC("123", out description, out units, out localItem));
            // Units given as null come back as an empty string.
            Assert.Equal("", units);
            Assert.Equal(2, m_Database.getCollectionCount());
            // Not asked to be stored locally: owned, but MyItems keeps no description.
            m_Database.addItemToDb(false, "456", "Cup", "each");
            // Passing false stores the owned item, counted in the 3 below, but lookupUPC does not
            // find it.
            Assert.False(m_Database.lookupUPC("456", out description, out units, out localItem));
            Assert.Equal(3, m_Database.getCollectionCount());
            // The filter compares Barcode to a number, without quotes; the row shows the units
            // under the column Kind.
            DataRow row = m_Database.getAllItems().Select("Barcode = 4006381333931")[0];
            Assert.Equal("box", row["Kind"]);
            Assert.Equal("Pencil", row["Description"]);
        }

        [Fact]
        public void LentItemIsListedUntilReturned()
        {
            m_Database.createDatabase();
            m_Database.addItemToDb(true, "555", "Drill", "each");

            m_Database.issueItemTo("555", "Alice");
            DataTable loaned = m_Database.getLoanedItems();
            Assert.Equal(1, loaned.Rows.Count);
            Assert.Equal("Drill", loaned.Rows[0]["Description"]);
            Assert.Equal("Alice", loaned.Rows[0]["Person"]);

            // After the return, the loan list is empty but the item stays in the collection.
            m_Database.returnItem("555");
            Assert.Equal(0, m_Database.getLoanedItems().Rows.Count);
            Assert.Equal(1, m_Database.getAllItems().Rows.Count);
        }

        [Fact]
        public void BatchOfCommandsIsRun()
        {
            m_Database.createDatabase();
            // The null and empty entries are skipped without error; only the two inserts add rows,
            // giving a count of 2.
            m_Firebird.ExecuteBatchOfCommands(new[] {
                "Insert into UPCItems values (1,'box','One')",
                null,
                "",
                "Insert into UPCItems values (2,'box','Two')" });
            Assert.Equal(2, m_Database.getUPCCount());
        }

        [Fact]
        public void DataTableRowsReplaceTheUPCList()
        {
            m_Database.createDatabase();
            // This row must be gone after the load, so the count below is 1, not 2.
            m_Firebird.ExecuteBatchOfCommands(new[] { "Insert into UPCItems values (9,'box','Old')" });
            DataTable rows = new DataTable();
            rows.Columns.Add("F1");
            rows.Columns.Add("F2");
            rows.Columns.Add("F3");
            // Columns F1, F2 and F3 hold barcode, units and description; the units here are null.
            rows.Rows.Add("7", null, "Lamp");

            m_Database.LoadUPCItemsFromTable(rows);

            string description, units;
            bool localItem;
            Assert.Equal(1, m_Database.getUPCCount());
            Assert.True(m_Database.lookupUPC("7", out description, out units, out localItem));
            Assert.Equal("Lamp", description);
            // A hit from the UPC list, not from MyItems, reports localItem false.
            Assert.False(localItem);
        }
    }
}
