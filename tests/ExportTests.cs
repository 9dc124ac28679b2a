/*
 * Exports one two-box family through RevitExportUtils.ExportFile to SAT, STL, STEP and IGES, and
 * checks each text by counting matching lines with regular expressions. Two more cases check that
 * ExportFile returns false and writes no file. The constructor writes and opens the family in a
 * folder of the test's own, Export writes the output there and reads it back, and Dispose removes
 * the folder. The expected 24 triangle entries are the two boxes' 12 each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Xunit;

namespace Rentadex.BelriTia.Revit.Tests
{
    public class ExportTests : IDisposable
    {
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "ExportTests-" + Guid.NewGuid().ToString("N"));
        readonly Document m_document;

        // A family file with two boxes of 12 triangles each.
        public ExportTests()
        {
            Directory.CreateDirectory(m_folder);
            string family = Path.Combine(m_folder, "TwoBoxes.rfa");
            File.WriteAllText(family, "<Family>" +
                "<Extrusion solid=\"true\" depth=\"1\" normal=\"0 0 1\"><Loop>0 0 0;1 0 0;1 1 0;0 1 0</Loop></Extrusion>" +
                "<Extrusion solid=\"true\" depth=\"0.5\" normal=\"0 0 1\"><Loop>3 0 0;5 0 0;5 2 0;3 2 0</Loop></Extrusion></Family>");
            // Each test instance opens the file in a new Application.
            m_document = new Application().OpenDocumentFile(family);
        }

        public void Dispose() => Directory.Delete(m_folder, true);

        /// <summary>
        /// The extension is the format in lower case; name defaults to out, which the STL header
        /// and footer repeat.
        /// </summary>
        string Export(string format, string name = "out")
        {
            string path = Path.Combine(m_folder, name + "." + format.ToLowerInvariant());
            // Lod 1 and HiddenLines 0 are passed to every export made through this helper.
            Assert.True(RevitExportUtils.ExportFile(m_document, format, path, new Dictionary<string, string> { { "Lod", "1" }, { "HiddenLines", "0" } }));
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Multiline lets ^ and $ match at each line, so each pattern counts whole lines.
        /// </summary>
        static int Count(string text, string pattern) => Regex.Matches(text, pattern, RegexOptions.Multiline).Count;

        [Fact]
        public void Sat_HoldsBothSolids()
        {
            string sat = Export("SAT");
            // One solid line per box.
            Assert.Equal(2, Count(sat, "^solid$"));
            Assert.Equal(24, Count(sat, "^tri "));
        }

        [Fact]
        public void Stl_HoldsAllFacets()
        {
            string stl = Export("STL");
            Assert.StartsWith("solid out\n", stl);
            Assert.Equal(24, Count(stl, "^  facet normal "));
            // 24 facets of three vertices each give 72.
            Assert.Equal(72, Count(stl, "^      vertex "));
            Assert.EndsWith("endsolid out\n", stl);
        }

        [Fact]
        public void Step_HasOneFacetedBrepPerSolidAndDefinesEveryReference()
        {
            string step = Export("STEP");
            Assert.StartsWith("ISO-10303-21;\nHEADER;\n", step);
            Assert.Contains("ENDSEC;\nDATA;\n", step);
            Assert.EndsWith("ENDSEC;\nEND-ISO-10303-21;\n", step);
            Assert.Equal(2, Count(step, @"=FACETED_BREP\("));
            Assert.Equal(24, Count(step, @"=FACE\("));
            // Collects the id of every #n= definition at a line start, and every #n reference that
            // follows an opening bracket or a comma.
            var defined = Regex.Matches(step, @"^#(\d+)=", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            var used = Regex.Matches(step, @"[(,]#(\d+)").Cast<Match>().Select(m => m.Groups[1].Value);
            // No id is defined twice.
            Assert.Equal(defined.Count, defined.Distinct().Count());
            // Every referenced id has a definition.
            Assert.Empty(used.Except(defined));
        }

        [Fact]
        public void Iges_HasFixedRecordsAndRightCounts_EvenWithALongFileName()
        {
            const string name = "Prisms_with_a_rather_long_family_type_name_exported_for_the_catalogue_0";
            // The name is 71 characters long. With .iges appended, its Hollerith string is 76H
            // followed by 76 characters, too long for the 72 data columns of one Global line.
            string[] lines = Export("IGES", name).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Every record is 80 columns wide, with its section letter in column 73 (index 72).
            Assert.All(lines, l => Assert.Equal(80, l.Length));
            string letters = new string(lines.Select(l => l[72]).ToArray());
            // Sections come in the order Start, Global, Directory, Parameter, followed by a single
            // Terminate line.
            Assert.Matches("^S+G+D+P+T$", letters);
            // The Terminate line starts with each section letter and that section's line count in
            // seven digits; one Start line gives S0000001, and the four sections fill 32
            // characters.
            string counts = string.Concat("SGDP".Select(c => c + letters.Count(l => l == c).ToString("D7")));
            Assert.Equal(counts, lines.Last().Substring(0, 32));
            // The Global lines are joined without their sequence columns, so the string is found
            // even across a line break.
            Assert.Contains("76H" + name + ".iges,", string.Concat(lines.Where(l => l[72] == 'G').Select(l => l.Substring(0, 72))));
            string[] directory = lines.Where(l => l[72] == 'D').ToArray();
            // Directory entries take two lines each, so even indexes start an entry, and its first
            // eight columns hold the entity type; 402 appears once per solid.
            Assert.Equal(2, directory.Where((l, i) => i % 2 == 0 && l.Substring(0, 8).Trim() == "402").Count());
            // 108 appears once per triangle, 24 in all.
            Assert.Equal(24, directory.Where((l, i) => i % 2 == 0 && l.Substring(0, 8).Trim() == "108").Count());
        }

        [Fact]
        public void UnknownFormat_ReturnsFalseAndWritesNothing()
        {
            string path = Path.Combine(m_folder, "out.dxf");
            // DXF is not one of the handled formats, even with an empty option set.
            Assert.False(RevitExportUtils.ExportFile(m_document, "DXF", path, new Dictionary<string, string>()));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void DocumentWithoutView3D_ReturnsFalse()
        {
            m_document.Close(false);
            string path = Path.Combine(m_folder, "out.stl");
            Assert.False(RevitExportUtils.ExportFile(m_document, "STL", path, new Dictionary<string, string>()));
            Assert.False(File.Exists(path));
        }
    }
}
