/*
 * Drives the note program's real main form inside the test process, clicking buttons and picking
 * list and combo box entries the way a user would. A modal dialog blocks the click that opens it,
 * so each dialog is answered from a timer that is started before that click. Answers can be
 * nested, which lets a dialog opened from inside another dialog be handled as well. Each test
 * starts in a temp folder with no data file and builds a fresh main form, and Dispose closes every
 * form and fails if an answer went wrong or an answered dialog was never disposed. Results are
 * checked both on screen and in the XML data file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using NotesOnTop;
using Xunit;

// Every test shares the data file in the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the program, driving the real forms as a user does.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// The path is relative, so it points into whatever working directory the constructor has set.
    /// </summary>
    const string DataFile = "NotesOnTop.xml";
    /// <summary>
    /// Holds the first error raised inside a timer answer, since that code runs in the dialog's
    /// message loop rather than in the test method; Dispose asserts on it.
    /// </summary>
    static string failure;
    /// <summary>
    /// Every dialog handed to a typed answer, kept so Dispose can check that each one was disposed.
    /// </summary>
    static List<Form> answered = new List<Form>();
    FrmMain main;

    public JobTests()
    {
        // Static fields outlive a test instance, so the folder, data file and shared state are
        // reset each time; File.Delete does not throw when the file is missing.
        string dir = Path.Combine(Path.GetTempPath(), "NotesOnTop.Tests");
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        File.Delete(DataFile);
        failure = null;
        answered.Clear();
        main = Start();
    }

    public void Dispose()
    {
        // ShowDialog only hides a dialog when it closes; the form that opened it must dispose it.
        string[] kept = answered.Where(d => !d.IsDisposed).Select(d => d.GetType().Name).ToArray();
        // The list of undisposed dialogs is taken before this loop, so disposals caused by closing
        // forms here do not hide one that was missed; ToArray copies OpenForms because closing a
        // form changes that collection.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
        // The asserts come after the closing, so a failed test still leaves no window open.
        Assert.Null(failure);
        Assert.Empty(kept);
    }

    static FrmMain Start()
    {
        FrmMain f = new FrmMain();
        // Show rather than ShowDialog, so control returns to the test while the form stays open.
        f.Show();
        return f;
    }

    static T Get<T>(Control parent, string name) where T : Control
    {
        // Searches nested containers too; Single throws if the name is missing or used twice.
        return (T)parent.Controls.Find(name, true).Single();
    }

    static void Click(Control parent, string button)
    {
        Get<Button>(parent, button).PerformClick();
    }

    static string[] Texts(ListView list)
    {
        return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
    }

    static string[] Texts(ListControl box)
    {
        // ListControl has no Items of its own, so both kinds of box are read through IList.
        var items = box is ComboBox ? (System.Collections.IList)((ComboBox)box).Items : ((ListBox)box).Items;
        return items.Cast<object>().Select(i => i.ToString()).ToArray();
    }

    static void Pick(ListControl box, string text)
    {
        // Setting SelectedIndex raises the box's change event, so picking "Edit Categories..."
        // runs whatever the form does for that entry; an unknown text gives -1.
        box.SelectedIndex = Array.IndexOf(Texts(box), text);
    }

    // Raises an event that has no public trigger through the control's own protected method.
    static void Raise(Control control, string method)
    {
        // OnClick and OnDoubleClick each take one EventArgs and, when invoked, run the handlers
        // attached to the event.
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    /// <summary>
    /// Answers the next modal dialog that matches, from a timer started before the click that
    /// opens it. The answer must close the dialog; one left open is closed and counts as a failure.
    /// </summary>
    static void Answer(Func<Form, bool> match, Action<Form> act)
    {
        // This is the Windows Forms timer, whose Tick runs on the UI thread, including inside a
        // modal dialog's message loop while ShowDialog blocks the test.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += delegate {
            // Hidden forms are skipped; until a match is visible the tick returns and tries again
            // every 50 ms.
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
            if (dialog == null) return;
            // The timer is stopped before act runs, so a nested modal loop inside act cannot run
            // this handler again for the same dialog.
            timer.Dispose();
            try { act(dialog); }
            catch (Exception ex) { failure = failure ?? ex.ToString(); }
            // A DialogResult other than None ends a modal dialog, so None here means act neither
            // clicked a closing button nor closed it.
            if (dialog.DialogResult == DialogResult.None) {
                failure = failure ?? dialog.GetType().Name + " stayed open";
                // Abort ends the modal loop so the test cannot hang.
                dialog.DialogResult = DialogResult.Abort;
            }
        };
        timer.Start();
    }

    static void Answer<T>(Action<T> act) where T : Form
    {
        // The dialog is recorded before act runs, so it is still checked for disposal if act
        // throws.
        Answer(f => f is T, f => { answered.Add(f); act((T)f); });
    }

    // A message box is a form of the runtime's own, with buttons titled "Yes" and "No".
    static void Confirm(string button)
    {
        Func<Form, Button> find = f => f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button);
        // The null namespace check guards forms without a namespace; NotesOnTop forms are excluded
        // so a program dialog that has a button with the same text is never mistaken for the
        // message box.
        Answer(f => !(f.GetType().Namespace ?? "").StartsWith("NotesOnTop") && find(f) != null, f => find(f).PerformClick());
    }

    void AddNote(string text, string category)
    {
        // The answer must be registered before the click, since the click does not return until
        // the dialog closes.
        Answer<FrmNotiz>(d => {
            Get<TextBox>(d, "txtNotiz").Text = text;
            // A null category leaves whatever the dialog preselects.
            if (category != null) Pick(Get<ComboBox>(d, "cmbKategorien"), category);
            Click(d, "btnOK");
        });
        Click(main, "btnNeu");
    }

    // Adds a category through the categories dialog that "Edit Categories..." in the box opens.
    static void AddCategory(ComboBox box, string name)
    {
        Answer<FrmKategorien>(d => {
            // Started inside the categories dialog's loop, before the New click that opens the
            // name dialog; OK then closes the categories dialog.
            Answer<FrmKategorie>(k => { Get<TextBox>(k, "txtKategorie").Text = name; Click(k, "btnSpeichern"); });
            Click(d, "btnNeu");
            Click(d, "btnOK");
        });
        Pick(box, "Edit Categories...");
    }

    // Answers the note dialog that a double-click on the listed note opens.
    void EditNote(int index, Action<FrmNotiz> act)
    {
        ListView list = Get<ListView>(main, "lstNotizen");
        // Sets the focused item as a click on it would, before the double-click is raised.
        list.Items[index].Focused = true;
        Answer(act);
        Raise(list, "OnDoubleClick");
    }

    ComboBox MainBox { get { return Get<ComboBox>(main, "cmbKategorien"); } }
    string[] Listed { get { return Texts(Get<ListView>(main, "lstNotizen")); } }

    // The notes in the data file as "category ID: text".
    static string[] SavedNotes()
    {
        // Each Notes element under the root yields, for example, "2: Call Bob".
        return XDocument.Load(DataFile).Root.Elements("Notes")
            .Select(n => n.Element("CategoryID").Value + ": " + n.Element("Notes").Value).ToArray();
    }

    static string[] SavedCategories()
    {
        return XDocument.Load(DataFile).Root.Elements("Categories").Select(c => c.Element("Category").Value).ToArray();
    }

    [Fact]
    public void StartWithoutDataFile_ListsDefaultCategoriesAndNoNotes()
    {
        // The last entry is the command that opens the categories dialog, not a category.
        Assert.Equal(new[] { "All", "Business", "Personal", "Unfiled", "Edit Categories..." }, Texts(MainBox));
        Assert.Equal("All", MainBox.Text);
        Assert.Empty(Listed);
    }

    [Fact]
    public void NewNote_ListsFirstLineNewestFirstAndSavesIt_EmptyTextSavesNothing()
    {
        AddNote("Buy milk\r\nand eggs", "Personal");
        AddNote("Call Bob", "Business");
        // Newest first, and only the first line of a note's text is shown.
        Assert.Equal(new[] { "Call Bob", "Buy milk" }, Listed);
        // XML parsing turns the saved "\r\n" into "\n"; the leading numbers are the category IDs
        // the file stores for Personal and Business.
        Assert.Equal(new[] { "1: Buy milk\nand eggs", "2: Call Bob" }, SavedNotes());

        string saved = File.ReadAllText(DataFile);
        AddNote("", "Personal");
        Assert.Equal(new[] { "Call Bob", "Buy milk" }, Listed);
        // Compares the whole file text, so an empty note must not rewrite the file at all.
        Assert.Equal(saved, File.ReadAllText(DataFile));
    }

    [Fact]
    public void EditNote_ShowsAndChangesTextAndCategory_EmptiedTextDeletesIt()
    {
        AddNote("Old text", "Personal");
        string shownText = null, shownCategory = null;
        EditNote(0, d => {
            shownText = Get<TextBox>(d, "txtNotiz").Text;
            shownCategory = Get<ComboBox>(d, "cmbKategorien").Text;
            Get<TextBox>(d, "txtNotiz").Text = "New text";
            Pick(Get<ComboBox>(d, "cmbKategorien"), "Business");
            Click(d, "btnOK");
        });
        Assert.Equal("Old text", shownText);
        Assert.Equal("Personal", shownCategory);
        Assert.Equal(new[] { "New text" }, Listed);
        // The category ID changes from 1 to 2 once Business is picked.
        Assert.Equal(new[] { "2: New text" }, SavedNotes());

        EditNote(0, d => { Get<TextBox>(d, "txtNotiz").Text = ""; Click(d, "btnOK"); });
        Assert.Empty(Listed);
        Assert.Empty(SavedNotes());
    }

    [Fact]
    public void DeleteNote_AsksFirst_NoKeepsIt_YesRemovesIt()
    {
        AddNote("Keep me?", null);
        bool openAfterNo = false;
        EditNote(0, d => {
            // Each confirm is armed before its click, because the message box blocks the delete
            // click.
            Confirm("No");
            Click(d, "btnLoeschen");
            // After No, the note dialog is still open and the file still holds the note.
            openAfterNo = d.DialogResult == DialogResult.None && SavedNotes().Length == 1;
            Confirm("Yes");
            Click(d, "btnLoeschen");
        });
        Assert.True(openAfterNo);
        Assert.Empty(Listed);
        Assert.Empty(SavedNotes());
    }

    [Fact]
    public void Filter_ListsTheNotesOfThePickedCategory()
    {
        AddNote("Private note", "Personal");
        AddNote("Work note", "Business");
        AddNote("Loose note", "Unfiled");
        Pick(MainBox, "Personal");
        Assert.Equal(new[] { "Private note" }, Listed);
        Pick(MainBox, "Unfiled");
        Assert.Equal(new[] { "Loose note" }, Listed);
        Pick(MainBox, "All");
        Assert.Equal(new[] { "Loose note", "Work note", "Private note" }, Listed);
    }

    [Fact]
    public void Categories_NewRenameDelete_MovesNotesToUnfiledAndSaves()
    {
        AddNote("Work note", "Business");
        Pick(MainBox, "Business");
        bool tinted = false;
        string renaming = null;
        string[] shown = null;
        Answer<FrmKategorien>(d => {
            ListBox list = Get<ListBox>(d, "lstKategorien");
            Answer<FrmKategorie>(k => {
                TextBox name = Get<TextBox>(k, "txtKategorie");
                Click(k, "btnSpeichern");
                // Saving an empty name tints the field and keeps the dialog open; the valid name
                // then closes it.
                tinted = name.BackColor == Color.FromArgb(255, 204, 204) && k.DialogResult == DialogResult.None;
                name.Text = "Hobby";
                Click(k, "btnSpeichern");
            });
            Click(d, "btnNeu");
            Pick(list, "Personal");
            Answer<FrmKategorie>(k => {
                // The rename dialog opens filled with the name that is selected in the list.
                renaming = Get<TextBox>(k, "txtKategorie").Text;
                Get<TextBox>(k, "txtKategorie").Text = "Private";
                Click(k, "btnSpeichern");
            });
            Click(d, "btnUmbenennen");
            Pick(list, "Business");
            Confirm("Yes");
            // Deleting Business, which has a note, needs the Yes; afterwards the note belongs to
            // Unfiled.
            Click(d, "btnLoeschen");
            shown = Texts(list);
            // Close gives the modal dialog a DialogResult, so Answer does not count it as left
            // open.
            d.Close();
        });
        Pick(MainBox, "Edit Categories...");

        Assert.True(tinted);
        Assert.Equal("Personal", renaming);
        Assert.Equal(new[] { "Hobby", "Private" }, shown);
        Assert.Equal(new[] { "All", "Hobby", "Private", "Unfiled", "Edit Categories..." }, Texts(MainBox));
        // Business was the picked filter and no longer exists, so the box shows Unfiled.
        Assert.Equal("Unfiled", MainBox.Text);
        Assert.Equal(new[] { "Work note" }, Listed);
        // Names come out in file order, Private before Hobby, and the moved note now carries
        // category ID 0.
        Assert.Equal(new[] { "Private", "Hobby" }, SavedCategories());
        Assert.Equal(new[] { "0: Work note" }, SavedNotes());
    }

    [Fact]
    public void Categories_FromTheNoteDialog_ShowTheChangeInItsBox()
    {
        string[] shown = null;
        Answer<FrmNotiz>(d => {
            ComboBox box = Get<ComboBox>(d, "cmbKategorien");
            // Runs inside the note dialog's loop, so the categories dialog is answered from within
            // it.
            AddCategory(box, "Hobby");
            shown = Texts(box);
            Get<TextBox>(d, "txtNotiz").Text = "Fishing";
            Pick(box, "Hobby");
            Click(d, "btnOK");
        });
        Click(main, "btnNeu");
        // The note dialog's box has no "All" entry.
        Assert.Equal(new[] { "Business", "Hobby", "Personal", "Unfiled", "Edit Categories..." }, shown);
        Assert.Equal(new[] { "3: Fishing" }, SavedNotes());
        Pick(MainBox, "Hobby");
        Assert.Equal(new[] { "Fishing" }, Listed);
    }

    [Fact]
    public void AlwaysOnTop_PictureClickSwitchesOffAndOn()
    {
        PictureBox picture = Get<PictureBox>(main, "picOnTop");
        // Image objects differ, so a pixel of the shown image is compared with the same pixel of
        // each embedded picture.
        Func<string, Color> colour = name => new Bitmap(typeof(FrmMain).Assembly.GetManifestResourceStream(name)).GetPixel(4, 4);
        Assert.Equal(colour("NotesOnTop.img_ontop1.png"), ((Bitmap)picture.Image).GetPixel(4, 4));
        Raise(picture, "OnClick");
        Assert.Equal(colour("NotesOnTop.img_ontop0.png"), ((Bitmap)picture.Image).GetPixel(4, 4));
        Raise(picture, "OnClick");
        Assert.Equal(colour("NotesOnTop.img_ontop1.png"), ((Bitmap)picture.Image).GetPixel(4, 4));
    }

    [Fact]
    public void NewStart_ShowsSavedData_AndNewNotesGetFreshIDs()
    {
        AddCategory(MainBox, "Hobby");
        AddNote("Fishing", "Hobby");
        AddNote("Taxes", "Business");
        // The next form is built from the data file written during the first run.
        main.Close();

        main = Start();
        Assert.Equal(new[] { "All", "Business", "Hobby", "Personal", "Unfiled", "Edit Categories..." }, Texts(MainBox));
        Assert.Equal(new[] { "Taxes", "Fishing" }, Listed);
        AddNote("Dentist", "Personal");
        Assert.Equal(new[] { "Dentist", "Taxes", "Fishing" }, Listed);
        Assert.Equal(new[] { "3: Fishing", "2: Taxes", "1: Dentist" }, SavedNotes());
        // Note IDs in file order are 1, 2 and 3, so Dentist got 3, after the two IDs that were
        // loaded.
        Assert.Equal(new[] { 1, 2, 3 }, XDocument.Load(DataFile).Root.Elements("Notes").Select(n => (int)n.Element("ID")));
    }
}
