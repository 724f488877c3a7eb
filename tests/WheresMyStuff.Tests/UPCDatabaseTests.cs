/*
 * Tests UPCDatabase.loadUPCDatabase on CSV files written into a fresh temp folder, whose database
 * the constructor creates and Dispose deletes with the folder.
 */
using System;
using System.IO;
using Xunit;

namespace WheresMyStuff.Tests
{
    public class UPCDatabaseTests : IDisposable
    {
        readonly string m_Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly IDatabaseAccess m_Database;

        public UPCDatabaseTests()
        {
            Directory.CreateDirectory(m_Folder);
            m_Database = new FirebirdDatabaseAccess(Path.Combine(m_Folder, "test.fdb"));
            m_Database.createDatabase();
            // Three rows; the second has empty units and a quoted description holding a comma and
            // doubled quotes.
            File.WriteAllText(Path.Combine(m_Folder, "items.csv"),
                "111,box,Widget\r\n222,,\"Tape, clear \"\"wide\"\"\"\r\n333,each,Glue\r\n");
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void CsvRowsBecomeTheUPCList()
        {
            File.WriteAllText(Path.Combine(m_Folder, "old.csv"), "999,box,Old\n");
            UPCDatabase.loadUPCDatabase(m_Folder, "old.csv", m_Database);
            // The second load replaces the first, so 999 is gone and only the three rows of
            // items.csv remain.
            UPCDatabase.loadUPCDatabase(m_Folder, "items.csv", m_Database);

            Assert.Equal(3, m_Database.getUPCCount());
            string description, units;
            bool localItem;
            Assert.False(m_Database.lookupUPC("999", out description, out units, out localItem));
            Assert.True(m_Database.lookupUPC("222", out description, out units, out localItem));
            // The quotes around the field are removed and each doubled quote becomes one.
            Assert.Equal("Tape, clear \"wide\"", description);
            Assert.Equal("", units);
            Assert.False(localItem);
            Assert.True(m_Database.lookupUPC("111", out description, out units, out localItem));
            Assert.Equal("Widget", description);
            Assert.Equal("box", units);
        }

        [Fact]
        public void MissingFileLeavesTheListAsItWas()
        {
            UPCDatabase.loadUPCDatabase(m_Folder, "items.csv", m_Database);
            // A file that does not exist changes nothing and throws nothing, so the count stays at
            // 3.
            UPCDatabase.loadUPCDatabase(m_Folder, "missing.csv", m_Database);
            Assert.Equal(3, m_Database.getUPCCount());
        }
    }
}
