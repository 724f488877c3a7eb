/*
 * Builds the main window's behaviour on one IDatabaseAccess chosen at construction: SQL Server
 * when the UseSQLServer setting is on, otherwise Firebird. The database is created if it does not
 * exist yet. A barcode reaches scanBarcode through the Enter key in the barcode box, and m_Mode,
 * set by the mode radio buttons, decides what happens to it. An unknown barcode in Add mode waits
 * in m_UnknownBarcode until buttonSaveItem_Click stores it with the typed description. Each
 * completed change, UPC list load or change of listing ends in refreshView, which reloads the grid
 * and both counts from the database.
 */
using System;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using WheresMyStuff.Properties;

namespace WheresMyStuff
{
    /// <summary>
    /// The main window: a scanned barcode (typed, then Enter) adds, lends or takes back an item,
    /// as the chosen mode says, and the grid lists the collection or what is out on loan.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Every data operation of the form goes through this one object, which is set once in the
        /// constructor.
        /// </summary>
        IDatabaseAccess m_Database;
        /// <summary>
        /// Starts at modeNone and no mode button is checked at first, so scans do nothing until the
        /// user picks a mode.
        /// </summary>
        Mode m_Mode = Mode.modeNone;
        /// <summary>
        /// Starts as the whole collection, matching radioButtonFull being checked in the designer.
        /// </summary>
        ResultMode m_ResultMode = ResultMode.modeFull;
        // A barcode that lookupUPC did not find, waiting for its typed description.
        string m_UnknownBarcode;

        public MainForm()
        {
            InitializeComponent();

            if (Settings.Default.UseSQLServer)
            {
                m_Database = new SQLDatabaseAccess(Settings.Default.ConnectionString1);
            }
            else
            {
                // The Firebird object is given only the database file part of the connection
                // string, then the full string, before anything else is called on it.
                FirebirdDatabaseAccess firebird = new FirebirdDatabaseAccess(new FbConnectionStringBuilder(Settings.Default.ConnectionString).Database);
                firebird.ConnectionString = Settings.Default.ConnectionString;
                m_Database = firebird;
            }
            // Done before the first refreshView, so the first listing and counts read from a
            // database that has been created.
            if (!m_Database.databaseExists())
            {
                m_Database.createDatabase();
            }
            refreshView();
        }

        private void radioButtonMode_CheckedChanged(object sender, EventArgs e)
        {
            // Reads all three buttons rather than sender, so the mode always follows whichever
            // button is checked when the event runs.
            if (radioButtonAdd.Checked)
                m_Mode = Mode.modeAdd;
            else if (radioButtonLend.Checked)
                m_Mode = Mode.modeIssue;
            else if (radioButtonReturn.Checked)
                m_Mode = Mode.modeReturn;
            // Focus goes back to the barcode box so the next scanner input lands there.
            textBoxBarcode.Focus();
        }

        private void radioButtonListing_CheckedChanged(object sender, EventArgs e)
        {
            // Refreshes straight away, so the grid switches between whole collection and loans
            // without another scan.
            m_ResultMode = radioButtonOnLoan.Checked ? ResultMode.modeOnLoan : ResultMode.modeFull;
            refreshView();
        }

        private void textBoxBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            // A scanner types the code, then Enter.
            if (e.KeyCode != Keys.Enter)
                return;
            // Stops the Enter key from going on to the text box once it has been handled here.
            e.SuppressKeyPress = true;
            string barcode = textBoxBarcode.Text.Trim();
            textBoxBarcode.Clear();
            // An empty Enter or a barcode of only spaces is ignored.
            if (barcode.Length > 0)
                scanBarcode(barcode);
        }

        private void scanBarcode(string barcode)
        {
            string description;
            string units;
            // A new scan drops a barcode that was still waiting for its description.
            m_UnknownBarcode = null;
            // Runs before the mode check, so even a scan in modeNone drops a pending unknown
            // barcode and disables Save item.
            buttonSaveItem.Enabled = false;
            switch (m_Mode)
            {
                case Mode.modeAdd:
                    bool localItem;
                    // Cleared first so a failed lookup leaves empty boxes for the user to type
                    // into.
                    textBoxDescription.Clear();
                    textBoxUnits.Clear();
                    if (!m_Database.lookupUPC(barcode, out description, out units, out localItem))
                    {
                        // Returns without refreshView, because nothing is stored until
                        // buttonSaveItem_Click runs.
                        m_UnknownBarcode = barcode;
                        buttonSaveItem.Enabled = true;
                        labelStatus.Text = "Unknown barcode " + barcode + ": type its description, then Save item.";
                        textBoxDescription.Focus();
                        return;
                    }
                    // Known already, in the UPC list or in MyItems: only the owned item is added.
                    m_Database.addItemToDb(false, barcode, description, units);
                    textBoxDescription.Text = description;
                    textBoxUnits.Text = units;
                    labelStatus.Text = "Added " + barcode + ": " + description;
                    break;
                case Mode.modeIssue:
                case Mode.modeReturn:
                    // Lend and Return share this lookup; a barcode it does not find stops here
                    // with a message, with no loan change and no refresh.
                    if (!m_Database.lookupItemForIssueOrReturn(barcode, out description, out units))
                    {
                        MessageBox.Show("Barcode " + barcode + " is not in the database.", Text);
                        return;
                    }
                    textBoxDescription.Text = description;
                    textBoxUnits.Text = units;
                    if (m_Mode == Mode.modeIssue)
                    {
                        // The person text is passed trimmed and may be empty; nothing here checks
                        // it.
                        m_Database.issueItemTo(barcode, textBoxPerson.Text.Trim());
                        labelStatus.Text = "Lent to " + textBoxPerson.Text.Trim() + ": " + description;
                    }
                    else
                    {
                        m_Database.returnItem(barcode);
                        labelStatus.Text = "Returned: " + description;
                    }
                    break;
                // modeNone: the scan is dropped without touching the database or the view.
                default:
                    return;
            }
            refreshView();
        }

        private void buttonSaveItem_Click(object sender, EventArgs e)
        {
            string description = textBoxDescription.Text.Trim();
            // An empty description keeps the barcode waiting and Save item enabled, so the user
            // can type one and try again.
            if (description.Length == 0)
            {
                MessageBox.Show("Type a description for barcode " + m_UnknownBarcode + ".", Text);
                return;
            }
            // The description was typed for a barcode lookupUPC did not find, so MyItems gets it too.
            m_Database.addItemToDb(true, m_UnknownBarcode, description, textBoxUnits.Text.Trim());
            labelStatus.Text = "Added " + m_UnknownBarcode + ": " + description;
            // Clearing the pending barcode and disabling the button ends this entry; the next
            // unknown scan starts a new one.
            m_UnknownBarcode = null;
            buttonSaveItem.Enabled = false;
            textBoxBarcode.Focus();
            refreshView();
        }

        private void loadUPCListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Reads the file named by the settings into the UPC list through m_Database; the
            // refresh after it updates the UPC count label.
            UPCDatabase.loadUPCDatabase(Settings.Default.UPCDataPath, Settings.Default.UPCDataFileName, m_Database);
            Cursor = Cursors.Default;
            refreshView();
        }

        private void refreshView()
        {
            // Each call gives the grid a fresh DataSource and reads both counts again, so all
            // three match the database after any change.
            if (m_ResultMode == ResultMode.modeOnLoan)
                dataGridViewItems.DataSource = m_Database.getLoanedItems();
            else
                dataGridViewItems.DataSource = m_Database.getAllItems();
            labelUPCCount.Text = "UPC list: " + m_Database.getUPCCount();
            labelCollectionCount.Text = "Collection: " + m_Database.getCollectionCount();
        }
    }
}
