/*
 * Tests the add-in's start and stop, its ribbon commands, and the helper that runs calls through
 * an external event. Each test calls Teardown when it is constructed and again in Dispose, so it
 * starts and ends without a plugin instance. The module initializer sets TEMP before any test
 * reads it.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Rentadex.BelriTia.Revit;
using Xunit;

/// <summary>
/// Tests marked with this collection share the static plugin instance, and xUnit runs the tests of
/// one collection one after another.
/// </summary>
[CollectionDefinition("RevitPluginNet")]
public class RevitPluginNetCollection
{
}

public static class TestRun
{
    // Where TEMP is unset the run sets it, as Windows always does and the host stand-in does.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void SetTemp()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TEMP")))
        {
            // GetTempPath ends in a separator, and TrimEnd drops it when it is a forward slash.
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath().TrimEnd('/'));
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute; the compiler needs only its name.
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

[Collection("RevitPluginNet")]
public class StartTests : IDisposable
{
    public StartTests()
    {
        RevitPluginNet.Teardown();
    }

    public void Dispose()
    {
        RevitPluginNet.Teardown();
    }

    private static RevitPluginNet Start()
    {
        return RevitPluginNet.InitInstance(new UIControlledApplication(new ControlledApplication(new Application())));
    }

    [Fact]
    public void OnStartup_AddsOneButtonPerCommand_OnShutdownEnds()
    {
        var application = new UIControlledApplication(new ControlledApplication(new Application()));
        var loader = new RevitPluginLoaderNet();

        Assert.Equal(Result.Succeeded, loader.OnStartup(application));

        RibbonPanel panel = Assert.Single(application.GetRibbonPanels());
        Assert.Equal("BelriTia", panel.Name);
        var buttons = panel.GetItems();
        // Five commands indexed 0 to 4; each button names the Execute and CanExecute classes with
        // its own index and this assembly.
        Assert.Equal(5, buttons.Count);
        for (int i = 0; i < buttons.Count; ++i)
        {
            Assert.Equal("Rentadex.BelriTia.Revit.RevitUICommandExecute" + i, buttons[i].ClassName);
            Assert.Equal("Rentadex.BelriTia.Revit.RevitUICommandCanExecute" + i, buttons[i].AvailabilityClassName);
            Assert.Equal(typeof(RevitPluginNet).Assembly.Location, buttons[i].AssemblyName);
        }
        Assert.Equal("GeoSearch", buttons[4].ItemText);

        Assert.Equal(Result.Succeeded, loader.OnShutdown(application));
        // After shutdown no plugin instance remains.
        Assert.Null(RevitPluginNet.Instance());
    }

    [Fact]
    public void CommandIsUnavailable_OutsideTheTable_OrWhileTheGuiIsLocked()
    {
        RevitPluginNet plugin = Start();
        var uiApplication = new UIApplication(new Application());

        // Index 4 is in the table, and index 5 lies past the five commands, so it is unavailable.
        Assert.True(new RevitUICommandCanExecute4().IsCommandAvailable(uiApplication, new CategorySet()));
        Assert.False(new RevitUICommandCanExecute5().IsCommandAvailable(uiApplication, new CategorySet()));

        // Once the GUI is locked, even a command inside the table is unavailable.
        plugin.LockGui();
        Assert.False(new RevitUICommandCanExecute0().IsCommandAvailable(uiApplication, new CategorySet()));
    }

    [Fact]
    public void Execute_OutsideTheTableDoesNothing_AFailingCommandUnlocksTheGui()
    {
        RevitPluginNet plugin = Start();
        var data = new ExternalCommandData(new UIApplication(new Application()));
        string message = "";

        // Index 5 has no command, so it returns Succeeded without doing anything.
        Assert.Equal(Result.Succeeded, new RevitUICommandExecute5().Execute(data, ref message, new ElementSet()));

        // GeoSearch with no document open fails, as the host reports it.
        Assert.ThrowsAny<Exception>(() => new RevitUICommandExecute4().Execute(data, ref message, new ElementSet()));
        // The lock is released even though the command threw.
        Assert.False(plugin.IsLocked);
    }

    [Fact]
    public void GeoSearch_WritesTheActiveDocumentsSolids()
    {
        RevitPluginNet plugin = Start();
        var uiApplication = new UIApplication(new Application());
        uiApplication.OpenAndActivateDocument(FamilyWithOneBox());
        string fileName = plugin.GeoSearchFileName;
        // The earlier file is removed so that the lines read below come from this run.
        File.Delete(fileName);
        string message = "";

        Assert.Equal(Result.Succeeded, new RevitUICommandExecute4().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));

        // The file lies under TEMP in a fixed subfolder path and is named GeoSearch.sat.
        Assert.Equal(Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "Rentadex", "Revit2015_64", "GeoSearch.sat"), fileName);
        string[] lines = File.ReadAllLines(fileName);
        Assert.Equal(1, lines.Count(l => l == "solid"));
        // One box has six faces of two triangles each, giving 12 tri lines.
        Assert.Equal(12, lines.Count(l => l.StartsWith("tri ")));
    }

    private static string FamilyWithOneBox()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rfa");
        // A unit square extruded one unit along Z, the single solid GeoSearch should find.
        File.WriteAllText(path, "<Family><Extrusion solid=\"true\" depth=\"1\" normal=\"0 0 1\"><Loop>0 0 0;1 0 0;1 1 0;0 1 0</Loop></Extrusion></Family>");
        return path;
    }

    /// <summary>
    /// Execute is not used; Invoke calls CurrentApplication and Fail by name.
    /// </summary>
    private class Probe : RevitSelectionQueryCallbackNet
    {
        public Probe(RevitScriptingRootNet root) : base(root)
        {
        }

        public override string Execute(IntPtr pQuery, IntPtr pUserData)
        {
            return null;
        }

        public UIApplication CurrentApplication()
        {
            // Returns the application the probe sees while Invoke runs it.
            return RevitUIApplication;
        }

        public UIApplication Fail()
        {
            throw new InvalidOperationException("Kein Dokument");
        }
    }

    [Fact]
    public void Invoke_ReturnsTheTargetsResult_ThroughTheExternalEvent()
    {
        var root = new RevitScriptingRootNet(new UIControlledApplication(new ControlledApplication(new Application())));
        var uiApplication = new UIApplication(new Application());
        var probe = new Probe(root);

        // Invoke returns the target's value, here the UIApplication made above, and afterwards the
        // root holds no application.
        Assert.Same(uiApplication, root.Helper.Invoke<UIApplication>(probe, "CurrentApplication"));
        Assert.Null(root.RevitUIApplication);
        // An exception thrown by the target reaches the caller with its message intact.
        Assert.Equal("Kein Dokument", Assert.Throws<InvalidOperationException>(() => root.Helper.Invoke<UIApplication>(probe, "Fail")).Message);
    }
}
