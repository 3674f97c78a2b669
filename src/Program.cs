using System;
using System.Windows.Forms;

namespace NotesOnTop
{
	/// <summary>
	/// Summary description for Program.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Der Hauptpunkt der Anwendung.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Visuelle Effekte
			Application.EnableVisualStyles();
			// Check die Doku
			Application.SetCompatibleTextRenderingDefault(false);
			// Das MainForm
			Application.Run(new FrmMain());
		}
	}
}
