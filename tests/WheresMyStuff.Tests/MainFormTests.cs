/*
 * Drives MainForm end to end the way a user with a scanner would: choose a mode, type a barcode
 * followed by Enter, then read the grid and labels.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WheresMyStuff.Tests
{
    public class MainFormTests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too, since the radio buttons sit inside group boxes; a name
            // that is not found throws on the index.
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Scan(Form form, string barcode)
        {
            TextBox box = Find<TextBox>(form, "textBoxBarcode");
            box.Text = barcode;
            // Calls the protected OnKeyDown through reflection, which raises KeyDown so
            // textBoxBarcode_KeyDown runs as if Enter was pressed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void ScanAddsLendsAndTakesBack()
        {
            // The program runs from its own folder, where it creates data.fdb on first start.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Removing the file makes the form's constructor create a new, empty database.
            File.Delete("data.fdb");
            using (MainForm form = new MainForm())
            {
                form.Show();
                DataGridView grid = Find<DataGridView>(form, "dataGridViewItems");

                Find<RadioButton>(form, "radioButtonAdd").PerformClick();
                // The barcode is unknown in the new database, so the form waits for a description
                // and Save item stores it.
                Scan(form, "4006381333931");
                Find<TextBox>(form, "textBoxDescription").Text = "Drill";
                Find<Button>(form, "buttonSaveItem").PerformClick();
                // Row counts equal data rows because the grid does not allow user added rows.
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("Drill", grid.Rows[0].Cells["Description"].Value);
                Assert.Equal("Collection: 1", Find<Label>(form, "labelCollectionCount").Text);

                Find<RadioButton>(form, "radioButtonLend").PerformClick();
                Find<TextBox>(form, "textBoxPerson").Text = "Bob";
                Scan(form, "4006381333931");
                Find<RadioButton>(form, "radioButtonOnLoan").PerformClick();
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("Bob", grid.Rows[0].Cells["Person"].Value);

                Find<RadioButton>(form, "radioButtonReturn").PerformClick();
                Scan(form, "4006381333931");
                // The view is still On loan, so returning the only lent item empties the grid.
                Assert.Equal(0, grid.Rows.Count);
            }
        }
    }
}
