// Stand-in for the host program's API (not the real thing): the project only names this namespace in a using.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}
