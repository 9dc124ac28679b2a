/*
 * Runs the plugin's convert commands the way a button press would, answers their modal dialogs
 * from a WinForms timer, and then checks the files written below a per-test temporary root. Press
 * sets the plugin's ExportTargetPath before executing a command. Drive starts its timer before the
 * command runs and stops it afterwards, and Family writes the family files the commands read.
 * Directory converts mirror the source tree with one folder per family, while session converts
 * write the active family's files straight into the target. Rows of level 0 read LOW, level 1 MED
 * and level 2 HI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Rentadex.BelriTia.Revit;
using Xunit;

public class ConvertTests : IDisposable
{
    /// <summary>
    /// Each test gets its own folder under the temp path, and every test creates it through Family
    /// or CreateDirectory, since Dispose deletes it recursively and Directory.Delete throws when it
    /// does not exist.
    /// </summary>
    readonly string m_root = Path.Combine(Path.GetTempPath(), "ConvertTests_" + Guid.NewGuid().ToString("N"));
    readonly RevitApplication m_app = new RevitApplication();
    readonly RevitPluginNet m_plugin = RevitPluginNet.InitInstance(new UIControlledApplication(new Autodesk.Revit.ApplicationServices.ControlledApplication(new RevitApplication())));

    public void Dispose()
    {
        // Clears both properties the tests set, so that no document or target path is left on the
        // plugin after the test.
        m_plugin.UI_Application = null;
        m_plugin.ExportTargetPath = null;
        Directory.Delete(m_root, true);
    }

    [Fact]
    public void BimObjectsDirectoryConvert_MirrorsSubfolders_WithSatAndCsvPerTypeAndLevel()
    {
        string source = Path.Combine(m_root, "source"), target = Path.Combine(m_root, "target");
        // Two families, one in a subfolder, so the target must mirror the folder layout; type
        // names with spaces check how output names are formed.
        Family(Path.Combine(source, "Door A.rfa"), "Type 1", "Type 2");
        Family(Path.Combine(source, "Sub", "Window.rfa"), "Small", "Large");

        // LevelOfDetail 1 in the dialog yields the level files _0 and _2 for each type, as the
        // expected list below shows.
        List<String> seen = Drive<DirectoryConvertDialog>(() => Press(new RevitUICommandExecute0(), new UIApplication(m_app), target),
            d => { d.SourceDirectory = source; d.LevelOfDetail = 1; d.DialogResult = DialogResult.OK; });

        Assert.Equal(new[] { "BelriTia" }, seen);
        // The source tree is left as it was, with nothing written beside the family files.
        Assert.Equal(new[] { "Door A.rfa", "Sub/Window.rfa" }, Files(source));
        // Each family F.rfa becomes a folder F. It holds a lower-cased copy of the family and, per
        // type and level, a .sat and a .csv named from the type in lower case with spaces as
        // underscores: Type 1 at level 2 gives type_1_2.
        Assert.Equal(new[] {
            "Door A/door_a.rfa", "Door A/type_1_0.csv", "Door A/type_1_0.sat", "Door A/type_1_2.csv", "Door A/type_1_2.sat",
            "Door A/type_2_0.csv", "Door A/type_2_0.sat", "Door A/type_2_2.csv", "Door A/type_2_2.sat",
            "Sub/Window/large_0.csv", "Sub/Window/large_0.sat", "Sub/Window/large_2.csv", "Sub/Window/large_2.sat",
            "Sub/Window/small_0.csv", "Sub/Window/small_0.sat", "Sub/Window/small_2.csv", "Sub/Window/small_2.sat", "Sub/Window/window.rfa" }, Files(target));
        string[] csv = File.ReadAllLines(Path.Combine(target, "Door A", "type_2_2.csv"));
        // The family's parameters follow the two fixed columns; Width is kept and MIdent is left
        // out.
        Assert.Equal("VARIANTNAME;VARIANTLOD;Width;", csv[0]);
        // The fourth line holds the type's row: its name first, then the level name, HI for level
        // 2.
        Assert.StartsWith("Type 2;HI;", csv[3]);
        // Level 0 reads LOW.
        Assert.StartsWith("Small;LOW;", File.ReadAllLines(Path.Combine(target, "Sub", "Window", "small_0.csv"))[3]);
    }

    [Fact]
    public void PartCloudDirectoryConvert_RefusesMissingSource_DialogStaysOpen()
    {
        string source = Path.Combine(m_root, "source"), target = Path.Combine(m_root, "target");
        Family(Path.Combine(source, "F.rfa"), "T");

        // The first step names a folder that does not exist. The command then shows a message box,
        // which the timer logs and closes, and the same dialog stays up for the second step, which
        // gives the real source.
        List<String> seen = Drive<DirectoryConvertDialog>(() => Press(new RevitUICommandExecute2(), new UIApplication(m_app), target),
            d => { d.SourceDirectory = Path.Combine(m_root, "missing"); d.DialogResult = DialogResult.OK; },
            d => { d.SourceDirectory = source; d.DialogResult = DialogResult.OK; });

        Assert.Equal(new[] { "PARTcloud", "message", "PARTcloud" }, seen);
        // No LevelOfDetail is set, so the dialog's default yields level 2 only.
        Assert.Equal(new[] { "F/f.rfa", "F/t_2.csv", "F/t_2.sat" }, Files(target));
    }

    [Fact]
    public void FamilyTypeConvert_ExportsEachLevelOfTheBitSet_AndRecordsThePaths()
    {
        // Calls the convert directly on an opened document, bypassing the command and its dialogs.
        Document document = m_app.OpenDocumentFile(Family(Path.Combine(m_root, "F.rfa"), "A", "B"));
        var results = new Dictionary<String, String[]>();

        // Lod is a bit set: 6 is binary 110, so levels 1 and 2 are exported and level 0 is not;
        // only type B is converted.
        m_plugin.FamilyTypeConvert(m_root, "partjava", document, document.FamilyManager.Types.Cast<FamilyType>().First(t => t.Name == "B"), results, new Dictionary<String, String> { { "Lod", "6" } });

        string b = Path.Combine(m_root, "b");
        // Results are keyed by the output path without level suffix or extension, built from the
        // target folder and the lower-cased type name.
        Assert.Equal(new[] { b }, results.Keys);
        // For each level the .sat path is recorded before the .csv, with the levels in ascending
        // order.
        Assert.Equal(new[] { b + "_1.sat", b + "_1.csv", b + "_2.sat", b + "_2.csv" }, results[b]);
        Assert.StartsWith("B;MED;", File.ReadAllLines(b + "_1.csv")[3]);
    }

    [Fact]
    public void BimObjectsSessionConvert_WritesTheActiveFamilysFiles()
    {
        string target = Path.Combine(m_root, "target");
        UIApplication ui = new UIApplication(m_app);
        // The session convert works on the active document, so a document must be opened and
        // activated first.
        ui.OpenAndActivateDocument(Family(Path.Combine(m_root, "F.rfa"), "A", "B"));

        List<String> seen = Drive<SessionConvertDialog>(() => Press(new RevitUICommandExecute1(), ui, target),
            d => { d.LevelOfDetail = 2; d.DialogResult = DialogResult.OK; });

        Assert.Equal(new[] { "BelriTia" }, seen);
        // Both types are written flat into the target, with no family folder and no copy of the
        // family; LevelOfDetail 2 yields levels 1 and 2.
        Assert.Equal(new[] { "a_1.csv", "a_1.sat", "a_2.csv", "a_2.sat", "b_1.csv", "b_1.sat", "b_2.csv", "b_2.sat" }, Files(target));
    }

    [Fact]
    public void PartCloudSessionConvert_ProjectDocument_ShowsMessage_WritesNothing()
    {
        string target = Path.Combine(m_root, "target");
        UIApplication ui = new UIApplication(m_app);
        string project = Path.Combine(m_root, "P.rvt");
        Directory.CreateDirectory(m_root);
        // A .rvt file holding a Project root opens as a project document, not as a family.
        File.WriteAllText(project, "<Project/>");
        ui.OpenAndActivateDocument(project);

        // No steps are given. Had the command shown a SessionConvertDialog, the timer would leave
        // it open and this call would not return, so the test also checks that no dialog appears.
        List<String> seen = Drive<SessionConvertDialog>(() => Press(new RevitUICommandExecute3(), ui, target));

        Assert.Equal(new[] { "message" }, seen);
        // The refused convert does not even create the target folder.
        Assert.False(Directory.Exists(target));
    }

    // Presses a button as Revit does: its command class runs with the host's application; the converts write into ExportTargetPath.
    void Press(IExternalCommand command, UIApplication application, string target)
    {
        // Set before Execute, because the commands take the target from the plugin rather than
        // from their arguments.
        m_plugin.ExportTargetPath = target;
        string message = "";
        // Succeeded is expected in every case here, including the refused project document.
        Assert.Equal(Result.Succeeded, command.Execute(new ExternalCommandData(application), ref message, new ElementSet()));
    }

    // A family file with a "Width" and an "MIdent" parameter (the ini's BatchConvert IgnoreAttributes) and the given types.
    string Family(string path, params string[] typeNames)
    {
        // Creates any missing folders, m_root included, which Dispose relies on.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "<Family><Parameter name='Width' type='Length' group='PG_GEOMETRY'/><Parameter name='MIdent' type='Text' group='PG_IDENTITY_DATA'/>"
            + string.Concat(typeNames.Select(t => "<Type name='" + t + "'><Value parameter='Width'>1</Value><Value parameter='MIdent'>" + t + "</Value></Type>"))
            + "<Extrusion solid='true' depth='1' normal='0 0 1'><Loop>0 0 0;1 0 0;1 1 0;0 1 0</Loop></Extrusion></Family>");
        return path;
    }

    // Shows what the command shows on a timer: each step drives the next convert dialog that is open
    // (run after the tick, since closing a dialog may open a message box); any other form (a message box) is closed and logged.
    static List<String> Drive<TDialog>(Action command, params Action<TDialog>[] steps) where TDialog : Form
    {
        List<String> seen = new List<String>();
        int next = 0;
        // A WinForms Timer ticks through the thread's message loop. Its handler therefore runs
        // only while the command pumps messages, as a modal dialog or message box does, and it
        // runs on the same thread as the dialogs.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Copied to an array first, because closing a form changes Application.OpenForms.
            Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
            // Any visible form that is not of the dialog type is taken for a message box. It is
            // handled before the dialog, because a message box shown over the dialog blocks it.
            Form other = forms.FirstOrDefault(f => !(f is TDialog) && f.Visible);
            TDialog dialog = forms.OfType<TDialog>().FirstOrDefault(f => f.Visible);
            if (other != null)
            {
                seen.Add("message");
                other.Close();
            }
            else if (dialog != null && next < steps.Length)
            {
                // The dialog's title is logged before its step runs, which gives the BelriTia or
                // PARTcloud entries the tests expect.
                seen.Add(dialog.Text);
                // Each step is used once; after the last one, any further dialog of this type is
                // left open.
                Action<TDialog> step = steps[next++];
                dialog.BeginInvoke(new Action(() => step(dialog)));
            }
        };
        timer.Start();
        try
        {
            command();
        }
        finally
        {
            // Stopped even when the command throws, so that no tick reaches the forms of a later
            // test.
            timer.Stop();
        }
        return seen;
    }

    static string[] Files(string dir)
    {
        // Paths are made relative by cutting off the root and one separator, then sorted so the
        // comparison does not depend on the order the file system returns.
        return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f).ToArray();
    }
}
