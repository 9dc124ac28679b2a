/*
 * Tests how the plugin reads its ini file: single values by section and key, keys by prefix, and
 * the connector class table built from it. Each test builds its own plugin on a new Application.
 */
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Rentadex.BelriTia.Revit;
using Xunit;

public class OptionsTests
{
    internal static RevitPluginNet Plugin()
    {
        return RevitPluginNet.InitInstance(new UIControlledApplication(new ControlledApplication(new Application())));
    }

    [Fact]
    public void GlobalOption_IsReadFromIniBesideAssembly_EmptyWhenMissing()
    {
        RevitPluginNet plugin = Plugin();

        // A missing key and a missing section both give an empty string, not an error.
        Assert.Equal("MIdent", plugin.GetGlobalOption("BatchConvert", "IgnoreAttributes"));
        Assert.Equal("", plugin.GetGlobalOption("BatchConvert", "NoSuchKey"));
        Assert.Equal("", plugin.GetGlobalOption("NoSuchSection", "IgnoreAttributes"));
    }

    [Fact]
    public void GlobalOptionKeys_StartWithPrefix_InFileOrder()
    {
        RevitPluginNet plugin = Plugin();

        // CPD matches only CPDuct, while CP matches all five mapping keys, in the order the file
        // lists them.
        Assert.Equal(new[] { "CPDuct" }, plugin.GetGlobalOptionKeys("CPClassMapping", "CPD"));
        Assert.Equal(new[] { "CPConduit", "CPCableTray", "CPDuct", "CPElectrical", "CPPipe" }, plugin.GetGlobalOptionKeys("CPClassMapping", "CP"));
    }

    [Fact]
    public void ConnectorTypes_OneEntryPerMappedClass_WithTypedAndUntypedAttributes()
    {
        var types = Plugin().ConnectorTypes;

        // Each connector class maps to its CP key, its domain, and a list of (attribute, built-in
        // parameter, .NET type name) triples.
        Assert.Equal(6, types.Count);
        var airTerminal = types["AirTerminalConnector"];
        Assert.Equal("CPDuct", airTerminal.Item1);
        Assert.Equal("DomainHvac", airTerminal.Item2);
        Assert.Contains(Tuple.Create("Radius", "CONNECTOR_RADIUS", "System.Double"), airTerminal.Item3);
        Assert.Contains(Tuple.Create("Description", "RBS_CONNECTOR_DESCRIPTION", "System.String"), airTerminal.Item3);
    }
}
