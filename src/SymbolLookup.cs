/*
 * Dialog page that lists the account's contracts in a read-only grid sorted by symbol. When the
 * page is applied, it stores the symbol of the selected contract in Data. The grid binds directly
 * to Contract objects, and four of the generated columns are hidden, so only the remaining
 * properties show.
 */
using System.Linq;
using System.Windows.Forms;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    internal class SymbolLookup : Form, ISymbolLookupPage, ISettingsPage
    {
        public SymbolLookup(ConnectedAccount connectedAccount)
        {
            InitializeComponent();

            // Sorting happens once here, and ToArray fixes the list, so contracts added to the
            // account later do not appear. The column names below must match Contract property
            // names, because the Columns indexer returns null for an unknown name and setting
            // Visible would then throw.
            contractsView.DataSource = connectedAccount.AvailableContracts.OrderBy(contract => contract.Symbol).ToArray();
            contractsView.Columns["PriceFormat"].Visible = false;
            contractsView.Columns["TickSize"].Visible = false;
            contractsView.Columns["PointValue"].Visible = false;
            contractsView.Columns["Id"].Visible = false;
        }

        #region ISymbolLookupPage Members

        public bool OnApply()
        {
            // Returns false and leaves Data unchanged when no row is selected.
            if (contractsView.SelectedRows.Count == 0)
                return false;

            // With full-row selection, the first selected row's bound item is the Contract whose
            // symbol becomes the result.
            var contract = (Contract) contractsView.SelectedRows[0].DataBoundItem;
            Data = contract.Symbol;

            return true;
        }

        public Form Form
        {
            // The page is itself the form that is shown.
            get { return this; }
        }

        public string Data { get; set; }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contractsView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.contractsView)).BeginInit();
            this.SuspendLayout();
            // 
            // contractsView
            // 
            this.contractsView.AllowUserToAddRows = false;
            this.contractsView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Info;
            this.contractsView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.contractsView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.contractsView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.contractsView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.contractsView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.contractsView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.contractsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contractsView.Location = new System.Drawing.Point(7, 7);
            this.contractsView.Margin = new System.Windows.Forms.Padding(4);
            this.contractsView.Name = "contractsView";
            this.contractsView.ReadOnly = true;
            this.contractsView.RowHeadersVisible = false;
            this.contractsView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.contractsView.Size = new System.Drawing.Size(373, 385);
            this.contractsView.TabIndex = 0;
            // 
            // SymbolLookup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 399);
            this.Controls.Add(this.contractsView);
            this.Name = "SymbolLookup";
            this.Padding = new System.Windows.Forms.Padding(7);
            this.Text = "Select Transact Symbol";
            ((System.ComponentModel.ISupportInitialize)(this.contractsView)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView contractsView;

        #endregion
    }
}
