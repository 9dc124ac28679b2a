/*
 * Tests the plugin's metadata and builder paths against Revit objects backed by small XML family
 * files, which are written into a temporary folder for each test. Each test gets a fresh
 * Application and plugin from the constructor, and Dispose deletes the folder and everything
 * written into it. Record fakes engine records by putting a GCHandle to a managed object in a
 * record's first slot, so the plugin reads dictionaries and attribute objects where it would read
 * engine data. Most tests build a family document, drive the plugin or RevitParameterUtils, and
 * then read values back in Revit's internal units, which are feet for length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace Rentadex.BelriTia.Revit.Tests
{
    /// <summary>
    /// Declared unsafe because the tests write and read raw record pointers.
    /// </summary>
    public unsafe class MetaTests : IDisposable
    {
        /// <summary>
        /// GUIDs of the two parameters that SharedParameterFile lists; tests look the shared
        /// parameters up by them.
        /// </summary>
        const string Manufacturer = "6f1c2a3b-4d5e-4f60-8a7b-9c0d1e2f3a4b";
        const string NominalWidth = "0a1b2c3d-4e5f-4a6b-8c7d-8e9f0a1b2c3d";

        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes into its own folder, kept
        /// apart by the GUID in its name.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "MetaTests-" + Guid.NewGuid().ToString("N"));
        readonly Application m_application = new Application();
        readonly RevitPluginNet m_plugin;

        public MetaTests()
        {
            Directory.CreateDirectory(m_folder);
            // The plugin is built on the same Application that the tests create and open documents
            // with, and UI_Application wraps that Application too.
            m_plugin = RevitPluginNet.InitInstance(new UIControlledApplication(new ControlledApplication(m_application)));
            m_plugin.UI_Application = new UIApplication(m_application);
            // Both export settings start as null in every test.
            m_plugin.ExportTargetPath = null;
            m_plugin.ExportTargetFileName = null;
        }

        /// <summary>
        /// The recursive delete also removes saved files and the subfolders tests create, such as
        /// Pool, Temp and Ziel.
        /// </summary>
        public void Dispose() => Directory.Delete(m_folder, true);

        // A record as the engine makes it: its slot holds a handle to the managed object.
        static T* Record<T>(object target) where T : unmanaged
        {
            // The handle takes the first eight bytes of the sizeof(T) block, so T must be at least
            // that large; the handle keeps target alive for the plugin to resolve it back to the
            // same object.
            T* record = (T*)Marshal.AllocHGlobal(sizeof(T));
            *(long*)record = (long)GCHandle.ToIntPtr(GCHandle.Alloc(target));
            return record;
        }

        // A family file with the three reference planes the ini names (at x=2, y=3, z=4) and the given content.
        string FamilyFile(string name, string content = "")
        {
            // A file of the same name is overwritten, so a later call with other content replaces
            // the earlier file.
            string path = Path.Combine(m_folder, name);
            // The content goes after the three planes and inside the root element, so callers can
            // seed Parameter, Type or other elements.
            File.WriteAllText(path, "<Family>" +
                "<ReferencePlane name=\"Center (Left/Right)\" origin=\"2 0 0\" normal=\"1 0 0\"/>" +
                "<ReferencePlane name=\"Center (Front/Back)\" origin=\"0 3 0\" normal=\"0 1 0\"/>" +
                "<ReferencePlane name=\"Ref. Level\" origin=\"0 0 4\" normal=\"0 0 1\"/>" + content + "</Family>");
            return path;
        }

        Document FamilyWithType(string content = "")
        {
            // The template is written as Template.rft, and a type named Standard is added and made
            // current so that tests which read type values have a current type.
            Document document = m_application.NewFamilyDocument(FamilyFile("Template.rft", content));
            m_plugin.ActivateFamilyType(document, m_plugin.AddFamilyType(document, "Standard"));
            return document;
        }

        string SharedParameterFile()
        {
            // Revit's tab-separated shared parameter format: META version lines, one group with id
            // 1, and two parameters in that group, a text one named Hersteller and a length one
            // named Nennweite.
            string path = Path.Combine(m_folder, "Shared.txt");
            File.WriteAllLines(path, new[] {
                "# This is a Revit shared parameter file.",
                "*META\tVERSION\tMINVERSION", "META\t2\t1",
                "*GROUP\tID\tNAME", "GROUP\t1\tBelriTia",
                "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION",
                "PARAM\t" + Manufacturer + "\tHersteller\tTEXT\t\t1\t1\t",
                "PARAM\t" + NominalWidth + "\tNennweite\tLENGTH\t\t1\t1\t" });
            return path;
        }

        /// <summary>
        /// The parameter's name, description, value and units all come from the RevitMetaAttribute
        /// behind the record.
        /// </summary>
        [Fact]
        public void FamilyParameter_FromAttributeRecord_IsAddedAndSetInItsUnits_InOtherWithoutAGroup_MIdentToo()
        {
            Document document = FamilyWithType();
            FamilyType type = document.FamilyManager.CurrentType;
            var attribute = Record<mExtAttrBaseC>(new RevitMetaAttribute { Name = "Breite", Description = "Breite des Teils", Value = "250", Units = "mm" });

            // The second add with the same record must return the existing parameter rather than
            // create another.
            FamilyParameter parameter = m_plugin.AddFamilyParameter(document, attribute, false);
            Assert.Same(parameter, m_plugin.AddFamilyParameter(document, attribute, false));
            // The value 250 with units mm is stored in feet: 250 / 304.8 ≈ 0.8202.
            m_plugin.SetFamilyParameter(document, type, "Breite", attribute);
            m_plugin.AddMIdentParameter(document);
            m_plugin.SetMIdentParameter(document, type, "M-4711");

            Assert.Equal(ParameterType.Length, parameter.Definition.ParameterType);
            // INVALID is the group Revit shows as Other.
            Assert.Equal(BuiltInParameterGroup.INVALID, parameter.Definition.ParameterGroup);
            Assert.Equal(250 / 304.8, type.AsDouble(parameter).Value, 9);
            FamilyParameter mIdent = RevitParameterUtils.GetFamilyParameter(document, document.OwnerFamily, "MIdent");
            Assert.Equal(ParameterType.Text, mIdent.Definition.ParameterType);
            Assert.Equal(BuiltInParameterGroup.PG_DATA, mIdent.Definition.ParameterGroup);
            Assert.Equal("M-4711", type.AsString(mIdent));
            // The description is checked only after saving, by reading the Parameter element named
            // Breite from the saved XML.
            string saved = Path.Combine(m_folder, "Saved.rfa");
            document.SaveAs(saved, new SaveAsOptions());
            Assert.Equal("Breite des Teils", (string)XDocument.Load(saved).Root.Elements("Parameter").First(p => (string)p.Attribute("name") == "Breite").Attribute("description"));
        }

        [Fact]
        public void SharedParameters_ReplaceTheirSourceOrAreAdded_RestoreTheFormerFile_AndTakeTheirValues()
        {
            // The family already holds a text parameter Hersteller in PG_DATA, which is the Source
            // that the Manufacturer entry names.
            Document document = FamilyWithType("<Parameter name=\"Hersteller\" type=\"Text\" group=\"PG_DATA\"/>");
            FamilyType type = document.FamilyManager.CurrentType;
            // A prior shared parameter file name; the test expects it back after sharing, so the
            // switch to Shared.txt must not outlast the call.
            m_application.SharedParametersFilename = "Vorher.txt";
            // The document record holds no options.
            var metaDocument = Record<m3dDocumentC>(new Dictionary<string, string>());
            // Keyed by GUID; Manufacturer has a Source, so it takes over the existing parameter,
            // while the empty Source of NominalWidth makes it a new one.
            var classification = Record<mDocClassifyIdInfoC>(new Dictionary<string, RevitSharedAttribute> {
                { Manufacturer, new RevitSharedAttribute { Guid = Manufacturer, Source = "Hersteller", Value = "Rentadex" } },
                { NominalWidth, new RevitSharedAttribute { Guid = NominalWidth, Source = "", Value = "0.5", Units = "m" } } });

            // Runs before SetSharedParameters so that both shared parameters exist when their
            // values are set.
            m_plugin.ShareFamilyParameters(metaDocument, document, document.OwnerFamily, SharedParameterFile(), classification);
            m_plugin.SetSharedParameters(metaDocument, document, type, classification);

            Assert.Equal("Vorher.txt", m_application.SharedParametersFilename);
            Assert.Equal(new[] { Manufacturer, NominalWidth }, RevitParameterUtils.GetSharedParameterNames(document, document.OwnerFamily));
            // Two, not three: the shared Hersteller replaced the plain one instead of being added
            // beside it.
            Assert.Equal(2, document.FamilyManager.GetParameters().Count);
            FamilyParameter manufacturer = RevitParameterUtils.GetSharedParameter(document, document.OwnerFamily, Manufacturer);
            Assert.Equal("Hersteller", manufacturer.Definition.Name);
            Assert.Equal(BuiltInParameterGroup.PG_DATA, manufacturer.Definition.ParameterGroup);
            Assert.Equal("Rentadex", type.AsString(manufacturer));
            // 0.5 m becomes 0.5 / 0.3048 ≈ 1.6404 feet.
            Assert.Equal(0.5 / 0.3048, type.AsDouble(RevitParameterUtils.GetSharedParameter(document, document.OwnerFamily, NominalWidth)).Value, 9);
        }

        [Fact]
        public void TypedSetters_ParseTheValueForTheStorageType()
        {
            // Four plain parameters, one for each storage kind: length, number, integer and text.
            Document document = FamilyWithType("<Parameter name=\"Laenge\" type=\"Length\"/><Parameter name=\"Faktor\" type=\"Number\"/>" +
                "<Parameter name=\"Anzahl\" type=\"Integer\"/><Parameter name=\"Name\" type=\"Text\"/>");
            FamilyType type = document.FamilyManager.CurrentType;
            Func<string, FamilyParameter> parameter = name => RevitParameterUtils.GetFamilyParameter(document, document.OwnerFamily, name);

            // 1200 mm is stored as 1200 / 304.8 ≈ 3.937 feet.
            Assert.True(RevitParameterUtils.SetFamilyParameterWithTypeConvert(document, type, "Laenge", "1200", "mm"));
            // Null or empty units leave the parsed value unconverted, as the reads below show.
            Assert.True(RevitParameterUtils.SetFamilyParameterWithTypeConvert(document, type, "Faktor", "1.25", null));
            Assert.True(RevitParameterUtils.SetFamilyParameterWithTypeConvert(document, type, "Anzahl", "3", ""));
            Assert.True(RevitParameterUtils.SetFamilyParameterWithTypeConvert(document, type, "Name", "Flansch", ""));
            // These three return false: text that is not an integer, a name the family lacks, and
            // a shared GUID that was never added; the failed Anzahl set leaves the earlier 3 in
            // place.
            Assert.False(RevitParameterUtils.SetFamilyParameterWithTypeConvert(document, type, "Anzahl", "drei", ""));
            Assert.False(RevitParameterUtils.SetFamilyParameterWithTypeConvert(document, type, "Fehlt", "1", ""));
            Assert.False(RevitParameterUtils.SetSharedParameterWithTypeConvert(document, type, Manufacturer, "1", ""));

            Assert.Equal(1200 / 304.8, type.AsDouble(parameter("Laenge")).Value, 9);
            Assert.Equal(1.25, type.AsDouble(parameter("Faktor")));
            Assert.Equal(3, type.AsInteger(parameter("Anzahl")));
            Assert.Equal("Flansch", type.AsString(parameter("Name")));
        }

        [Fact]
        public void CreationOption_DocumentFirst_ThenIni_ThenDefault()
        {
            // Only Symbol is in the document record.
            var document = Record<m3dDocumentC>(new Dictionary<string, string> { { "Symbol", "Flansch" } });

            // The lookup order is the document's value, then the ini's value for the key, then the
            // default; a null document goes straight to the ini, and ContentFileName is in
            // neither, so the default wins.
            Assert.Equal("Flansch", m_plugin.ResolveCreationOption(document, "Symbol", "x"));
            Assert.Equal("Part.rfa", m_plugin.ResolveCreationOption(document, "FileName", "x"));
            Assert.Equal("Part.rfa", m_plugin.ResolveCreationOption(null, "FileName", "x"));
            Assert.Equal("Vorgabe", m_plugin.ResolveCreationOption(document, "ContentFileName", "Vorgabe"));
        }

        [Fact]
        public void BuilderData_NamesPathsFromTheOptions_CreatesTheContainerFromItsTemplate_AndPlacesItAtTheReferencePlanes()
        {
            // The template the container is created from, placed in TemplatePath; Part.rfa is not
            // in the pool, so the container has to be new.
            FamilyFile("Container.rft");
            // Neither folder exists yet, and the test expects CreateBuilderData to create both.
            string pool = Path.Combine(m_folder, "Pool"), temp = Path.Combine(m_folder, "Temp");
            var document = Record<m3dDocumentC>(new Dictionary<string, string> { { "TemplatePath", m_folder }, { "PoolPath", pool }, { "TempPath", temp } });

            StaticBuilderData context = m_plugin.CreateBuilderData(document);

            Assert.Equal(m_folder, context.TemplateDirectory);
            Assert.Equal("Container.rft", context.ContainerTemplateName);
            Assert.Equal("Content.rft", context.ContentTemplateName);
            // The container's file and symbol names follow the ini's FileName Part.rfa, and the
            // content names add Content to its stem.
            Assert.Equal(new[] { pool, "Part.rfa", "Part" }, new[] { context.ContainerFileDirectory, context.ContainerFileName, context.ContainerSymbolName });
            Assert.Equal(new[] { Path.Combine(temp, "ContentDocs"), "PartContent.rfa", "PartContent" }, new[] { context.ContentFileDirectory, context.ContentFileName, context.ContentSymbolName });
            Assert.Equal(Path.Combine(temp, "TempDocs"), context.SATFilePath);
            Assert.True(Directory.Exists(pool) && Directory.Exists(context.ContentFileDirectory) && Directory.Exists(context.SATFilePath));
            Assert.True(context.ContainerDocument.IsFamilyDocument);
            // An empty PathName shows that the container was created from the template and not
            // opened from a file.
            Assert.Equal("", context.ContainerDocument.PathName);
            // Each reference key resolves to the plane that the ini names for it.
            Assert.Equal(new[] { "Center (Left/Right)", "Center (Front/Back)", "Ref. Level" }, new[] { "XReference", "YReference", "ZReference" }.Select(k => context.References[k].Item2.Name));
            Assert.Same(context.References["ZReference"].Item2, context.AttachmentPlane);
            // The origin combines the offsets of the X, Y and Z planes into (2, 3, 4).
            Assert.True(context.PlacementTransform.Origin.IsAlmostEqualTo(new XYZ(2, 3, 4)));
            Assert.True(context.PlacementTransform.BasisZ.IsAlmostEqualTo(XYZ.BasisZ));
        }

        [Fact]
        public void BuilderData_OpensAnExistingContainer_IdentityWhenFewerThanTwoPlanesResolve()
        {
            // An existing family in the pool under the given FileName, so the container is opened
            // rather than created, and no TemplatePath is needed.
            string container = FamilyFile("Behaelter.rfa");
            // Keine is not a plane name, so X and Y resolve to null and only the Z plane remains.
            var document = Record<m3dDocumentC>(new Dictionary<string, string> { { "PoolPath", m_folder }, { "FileName", "Behaelter.rfa" },
                { "TempPath", Path.Combine(m_folder, "Temp") }, { "XReference", "Keine" }, { "YReference", "Keine" } });

            StaticBuilderData context = m_plugin.CreateBuilderData(document);

            Assert.Equal(container, context.ContainerDocument.PathName);
            Assert.Null(context.References["XReference"].Item2);
            Assert.Equal("Ref. Level", context.AttachmentPlane.Name);
            // With only one plane resolved, the placement origin stays at zero.
            Assert.True(context.PlacementTransform.Origin.IsAlmostEqualTo(XYZ.Zero));
        }

        [Fact]
        public void BuilderData_IsNullWhenTheContainerCanNeitherBeOpenedNorCreated()
        {
            // No Container.rft is written into the template folder and no Part.rfa into the pool,
            // so neither the open path nor the create path works.
            var document = Record<m3dDocumentC>(new Dictionary<string, string> { { "TemplatePath", m_folder }, { "PoolPath", m_folder },
                { "TempPath", Path.Combine(m_folder, "Temp") } });

            Assert.Null(m_plugin.CreateBuilderData(document));
        }

        /// <summary>
        /// Records the Revit document it receives and returns the length of the Symbol option, so
        /// the return value shows which document record reached Execute.
        /// </summary>
        class ProbeBuilder : StaticModelBuilder
        {
            public Document Received;

            public ProbeBuilder(RevitPluginNet addin, string classKey) : base(addin, classKey)
            {
            }

            public override unsafe int Execute(m3dDocumentC* mDocument, Document rDocument)
            {
                Received = rDocument;
                // Reads the option through the plugin singleton, not through the builder's own
                // reference.
                return RevitPluginNet.Instance().ResolveCreationOption(mDocument, "Symbol", "").Length;
            }
        }

        [Fact]
        public void ExecuteCallback_RunsTheBuilderRegisteredUnderTheKey_ZeroForAnUnknownKey()
        {
            var builder = new ProbeBuilder(m_plugin, "Test.ProbeBuilder");
            var metaDocument = Record<m3dDocumentC>(new Dictionary<string, string> { { "Symbol", "Flansch" } });
            Document document = FamilyWithType();

            // Flansch has seven letters, so 7 shows that the builder ran with this record.
            Assert.Equal(7, builder.ExecuteCallback("Test.ProbeBuilder", metaDocument, document));
            Assert.Same(document, builder.Received);
            // Test.Unbekannt names no builder, and the plugin returns 0 for it.
            Assert.Equal(0, m_plugin.ExecuteCallback("Test.Unbekannt", metaDocument, document));
        }

        [Fact]
        public void FamilyTypes_AndParameters_AreSavedAndOpenAgain()
        {
            // No type yet; this test adds its own two.
            Document document = m_application.NewFamilyDocument(FamilyFile("Template.rft"));
            FamilyType small = m_plugin.AddFamilyType(document, "Klein");
            FamilyType large = m_plugin.AddFamilyType(document, "Gross");
            // Adding a name that already exists returns that type.
            Assert.Same(small, m_plugin.AddFamilyType(document, "Klein"));
            RevitParameterUtils.AddFamilyParameter(document, document.OwnerFamily, "Hoehe", "Length", "PG_GEOMETRY", "", false);
            m_plugin.ActivateFamilyType(document, small);
            // The double 1.0 is stored as is, one foot in internal units, as the reopened values
            // show.
            Assert.True(RevitParameterUtils.SetFamilyParameter(document, small, "Hoehe", 1.0));
            // The name is matched regardless of case, and the string 1200 becomes 1200 / 304.8 ≈
            // 3.937 feet.
            Assert.True(RevitParameterUtils.SetFamilyParameterValueString(document, large, "hoehe", "1200"));
            // A non-numeric string for a length parameter is refused.
            Assert.False(RevitParameterUtils.SetFamilyParameter(document, large, "Hoehe", "keine Zahl"));
            // Klein is made current again before saving, and the reopened file keeps it as the
            // current type.
            m_plugin.ActivateFamilyType(document, small);
            RevitParameterUtils.SetBuiltInParameterValueString(document, document.OwnerFamily, "FAMILY_CATEGORY", "OST_GenericModel");
            // An unknown category name throws ArgumentException rather than returning false.
            Assert.Throws<ArgumentException>(() => RevitParameterUtils.SetBuiltInParameterValueString(document, document.OwnerFamily, "FAMILY_CATEGORY", "OST_Unbekannt"));
            // Saves into Ziel, which does not exist yet, and closes; from here on only the
            // reopened document is used.
            m_plugin.SaveAndCloseDocument(document, Path.Combine(m_folder, "Ziel"), "Teil.rfa");

            Document reopened = m_application.OpenDocumentFile(Path.Combine(m_folder, "Ziel", "Teil.rfa"));
            Family family = reopened.OwnerFamily;
            // The uppercase HOEHE still finds Hoehe.
            FamilyParameter height = RevitParameterUtils.GetFamilyParameter(reopened, family, "HOEHE");
            Assert.Equal(new[] { "Klein", "Gross" }, reopened.FamilyManager.Types.Select(t => t.Name));
            Assert.Equal("Klein", reopened.FamilyManager.CurrentType.Name);
            // Values are rounded to 9 places so the comparison tolerates floating error: 1.0 for
            // Klein and about 3.937007874 for Gross.
            Assert.Equal(new[] { 1.0, Math.Round(1200 / 304.8, 9) }, reopened.FamilyManager.Types.Select(t => Math.Round(t.AsDouble(height).Value, 9)));
            Assert.Equal("GenericModel", family.FamilyCategory.Name);
            Assert.Equal(new[] { "Hoehe" }, RevitParameterUtils.GetFamilyParameterNames(reopened, family));

            // former is passed by ref, so it needs a value before the call.
            string former = "";
            // Before any shared parameter file is set, adding by GUID yields null.
            Assert.Null(RevitParameterUtils.AddSharedFamilyParameter(m_application, reopened, family, Manufacturer, true));
            Assert.True(RevitParameterUtils.SetSharedParameterFile(m_application, SharedParameterFile(), ref former));
            Assert.NotNull(RevitParameterUtils.AddSharedFamilyParameter(m_application, reopened, family, Manufacturer, true));
            // A GUID that the file does not list yields null.
            Assert.Null(RevitParameterUtils.AddSharedFamilyParameter(m_application, reopened, family, Guid.NewGuid().ToString(), true));
            Assert.True(RevitParameterUtils.HasSharedParameter(reopened, family, Manufacturer));
            Assert.True(RevitParameterUtils.SetSharedParameter(reopened, reopened.FamilyManager.CurrentType, Manufacturer, "Rentadex"));
            Assert.Equal("Rentadex", reopened.FamilyManager.CurrentType.AsString(RevitParameterUtils.GetSharedParameter(reopened, family, Manufacturer)));
            // Each removal succeeds once; removing Hoehe a second time returns false.
            Assert.True(RevitParameterUtils.RemoveSharedParameter(reopened, family, Manufacturer));
            Assert.True(RevitParameterUtils.RemoveFamilyParameter(reopened, family, "Hoehe"));
            Assert.False(RevitParameterUtils.HasSharedParameter(reopened, family, Manufacturer) || RevitParameterUtils.HasFamilyParameter(reopened, family, "Hoehe"));
            Assert.False(RevitParameterUtils.RemoveFamilyParameter(reopened, family, "Hoehe"));
        }

        [Fact]
        public void DocumentLengthUnits_AreInchesFor25Point4_ElseMillimetres()
        {
            Document document = FamilyWithType();

            // 25.4, the millimetres in an inch, selects decimal inches, and the other factor
            // tried, 1, selects millimetres.
            m_plugin.SetDocumentLengthUnits(document, 25.4);
            Assert.Equal(DisplayUnitType.DUT_DECIMAL_INCHES, document.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits);
            m_plugin.SetDocumentLengthUnits(document, 1);
            Assert.Equal(DisplayUnitType.DUT_MILLIMETERS, document.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits);
        }

        [Fact]
        public void ImportSATFile_PlacesTheSolidsAtTheRotatedAndMovedTransform()
        {
            string sat = Path.Combine(m_folder, "Teil.sat");
            // A solid of one triangle with vertices (1,0,0), (0,2,0) and (0,0,3), in the line
            // format the import reads.
            File.WriteAllLines(sat, new[] { "SATSTANDIN 1", "solid", "face 0 0 1", "tri 1 0 0 0 2 0 0 0 3", "endsolid" });
            Document document = FamilyWithType();
            Func<Transform, XYZ[]> import = position =>
            {
                // Each call imports the file again into the same document and takes its only
                // solid, its only face and the first triangle.
                Solid solid = m_plugin.ImportSATFile(document, position, sat).get_Geometry(new Options()).OfType<Solid>().Single();
                MeshTriangle triangle = solid.Faces.Cast<Face>().Single().Triangulate().get_Triangle(0);
                return new[] { triangle.get_Vertex(0), triangle.get_Vertex(1), triangle.get_Vertex(2) };
            };

            // a quarter turn about Z, moved by (10, 0, 0)
            Transform quarter = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2);
            // A quarter turn about Z maps (x, y, z) to (-y, x, z), and the origin then adds 10 to
            // x: (1,0,0) → (10,1,0), (0,2,0) → (8,0,0), (0,0,3) → (10,0,3).
            quarter.Origin = new XYZ(10, 0, 0);
            XYZ[] turned = import(quarter);
            Assert.True(turned[0].IsAlmostEqualTo(new XYZ(10, 1, 0)) && turned[1].IsAlmostEqualTo(new XYZ(8, 0, 0)) && turned[2].IsAlmostEqualTo(new XYZ(10, 0, 3)));

            // a half turn about X, moved by (0, 0, 5)
            Transform half = Transform.CreateRotation(XYZ.BasisX, Math.PI);
            // A half turn about X maps (x, y, z) to (x, -y, -z), and 5 is then added to z: (1,0,0)
            // → (1,0,5), (0,2,0) → (0,-2,5), (0,0,3) → (0,0,2).
            half.Origin = new XYZ(0, 0, 5);
            XYZ[] flipped = import(half);
            Assert.True(flipped[0].IsAlmostEqualTo(new XYZ(1, 0, 5)) && flipped[1].IsAlmostEqualTo(new XYZ(0, -2, 5)) && flipped[2].IsAlmostEqualTo(new XYZ(0, 0, 2)));
        }

        [Fact]
        public void FamilyLoad_LoadsFamilyAndSymbol_TakesTheFilesNewTypes_NullForAMissingFile()
        {
            string project = Path.Combine(m_folder, "Projekt.rvt");
            // A minimal project for the families to be loaded into.
            File.WriteAllText(project, "<Project/>");
            Document document = m_application.OpenDocumentFile(project);
            string part = Path.Combine(m_folder, "Flansch.rfa");
            File.WriteAllText(part, "<Family><Type name=\"DN50\"/></Family>");

            // The family takes its name, Flansch, from the file name.
            Family family = RevitFamilyLoadUtils.LoadFamily(document, part);
            // The file is rewritten with a new type DN80 before the symbol load, so DN80 can only
            // come from reading the file again.
            File.WriteAllText(part, "<Family><Type name=\"DN50\"/><Type name=\"DN80\"/></Family>");
            FamilySymbol symbol = RevitFamilyLoadUtils.LoadFamilySymbol(document, part, "DN80");

            Assert.Equal("Flansch", family.Name);
            Assert.Equal("DN80", symbol.Name);
            // The symbol's family is the one loaded earlier, not a second copy.
            Assert.Same(family, symbol.Family);
            // A missing file and a type the file lacks both give null.
            Assert.Null(RevitFamilyLoadUtils.LoadFamily(document, Path.Combine(m_folder, "Fehlt.rfa")));
            Assert.Null(RevitFamilyLoadUtils.LoadFamilySymbol(document, part, "DN100"));
        }

        [Fact]
        public void ConnectorData_FreeAll_ReleasesItsRecordsAndNullsThem()
        {
            var data = new StaticConnectorData();
            var classification = Record<mDocClassifyListC>(new object());
            // Once assigned, the records belong to data, and Dispose releases them.
            data.classification = classification;
            data.connectionPoints = Record<m3dConnectionsC>(new object());

            data.Dispose();

            // The handle slot of the released record reads zero.
            Assert.Equal(0L, *(long*)classification);
            // annotationSet was never set and is still null.
            Assert.True(data.classification == null && data.connectionPoints == null && data.annotationSet == null);
        }
    }
}
