namespace WheresMyStuff
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadUPCListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.radioButtonAdd = new System.Windows.Forms.RadioButton();
            this.radioButtonLend = new System.Windows.Forms.RadioButton();
            this.radioButtonReturn = new System.Windows.Forms.RadioButton();
            this.labelBarcode = new System.Windows.Forms.Label();
            this.textBoxBarcode = new System.Windows.Forms.TextBox();
            this.labelPerson = new System.Windows.Forms.Label();
            this.textBoxPerson = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelUnits = new System.Windows.Forms.Label();
            this.textBoxUnits = new System.Windows.Forms.TextBox();
            this.buttonSaveItem = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.groupBoxListing = new System.Windows.Forms.GroupBox();
            this.radioButtonFull = new System.Windows.Forms.RadioButton();
            this.radioButtonOnLoan = new System.Windows.Forms.RadioButton();
            this.dataGridViewItems = new System.Windows.Forms.DataGridView();
            this.labelUPCCount = new System.Windows.Forms.Label();
            this.labelCollectionCount = new System.Windows.Forms.Label();
            this.menuStripMain.SuspendLayout();
            this.groupBoxMode.SuspendLayout();
            this.groupBoxListing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewItems)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(640, 24);
            this.menuStripMain.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadUPCListToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // loadUPCListToolStripMenuItem
            // 
            this.loadUPCListToolStripMenuItem.Name = "loadUPCListToolStripMenuItem";
            this.loadUPCListToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.loadUPCListToolStripMenuItem.Text = "&Load UPC list";
            this.loadUPCListToolStripMenuItem.Click += new System.EventHandler(this.loadUPCListToolStripMenuItem_Click);
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.Controls.Add(this.radioButtonAdd);
            this.groupBoxMode.Controls.Add(this.radioButtonLend);
            this.groupBoxMode.Controls.Add(this.radioButtonReturn);
            this.groupBoxMode.Location = new System.Drawing.Point(12, 32);
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.Size = new System.Drawing.Size(260, 48);
            this.groupBoxMode.TabIndex = 1;
            this.groupBoxMode.TabStop = false;
            this.groupBoxMode.Text = "Mode";
            // 
            // radioButtonAdd
            // 
            this.radioButtonAdd.Location = new System.Drawing.Point(10, 18);
            this.radioButtonAdd.Name = "radioButtonAdd";
            this.radioButtonAdd.Size = new System.Drawing.Size(70, 22);
            this.radioButtonAdd.TabIndex = 0;
            this.radioButtonAdd.Text = "Add";
            this.radioButtonAdd.CheckedChanged += new System.EventHandler(this.radioButtonMode_CheckedChanged);
            // 
            // radioButtonLend
            // 
            this.radioButtonLend.Location = new System.Drawing.Point(90, 18);
            this.radioButtonLend.Name = "radioButtonLend";
            this.radioButtonLend.Size = new System.Drawing.Size(70, 22);
            this.radioButtonLend.TabIndex = 1;
            this.radioButtonLend.Text = "Lend";
            this.radioButtonLend.CheckedChanged += new System.EventHandler(this.radioButtonMode_CheckedChanged);
            // 
            // radioButtonReturn
            // 
            this.radioButtonReturn.Location = new System.Drawing.Point(170, 18);
            this.radioButtonReturn.Name = "radioButtonReturn";
            this.radioButtonReturn.Size = new System.Drawing.Size(80, 22);
            this.radioButtonReturn.TabIndex = 2;
            this.radioButtonReturn.Text = "Return";
            this.radioButtonReturn.CheckedChanged += new System.EventHandler(this.radioButtonMode_CheckedChanged);
            // 
            // labelBarcode
            // 
            this.labelBarcode.Location = new System.Drawing.Point(12, 92);
            this.labelBarcode.Name = "labelBarcode";
            this.labelBarcode.Size = new System.Drawing.Size(80, 20);
            this.labelBarcode.Text = "Barcode:";
            // 
            // textBoxBarcode
            // 
            this.textBoxBarcode.Location = new System.Drawing.Point(100, 90);
            this.textBoxBarcode.Name = "textBoxBarcode";
            this.textBoxBarcode.Size = new System.Drawing.Size(172, 20);
            this.textBoxBarcode.TabIndex = 2;
            this.textBoxBarcode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxBarcode_KeyDown);
            // 
            // labelPerson
            // 
            this.labelPerson.Location = new System.Drawing.Point(12, 120);
            this.labelPerson.Name = "labelPerson";
            this.labelPerson.Size = new System.Drawing.Size(80, 20);
            this.labelPerson.Text = "Lend to:";
            // 
            // textBoxPerson
            // 
            this.textBoxPerson.Location = new System.Drawing.Point(100, 118);
            this.textBoxPerson.Name = "textBoxPerson";
            this.textBoxPerson.Size = new System.Drawing.Size(172, 20);
            this.textBoxPerson.TabIndex = 3;
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(290, 36);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(80, 20);
            this.labelDescription.Text = "Description:";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(375, 34);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(253, 20);
            this.textBoxDescription.TabIndex = 4;
            // 
            // labelUnits
            // 
            this.labelUnits.Location = new System.Drawing.Point(290, 64);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(80, 20);
            this.labelUnits.Text = "Units:";
            // 
            // textBoxUnits
            // 
            this.textBoxUnits.Location = new System.Drawing.Point(375, 62);
            this.textBoxUnits.Name = "textBoxUnits";
            this.textBoxUnits.Size = new System.Drawing.Size(253, 20);
            this.textBoxUnits.TabIndex = 5;
            // 
            // buttonSaveItem
            // 
            this.buttonSaveItem.Enabled = false;
            this.buttonSaveItem.Location = new System.Drawing.Point(528, 90);
            this.buttonSaveItem.Name = "buttonSaveItem";
            this.buttonSaveItem.Size = new System.Drawing.Size(100, 24);
            this.buttonSaveItem.TabIndex = 6;
            this.buttonSaveItem.Text = "Save item";
            this.buttonSaveItem.Click += new System.EventHandler(this.buttonSaveItem_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(290, 120);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(338, 36);
            this.labelStatus.Text = "Choose a mode, then scan a barcode.";
            // 
            // groupBoxListing
            // 
            this.groupBoxListing.Controls.Add(this.radioButtonFull);
            this.groupBoxListing.Controls.Add(this.radioButtonOnLoan);
            this.groupBoxListing.Location = new System.Drawing.Point(12, 156);
            this.groupBoxListing.Name = "groupBoxListing";
            this.groupBoxListing.Size = new System.Drawing.Size(260, 48);
            this.groupBoxListing.TabIndex = 7;
            this.groupBoxListing.TabStop = false;
            this.groupBoxListing.Text = "Show";
            // 
            // radioButtonFull
            // 
            this.radioButtonFull.Checked = true;
            this.radioButtonFull.Location = new System.Drawing.Point(10, 18);
            this.radioButtonFull.Name = "radioButtonFull";
            this.radioButtonFull.Size = new System.Drawing.Size(130, 22);
            this.radioButtonFull.TabIndex = 0;
            this.radioButtonFull.TabStop = true;
            this.radioButtonFull.Text = "Whole collection";
            this.radioButtonFull.CheckedChanged += new System.EventHandler(this.radioButtonListing_CheckedChanged);
            // 
            // radioButtonOnLoan
            // 
            this.radioButtonOnLoan.Location = new System.Drawing.Point(150, 18);
            this.radioButtonOnLoan.Name = "radioButtonOnLoan";
            this.radioButtonOnLoan.Size = new System.Drawing.Size(100, 22);
            this.radioButtonOnLoan.TabIndex = 1;
            this.radioButtonOnLoan.Text = "On loan";
            this.radioButtonOnLoan.CheckedChanged += new System.EventHandler(this.radioButtonListing_CheckedChanged);
            // 
            // dataGridViewItems
            // 
            this.dataGridViewItems.AllowUserToAddRows = false;
            this.dataGridViewItems.AllowUserToDeleteRows = false;
            this.dataGridViewItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewItems.Location = new System.Drawing.Point(12, 212);
            this.dataGridViewItems.Name = "dataGridViewItems";
            this.dataGridViewItems.ReadOnly = true;
            this.dataGridViewItems.Size = new System.Drawing.Size(616, 220);
            this.dataGridViewItems.TabIndex = 8;
            // 
            // labelUPCCount
            // 
            this.labelUPCCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelUPCCount.Location = new System.Drawing.Point(12, 440);
            this.labelUPCCount.Name = "labelUPCCount";
            this.labelUPCCount.Size = new System.Drawing.Size(200, 20);
            // 
            // labelCollectionCount
            // 
            this.labelCollectionCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCollectionCount.Location = new System.Drawing.Point(220, 440);
            this.labelCollectionCount.Name = "labelCollectionCount";
            this.labelCollectionCount.Size = new System.Drawing.Size(200, 20);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 468);
            this.Controls.Add(this.menuStripMain);
            this.Controls.Add(this.groupBoxMode);
            this.Controls.Add(this.labelBarcode);
            this.Controls.Add(this.textBoxBarcode);
            this.Controls.Add(this.labelPerson);
            this.Controls.Add(this.textBoxPerson);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.labelUnits);
            this.Controls.Add(this.textBoxUnits);
            this.Controls.Add(this.buttonSaveItem);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.groupBoxListing);
            this.Controls.Add(this.dataGridViewItems);
            this.Controls.Add(this.labelUPCCount);
            this.Controls.Add(this.labelCollectionCount);
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "MainForm";
            this.Text = "Where's My Stuff";
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.groupBoxMode.ResumeLayout(false);
            this.groupBoxListing.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadUPCListToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBoxMode;
        private System.Windows.Forms.RadioButton radioButtonAdd;
        private System.Windows.Forms.RadioButton radioButtonLend;
        private System.Windows.Forms.RadioButton radioButtonReturn;
        private System.Windows.Forms.Label labelBarcode;
        private System.Windows.Forms.TextBox textBoxBarcode;
        private System.Windows.Forms.Label labelPerson;
        private System.Windows.Forms.TextBox textBoxPerson;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelUnits;
        private System.Windows.Forms.TextBox textBoxUnits;
        private System.Windows.Forms.Button buttonSaveItem;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.GroupBox groupBoxListing;
        private System.Windows.Forms.RadioButton radioButtonFull;
        private System.Windows.Forms.RadioButton radioButtonOnLoan;
        private System.Windows.Forms.DataGridView dataGridViewItems;
        private System.Windows.Forms.Label labelUPCCount;
        private System.Windows.Forms.Label labelCollectionCount;
    }
}
