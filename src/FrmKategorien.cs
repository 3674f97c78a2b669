using System;
using System.Linq;
using System.Windows.Forms;

namespace NotesOnTop
{
    /// <summary>
    /// This forms allow the user to manage caegories.
    /// </summary>
    public partial class FrmKategorien : Form
    {
        // Reference of the main form
        private FrmMain f = null;
            
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="f">Reference of the main form</param>
        public FrmKategorien(FrmMain f)
        {
            InitializeComponent();
            // The main form reference must not be null, because loading, closing and every button
            // handler read its db or iCategory.
            this.f = f;
        }

        /// <summary>
        /// Is called when the form is loaded.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void FrmKategorien_Load(object sender, EventArgs e)
        {
            showCategories();
        }

        /// <summary>
        /// Is calles when the dialog is closing.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void FrmKategorien_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save changes
            this.f.db.saveDB();
            // Set the dialog reslut to OK
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Is called when the user clicks "OK".
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Set the dialog reslut to OK
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Is called when the user clicks "New"
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void btnNeu_Click(object sender, EventArgs e)
        {
            // Create a new categroy
            FrmKategorie f2 = new FrmKategorie(this.f, -1);
            // The list is reloaded only on OK, so a cancelled dialog leaves the list and its
            // selection unchanged.
            if (f2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // If the dialog result is OK, categories are refreshed
                this.showCategories();
            }
            f2.Dispose();
        }

        /// <summary>
        /// Is called when the user clicks "Rename".
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void btnUmbenennen_Click(object sender, EventArgs e)
        {
            // Check whether a category is selected
            if (this.lstKategorien.SelectedIndex >= 0)
            {
                // Get the category from the list box
                Kategorie k = (Kategorie)this.lstKategorien.SelectedItem;
                // Open "rename" dialog
                FrmKategorie f2 = new FrmKategorie(this.f, k.ID);
                // The list is reloaded only on OK, so a cancelled rename keeps the current
                // selection.
                if (f2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Refresh cateories
                    this.showCategories();
                }
                f2.Dispose();
            }
        }

        /// <summary>
        /// Is called when the user clicks "Delete".
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void btnLoeschen_Click(object sender, EventArgs e)
        {
            // Check whether a category is selected
            if (this.lstKategorien.SelectedIndex >= 0)
            {
                // Get the category from the list box
                Kategorie k = (Kategorie)this.lstKategorien.SelectedItem;
                // Ask whether the user wants to delete the category
                if (MessageBox.Show("Are you sure to delete the '" + k.Bezeichnung + "' category?", "Notes On Top", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Delete the category
                    System.Data.DataRow[] r = this.f.db.tblKategorien.Select("ID=" + Convert.ToString(k.ID));
                    // The row is deleted only when exactly one row matches the ID; with zero or
                    // several matches the table is left unchanged, but the notes below are still
                    // moved.
                    if (r.Length == 1)
                    {
                        r[0].Delete();
                        // AcceptChanges removes the row marked as deleted from the table instead
                        // of keeping it in the Deleted state.
                        this.f.db.tblKategorien.AcceptChanges();
                    }
                    // Assign all data elements, that are assigned to the category, to the "Uncategorised" category
                    System.Data.DataRow[] d = this.f.db.tblDaten.Select("CategoryID=" + Convert.ToString(k.ID));
                    // Select returns a fixed array, so changing CategoryID inside the loop does
                    // not change which rows are visited.
                    foreach (System.Data.DataRow r2 in d)
                    {
                        // 0 is the uncategorised category, the same value the main form uses
                        // below.
                        r2["CategoryID"] = 0;
                    }
                    this.f.db.tblDaten.AcceptChanges();
                    // If the deleted category is the selected category in the main form,
                    // set the 'uncategorised' category as selected category
                    if (this.f.iCategory == k.ID)
                    {
                        // This keeps the main form from pointing at a category that no longer
                        // exists.
                        this.f.iCategory = 0;
                    }
                    // Refresh the categories
                    this.showCategories();
                }
            }
        }

        /// <summary>
        /// Is called when the selection of the list box changes.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void lstKategorien_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enable rename and delete buttons
            btnUmbenennen.Enabled = true;
            // Any selection enables both buttons, and only showCategories disables them again.
            btnLoeschen.Enabled = true;
        }

        /// <summary>
        /// Load and show the categories
        /// </summary>
        private void showCategories()
        {
            // Get categories
            Kategorie[] k = this.f.db.getCategories(false, false, false);
            // Clear list box
            lstKategorien.Items.Clear();
            // Add categories to the list box
            for (int i = 0; i < k.Length; i++)
            {
                // Only Kategorie objects may be added, because the rename and delete handlers cast
                // SelectedItem back to Kategorie.
                lstKategorien.Items.Add(k[i]);
            }
            // Disable rename and delet button
            btnUmbenennen.Enabled = false;
            // This runs after the list is refilled so the buttons end up disabled even if clearing
            // a selection raised SelectedIndexChanged and enabled them.
            btnLoeschen.Enabled = false;
        }
    }
}
