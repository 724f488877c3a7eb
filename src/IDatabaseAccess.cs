using System.Data;

namespace WheresMyStuff
{
    /// <summary>
    /// Storage operations behind the UI. Barcodes are passed as strings and compared against bigint
    /// IDs.
    /// </summary>
    interface IDatabaseAccess
    {
        // If the database/schema doesn't exist
        bool databaseExists();
        void createDatabase();

        // Lookup an item in the database
        bool lookupUPC(string UPCCode, out string description, out string units, out bool localItem);
        /// <summary>
        /// Searches the combined reference and local item lists. Unlike lookupUPC, it does not
        /// report which list matched.
        /// </summary>
        bool lookupItemForIssueOrReturn(string UPCCode, out string description, out string units);

        // Add item to local db
        void addItemToDb(bool addLocallyToo, string barcode, string description, string units);

        // Issue and return items
        void issueItemTo(string barcode, string person);
        void returnItem(string barcode);

        // An accessible list of all items out on loan
        DataTable getLoanedItems();
        DataTable getAllItems();

        // do the work of loading up the upc db
        void LoadUPCItemsFromTable(System.Data.DataTable table);
        void LoadUPCItemsFromTable(System.Data.IDataReader table);

        /// <summary>
        /// The number of reference rows in the UPC list.
        /// </summary>
        int getUPCCount();
        /// <summary>
        /// The number of owned items, one per OwnedItems row.
        /// </summary>
        int getCollectionCount();
    }
}
