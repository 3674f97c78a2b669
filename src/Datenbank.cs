using System;
using System.Data;
using System.Xml;
using System.IO;

namespace NotesOnTop
{
	/// <summary>
	/// Die Datenbank mit ihren Tabellen.
	/// </summary>
	public class Datenbank
	{
		/// <summary>
		/// Das Set.
		/// </summary>
		public DataSet ds;

		
		/// <summary>
		/// Die Tabelle mit den Kategorien.
		/// </summary>
		public DataTable tblKategorien;

		/// <summary>
		/// Die Tabelle mit den Notizen.
		/// </summary>
		public DataTable tblDaten;

		
		/// <summary>
		/// Konstruktor, Tabellen werden erstellt.
		/// </summary>
		public Datenbank() {
			// Neue Spalte für Tabelle.
			DataColumn col;
			// Das is der PK für die Tabelle.
			DataColumn []PK = new DataColumn[1];

			// Neues DataSet.
			ds=new DataSet("NotesOnTop");
			// Neue Tabellen.
			tblKategorien=new DataTable("Categories");
			// The DataSet and table names become the XML element names. ReadXml fills these tables
			// by name, so renaming them stops existing files from loading into them.
			tblDaten=new DataTable("Notes");

			// Tabellen werden hinzugefuegt.
			ds.Tables.Add(tblKategorien);
			ds.Tables.Add(tblDaten);
        
			// Spalte erstellen.
			col = new DataColumn("ID", Type.GetType("System.Int32"));
			// Spalte aufzaehlen.
			col.AutoIncrement=true;
			// Ab welchen Wert aufzaehlen.
			col.AutoIncrementSeed=1;
			// In welchen Schritten aufzaehlen.
			col.AutoIncrementStep=1;
			// Spalte hinzufuegen.
			tblKategorien.Columns.Add(col);
			// Spalte erstellen.
			col = new DataColumn("Category", Type.GetType("System.String"));
			// Maximale Feldlaenge.
			col.MaxLength=30;
			// Spalte hinzufuegen.
			tblKategorien.Columns.Add(col);


			// Spalte erstellen.
			col = new DataColumn("ID", Type.GetType("System.Int32"));
			// Spalte aufzaehlen.
			col.AutoIncrement=true;
			// Ab welchen Wert aufzaehlen.
			col.AutoIncrementSeed=1;
			// In welchen Schritten aufzaehlen.
			col.AutoIncrementStep=1;
			// Spalte hinzufuegen.
			tblDaten.Columns.Add(col);

			// Spalte erstellen.
			col = new DataColumn("CategoryID", Type.GetType("System.Int32"));
			// Spalte aufzaehlen.
			col.AutoIncrement=false;
			// Spalte hinzufuegen.
			tblDaten.Columns.Add(col);

			// Spalte erstellen.
			col = new DataColumn("Notes", Type.GetType("System.String"));
			// Maximale Feldlaenge.
			col.MaxLength=30000;
			// Spalte hinzufuegen.
			tblDaten.Columns.Add(col);

			// ID ist der PK.
			PK[0]=tblKategorien.Columns["ID"];
			// Setzen.
			tblKategorien.PrimaryKey=PK;

			// ID ist der PK.
			PK[0]=tblDaten.Columns["ID"];
			// Setzen.
			tblDaten.PrimaryKey=PK;


			// Datenbank wurde rausgeschrieben.
			if(File.Exists("NotesOnTop.xml")) {
				// Datenbank rein lesen (ohne DTD und externe Entitaeten).
				XmlReaderSettings settings=new XmlReaderSettings();
				// A file containing a DTD makes the read throw instead of being processed. With no
				// resolver, no external resources are fetched.
				settings.DtdProcessing=DtdProcessing.Prohibit;
				settings.XmlResolver=null;
				// The relative path resolves against the current working directory, not the
				// program folder.
				using(XmlReader reader=XmlReader.Create("NotesOnTop.xml", settings)) {
					ds.ReadXml(reader);
				}
				// After this, the loaded rows count as unchanged.
				ds.AcceptChanges();
			}
			else {
				// Neue Zeile in Tabelle.
				DataRow row;
				// Neue Zeile holen.
				row=tblKategorien.NewRow();
				// Feld befuellen (noch ohne ID).
				row["Category"]="Personal";
				// Zeile zur Tabelle hinzufuegen.
				tblKategorien.Rows.Add(row);
				// Neue Zeile.
				row=tblKategorien.NewRow();
				// Feld befuellen (noch ohne ID).
				row["Category"]="Business";
				// Zeile zur Tabelle hinzufuegen.
				tblKategorien.Rows.Add(row);
				// Aenderungsnotify.
				tblKategorien.AcceptChanges();
			}
		}


		/// <summary>
		/// Datenbank wird als XML rausgeschrieben.
		/// </summary>
		public void saveDB() {
			// WriteXml replaces the whole file and, by default, writes data without a schema. The
			// columns come from this constructor when the file is read back.
			ds.WriteXml("NotesOnTop.xml");
		}

		/// <summary>
		/// Kategorie-Array-Objekt wird erstellt, um die Kategorien im Cmb/Lst zu speichern.
		/// </summary>
		public Kategorie[] getCategories(bool All, bool Unfiled, bool Edit) {
			// Array.
			Kategorie [] k;

			// Kategorien abfragen.
			DataRow []rows=this.tblKategorien.Select("ID>0", "Category ASC");

			// Anzahl Kategorien bestimmen.
			int l=rows.Length;
			// The "ID>0" filter keeps the pseudo IDs -2, -1 and 0 apart from stored rows. For
			// example, two stored categories with all flags set give five entries: All, both names
			// in ascending order, Unfiled, Edit.
			if(All) l+=1; // All Kategorie.
			if(Unfiled) l+=1; // Unfiled Kategorie.
			if(Edit) l+=1; // Edit-Button.

			// Array initalisieren.
			k=new Kategorie[l];

			// The order is fixed: All first, Edit last, and Unfiled just before Edit. FrmNotiz
			// relies on Unfiled being at Count-2.
			int I=0;
			// Option All.
			if(All) {
				// All bekommt immer ID -1.
				k[I]=new Kategorie(-1, "All");
				I++;
			}
			// Tabellenkategorien rein.
			for(int i=0;i<rows.Length;i++) {
				// Neue Kategorie erstellen.
				k[I]=new Kategorie((int)rows[i]["ID"], (string)rows[i]["Category"]);
				I++;
			}
			// Option Unfiled.
			if(Unfiled) {
				// Unfiled bekommt immer ID 0.
				k[I]=new Kategorie(0, "Unfiled");
				I++;
			}
			// Option Edit.
			if(Edit) {
				// Edit bekommt immer ID -2.
				k[I]=new Kategorie(-2, "Edit Categories...");
			}
			// Wird entsprechend zurueck gegeben.
			return k;
		}
	}
}
