// Stand-in for the host program's API (not the real thing): the project only names this namespace in a using.
namespace Autodesk.Revit.DB.Architecture
{
    public enum StairsRunJustification { Left, Center, Right, LeftExterior, RightExterior }
}
