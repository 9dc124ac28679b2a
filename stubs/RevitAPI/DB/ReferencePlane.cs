// Stand-in for the host program's API (not the real thing): reference planes.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        internal ReferencePlane(Document document, string name, Plane plane) : base(document)
        {
            Name = name;
            Plane = plane;
        }

        public Plane Plane { get; }
        public Reference Reference => new Reference(this);
    }
}
