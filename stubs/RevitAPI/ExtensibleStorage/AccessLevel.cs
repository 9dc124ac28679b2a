// Stand-in for the host program's API (not the real thing): the project only names this namespace in a using.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public = 1, Vendor = 2, Application = 3 }
}
