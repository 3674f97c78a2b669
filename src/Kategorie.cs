namespace NotesOnTop
{
	/// <summary>
	/// Kategorie, die in der Combobox anzeigte wird.
	/// </summary>
	public class Kategorie
	{
		/// <summary>
		/// ID in der Datenbank
		/// </summary>
		public int ID;

		/// <summary>
		/// Feld in der Datenbank
		/// </summary>
		public string Bezeichnung;
        
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public Kategorie(int ID, string Bezeichnung) {
			this.ID=ID;
			this.Bezeichnung=Bezeichnung;
		}

		/// <summary>
		/// Rueckgabe des Bezeichnungsfelds für die Combobox.
		/// </summary>
		public override string ToString() {
			// The ComboBox shows what ToString returns, so Bezeichnung is the visible text.
			return this.Bezeichnung;
		}
	}
}
