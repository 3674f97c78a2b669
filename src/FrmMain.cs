/*
 * Runs the main window: on load it opens a Datenbank, fills the category combo with the real
 * categories plus the "All", "Unfiled" and "Edit Categories..." entries, and lists the notes of
 * the current iCategory. Double-clicking a note, pressing New or choosing "Edit Categories..."
 * opens a modal dialog that writes into the same db through the public db and iCategory fields. On
 * OK it rebuilds the combo and then the list. The window is made topmost through
 * Win32Popup.SetWindowPos; it drops that while a dialog is open and restores it afterwards only if
 * the OnTop flag is still set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NotesOnTop
{
    /// <summary>
    /// The main form of the notes aps
    /// </summary>
    public class FrmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;



        #region controls

        /// <summary>
        /// Holds the category entries from getCategories, whose ID selects the filter (-1 all, 0
        /// unfiled, -2 opens the category editor).
        /// </summary>
        private System.Windows.Forms.ComboBox cmbKategorien;
        /// <summary>
        /// Shows one column with the first line of each note, in the same order as records.
        /// </summary>
        private System.Windows.Forms.ListView lstNotizen;
        private System.Windows.Forms.ColumnHeader colNotizen;
        private System.Windows.Forms.Button btnNeu;
        private System.Windows.Forms.PictureBox picDorriza;
        /// <summary>
        /// Clicking toggles topmost, and its image shows the current state.
        /// </summary>
        private System.Windows.Forms.PictureBox picOnTop;
        private System.Windows.Forms.Panel panelKategorien;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.PictureBox picDocuments;
        #endregion

        /// <summary>
        /// Datenbank
        /// </summary>
        public Datenbank db;

        /// <summary>
        /// Aktuelle Kategorie.
        /// Wenn -1: Alle Kategorien.
        /// </summary>
        public int iCategory = -1;

        /// <summary>
        /// Soll die Liste aktualisiert werden, wenn im Kategorie Dropdown ein
        /// Menüpunkt gewählt wird?
        /// </summary>
        private bool refresh = true;
        /// <summary>
        /// Rows currently listed in lstNotizen, rebuilt by setRecords; row i belongs to list item
        /// i, which lstNotizen_DoubleClick relies on to find the note's ID.
        /// </summary>
        private System.Data.DataRow[] records;
        /// <summary>
        /// Whether the user wants the window topmost; the dialog handlers read it to decide whether
        /// to restore topmost after the dialog closes.
        /// </summary>
        private bool OnTop;
        /// <summary>
        /// Images for "not on top" (imgOnTop0) and "on top" (imgOnTop1), swapped in picOnTop_Click.
        /// </summary>
        private Image imgOnTop0;
        private Image imgOnTop1;
        /// <summary>
        /// Used only in the constructor to read the embedded images; the stream field is reused for
        /// the second resource.
        /// </summary>
        private System.Reflection.Assembly asm;
        private System.IO.Stream stream;

        /// <summary>
        /// Der Konstruktor.
        /// </summary>
        public FrmMain()  {
            // The controls must exist before anything else touches the form; the images are
            // embedded resources looked up by their namespace-qualified manifest names.
            InitializeComponent();
            asm= System.Reflection.Assembly.GetExecutingAssembly();
            stream=asm.GetManifestResourceStream("NotesOnTop.img_ontop0.png");
            imgOnTop0=Image.FromStream(this.stream);
            stream = asm.GetManifestResourceStream("NotesOnTop.img_ontop1.png");
            imgOnTop1 = Image.FromStream(this.stream);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )  {
            if( disposing )  {
                if (components != null)  {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Vom Designer generierter Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()  {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.cmbKategorien = new System.Windows.Forms.ComboBox();
            this.lstNotizen = new System.Windows.Forms.ListView();
            this.colNotizen = new System.Windows.Forms.ColumnHeader();
            this.btnNeu = new System.Windows.Forms.Button();
            this.picDorriza = new System.Windows.Forms.PictureBox();
            this.picOnTop = new System.Windows.Forms.PictureBox();
            this.panelKategorien = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.picDocuments = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picDorriza)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOnTop)).BeginInit();
            this.panelKategorien.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDocuments)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbKategorien
            // 
            this.cmbKategorien.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKategorien.FormattingEnabled = true;
            this.cmbKategorien.Location = new System.Drawing.Point(7, 7);
            this.cmbKategorien.Name = "cmbKategorien";
            this.cmbKategorien.Size = new System.Drawing.Size(152, 21);
            this.cmbKategorien.TabIndex = 0;
            this.cmbKategorien.SelectedIndexChanged += new System.EventHandler(this.cmbKategorien_SelectedIndexChanged);
            // 
            // lstNotizen
            // 
            this.lstNotizen.BackColor = System.Drawing.SystemColors.Window;
            this.lstNotizen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstNotizen.BackgroundImage")));
            this.lstNotizen.BackgroundImageTiled = true;
            this.lstNotizen.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstNotizen.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNotizen});
            this.lstNotizen.FullRowSelect = true;
            this.lstNotizen.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstNotizen.Location = new System.Drawing.Point(7, 70);
            this.lstNotizen.Name = "lstNotizen";
            this.lstNotizen.Size = new System.Drawing.Size(152, 136);
            this.lstNotizen.TabIndex = 1;
            this.lstNotizen.UseCompatibleStateImageBehavior = false;
            this.lstNotizen.View = System.Windows.Forms.View.Details;
            this.lstNotizen.DoubleClick += new System.EventHandler(this.lstNotizen_DoubleClick);
            // 
            // colNotizen
            // 
            this.colNotizen.Text = "Notizen";
            this.colNotizen.Width = 132;
            // 
            // btnNeu
            // 
            this.btnNeu.Location = new System.Drawing.Point(7, 212);
            this.btnNeu.Name = "btnNeu";
            this.btnNeu.Size = new System.Drawing.Size(50, 23);
            this.btnNeu.TabIndex = 2;
            this.btnNeu.Text = "New";
            this.btnNeu.UseVisualStyleBackColor = true;
            this.btnNeu.Click += new System.EventHandler(this.btnNeu_Click);
            // 
            // picDorriza
            // 
            this.picDorriza.BackColor = System.Drawing.Color.Transparent;
            this.picDorriza.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDorriza.Image = ((System.Drawing.Image)(resources.GetObject("picDorriza.Image")));
            this.picDorriza.Location = new System.Drawing.Point(88, 225);
            this.picDorriza.Name = "picDorriza";
            this.picDorriza.Size = new System.Drawing.Size(72, 5);
            this.picDorriza.TabIndex = 3;
            this.picDorriza.TabStop = false;
            this.picDorriza.Click += new System.EventHandler(this.picDorriza_Click);
            // 
            // picOnTop
            // 
            this.picOnTop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picOnTop.Location = new System.Drawing.Point(150, 10);
            this.picOnTop.Name = "picOnTop";
            this.picOnTop.Size = new System.Drawing.Size(9, 9);
            this.picOnTop.TabIndex = 4;
            this.picOnTop.TabStop = false;
            this.picOnTop.Click += new System.EventHandler(this.picOnTop_Click);
            // 
            // panelKategorien
            // 
            this.panelKategorien.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelKategorien.BackgroundImage")));
            this.panelKategorien.Controls.Add(this.cmbKategorien);
            this.panelKategorien.Location = new System.Drawing.Point(0, 30);
            this.panelKategorien.Name = "panelKategorien";
            this.panelKategorien.Size = new System.Drawing.Size(250, 35);
            this.panelKategorien.TabIndex = 5;
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(26, 0);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(116, 28);
            this.picLogo.TabIndex = 6;
            this.picLogo.TabStop = false;
            // 
            // picDocuments
            // 
            this.picDocuments.BackColor = System.Drawing.Color.Transparent;
            this.picDocuments.Image = ((System.Drawing.Image)(resources.GetObject("picDocuments.Image")));
            this.picDocuments.Location = new System.Drawing.Point(2, 3);
            this.picDocuments.Name = "picDocuments";
            this.picDocuments.Size = new System.Drawing.Size(24, 24);
            this.picDocuments.TabIndex = 7;
            this.picDocuments.TabStop = false;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(166, 240);
            this.Controls.Add(this.picDocuments);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.panelKategorien);
            this.Controls.Add(this.picOnTop);
            this.Controls.Add(this.picDorriza);
            this.Controls.Add(this.btnNeu);
            this.Controls.Add(this.lstNotizen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Notes On Top";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picDorriza)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOnTop)).EndInit();
            this.panelKategorien.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDocuments)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region look ma, real code!
        /// <summary>
        /// Datenbank wird aufgemacht.
        /// Kategorien werden gesetzt. Die Tabelle mit den Notizen wird gesetzt.
        /// Und am wichtigsten, das Programm muss on top sein. Ist ja wichtig und weise.
        /// </summary>
        private void FrmMain_Load(object sender, System.EventArgs e) {
            // Must come first, because setCategories and setRecords both read db; the constructor
            // either loads the XML file or seeds two default categories.
            db = new Datenbank();
            this.setCategories();
            this.setRecords();
            // Keeps the current position and size and only changes the z-order to topmost; the
            // image and flag below are set to match.
            NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_TOPMOST, 0, 0, 0, 0,
                NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
            this.picOnTop.Image = imgOnTop1;
            this.OnTop = true;
            this.BackColor=Color.FromArgb(222, 222, 222);
        }

        /// <summary>
        /// Im Browser öffnen.
        /// Okay, ganz simpel.
        /// Die Webseite wird im Standardbrowser geöffnet.
        /// </summary>
        private void picDorriza_Click(object sender, System.EventArgs e) {
            System.Diagnostics.Process.Start("http://www.dorriza.example/index.php?sw=NotesOnTop");
        }

        /// <summary>
        /// Kategorie in der Combobox wurde geändert.
        /// </summary>
        private void cmbKategorien_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Eingegebene Kategorie soll gesetzt werden.
            Kategorie k=(Kategorie)cmbKategorien.SelectedItem;

            // Wenn Kategorien editiert werden sollen.
            if(k.ID==-2) {
                // Clears topmost while the modal editor is open; the block after the dialog
                // re-applies it only when OnTop is set, so the user's toggle survives.
                NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_NOTOPMOST, 0, 0, 0, 0,
                    NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                    NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
                // Dann Dialog öffnen.
                FrmKategorien f=new FrmKategorien(this);

                // Der Dialog wird bestätigt.
                if(f.ShowDialog()==DialogResult.OK) {

                    // Cmb mit Kategorien wird aktualisiert.
                    this.setCategories();

                    // Die Tabelle mit den Notizen wird aktualisiert.
                    this.setRecords();
                }
                // ShowDialog does not dispose the form when it closes, so it is disposed here.
                f.Dispose();
                // Wird der Dialog nicht bestätigt, so wird nichts aktualisiert.
                if(this.OnTop) {
                    NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_TOPMOST, 0, 0, 0, 0,
                        NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                        NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
                }
                
            }
            else {
                // Reloads only when the category really changed and the change came from the user;
                // setCategories clears refresh while it selects an entry, so its own selection
                // updates iCategory without reloading. Example: iCategory -1, user picks "Unfiled"
                // (ID 0), and setRecords then filters on CategoryID=0.
                int iTemp=this.iCategory;
                this.iCategory=k.ID;
                if(iTemp!=this.iCategory && this.refresh) this.setRecords();
            }
        }
        #endregion
        /// <summary>
        /// Double Click auf die Liste mit den Notizen.
        /// </summary>
        private void lstNotizen_DoubleClick(object sender, System.EventArgs e) {
            // Soll wissen, was selected wird.
            ListViewItem item=this.lstNotizen.FocusedItem;

            // Nichts ausgewaehlt.
            if(item==null) return;

            // ID der Notiz holen.
            int iTemp=(int)this.records[item.Index]["ID"];
            // Erzeuge Form.
            FrmNotiz f=new FrmNotiz(this, iTemp);

            // Scheissdreck, OnTop auf niedriegster Stufe setzen.
            NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_NOTOPMOST, 0, 0, 0, 0,
                NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                NotesOnTop.Win32Popup.SWP_SHOWWINDOW);

            // Zeige Dialog.
            if(f.ShowDialog()==DialogResult.OK) {
                // Categories are rebuilt first, because FrmNotiz may have moved iCategory to the
                // note's category; the reload of the list follows with that value.
                this.setCategories();
                this.setRecords();
            }
            f.Dispose();

            // Und alle sind zufrieden.
            if(this.OnTop) {
                // Scheissdreck, OnTop auf höchste Stufe setzen.
                NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_TOPMOST, 0, 0, 0, 0,
                    NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                    NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
            }
            
        }

        /// <summary>
        /// Button is gedrückt um nue notiz anzufangen.
        /// </summary>
        private void btnNeu_Click(object sender, System.EventArgs e) {
            // Erstelle Dialog.
            FrmNotiz f=new FrmNotiz(this, -1);

            // Scheissdreck, OnTop auf niedriegster Stufe setzen.
            NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_NOTOPMOST, 0, 0, 0, 0,
                NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                NotesOnTop.Win32Popup.SWP_SHOWWINDOW);

            // Zeige Dialog.
            if(f.ShowDialog()==DialogResult.OK) {
                // Same refresh order as after editing a note.
                this.setCategories();
                this.setRecords();
            }
            f.Dispose();

            // Und alle sind zufrieden.
            if(this.OnTop) {
                // Scheissdreck, OnTop auf höchste Stufe setzen.
                NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_TOPMOST, 0, 0, 0, 0,
                    NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                    NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
            }
        }

        /// <summary>
        /// Die Kategorien in der Combobox aktualisieren.
        /// </summary>
        private void setCategories() {
            Kategorie[] k; int I=0;

            // Kategorien aus der Datenbank holen.
            k=db.getCategories(true, true, true);

            // Combobox leeren.
            this.cmbKategorien.Items.Clear();

            // Combobox mit Kategorien füllen.
            for(int i=0; i<k.Length ;i++ ) {
                this.cmbKategorien.Items.Add(k[i]);
                if(k[i].ID==this.iCategory) I=i;
            }

            // Die aktuelle Kategorie selektieren.
            this.refresh=false;
            // Setting SelectedIndex raises SelectedIndexChanged; refresh is false during the call,
            // so the handler only updates iCategory and setRecords is left to the caller.
            cmbKategorien.SelectedIndex=I;
            this.refresh=true;
        }

        /// <summary>
        /// Notizen-Liste aktualisieren.
        /// </summary>
        private void setRecords() {
            // Neue Zeile in der Tabelle zu selecten.
            ListViewItem li;
            // Abfrage und sortuerung.
            if(iCategory==-1) {
                // "All" uses CategoryID>-1, which matches unfiled notes (0) and every real
                // category. Both branches sort by ID descending, so the highest ID is listed
                // first.
                this.records=db.tblDaten.Select("CategoryID>-1", "ID DESC");
            }
            else {
                this.records=db.tblDaten.Select("CategoryID="+Convert.ToString(this.iCategory), "ID DESC");
            }
            // Array... fuer die Spalte.
            string[] sArray=new string[2];

            // Tabelle loeschen.
            lstNotizen.Items.Clear();

            // Redraws are suppressed while the list is filled, and EndUpdate below must always
            // follow. Only the text before the first "\n" (or "\r\n", as the TextBox writes it) is
            // listed, e.g. "Buy milk\r\nand eggs" shows as "Buy milk".
            lstNotizen.BeginUpdate();
            // Tabelle fuellen.
            for(int i=0;i<records.Length;i++) {
                // Text herauskriegen.
                sArray[0]=(string)records[i]["Notes"];
                // Index des Zeilenumbrueche finden.
                int pos=sArray[0].IndexOf("\n");
                // Wenn das eine Zeilenumbruch gefunden hat.
                if(pos!=-1) {
                    // Zeile abkneifen.
                    sArray[0]=sArray[0].Substring(0, pos).TrimEnd('\r');
                }
                // Neue Zeile fuer die Tabelle.
                li=new ListViewItem(sArray);
                // Zeile in die Tabelle rein.
                lstNotizen.Items.Add(li);
            }
            // Redraws the list once after all items are added.
            lstNotizen.EndUpdate();
        }

        /// <summary>
        /// Flips between topmost and normal z-order, keeping the picture and the OnTop flag in step
        /// with the window state.
        /// </summary>
        private void picOnTop_Click(object sender, EventArgs e) {
            if(this.OnTop) {
                NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_NOTOPMOST, 0, 0, 0, 0,
                    NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                    NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
                this.picOnTop.Image = imgOnTop0;
                OnTop = false; return;
            }
            NotesOnTop.Win32Popup.SetWindowPos((int)this.Handle, NotesOnTop.Win32Popup.HWND_TOPMOST, 0, 0, 0, 0,
                NotesOnTop.Win32Popup.SWP_NOMOVE | NotesOnTop.Win32Popup.SWP_NOSIZE |
                NotesOnTop.Win32Popup.SWP_SHOWWINDOW);
            picOnTop.Image = this.imgOnTop1;
            OnTop = true;
        }
    }
    /// <summary>
    /// Thin wrapper over the Win32 SetWindowPos call. HWND_TOPMOST (-1) and HWND_NOTOPMOST (-2) are
    /// the special insert-after values. SWP_NOSIZE and SWP_NOMOVE make the call change only the
    /// z-order, and SWP_SHOWWINDOW also shows the window.
    /// </summary>
    internal class Win32Popup {

        public const int HWND_TOPMOST=-1;
        public const int HWND_NOTOPMOST=-2;
        public const uint SWP_NOSIZE=0x0001;
        public const uint SWP_NOMOVE=0x0002;
        public const uint SWP_SHOWWINDOW=0x0040;

        /// <summary>
        /// The return value reports success and is ignored by every caller here.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SetWindowPos")]
        public static extern bool SetWindowPos(int hWnd,
                              int hWndInsertAfter,
                              int X,
                              int Y,
                              int cx,
                              int cy,
                              uint uFlags);
    }
}
