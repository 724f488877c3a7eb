/*
 * Reads a headerless CSV file through the ODBC text driver and loads its rows into the UPC
 * catalogue. loadUPCDatabase streams the file with a data reader into LoadUPCItemsFromTable, which
 * replaces the whole catalogue; connectCSV instead fills a DataSet table named UPCItems. Both
 * connect at folder level, with DBQ naming the directory and the query naming the file, and both
 * print any exception message to the console instead of throwing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Windows.Forms;

namespace WheresMyStuff
{
    static class UPCDatabase
    {
        private static DataSet connectCSV(string UPCDatabasePath, string FileName)
        {
            System.Data.DataSet ds = new DataSet();
            // http://www.connectionstrings.com/textfile has info about csv and HDR
            try
            {
                // HDR=No makes the driver treat the first line as data, so a header line would be
                // loaded as an item.
                string mConstring = "Provider=MSDASQL; Driver={Microsoft Text Driver (*.txt; *.csv)};DBQ=" + UPCDatabasePath + ";HDR=No;Extensions=csv;Persist Security Info=False";
                
                string cmdStr;

                using (OdbcConnection mConn = new OdbcConnection(mConstring.Trim()))
                {
                    mConn.Open();

                    // The file name serves as the table name; the brackets let a name containing a
                    // dot be used.
                    cmdStr = "select * from [" + FileName + "]";

                    OdbcDataAdapter da = new OdbcDataAdapter(cmdStr, mConn);
                    da.Fill(ds, "UPCItems");

                    mConn.Close();
                }
            }
            catch (Exception myExcp)
            {
                System.Console.WriteLine(myExcp.Message);
            }
            // On failure the DataSet comes back empty rather than null.
            return ds;
        }

        public static void loadUPCDatabase(string UPCDatabasePath, string UPCDatabaseFileName, IDatabaseAccess database)
        {
            try
            {
                string mConstring = "Provider=MSDASQL; Driver={Microsoft Text Driver (*.txt; *.csv)};DBQ=" + UPCDatabasePath + ";HDR=No;Extensions=csv;Persist Security Info=False";
                
                string cmdStr;

                using (OdbcConnection mConn = new OdbcConnection(mConstring.Trim()))
                {
                    mConn.Open();

                    cmdStr = "select * from [" + UPCDatabaseFileName + "]";
                    OdbcCommand cmd = new OdbcCommand(cmdStr, mConn);

                    OdbcDataReader dr;
                    dr = cmd.ExecuteReader();


                    // The reader is consumed inside the using block, before the connection it
                    // depends on is closed.
                    database.LoadUPCItemsFromTable(dr);
                    mConn.Close();
                }
            }
            catch (Exception myExcp)
            {
                System.Console.WriteLine(myExcp.Message);
            }
        }
    }
}
