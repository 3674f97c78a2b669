using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace NotesOnTop
{
	/// <summary>
	/// Summary description for FrmKategorie.
	/// </summary>
	public class FrmKategorie : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region controls
		private System.Windows.Forms.TextBox txtKategorie;
		private System.Windows.Forms.Button btnSpeichern;
		private System.Windows.Forms.Button btnAbbrechen;
		private System.Windows.Forms.Label lblTitel;
		#endregion

		/// <summary>
		/// Mainform wird uebergeben
		/// </summary>
		private FrmMain f;

		/// <summary>
		/// Kategorie, die editiert werden soll, wenn nicht -1
		/// </summary>
		private int RecordID;

		/// <summary>
		/// Konstruktior
		/// </summary>
		public FrmKategorie(FrmMain f, int RecordID) {
			// RecordID greater than 0 edits that category; 0 or a negative value creates a new
			// one.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmKategorie));
			this.txtKategorie = new System.Windows.Forms.TextBox();
			this.btnSpeichern = new System.Windows.Forms.Button();
			this.btnAbbrechen = new System.Windows.Forms.Button();
			this.lblTitel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtKategorie
			// 
			this.txtKategorie.Location = new System.Drawing.Point(10, 25);
			this.txtKategorie.MaxLength = 30;
			this.txtKategorie.Name = "txtKategorie";
			this.txtKategorie.Size = new System.Drawing.Size(210, 20);
			this.txtKategorie.TabIndex = 0;
			// 
			// btnSpeichern
			// 
			this.btnSpeichern.Location = new System.Drawing.Point(10, 51);
			this.btnSpeichern.Name = "btnSpeichern";
			this.btnSpeichern.Size = new System.Drawing.Size(64, 23);
			this.btnSpeichern.TabIndex = 1;
			this.btnSpeichern.Text = "Save";
			this.btnSpeichern.UseVisualStyleBackColor = true;
			this.btnSpeichern.Click += new System.EventHandler(this.btnSpeichern_Click);
			// 
			// btnAbbrechen
			// 
			this.btnAbbrechen.Location = new System.Drawing.Point(80, 51);
			this.btnAbbrechen.Name = "btnAbbrechen";
			this.btnAbbrechen.Size = new System.Drawing.Size(64, 23);
			this.btnAbbrechen.TabIndex = 2;
			this.btnAbbrechen.Text = "Cancel";
			this.btnAbbrechen.UseVisualStyleBackColor = true;
			this.btnAbbrechen.Click += new System.EventHandler(this.btnAbbrechen_Click);
			// 
			// lblTitel
			// 
			this.lblTitel.AutoSize = true;
			this.lblTitel.BackColor = System.Drawing.Color.Transparent;
			this.lblTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitel.Location = new System.Drawing.Point(7, 7);
			this.lblTitel.Name = "lblTitel";
			this.lblTitel.Size = new System.Drawing.Size(55, 13);
			this.lblTitel.TabIndex = 3;
			this.lblTitel.Text = "[..........]";
			// 
			// FrmKategorie
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(230, 80);
			this.Controls.Add(this.lblTitel);
			this.Controls.Add(this.btnAbbrechen);
			this.Controls.Add(this.btnSpeichern);
			this.Controls.Add(this.txtKategorie);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmKategorie";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Notes On Top";
			this.Load += new System.EventHandler(this.FrmKategorie_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Ueberpruefen, ob eine Kategorie zum editieren uebergeben wurde.
		/// </summary>
		private void FrmKategorie_Load(object sender, System.EventArgs e) {
			// Kategorie editieren
			if(RecordID>0) {
				// If the ID is not found, the dialog becomes a new-category dialog by setting
				// RecordID to -1, so Save inserts instead of updating.
				DataRow []rows=f.db.tblKategorien.Select("ID="+Convert.ToString(this.RecordID));
				if(rows.Length==1) {
                    this.txtKategorie.Text=(string)rows[0]["Category"];
					this.lblTitel.Text="Edit Category";
				}
				else {
					RecordID=-1;
					this.lblTitel.Text="New Category";
				}
			}
			else {
				this.lblTitel.Text="New Category";
			}
		}

		/// <summary>
		/// Okay, wird gedrueckt
		/// </summary>
		private void btnSpeichern_Click(object sender, System.EventArgs e) {
			// Kategorie soll editiert werden.
			if(this.RecordID>0) {

				// Empty text tints the box light red and keeps the dialog open, while text of only
				// spaces passes. If the row is gone by the time Save is pressed, DialogResult is
				// not set and the dialog stays open.
				if(this.txtKategorie.Text=="") {
					this.txtKategorie.BackColor=Color.FromArgb(255, 204, 204);
					return;
				}

				// Tabellenzeilen holen, wo das Feld ID mit RecordID uebereinstimmt.
				// Da die ID PK ist, muss auch nach neuem Auftreten abgebrochen werden.
				// (Maximal ein Objekt wird geliefert.)
				DataRow []rows=f.db.tblKategorien.Select("ID="+Convert.ToString(this.RecordID));
				// Okay, hat gefunden
				if(rows.Length==1) {
					// Feld Category wird geaendert.
                    rows[0]["Category"]=this.txtKategorie.Text;
					// Aenderungen knallen
					rows[0].AcceptChanges();
					// Fenster ist okay, wird beendet.
					DialogResult=DialogResult.OK;
				}
			}
			// Kategorie soll neu angelegt werden.
			else {
				// This is the same empty check as above. After it, the new row gets its ID from
				// the auto-increment column. AcceptChanges only commits in memory, and the file
				// changes only when saveDB runs.
				if(this.txtKategorie.Text=="") {
					this.txtKategorie.BackColor=Color.FromArgb(255, 204, 204);
					return;
				}
				// Neue Tabellenzeile wird eingefuegt.
				DataRow row=f.db.tblKategorien.NewRow();

				// Kategorie wird rein geschrieben.
                row["Category"]=this.txtKategorie.Text;

				// Zeile wird zur Tabelle hinzugefuegt. (INSERT INTO)
				f.db.tblKategorien.Rows.Add(row);
				// Aenderungen knallen
				f.db.tblKategorien.AcceptChanges();

				// Fenster ist okay, wird beendet.
				DialogResult=DialogResult.OK;
			}
		}

		/// <summary>
		/// Drückt man auf Cancel, so wird das Fenster schliessen.
		/// </summary>
		private void btnAbbrechen_Click(object sender, System.EventArgs e) {
			DialogResult=DialogResult.Cancel;
		}
	}
}
