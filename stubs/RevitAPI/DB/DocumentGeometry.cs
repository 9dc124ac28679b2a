// Stand-in for the host program's API (not the real thing): family creation, SAT export and import, painting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class SATExportOptions
    {
    }

    public class SATImportOptions
    {
    }

    // An imported file's solids, placed by its LocationPoint.
    public class ImportInstance : Element
    {
        private readonly List<Solid> m_solids;

        internal ImportInstance(Document document, IEnumerable<IEnumerable<Tuple<XYZ, List<XYZ[]>>>> solids) : base(document)
        {
            m_solids = solids.Select(s => new Solid(s.Select(f => (Face)new PlanarFace(f.Item1, f.Item2, this)))).ToList();
            Location = new LocationPoint();
            Pinned = true;
        }

        public override GeometryElement get_Geometry(Options options)
        {
            if (options.View != null && !options.View.Shows(this)) return null;
            Transform placement = ((LocationPoint)Location).Transform;
            return new GeometryElement(m_solids.Select(s => s.Transformed(placement, this)));
        }
    }

    public partial class Document
    {
        private Creation.FamilyItemFactory m_familyCreate;

        public Creation.FamilyItemFactory FamilyCreate
        {
            get { return IsFamilyDocument ? m_familyCreate ?? (m_familyCreate = new Creation.FamilyItemFactory(this)) : null; }
        }

        // The file: a line "SATSTANDIN 1", then per solid "solid", per face "face nx ny nz" followed by
        // its triangles "tri x1 y1 z1 x2 y2 z2 x3 y3 z3", and "endsolid"; feet, invariant numbers.
        public bool Export(string folder, string name, ICollection<ElementId> views, SATExportOptions options)
        {
            List<View> exported = views.Select(id => GetElement(id) as View).ToList();
            if (exported.Count == 0 || exported.Contains(null)) throw new ArgumentException("The views to export are not views of this document.");
            using (var writer = new StreamWriter(Path.Combine(folder, name)))
            {
                writer.WriteLine("SATSTANDIN 1");
                foreach (View view in exported)
                    foreach (Element element in Elements.ToList())
                    {
                        GeometryElement geometry = element.get_Geometry(new Options { View = view });
                        if (geometry == null) continue;
                        foreach (Solid solid in geometry.OfType<Solid>())
                        {
                            writer.WriteLine("solid");
                            foreach (PlanarFace face in solid.Faces)
                            {
                                writer.WriteLine("face " + Extrusion.Text(face.Normal));
                                foreach (XYZ[] t in face.m_triangles)
                                    writer.WriteLine("tri " + string.Join(" ", t.Select(Extrusion.Text)));
                            }
                            writer.WriteLine("endsolid");
                        }
                    }
            }
            return true;
        }

        /// <summary>
        /// The view and options are ignored and nothing checks for an open transaction, whereas
        /// Revit imports into the given view and throws ModificationOutsideTransactionException
        /// outside a transaction.
        /// </summary>
        public ElementId Import(string file, SATImportOptions options, View view)
        {
            string[] lines = File.ReadAllLines(file);
            if (lines.Length == 0 || lines[0] != "SATSTANDIN 1") throw new ArgumentException("Not a SAT file: " + file);
            var solids = new List<List<Tuple<XYZ, List<XYZ[]>>>>();
            foreach (string line in lines.Skip(1))
            {
                string[] words = line.Split(new[] { ' ' }, 2);
                if (words[0] == "solid") solids.Add(new List<Tuple<XYZ, List<XYZ[]>>>());
                else if (words[0] == "face") solids.Last().Add(Tuple.Create(Extrusion.Point(words[1]), new List<XYZ[]>()));
                else if (words[0] == "tri")
                {
                    double[] v = words[1].Split(' ').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    solids.Last().Last().Item2.Add(new[] { new XYZ(v[0], v[1], v[2]), new XYZ(v[3], v[4], v[5]), new XYZ(v[6], v[7], v[8]) });
                }
            }
            return new ImportInstance(this, solids).Id;
        }

        public void Paint(ElementId elementId, Face face, ElementId materialId)
        {
            if (face.Reference == null || face.Reference.ElementId != elementId) throw new ArgumentException("The face is not a face of the element.");
            if (!(GetElement(materialId) is Material)) throw new ArgumentException("The material does not exist.");
            face.MaterialElementId = materialId;
        }
    }
}
