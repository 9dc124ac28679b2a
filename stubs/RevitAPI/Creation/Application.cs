// Stand-in for the host program's API (not the real thing): creation of geometry objects.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application() { }

        public Plane NewPlane(XYZ xVec, XYZ yVec, XYZ origin) => new Plane(xVec, yVec, origin);
    }
}
