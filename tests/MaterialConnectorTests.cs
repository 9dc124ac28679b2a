/*
 * Checks the plugin's material and connector helpers on a family holding one box and one reference
 * plane. The family is written to a temporary .rfa for each test instance and deleted in Dispose.
 * Values go in through the helpers and are read back through the same helpers or through the
 * document's parameters, which hold lengths in feet: 1 m reads as 1/0.3048, and 152.4 given
 * without a unit reads as 0.5, so a bare length is taken in millimetres. Material map entries look
 * like a converter entry and a setter entry, each a type name with its argument in brackets,
 * separated by a semicolon.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Rentadex.BelriTia.Revit;
using Xunit;

/// <summary>
/// unsafe is needed for the m3dDocumentC pointer in Builder.Execute.
/// </summary>
public unsafe class MaterialConnectorTests : IDisposable
{
    readonly string m_file = Path.Combine(Path.GetTempPath(), "MaterialConnectorTests-" + Guid.NewGuid().ToString("N") + ".rfa");
    readonly Document m_document;

    /// <summary>
    /// The smallest concrete StaticModelBuilder, used only to reach its SetBuiltInParameterValue;
    /// Execute does nothing and returns 0.
    /// </summary>
    class Builder : StaticModelBuilder
    {
        public Builder(RevitPluginNet addin) : base(addin, "MaterialConnectorTests") { }

        public override int Execute(m3dDocumentC* mDocument, Document rDocument) { return 0; }
    }

    public MaterialConnectorTests()
    {
        // The reference plane is what FixConnectorHostToPlane later receives through
        // First<ReferencePlane>.
        File.WriteAllText(m_file, "<Family><ReferencePlane name=\"Ref. Level\" origin=\"0 0 0\" normal=\"0 0 1\"/>"
            + "<Extrusion solid=\"true\" depth=\"1\" normal=\"0 0 1\"><Loop>0 0 0;1 0 0;1 1 0;0 1 0</Loop></Extrusion></Family>");
        m_document = new Application().OpenDocumentFile(m_file);
    }

    public void Dispose()
    {
        File.Delete(m_file);
    }

    /// <summary>
    /// Returns the first element of class T in the document and throws when there is none.
    /// </summary>
    T First<T>() where T : Element
    {
        return new FilteredElementCollector(m_document).OfClass(typeof(T)).ToElements().Cast<T>().First();
    }

    static PlanarFace Face(Element element, XYZ normal)
    {
        // Returns the first planar face of the element's solids whose normal is almost the given
        // vector, such as the top face for BasisZ; throws when none matches.
        return element.get_Geometry(new Options()).OfType<Solid>().SelectMany(s => s.Faces).OfType<PlanarFace>().First(f => f.Normal.IsAlmostEqualTo(normal));
    }

    [Fact]
    public void MatMapEntry_BuildsConverterAndSetter_ThatColourAMaterial()
    {
        // Its result is not used here; the configuration lookup follows it.
        OptionsTests.Plugin();
        // With a null first argument, looks up the entry for Farbe; the converter and the setter
        // are both built from this one string.
        string configuration = RevitMetaDocumentUtils.GetMaterialClassificationVariableConfiguration(null, "Farbe");
        IValueConverter converter = RevitMaterialUtils.CreateMaterialValueConverter(configuration);
        IValueSetter setter = RevitMaterialUtils.CreateMaterialValueSetter(configuration);
        Material material = RevitMaterialUtils.CreateMaterial(m_document, "Stahl");

        // The converted value is stored so that Color reads back as the same 128,64,0 string.
        Assert.True(setter.SetValue(RevitMaterialUtils.CreateMaterialContext(material, null, null), converter.Convert(m_document, "128,64,0")));

        Assert.Equal("128,64,0", RevitMaterialUtils.GetMaterialProperty(material, "Color"));
    }

    [Fact]
    public void Converter_TurnsUnitValuesIntoInternalValues_AndPassesOthers()
    {
        // Only the first entry matters to the converter: the setter entry x(y) names no type, yet
        // the converter is still built.
        IValueConverter converter = RevitMaterialUtils.CreateMaterialValueConverter("Rentadex.BelriTia.Revit.RevitUnitValueConverter(W/m K);x(y)");
        // 7850 per cubic metre becomes 7850 × 0.3048³ ≈ 222.29 per cubic foot.
        string density = (7850 * Math.Pow(0.3048, 3)).ToString(CultureInfo.InvariantCulture);

        Assert.Equal(density, converter.Convert(m_document, "7850 kg/m3"));
        // A bare number takes the unit in the converter's brackets, W/m K: 0.5 gives 0.5 / 0.3048
        // ≈ 1.6404.
        Assert.Equal((0.5 / 0.3048).ToString(CultureInfo.InvariantCulture), converter.Convert(m_document, "0.5"));
        // Text that is not a number passes through unchanged.
        Assert.Equal("Stahl", converter.Convert(m_document, "Stahl"));
        // With empty brackets there is no unit to apply, so a bare number is left as it is.
        Assert.Equal("7850", RevitMaterialUtils.CreateMaterialValueConverter("Rentadex.BelriTia.Revit.RevitUnitValueConverter()").Convert(m_document, "7850"));
    }

    [Theory]
    [InlineData("Rentadex.BelriTia.Revit.RevitUnitValueConverter")]
    [InlineData("Rentadex.BelriTia.Revit.NoSuchConverter(mm);Rentadex.BelriTia.Revit.NoSuchSetter(Color)")]
    public void BrokenMatMapEntry_GivesNull(string configuration)
    {
        // An entry without brackets is refused, as are type names that do not resolve; in both
        // cases the helpers give null rather than throwing.
        Assert.Null(RevitMaterialUtils.CreateMaterialValueConverter(configuration));
        Assert.Null(RevitMaterialUtils.CreateMaterialValueSetter(configuration));
    }

    [Fact]
    public void Material_PropertiesAssetsAndPaint()
    {
        Material material = RevitMaterialUtils.CreateMaterial(m_document, "Beton");
        // GetMaterial finds the material by name and returns the same object that CreateMaterial
        // made.
        Assert.Same(material, RevitMaterialUtils.GetMaterial(m_document, "Beton"));
        Assert.True(RevitMaterialUtils.SetMaterialProperty(material, "MaterialClass", "Mauerwerk"));
        Assert.True(RevitMaterialUtils.SetMaterialProperty(material, "Color", "10,20,30"));
        Assert.True(RevitMaterialUtils.SetMaterialProperty(material, "CutPatternId", "7"));
        Assert.Equal("Mauerwerk", RevitMaterialUtils.GetMaterialProperty(material, "MaterialClass"));
        Assert.Equal("10,20,30", RevitMaterialUtils.GetMaterialProperty(material, "Color"));
        Assert.Equal("7", RevitMaterialUtils.GetMaterialProperty(material, "CutPatternId"));
        // An unknown property name is refused.
        Assert.False(RevitMaterialUtils.SetMaterialProperty(material, "NoSuchProperty", "1"));
        Assert.True(RevitMaterialUtils.SetMaterialProperty(material, "Transparency", "40"));
        // A value that is not a number is refused, and the earlier 40 stays in place.
        Assert.False(RevitMaterialUtils.SetMaterialProperty(material, "Transparency", "halb"));
        Assert.Equal(40, material.Transparency);

        // Concrete names the library template the asset is copied from; its description property
        // comes along, and GetAssetParameter reads it back below.
        AppearanceAssetElement appearance = RevitMaterialUtils.CreateAppearanceAssetElement(m_document, "Sichtbeton", "Concrete");
        PropertySetElement thermal = RevitMaterialUtils.CreateThermalAssetElement(m_document, "Beton thermisch", "Solid");
        PropertySetElement structural = RevitMaterialUtils.CreateStructuralAssetElement(m_document, "Beton physikalisch", "Concrete");
        Assert.True(RevitMaterialUtils.SetAppearanceAssetElement(material, appearance));
        Assert.True(RevitMaterialUtils.SetThermalAssetElement(material, thermal));
        Assert.True(RevitMaterialUtils.SetStructuralAssetElement(material, structural));
        Assert.Same(appearance, RevitMaterialUtils.GetAppearanceAssetElement(material));
        // The thermal asset is looked up by name in the document, while the appearance and
        // structural assets are read from the material.
        Assert.Same(thermal, RevitMaterialUtils.GetThermalAssetElement(m_document, "Beton thermisch"));
        Assert.Same(structural, RevitMaterialUtils.GetStructuralAssetElement(material));
        Assert.Equal("Concrete", RevitMaterialUtils.GetAssetParameter(appearance, "description"));

        Extrusion extrusion = First<Extrusion>();
        PlanarFace top = Face(extrusion, XYZ.BasisZ);
        // Paints only the given face; afterwards the top face carries the material's id.
        Assert.True(RevitMaterialUtils.SetMaterial(m_document, extrusion, top, material));
        Assert.Equal(material.Id, top.MaterialElementId);
    }

    [Fact]
    public void ConnectorHost_TakesEveryConnectorKind_AndIsFixedToPlane()
    {
        // A host extrusion placed at height 2, with its normal along Z and its direction along X;
        // its top face is the reference every connector is placed on.
        Extrusion host = RevitConnectorUtils.CreateConnectorHost(m_document, new XYZ(0, 0, 2), XYZ.BasisZ, XYZ.BasisX);
        Reference face = Face(host, XYZ.BasisZ).Reference;

        // All five connector kinds are accepted on the same face.
        foreach (string kind in new[] { "CPConduit", "CPDuct", "CPElectrical", "CPPipe", "CPCableTray" })
            Assert.NotNull(RevitConnectorUtils.CreateConnector(m_document, kind, face));
        // The pipe connector is the one that has a pipe system type parameter.
        ConnectorElement pipe = new FilteredElementCollector(m_document).OfClass(typeof(ConnectorElement)).ToElements().Cast<ConnectorElement>()
            .First(c => c.get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM) != null);

        // 1 with the unit m becomes 1/0.3048 ≈ 3.2808 in the internal foot unit.
        Assert.True(RevitConnectorUtils.SetConnectorParameter(m_document, pipe, "CONNECTOR_RADIUS", "System.Double", "1", "m"));
        Assert.Equal(1 / 0.3048, pipe.get_Parameter(BuiltInParameter.CONNECTOR_RADIUS).AsDouble(), 9);
        // With an empty unit the value is read in millimetres: 152.4 / 304.8 = 0.5.
        Assert.True(RevitConnectorUtils.SetConnectorParameter(m_document, pipe, "CONNECTOR_RADIUS", "System.Double", "152.4", ""));
        Assert.Equal(0.5, pipe.get_Parameter(BuiltInParameter.CONNECTOR_RADIUS).AsDouble(), 9);
        // The enum is named by its full type name, and the value domestic cold water matches
        // DomesticColdWater despite the difference in case and spaces.
        Assert.True(RevitConnectorUtils.SetConnectorParameter(m_document, pipe, "RBS_PIPE_SYSTEM_TYPE_PARAM", typeof(PipeSystemType).FullName, "domestic cold water", ""));
        Assert.Equal((int)PipeSystemType.DomesticColdWater, pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM).AsInteger());

        Assert.True(RevitConnectorUtils.FixConnectorHostToPlane(m_document, host, First<ReferencePlane>()));
        // Fixing the host to the plane leaves two locked dimensions in the document.
        Assert.Equal(2, new FilteredElementCollector(m_document).OfClass(typeof(Dimension)).ToElements().Cast<Dimension>().Count(d => d.IsLocked));
    }

    [Fact]
    public void BuiltInParameters_AreSetAsTheConnectorTypesMapThem()
    {
        RevitPluginNet plugin = OptionsTests.Plugin();
        Extrusion host = RevitConnectorUtils.CreateConnectorHost(m_document, new XYZ(0, 0, 2), XYZ.BasisZ, XYZ.BasisX);
        ConnectorElement pipe = RevitConnectorUtils.CreateConnector(m_document, "CPPipe", Face(host, XYZ.BasisZ).Reference);
        // The PipeConnector map lists tuples of attribute name, built-in parameter name and value
        // type, keyed here by attribute name.
        var attributes = plugin.ConnectorTypes["PipeConnector"].Item3.ToDictionary(a => a.Item1);

        // Sanitary maps to the enum member and True to 1, while a Radius of 76.2 without a unit
        // becomes 76.2 / 304.8 = 0.25 feet.
        foreach (var value in new[] { Tuple.Create("SystemType", "Sanitary"), Tuple.Create("Utility", "True"), Tuple.Create("Radius", "76.2") })
            plugin.SetBuiltInParameterValue(pipe, attributes[value.Item1].Item2, attributes[value.Item1].Item3, value.Item2);
        Assert.Equal((int)PipeSystemType.Sanitary, pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM).AsInteger());
        Assert.Equal(1, pipe.get_Parameter(BuiltInParameter.CONNECTOR_UTILITY_PARAM).AsInteger());
        Assert.Equal(0.25, pipe.get_Parameter(BuiltInParameter.CONNECTOR_RADIUS).AsDouble(), 9);

        // The builder's own setter converts the same way: 152.4 gives 0.5, and ReturnHydronic is
        // taken as the enum member's name.
        new Builder(plugin).SetBuiltInParameterValue(pipe, "CONNECTOR_RADIUS", "System.Double", "152.4");
        new Builder(plugin).SetBuiltInParameterValue(pipe, "RBS_PIPE_SYSTEM_TYPE_PARAM", typeof(PipeSystemType).FullName, "ReturnHydronic");
        Assert.Equal(0.5, pipe.get_Parameter(BuiltInParameter.CONNECTOR_RADIUS).AsDouble(), 9);
        Assert.Equal((int)PipeSystemType.ReturnHydronic, pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM).AsInteger());
    }
}
