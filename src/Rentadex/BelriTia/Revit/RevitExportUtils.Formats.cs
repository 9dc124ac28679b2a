/*
 * Writes the solids visible in a document's first 3D view to ASCII STL, STEP or IGES files, with
 * lengths in millimetres. Each exporter calls CollectSolidTriangles, which applies the HiddenLines
 * and Lod options to that view and returns each top-level solid as a list of face triangles in
 * feet. The exporter then builds the whole file text in memory and writes it in one call. Shared
 * helpers convert feet to millimetres and print reals in the invariant culture, while the IGES
 * helpers lay out fixed-column records. Every exporter turns any exception into a false result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    public static partial class RevitExportUtils
    {
        #region STL / STEP / IGES

        // Revit's internal length is the foot; the files are written in millimetres.
        private const double MillimetresPerFoot = 304.8;

        /// <summary>
        /// Exports the solids of the first 3D view to an ASCII STL file.
        /// </summary>
        /// <param name="rDocument">Revit Document</param>
        /// <param name="pFileName">STL file name</param>
        /// <returns>Returns true if successful.</returns>
        public static bool ExportSTL(Document rDocument, string pFileName, IDictionary<string, string> pOptions)
        {
            try
            {
                // The per-solid grouping is flattened away because the file holds a single solid
                // block, which is named after the file without its extension.
                List<List<XYZ[]>> solids = CollectSolidTriangles(rDocument, pOptions);
                string name = Path.GetFileNameWithoutExtension(pFileName);
                StringBuilder text = new StringBuilder();
                text.Append("solid ").Append(name).Append("\n");
                foreach (XYZ[] triangle in solids.SelectMany(s => s))
                {
                    // Normal components stay unscaled: a unit direction has no length to convert,
                    // unlike the vertices written below in millimetres.
                    XYZ normal = TriangleNormal(triangle);
                    text.Append("  facet normal ").Append(Real(normal.X) + " " + Real(normal.Y) + " " + Real(normal.Z)).Append("\n    outer loop\n");
                    foreach (XYZ vertex in triangle)
                    {
                        text.Append("      vertex ").Append(Coordinates(vertex, " ")).Append("\n");
                    }
                    text.Append("    endloop\n  endfacet\n");
                }
                text.Append("endsolid ").Append(name).Append("\n");
                // Encoding.ASCII writes any non-ASCII character, for example one in the solid
                // name, as '?'.
                File.WriteAllText(pFileName, text.ToString(), Encoding.ASCII);
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as no 3D view or a non-numeric Lod option, becomes false.
                // Because the text is written in one call at the end, a failure before that call
                // leaves no file written.
                return false;
            }
        }

        /// <summary>
        /// Exports the solids of the first 3D view to an ISO 10303-21 file, one faceted B-rep per solid.
        /// </summary>
        /// <param name="rDocument">Revit Document</param>
        /// <param name="pFileName">STEP file name</param>
        /// <returns>Returns true if successful.</returns>
        public static bool ExportSTEP(Document rDocument, string pFileName, IDictionary<string, string> pOptions)
        {
            try
            {
                List<List<XYZ[]>> solids = CollectSolidTriangles(rDocument, pOptions);
                List<string> data = new List<string>();
                // add appends an entity and returns the new count, which is the entity's 1-based
                // number because the DATA loop below writes entry i as #(i+1). So origin is #1,
                // the two directions are #2 and #3, and the placement is #4.
                Func<string, int> add = entity => { data.Add(entity); return data.Count; };
                // Keyed by the formatted millimetre text, so a vertex shared by several triangles
                // or solids gets one CARTESIAN_POINT; any points that print the same are merged.
                Dictionary<string, int> points = new Dictionary<string, int>();
                List<int> items = new List<int>();
                int origin = add("CARTESIAN_POINT('',(0.,0.,0.))");
                int axis = add("DIRECTION('',(0.,0.,1.))");
                int reference = add("DIRECTION('',(1.,0.,0.))");
                // The placement goes first in items, ahead of every B-rep in the representation
                // written at the end.
                items.Add(add(string.Format("AXIS2_PLACEMENT_3D('',#{0},#{1},#{2})", origin, axis, reference)));
                foreach (List<XYZ[]> solid in solids)
                {
                    List<int> faces = new List<int>();
                    foreach (XYZ[] triangle in solid)
                    {
                        List<int> loop = new List<int>();
                        foreach (XYZ vertex in triangle)
                        {
                            string coordinates = Coordinates(vertex, ",");
                            if (!points.ContainsKey(coordinates))
                            {
                                points[coordinates] = add("CARTESIAN_POINT('',(" + coordinates + "))");
                            }
                            loop.Add(points[coordinates]);
                        }
                        // Each triangle becomes a POLY_LOOP of its three point references, wrapped
                        // in an outer bound with orientation .T. and then a FACE.
                        int polyLoop = add("POLY_LOOP('',(" + References(loop) + "))");
                        int bound = add("FACE_OUTER_BOUND('',#" + polyLoop + ",.T.)");
                        faces.Add(add("FACE('',(#" + bound + "))"));
                    }
                    // One CLOSED_SHELL and one FACETED_BREP per solid; a solid with no faces gives
                    // an empty shell list.
                    int shell = add("CLOSED_SHELL('',(" + References(faces) + "))");
                    items.Add(add("FACETED_BREP('',#" + shell + ")"));
                }
                // These complex entities declare millimetres, radians and steradians. The
                // uncertainty of 1.E-05 is measured in the millimetre unit declared first.
                int length = add("(LENGTH_UNIT() NAMED_UNIT(*) SI_UNIT(.MILLI.,.METRE.))");
                int angle = add("(NAMED_UNIT(*) PLANE_ANGLE_UNIT() SI_UNIT($,.RADIAN.))");
                int solidAngle = add("(NAMED_UNIT(*) SI_UNIT($,.STERADIAN.) SOLID_ANGLE_UNIT())");
                int uncertainty = add("UNCERTAINTY_MEASURE_WITH_UNIT(LENGTH_MEASURE(1.E-05),#" + length + ",'distance_accuracy_value','')");
                int context = add(string.Format("(GEOMETRIC_REPRESENTATION_CONTEXT(3) GLOBAL_UNCERTAINTY_ASSIGNED_CONTEXT((#{0})) GLOBAL_UNIT_ASSIGNED_CONTEXT((#{1},#{2},#{3})) REPRESENTATION_CONTEXT('',''))", uncertainty, length, angle, solidAngle));
                // The last entity refers back to all items and the context. Quotes in the name are
                // doubled as STEP strings require, as in the header's file name.
                add("FACETED_BREP_SHAPE_REPRESENTATION('" + Path.GetFileNameWithoutExtension(pFileName).Replace("'", "''") + "',(" + References(items) + "),#" + context + ")");

                StringBuilder text = new StringBuilder();
                text.Append("ISO-10303-21;\nHEADER;\n");
                text.Append("FILE_DESCRIPTION(('BelriTia'),'2;1');\n");
                // Local time formatted with the invariant culture, so the digits do not depend on
                // the machine's calendar settings.
                text.Append("FILE_NAME('" + Path.GetFileName(pFileName).Replace("'", "''") + "','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "',(''),(''),'BelriTia','Revit','');\n");
                text.Append("FILE_SCHEMA(('CONFIG_CONTROL_DESIGN'));\nENDSEC;\nDATA;\n");
                for (int i = 0; i < data.Count; i++)
                {
                    // Entity numbers must match what add returned, which ties this loop's i+1 to
                    // the order of the data list.
                    text.Append("#").Append(i + 1).Append("=").Append(data[i]).Append(";\n");
                }
                text.Append("ENDSEC;\nEND-ISO-10303-21;\n");
                File.WriteAllText(pFileName, text.ToString(), Encoding.ASCII);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Exports the solids of the first 3D view to an IGES file: each triangle a bounded plane (108)
        /// with its closed boundary (106), each solid a group (402) of its planes.
        /// </summary>
        /// <param name="rDocument">Revit Document</param>
        /// <param name="pFileName">IGES file name</param>
        /// <returns>Returns true if successful.</returns>
        public static bool ExportIGES(Document rDocument, string pFileName, IDictionary<string, string> pOptions)
        {
            try
            {
                List<List<XYZ[]>> solids = CollectSolidTriangles(rDocument, pOptions);
                // entity type, form, status, parameters (the pointers as directory entry numbers)
                var entities = new List<Tuple<int, int, string, List<string>>>();
                // Each entity takes two directory lines, so add returns the sequence number of its
                // first line: 2n-1 for the nth entity, giving 1, 3, 5. These numbers are the
                // pointers placed in later parameters.
                Func<int, int, string, List<string>, int> add = (type, form, status, parameters) =>
                {
                    entities.Add(Tuple.Create(type, form, status, parameters));
                    return entities.Count * 2 - 1;
                };
                foreach (List<XYZ[]> solid in solids)
                {
                    List<string> planes = new List<string>();
                    foreach (XYZ[] triangle in solid)
                    {
                        // The 4 counts the points: the three vertices plus the first one again,
                        // which closes the boundary.
                        List<string> boundary = new List<string> { "2", "4" };
                        foreach (XYZ vertex in triangle.Concat(new[] { triangle[0] }))
                        {
                            boundary.AddRange(Coordinates(vertex, ",").Split(','));
                        }
                        int curve = add(106, 12, "00010000", boundary);
                        XYZ normal = TriangleNormal(triangle);
                        XYZ centre = (triangle[0] + triangle[1] + triangle[2]) / 3;
                        // Plane coefficients A, B, C, D with D = normal·centre. The normal is a
                        // unit vector and the centre is in feet, so only D is scaled: normal
                        // (0,0,1) with centre z = 1 ft gives D = 304.8. The boundary pointer
                        // follows, then the centre in millimetres and a final 0.0.
                        List<string> plane = new List<string> { Real(normal.X), Real(normal.Y), Real(normal.Z), Real(normal.DotProduct(centre) * MillimetresPerFoot), curve.ToString() };
                        plane.AddRange(Coordinates(centre, ",").Split(','));
                        plane.Add("0.0");
                        planes.Add(add(108, 1, "00000000", plane).ToString());
                    }
                    // The group lists its plane count and then each plane's directory number; the
                    // boundary curves are reached only through their planes.
                    add(402, 7, "00000000", new List<string> { planes.Count.ToString() }.Concat(planes).ToList());
                }

                List<string> start = new List<string> { "BelriTia IGES export" };
                string now = DateTime.Now.ToString("yyyyMMdd.HHmmss", CultureInfo.InvariantCulture);
                string fileName = Path.GetFileName(pFileName);
                // Global parameters in their fixed order, wrapped into 72-column lines. The first
                // two set ',' and ';' as delimiters, and text values go out as Hollerith strings.
                List<string> global = Records(new[] { "1H,", "1H;", Hollerith("BelriTia"), Hollerith(fileName), Hollerith("Revit"), Hollerith("BelriTia"),
                    "32", "38", "6", "308", "15", Hollerith("BelriTia"), "1.0", "2", "2HMM", "1", "1.0", Hollerith(now), "1.0E-6", "0.0",
                    "", "", "11", "0", Hollerith(now) }, 72);
                List<string> directory = new List<string>();
                List<string> parameter = new List<string>();
                for (int i = 0; i < entities.Count; i++)
                {
                    var entity = entities[i];
                    // Wrapped at 64 columns because each parameter line also carries a space and a
                    // 7-column back-pointer.
                    List<string> lines = Records(new[] { entity.Item1.ToString() }.Concat(entity.Item4), 64);
                    // Eight 8-column fields plus the 8-character status fill 72 columns.
                    // parameter.Count + 1 is read before this entity's lines are added, so if the
                    // first entity takes two lines, the second starts at 3.
                    directory.Add(Fields(entity.Item1, parameter.Count + 1, 0, 0, 0, 0, 0, 0) + entity.Item3);
                    // Type, two zeros, the parameter line count and the form, then 24 blank
                    // columns and a final zero field, again 72 columns.
                    directory.Add(Fields(entity.Item1, 0, 0, lines.Count, entity.Item2) + new string(' ', 24) + Fields(0));
                    int directoryEntry = i * 2 + 1;
                    // Every parameter line names its entity's first directory line, matching what
                    // add returned: the entity at index 2 is written as 5.
                    parameter.AddRange(lines.Select(l => l.PadRight(64) + " " + directoryEntry.ToString().PadLeft(7)));
                }

                StringBuilder text = new StringBuilder();
                Action<List<string>, char> section = (lines, letter) =>
                {
                    for (int i = 0; i < lines.Count; i++)
                    {
                        // Columns 1 to 72 hold the text, 73 the section letter and 74 to 80 a
                        // sequence number that restarts at 1 in each section.
                        text.Append(lines[i].PadRight(72)).Append(letter).Append((i + 1).ToString("D7")).Append("\n");
                    }
                };
                section(start, 'S');
                section(global, 'G');
                section(directory, 'D');
                section(parameter, 'P');
                // The terminate line records how many lines each of the four sections took.
                section(new List<string> { string.Format("S{0:D7}G{1:D7}D{2:D7}P{3:D7}", start.Count, global.Count, directory.Count, parameter.Count) }, 'T');
                File.WriteAllText(pFileName, text.ToString(), Encoding.ASCII);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        // Sets the first 3D view up as ExportSAT does and returns its elements' solids, each as its faces' triangles.
        private static List<List<XYZ[]>> CollectSolidTriangles(Document rDocument, IDictionary<string, string> pOptions)
        {
            // Takes the first View3D the collector returns; if there is none, the exception below
            // makes the exporter return false.
            View3D view3d = new FilteredElementCollector(rDocument).OfClass(typeof(View3D)).FirstElement() as View3D;
            if (view3d == null)
            {
                throw new InvalidOperationException("no 3D view");
            }

            Category category_hiddenLines = rDocument.Settings.Categories.get_Item(BuiltInCategory.OST_HiddenLines);
            // The view changes below are made in temporary view properties mode, which the call
            // with InvalidElementId before the return turns off again.
            view3d.EnableTemporaryViewPropertiesMode(view3d.Id);
            // Hidden lines are hidden only when HiddenLines is exactly "0" and the category
            // exists.
            if (pOptions.ContainsKey("HiddenLines") && pOptions["HiddenLines"] == "0" && category_hiddenLines != null)
            {
                view3d.HideCategoryTemporary(category_hiddenLines.Id);
            }
            // Lod 0 is coarse, 1 is medium, and every other integer, including the default 2, is
            // fine; a non-integer value makes Int32.Parse throw.
            int lod = pOptions.ContainsKey("Lod") ? Int32.Parse(pOptions["Lod"]) : 2;
            view3d.DetailLevel = lod == 0 ? ViewDetailLevel.Coarse : lod == 1 ? ViewDetailLevel.Medium : ViewDetailLevel.Fine;

            List<List<XYZ[]>> solids = new List<List<XYZ[]>>();
            Options options = new Options();
            // With a View set, get_Geometry returns the geometry as this view shows it, at the
            // detail level chosen above.
            options.View = view3d;
            // Collecting with the view's id limits the elements to those visible in that view, and
            // element types are excluded.
            foreach (Element element in new FilteredElementCollector(rDocument, view3d.Id).WhereElementIsNotElementType().ToElements())
            {
                GeometryElement geometry = element.get_Geometry(options);
                if (geometry == null)
                {
                    continue;
                }
                // Only solids directly in the element's geometry are taken; solids inside nested
                // geometry instances are not reached here.
                foreach (Solid solid in geometry.OfType<Solid>())
                {
                    List<XYZ[]> triangles = new List<XYZ[]>();
                    foreach (Face face in solid.Faces)
                    {
                        // Face.Triangulate yields a mesh whose triangles are copied as plain
                        // vertex triples in feet.
                        Mesh mesh = face.Triangulate();
                        for (int i = 0; i < mesh.NumTriangles; i++)
                        {
                            MeshTriangle triangle = mesh.get_Triangle(i);
                            triangles.Add(new[] { triangle.get_Vertex(0), triangle.get_Vertex(1), triangle.get_Vertex(2) });
                        }
                    }
                    solids.Add(triangles);
                }
            }
            view3d.EnableTemporaryViewPropertiesMode(ElementId.InvalidElementId);
            return solids;
        }

        private static XYZ TriangleNormal(XYZ[] triangle)
        {
            // Cross product of the two edges from vertex 0, so the normal follows the vertex order
            // by the right-hand rule: (0,0,0), (1,0,0), (0,1,0) gives (0,0,1).
            return (triangle[1] - triangle[0]).CrossProduct(triangle[2] - triangle[0]).Normalize();
        }

        // A point in millimetres, invariant reals with a decimal point.
        private static string Coordinates(XYZ point, string separator)
        {
            // Feet to millimetres: (1, 0.5, 0) ft with a comma separator gives 304.8,152.4,0.0.
            return Real(point.X * MillimetresPerFoot) + separator + Real(point.Y * MillimetresPerFoot) + separator + Real(point.Z * MillimetresPerFoot);
        }

        private static string Real(double value)
        {
            // Prints at least one decimal and at most eleven, in the invariant culture so the
            // decimal point is '.': 2 gives 2.0 and 304.8 stays 304.8. Digits beyond the eleventh
            // decimal are rounded off.
            return value.ToString("0.0##########", CultureInfo.InvariantCulture);
        }

        private static string References(IEnumerable<int> entities)
        {
            // [1, 5] gives #1,#5.
            return string.Join(",", entities.Select(e => "#" + e));
        }

        private static string Hollerith(string text)
        {
            // Length-prefixed string: "Revit" gives 5HRevit, with the count taken in UTF-16
            // characters.
            return text.Length + "H" + text;
        }

        // IGES: 8-column right-aligned integer fields.
        private static string Fields(params int[] values)
        {
            // Fields(106, 1) gives "     106       1".
            return string.Concat(values.Select(v => v.ToString().PadLeft(8)));
        }

        // IGES: parameters separated by ',' and ended by ';', wrapped into lines of at most width columns.
        private static List<string> Records(IEnumerable<string> parameters, int width)
        {
            // Starts with one empty line so a current line always exists; an empty parameter list
            // returns just that line.
            List<string> lines = new List<string> { "" };
            List<string> list = parameters.ToList();
            for (int i = 0; i < list.Count; i++)
            {
                // Every parameter gets ',' except the last, which gets ';' to end the record.
                string token = list[i] + (i == list.Count - 1 ? ";" : ",");
                // A token that fits on a whole line but not in the rest of this one starts a new
                // line; a longer token is instead split starting on the current line. With width
                // 8, after "12," the token "345678;" moves to a new line.
                if (lines[lines.Count - 1].Length + token.Length > width && token.Length <= width)
                {
                    lines.Add("");
                }
                // a parameter longer than a record fills the room left and goes on over the next records
                while (lines[lines.Count - 1].Length + token.Length > width)
                {
                    // With width 4, line "1," and token "ABCDEFG,": room 2 gives "1,AB", the next
                    // pass gives "CDEF", and "G," is left for the final append.
                    int room = width - lines[lines.Count - 1].Length;
                    lines[lines.Count - 1] += token.Substring(0, room);
                    token = token.Substring(room);
                    lines.Add("");
                }
                lines[lines.Count - 1] += token;
            }
            return lines;
        }

        #endregion
    }
}
