// Stand-in for the host program's API (not the real thing): geometry objects, references and extrusions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> m_objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects) { m_objects = objects.ToList(); }

        public IEnumerator<GeometryObject> GetEnumerator() { return m_objects.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
        public View View { get; set; }
    }

    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        internal Reference(Element element, Face face) : this(element) { Face = face; }

        public ElementId ElementId { get; }
        internal Face Face { get; }
    }

    public class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> m_items = new List<Reference>();

        public int Size { get { return m_items.Count; } }
        public void Append(Reference reference) { m_items.Add(reference); }
        public Reference get_Item(int index) { return m_items[index]; }
        public IEnumerator<Reference> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> m_items = new List<Curve>();

        public void Append(Curve curve) { m_items.Add(curve); }
        public IEnumerator<Curve> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CurveArrArray : IEnumerable<CurveArray>
    {
        private readonly List<CurveArray> m_items = new List<CurveArray>();

        public void Insert(CurveArray curves, int index) { m_items.Insert(index, curves); }
        public IEnumerator<CurveArray> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces) { Faces = new FaceArray(faces); }

        public FaceArray Faces { get; }

        internal IEnumerable<XYZ> Vertices { get { return Faces.SelectMany(f => f.m_triangles).SelectMany(t => t); } }

        // The solid moved by transform, its faces referring to owner.
        internal Solid Transformed(Transform transform, Element owner)
        {
            return new Solid(Faces.Select(f => (Face)new PlanarFace(transform.OfVector(((PlanarFace)f).Normal),
                f.m_triangles.Select(t => t.Select(transform.OfPoint).ToArray()), owner)));
        }

        // A prism: each loop of the profile swept by depth along normal.
        internal static Solid Prism(IEnumerable<IList<XYZ>> loops, XYZ normal, double depth, Element owner)
        {
            if (depth < 0) { normal = normal.Negate(); depth = -depth; }
            XYZ offset = normal.Multiply(depth);
            var faces = new List<Face>();
            foreach (IList<XYZ> profile in loops)
            {
                List<XYZ> loop = profile.ToList();
                XYZ newell = XYZ.Zero;
                for (int i = 0; i < loop.Count; i++)
                    newell = newell.Add(loop[i].CrossProduct(loop[(i + 1) % loop.Count]));
                if (newell.DotProduct(normal) < 0) loop.Reverse();
                List<XYZ> top = loop.Select(p => p.Add(offset)).ToList();
                var bottomTriangles = new List<XYZ[]>();
                var topTriangles = new List<XYZ[]>();
                for (int i = 1; i + 1 < loop.Count; i++)
                {
                    bottomTriangles.Add(new[] { loop[0], loop[i + 1], loop[i] });
                    topTriangles.Add(new[] { top[0], top[i], top[i + 1] });
                }
                faces.Add(new PlanarFace(normal.Negate(), bottomTriangles, owner));
                faces.Add(new PlanarFace(normal, topTriangles, owner));
                for (int i = 0; i < loop.Count; i++)
                {
                    int j = (i + 1) % loop.Count;
                    XYZ side = loop[j].Subtract(loop[i]).CrossProduct(normal).Normalize();
                    faces.Add(new PlanarFace(side, new[] { new[] { loop[i], loop[j], top[j] }, new[] { loop[i], top[j], top[i] } }, owner));
                }
            }
            return new Solid(faces);
        }
    }

    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> m_items;

        internal FaceArray(IEnumerable<Face> faces) { m_items = faces.ToList(); }

        public IEnumerator<Face> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class Face : GeometryObject
    {
        internal readonly List<XYZ[]> m_triangles;

        internal Face(IEnumerable<XYZ[]> triangles, Element owner)
        {
            m_triangles = triangles.ToList();
            if (owner != null) Reference = new Reference(owner, this);
        }

        public Reference Reference { get; }
        public ElementId MaterialElementId { get; internal set; } = ElementId.InvalidElementId;

        public Mesh Triangulate() { return new Mesh(m_triangles); }
    }

    public class PlanarFace : Face
    {
        internal PlanarFace(XYZ normal, IEnumerable<XYZ[]> triangles, Element owner) : base(triangles, owner)
        {
            Normal = normal;
        }

        public XYZ Normal { get; }
    }

    public class Mesh : GeometryObject
    {
        private readonly List<XYZ[]> m_triangles;

        internal Mesh(List<XYZ[]> triangles) { m_triangles = triangles; }

        public int NumTriangles { get { return m_triangles.Count; } }
        public MeshTriangle get_Triangle(int index) { return new MeshTriangle(m_triangles[index]); }
    }

    public class MeshTriangle
    {
        private readonly XYZ[] m_vertices;

        internal MeshTriangle(XYZ[] vertices) { m_vertices = vertices; }

        public XYZ get_Vertex(int index) { return m_vertices[index]; }
    }

    public class SketchPlane : Element
    {
        private readonly Plane m_plane;

        private SketchPlane(Document document, Plane plane) : base(document) { m_plane = plane; }

        public static SketchPlane Create(Document document, Plane plane) { return new SketchPlane(document, plane); }
        public Plane GetPlane() { return m_plane; }
    }

    public class Dimension : Element
    {
        internal Dimension(Document document, ReferenceArray references) : base(document) { References = references; }

        public ReferenceArray References { get; }
        public bool IsLocked { get; set; }
    }

    public class Extrusion : Element
    {
        private readonly List<IList<XYZ>> m_loops;
        private readonly XYZ m_normal;
        private readonly Solid m_solid;

        internal Extrusion(Document document, bool isSolid, IEnumerable<IList<XYZ>> loops, XYZ normal, double depth) : base(document)
        {
            IsSolid = isSolid;
            m_loops = loops.ToList();
            m_normal = normal;
            EndOffset = depth;
            m_solid = Solid.Prism(m_loops, normal, depth, this);
            AddBuiltInParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, StorageType.ElementId, UnitType.UT_Undefined);
        }

        public bool IsSolid { get; }
        public double EndOffset { get; }

        public override GeometryElement get_Geometry(Options options)
        {
            if (options.View != null && !options.View.Shows(this)) return null;
            return new GeometryElement(new GeometryObject[] { m_solid });
        }

        // <Extrusion solid="true" depth="0.5" normal="0 0 1"><Loop>x y z;x y z;...</Loop></Extrusion>, feet
        internal XElement ToXml()
        {
            return new XElement("Extrusion", new XAttribute("solid", IsSolid), new XAttribute("depth", EndOffset.ToString("R", CultureInfo.InvariantCulture)),
                new XAttribute("normal", Text(m_normal)), m_loops.Select(l => new XElement("Loop", string.Join(";", l.Select(Text)))));
        }

        internal static Extrusion FromXml(Document document, XElement element)
        {
            return new Extrusion(document, (bool)element.Attribute("solid"), element.Elements("Loop").Select(l => (IList<XYZ>)((string)l).Split(';').Select(Point).ToList()),
                Point((string)element.Attribute("normal")), double.Parse((string)element.Attribute("depth"), CultureInfo.InvariantCulture));
        }

        internal static string Text(XYZ p)
        {
            return string.Join(" ", new[] { p.X, p.Y, p.Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        internal static XYZ Point(string text)
        {
            double[] v = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }
    }

    public partial class Element
    {
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            GeometryElement geometry = get_Geometry(new Options { View = view });
            List<XYZ> points = geometry == null ? new List<XYZ>() : geometry.OfType<Solid>().SelectMany(s => s.Vertices).ToList();
            if (points.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }
    }
}
