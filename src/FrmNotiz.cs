using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace NotesOnTop
{
	/// <summary>
	/// Summary description for FrmNotiz.
	/// </summary>
	public class FrmNotiz : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#region controls
		private System.Windows.Forms.ComboBox cmbKategorien;
		private System.Windows.Forms.TextBox txtNotiz;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnLoeschen;
		#endregion

		#region Vars
		/// <summary>
		/// Die Mainform, damit das Datenbankobjekt und Kategorie bekannt ist.
		/// </summary>
		public FrmMain f;

		/// <summary>
		/// Wenn -1: neuer Record erstellen, ansonsten wird dieser Record editiert.
		/// </summary>
		public int RecordID;

		/// <summary>
		/// Option damit auch Notizen mit der Kategorieauswahl erstellt werden.
		/// </summary>
		public int fCategory;
		#endregion

		/// <summary>
		/// Konstruktor. Parameter wird dabei auch uebergeben.
		/// </summary>
		public FrmNotiz(FrmMain f, int RecordID)  {
			// RecordID -1 creates a note; any other value edits the note with that ID.
			InitializeComponent();
			this.f=f;
			this.RecordID=RecordID;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNotiz));
			this.cmbKategorien = new System.Windows.Forms.ComboBox();
			this.txtNotiz = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnLoeschen = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmbKategorien
			// 
			this.cmbKategorien.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbKategorien.FormattingEnabled = true;
			this.cmbKategorien.Location = new System.Drawing.Point(7, 7);
			this.cmbKategorien.Name = "cmbKategorien";
			this.cmbKategorien.Size = new System.Drawing.Size(193, 21);
			this.cmbKategorien.TabIndex = 3;
			this.cmbKategorien.SelectedIndexChanged += new System.EventHandler(this.cmbKategorien_SelectedIndexChanged);
			// 
			// txtNotiz
			// 
			this.txtNotiz.Location = new System.Drawing.Point(7, 34);
			this.txtNotiz.MaxLength = 30000;
			this.txtNotiz.Multiline = true;
			this.txtNotiz.Name = "txtNotiz";
			this.txtNotiz.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNotiz.Size = new System.Drawing.Size(193, 172);
			this.txtNotiz.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(7, 212);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(60, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnLoeschen
			// 
			this.btnLoeschen.Location = new System.Drawing.Point(125, 212);
			this.btnLoeschen.Name = "btnLoeschen";
			this.btnLoeschen.Size = new System.Drawing.Size(75, 23);
			this.btnLoeschen.TabIndex = 2;
			this.btnLoeschen.Text = "Delete";
			this.btnLoeschen.UseVisualStyleBackColor = true;
			this.btnLoeschen.Click += new System.EventHandler(this.btnLoeschen_Click);
			// 
			// FrmNotiz
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(208, 240);
			this.Controls.Add(this.btnLoeschen);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtNotiz);
			this.Controls.Add(this.cmbKategorien);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmNotiz";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Notes On Top";
			this.Load += new System.EventHandler(this.FrmNotiz_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Form fuellen.
		/// </summary>
		private void FrmNotiz_Load(object sender, System.EventArgs e) {
			// Notiz editieren.
			if(this.RecordID!=-1) {
				// If no row matches, the text stays empty and fCategory keeps 0, so the note shows
				// up as Unfiled.
				DataRow []rows=f.db.tblDaten.Select("ID="+Convert.ToString(this.RecordID));
				if(rows.Length==1) {
                    this.fCategory=(int)rows[0]["CategoryID"];
                    this.txtNotiz.Text=(string)rows[0]["Notes"];
				}
			}
			// Neue Notiz.
			else {
				// A new note has no row to delete, so the Delete button is hidden.
				btnLoeschen.Visible=false;
			}
			// This runs after fCategory is read, so the combo preselects the note's category.
			this.setCategories();
		}

		/// <summary>
		/// Die Kategorie ausgewaehlt.
		/// </summary>
		private void cmbKategorien_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Eingegebene Kategorie soll gesetzt werden.
			Kategorie k=(Kategorie)cmbKategorien.SelectedItem;

			// Wenn Kategorien editiert werden sollen.
			if(k.ID==-2) {
				// Dann Dialog oeffnen.
				FrmKategorien f=new FrmKategorien(this.f);

				// Der Dialog O.K.
				if(f.ShowDialog()==DialogResult.OK) {

					// Cmb mit Kategorien wird aktualisiert.
					this.setCategories();
				}
				f.Dispose();
				// Wird der Dialog nicht bestaetigt, so wird nichts aktualisiert.
			}
			else {
				// The ID -2 entry never lands in fCategory. Every other pick, including Unfiled
				// (0), is stored here and written on OK.
				this.fCategory=k.ID;
			}
		}

		/// <summary>
		/// OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			// Wenn Text rein geschrieben wird, dann wird das Objekt gespeichert.
			if(this.txtNotiz.Text!="") {
				// Okay, das ist ein neues Objekt.
				// Neue Tabellenzeile wird eingefuegt.
				if(this.RecordID==-1) {
					// The new row takes its ID from the auto-increment column, so it sorts first
					// under "ID DESC" in the main list.
					DataRow row=f.db.tblDaten.NewRow();

					// Notiz wird rein geschrieben.
                    row["CategoryID"]=this.fCategory;
                    row["Notes"]=this.txtNotiz.Text;

					// Zeile wird zur Tabelle hinzugefuegt. (INSERT INTO)
					f.db.tblDaten.Rows.Add(row);
					// Aenderungen knallen
					f.db.tblDaten.AcceptChanges();
				}
				else {
					// Tabellenzeilen holen, wo das Feld ID mit RecordID uebereinstimmt.
					// Da die ID PK ist, muss auch nach neuem Auftreten abgebrochen werden.
					// (Maximal ein Objekt wird geliefert.)
					DataRow []rows=f.db.tblDaten.Select("ID="+Convert.ToString(this.RecordID));
					// Okay, hat gefunden
					if(rows.Length==1) {
						// Feld CategoryID wird geaendert.
                        rows[0]["CategoryID"]=this.fCategory;
						//  Feld Notes wird geaendert.
                        rows[0]["Notes"]=this.txtNotiz.Text;
						// Aenderungen knallen
						f.db.tblDaten.AcceptChanges();
					}
				}
				// Datenbankdatei wird rausgeschrieben.
				f.db.saveDB();
				// Wenn aktuell eine Kategorie selected ist.
				if(f.iCategory!=-1) f.iCategory=this.fCategory;
				// Fenster ist okay, wird beendet.
				DialogResult=DialogResult.OK;

			}
			// Ansonsten, wird das objekt ggf. geloescht.
			else {
				// Bei neuen Objekten ist nix zu tun.
				if(this.RecordID==-1) {
					// Fenster ist okay, wird beendet.
					DialogResult=DialogResult.OK;
				}
				else {
					// Tabellenzeilen holen, wo das Feld ID mit RecordID uebereinstimmt.
					// Da die ID PK ist, muss auch nach neuem Auftreten abgebrochen werden.
					// (Maximal ein Objekt wird geliefert.)
					DataRow []rows=f.db.tblDaten.Select("ID="+Convert.ToString(this.RecordID));
					// Okay, hat gefunden
					if(rows.Length==1) {
						// Zeile loeschen.
						rows[0].Delete();
						// AcceptChanges on a row marked Deleted removes it from the table, so the
						// saveDB that follows writes the file without it. OK with empty text
						// deletes an existing note without the confirmation that the Delete button
						// asks for.
						rows[0].AcceptChanges();

						// Datenbank rein schreiben.
						f.db.saveDB();

						// Fenster ist okay, wird beendet.
						DialogResult=DialogResult.OK;
					}
				}
			}
		}

		/// <summary>
		/// Loeschen.
		/// </summary>
		private void btnLoeschen_Click(object sender, System.EventArgs e) {
			// Wenn eine Notiz vorliegt.
			if(this.RecordID!=-1) {
				// Vor dem Loeschen soll gefragt werden, ob auch wirklich die
				// Notiz geloescht werden soll.
				if(MessageBox.Show("Are you sure to delete this note?", "Notes On Top",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)==DialogResult.Yes) {
					// Tabellenzeilen holen, wo das Feld ID mit RecordID uebereinstimmt.
					// Da die ID PK ist, muss auch nach neuem Auftreten abgebrochen werden.
					// (Maximal ein Objekt wird geliefert.)
					DataRow []rows=f.db.tblDaten.Select("ID="+Convert.ToString(this.RecordID));
					// Okay, hat gefunden
					if(rows.Length==1) {
						// Zeile loeschen.
						rows[0].Delete();
						rows[0].AcceptChanges();

						// Datenbank rein schreiben.
						f.db.saveDB();

						// Fenster ist okay, wird beendet.
						DialogResult=DialogResult.OK;
					}
				}
				// Soll nicht geloescht werden, dann bleibt das Fenster offen.
			}
		}

		/// <summary>
		/// Kategorien in die Combobox reinkloesen.
		/// </summary>
		private void setCategories() {
			// Per Datenbank alle Kategorien holen.
			Kategorie []k; int I=-1;
			// There is no "All" entry here, so the list holds the stored categories, then Unfiled,
			// then "Edit Categories..." last.
			k=f.db.getCategories(false, true,true);
			
			// Combobox leeren.
			this.cmbKategorien.Items.Clear();

			// Combobox mitd en Kategorien fuellen.
			for(int i=0;i<k.Length;i++) {
				this.cmbKategorien.Items.Add(k[i]);
				// When nothing matches, Count-2 selects Unfiled. For example, three categories
				// give five items, and index 3 is Unfiled. This covers an fCategory that points to
				// a deleted category.
				if(k[i].ID==this.fCategory) I=i;
			}

			// Selectiert wird entsprechend die aktuelle Kategorie.
			if(I!=-1) cmbKategorien.SelectedIndex=I;
			else cmbKategorien.SelectedIndex=cmbKategorien.Items.Count-2;
		}
	}
}
